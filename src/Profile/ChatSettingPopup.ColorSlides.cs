/*
 * Applies a chosen setting from the chat-settings popup's picker controls to the page's view
 * model. The XAML loader builds the popup and copies each named element into a field. Three
 * handlers each store a colour string on the view model and then hide the matching colour picker.
 * A fourth stores the font colour without hiding anything. Each handler catches any exception and
 * writes it to the trace log instead of letting it escape.
 */
namespace VelbeTo.Views.Profile {
    using System;
    using VelbeTo;

    public partial class ChatSettingPopup : Rg.Plugins.Popup.Pages.PopupPage {
        
        private void __InitComponentRuntime() {
            // LoadFromXaml must run before the lookups below. It builds the element tree and name
            // scope that FindByName searches, so moving it after them would leave every field
            // null.
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml<VelbeTo.Views.Profile.ChatSettingPopup>(this, typeof(VelbeTo.Views.Profile.ChatSettingPopup));
            // Each lookup casts to the stated type. A name that is not in the XAML gives null
            // rather than an exception, so a renamed element shows up only later as a null field.
            lblchatheader = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Label>(this, "lblchatheader");
            ImgClosePopup = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Image>(this, "ImgClosePopup");
            lblDealerchat = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Label>(this, "lblDealerchat");
            DealerChatPicker = Xamarin.Forms.NameScopeExtensions.FindByName<RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView>(this, "DealerChatPicker");
            lblPlayerchat = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Label>(this, "lblPlayerchat");
            PlayerChatPicker = Xamarin.Forms.NameScopeExtensions.FindByName<RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView>(this, "PlayerChatPicker");
            lblWinText = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Label>(this, "lblWinText");
            WinningTextPicker = Xamarin.Forms.NameScopeExtensions.FindByName<RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView>(this, "WinningTextPicker");
            lblfontsize = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Label>(this, "lblfontsize");
            FontSizePicker = Xamarin.Forms.NameScopeExtensions.FindByName<RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView>(this, "FontSizePicker");
            Uncheck = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Image>(this, "Uncheck");
            Check = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Image>(this, "Check");
            lblDisableEmo = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Label>(this, "lblDisableEmo");
            // The three colour pickers and the font-size slide are separate custom views. Each has
            // its own field so the handlers below can hide the right one.
            ColorPickerSlide1 = Xamarin.Forms.NameScopeExtensions.FindByName<VelbeTo.Views.Menu.DealerColorPicker>(this, "ColorPickerSlide1");
            ColorPickerSlide2 = Xamarin.Forms.NameScopeExtensions.FindByName<VelbeTo.Views.Menu.PlayerColorPicker>(this, "ColorPickerSlide2");
            ColorPickerSlide3 = Xamarin.Forms.NameScopeExtensions.FindByName<VelbeTo.Views.Menu.WinningTextColorPicker>(this, "ColorPickerSlide3");
            FontSizeSLide = Xamarin.Forms.NameScopeExtensions.FindByName<VelbeTo.Views.Menu.FontSizeSlide>(this, "FontSizeSLide");
            ImgFooterBG = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Image>(this, "ImgFooterBG");
            LblBack = Xamarin.Forms.NameScopeExtensions.FindByName<VelbeTo.Views.ActionButton.SubmitImage>(this, "LblBack");
            lblSaveButton = Xamarin.Forms.NameScopeExtensions.FindByName<VelbeTo.Views.ActionButton.SubmitImage>(this, "lblSaveButton");
        }
        
        private async void LoadColorSlide1(dynamic objCommandParameter) {
            try
            {
                // The dynamic parameter is converted at run time, and a null parameter becomes a
                // null string. Any other non-string value throws here and the catch logs it.
                // Because the assignment comes before the hide, the picker then stays visible.
                this.vm.SelectedDealerColor = ((string)(objCommandParameter));
                this.ColorPickerSlide1.IsVisible = false;
            }
            catch (System.Exception ex)
            {
                // The exception is logged with a prefix naming this method rather than rethrown,
                // so the popup stays open and usable.
                VelbeTo.UtilityClasses.ModCommon.TraceLog(("Error ChatSettingPopup-LoadColorSlide1 " + ex.Message.ToString()));
            }
        }
        
        private async void LoadColorSlide2(dynamic objCommandParameter) {
            try
            {
                this.vm.SelectedPlayerColor = ((string)(objCommandParameter));
                // Same order as the dealer handler: store the player colour first, then hide its
                // picker.
                this.ColorPickerSlide2.IsVisible = false;
            }
            catch (System.Exception ex)
            {
                VelbeTo.UtilityClasses.ModCommon.TraceLog(("Error ChatSettingPopup-LoadColorSlide2 " + ex.Message.ToString()));
            }
        }
        
        private async void LoadColorSlide3(dynamic objCommandParameter) {
            try
            {
                this.vm.SelectedWinningTextColor = ((string)(objCommandParameter));
                // The winning-text picker is hidden only after its colour has been stored
                // successfully.
                this.ColorPickerSlide3.IsVisible = false;
            }
            catch (System.Exception ex)
            {
                VelbeTo.UtilityClasses.ModCommon.TraceLog(("Error ChatSettingPopup-LoadColorSlide3 " + ex.Message.ToString()));
            }
        }
        
        private async void LoadColorSlide4(dynamic objCommandParameter) {
            try
            {
                // This handler only stores the value and does not change any control's visibility,
                // unlike the three handlers above.
                this.vm.SelectedFontColor = ((string)(objCommandParameter));
            }
            catch (System.Exception ex)
            {
                VelbeTo.UtilityClasses.ModCommon.TraceLog(("Error ChatSettingPopup-LoadColorSlide4 " + ex.Message.ToString()));
            }
        }
    }
}
