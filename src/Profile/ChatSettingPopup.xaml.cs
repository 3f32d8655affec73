/*
 * Runs a popup page where the user edits chat colours, chat font size and an emoticon toggle, all
 * held in a ProfilePageViewModel bound to the page. OnAppearing copies the current values from
 * SettingsImplementationChanges into that view model, the tap handlers change only the view model
 * and the on-screen controls, and SaveChatSetting copies the values back. Four slide-out panels
 * (three colour pickers and a font-size panel) share the space, and each open handler hides the
 * other three, so at most one is visible at a time. Reset writes defaults and saves at once, Save
 * writes and closes, and Cancel or Close just pops the popup.
 */
using System;

using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Profile;

namespace VelbeTo.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatSettingPopup : PopupPage
    {

        /// <summary>
        /// Public flag for callers; this class only ever clears it, in OnDisappearing.
        /// </summary>
        public bool IsPageOpen;
        /// <summary>
        /// One view model per popup instance; unsaved edits in it are overwritten the next time
        /// OnAppearing runs.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();


        public ChatSettingPopup()
        {
            // Set before InitializeComponent so the XAML bindings attach to vm as they are
            // created.
            BindingContext = vm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reloads every time the popup appears, so values changed elsewhere, or edits left
            // unsaved by Cancel, are replaced by the stored ones.
            vm.SelectedDealerColor = SettingsImplementationChanges.DColor;
            vm.SelectedPlayerColor = SettingsImplementationChanges.PColor;
            vm.SelectedWinningTextColor = SettingsImplementationChanges.WColor;
            vm.SelectedFontColor = SettingsImplementationChanges.FColor;
            vm.ChatFontSizeText = SettingsImplementationChanges.ChatFontSizeText;
            vm.ChatFontSize = SettingsImplementationChanges.ChatFontSize;
            vm.DisableEmo = SettingsImplementationChanges.DisableEmoticons;
            // All panels start closed whenever the popup appears.
            ColorPickerSlide1.IsVisible = false;
            ColorPickerSlide2.IsVisible = false;
            ColorPickerSlide3.IsVisible = false;
            FontSizeSLide.IsVisible = false;
            try
            {
                // Check and Uncheck are two stacked images shown by opacity; their opacities are
                // the state that OnDisableEmo later reads, so they must be set in step with
                // vm.DisableEmo here.
                if (vm.DisableEmo == true)
                {
                    Check.Opacity = 1;
                    Uncheck.Opacity = 0;
                }
                else
                {
                    Check.Opacity = 0;
                    Uncheck.Opacity = 1;
                }

                // Passes the label ("Small", "Medium" or "Large"), not the numeric size, so the
                // panel can mark the current choice.
                FontSizeSLide.FontSizeViewLoad(vm.ChatFontSizeText);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnAppearing " + ex.Message.ToString());
            }
        }

        void OnDealerChatPicker(object sender, EventArgs args)
        {
            try
            {
                // A second tap on the same row closes its panel; the first tap opens it and closes
                // the other three.
                if (ColorPickerSlide1.IsVisible == true)
                {
                    ColorPickerSlide1.IsVisible = false;
                }
                else
                {
                    ColorPickerSlide1.IsVisible = true;
                    // Taken off first, so opening the slide again does not add the handler twice.
                    ColorPickerSlide1.DealerColorCommand -= LoadColorSlide1;
                    ColorPickerSlide1.DealerColorCommand += LoadColorSlide1;
                    ColorPickerSlide2.IsVisible = false;
                    ColorPickerSlide3.IsVisible = false;
                    FontSizeSLide.IsVisible = false;
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnDealerChatPicker " + ex.Message.ToString());
            }
        }

        void OnPlayerChatPicker(object sender, EventArgs args)
        {
            try
            {
                if (ColorPickerSlide2.IsVisible == true)
                {
                    ColorPickerSlide2.IsVisible = false;
                }
                else
                {
                    ColorPickerSlide2.IsVisible = true;
                    // The unsubscribe-then-subscribe pattern guards the player colour event from
                    // repeated opens.
                    ColorPickerSlide2.PlayerColorCommand -= LoadColorSlide2;
                    ColorPickerSlide2.PlayerColorCommand += LoadColorSlide2;
                    ColorPickerSlide1.IsVisible = false;
                    ColorPickerSlide3.IsVisible = false;
                    FontSizeSLide.IsVisible = false;
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnPlayerChatPicker " + ex.Message.ToString());
            }
        }

        void OnWinningTextPicker(object sender, EventArgs args)
        {
            try
            {
                if (ColorPickerSlide3.IsVisible == true)
                {
                    ColorPickerSlide3.IsVisible = false;
                }
                else
                {
                    ColorPickerSlide3.IsVisible = true;
                    ColorPickerSlide3.WinningColorCommand -= LoadColorSlide3;
                    ColorPickerSlide3.WinningColorCommand += LoadColorSlide3;
                    ColorPickerSlide1.IsVisible = false;
                    ColorPickerSlide2.IsVisible = false;
                    FontSizeSLide.IsVisible = false;
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnWinningTextPicker " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same toggle as the colour pickers, but with no event wiring for this panel.
        /// </summary>
        void OnFontSizePicker(object sender, EventArgs args)
        {
            try
            {
                if (FontSizeSLide.IsVisible == true)
                {
                    FontSizeSLide.IsVisible = false;
                }
                else
                {
                    FontSizeSLide.IsVisible = true;
                    ColorPickerSlide1.IsVisible = false;
                    ColorPickerSlide2.IsVisible = false;
                    ColorPickerSlide3.IsVisible = false;
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnFontSizePicker " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Maps a size label to its point size: "Small" gives 12, "Medium" 15, "Large" 18. Any
        /// other value leaves both properties unchanged, yet the panel still closes.
        /// </summary>
        private void FontSizeCommand(dynamic ObjParameter)
        {
            try
            {
                // ObjParameter is dynamic, so this comparison is bound at run time; a string
                // argument is compared by value.
                if (ObjParameter == "Small")
                {
                    vm.ChatFontSize = "12";
                    vm.ChatFontSizeText = "Small";
                }
                else if (ObjParameter == "Medium")
                {
                    vm.ChatFontSize = "15";
                    vm.ChatFontSizeText = "Medium";
                }

                else if (ObjParameter == "Large")
                {
                    vm.ChatFontSize = "18";
                    vm.ChatFontSizeText = "Large";
                }
                HideFontSizeSlide();
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup FontSizeCommand " + Ex.Message.ToString() + Ex.StackTrace);
            }
        }

        void HideFontSizeSlide()
        {
            FontSizeSLide.IsVisible = false;
        }

        /// <summary>
        /// Toggles the emoticon setting. The current state is read from Check.Opacity rather than
        /// vm.DisableEmo, so anything that changes one must change the other, as OnAppearing and
        /// ResetSetting do.
        /// </summary>
        private void OnDisableEmo(object sender, EventArgs args)
        {
            try
            {
                if (Check.Opacity == 0)
                {
                    Check.Opacity = 1;
                    Uncheck.Opacity = 0;
                    vm.DisableEmo = true;
                }
                else
                {
                    Uncheck.Opacity = 1;
                    Check.Opacity = 0;
                    vm.DisableEmo = false;
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup OnDisableEmo " + Ex.Message.ToString() + Ex.StackTrace);
            }
        }

        /// <summary>
        /// Copies the view model onto SettingsImplementationChanges; it is the only path that
        /// writes edits back, and is called by both Save and Reset.
        /// </summary>
        public void SaveChatSetting()
        {
            try
            {
                SettingsImplementationChanges.DColor = vm.SelectedDealerColor;
                SettingsImplementationChanges.PColor = vm.SelectedPlayerColor;
                SettingsImplementationChanges.WColor = vm.SelectedWinningTextColor;
                SettingsImplementationChanges.ChatFontSizeText = vm.ChatFontSizeText;
                SettingsImplementationChanges.DisableEmoticons = vm.DisableEmo;
                SettingsImplementationChanges.ChatFontSize = vm.ChatFontSize;
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup SaveChatSetting " + Ex.Message.ToString() + Ex.StackTrace);
            }
        }

        /// <summary>
        /// Closes whichever panel is open without changing any value.
        /// </summary>
        private void HideAllSlides(object sender, EventArgs args)
        {
            try
            {
                ColorPickerSlide1.IsVisible = false;
                ColorPickerSlide2.IsVisible = false;
                ColorPickerSlide3.IsVisible = false;
                FontSizeSLide.IsVisible = false;
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup HideAllSlides " + Ex.Message.ToString() + Ex.StackTrace);
            }
        }

        /// <summary>
        /// Discards edits by closing without SaveChatSetting. The stack check avoids popping when
        /// no popup is shown. PopAsync is not awaited, so the handler returns before the close
        /// finishes.
        /// </summary>
        private void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
        }

        /// <summary>
        /// Order matters: values are saved before the popup is popped, so a caller that reads the
        /// settings after the close sees the new ones.
        /// </summary>
        private void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                SaveChatSetting();
                CustomToast.ShortMessage("Chat settings saved successfully!!!");
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup Handle_TouchCompleted " + Ex.Message.ToString() + Ex.StackTrace);
            }
        }

        /// <summary>
        /// Same close-without-saving path as Cancel.
        /// </summary>
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
        }

        /// <summary>
        /// Applies defaults at once and saves them without needing the Save button. Each colour is
        /// written to both the view model and SettingsImplementationChanges by chained assignment
        /// before that slide's list is reloaded.
        /// </summary>
        private void ResetSetting(object sender, EventArgs args)
        {
            try
            {
                vm.SelectedDealerColor = SettingsImplementationChanges.DColor = "#00ffff";
                ColorPickerSlide1.GetDColorList();
                vm.SelectedPlayerColor = SettingsImplementationChanges.PColor = "#FFFFFF";
                ColorPickerSlide2.GetPColorList();
                vm.SelectedWinningTextColor = SettingsImplementationChanges.WColor = "#FFFFFF";
                ColorPickerSlide3.GetWTColorList();
                vm.ChatFontSizeText = "Small";
                vm.ChatFontSize = "12";
                // Only a checked box is flipped; an unchecked one already matches the default of
                // false.
                if (Check.Opacity == 1)
                {
                    Check.Opacity = 0;
                    Uncheck.Opacity = 1;
                    vm.DisableEmo = false;
                }
                // Refreshes the font panel to show "Small" after the size was reset.
                FontSizeSLide.FontSizeViewLoad(vm.ChatFontSizeText);
                // Writes everything again, including the font size and emoticon values that the
                // lines above set only on the view model.
                SaveChatSetting();
                CustomToast.ShortMessage("Chat settings Reset successfully!!!");
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup ResetSetting " + Ex.Message.ToString() + Ex.StackTrace);
            }
        }


        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Called on every close, whether by Save, Cancel, Close or the back button.
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled, so the platform's default back
            // behaviour runs and nothing is saved.
            return false;
        }
    }
}
