/*
 * Shows a confirmation popup whose prompt depends on the mode string given to the constructor. Yes
 * sends a logout, unsubscribes messages, closes the socket and then asks a platform service to
 * close the app. No and the close control pop the top popup instead. OnDisappearing clears the
 * content and the IsPageOpen flag.
 */
namespace VelbeTo.Views.Profile {
    using System;
    using EffectSubmit=VelbeTo.Views.ActionButton;
    using Rg.Plugins.Popup.Pages;
    using Rg.Plugins.Popup.Animations;
    using local11=VelbeTo.UtilityClasses;
    using localApp=VelbeTo;
    using i18n=VelbeTo.LanguageHelpers;

    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SwitchAccountPopup : Rg.Plugins.Popup.Pages.PopupPage {
        private string message;
        public bool IsPageOpen;
        
        /// <summary>
        /// messageText must be a string or null; any other type throws InvalidCastException here,
        /// before the page is built.
        /// </summary>
        public SwitchAccountPopup(object messageText) {
            this.message = ((string)(messageText));
            this.InitializeComponent();
        }
        
        protected override void OnAppearing() {
            base.OnAppearing();//here you customize message text  given i want to show 
            // Only "SETTINGS" and "LOGOUT" set a prompt; any other value, null included, leaves
            // AlertMessage with its XAML text.
            if ((this.message == "SETTINGS"))
            {
                this.AlertMessage.Text = "Do you really want to switch user?";
            }
            else if ((this.message == "LOGOUT"))
            {
                this.AlertMessage.Text = "Do you really want to Logout?";
            }
        }
        
        async private void OnBtnYes(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args) {
            try {
                // ImgYes stays disabled while the awaited logout runs, so it can't be tapped again
                // mid-sequence.
                this.DisableButton(true);
                // If SendLogout throws, the unsubscribe and socket close are skipped; the error is
                // traced and the app-close step below still runs.
                try {
                    await App.objMainUserViewModel.SendLogout();
                    VelbeTo.UtilityClasses.ModCommon.UnsubscribeMessage();
                    App.objMainUserViewModel.CloseSocketConnection();
                }
                catch (Exception ex) {
                    VelbeTo.UtilityClasses.ModCommon.TraceLog(String.Format("ERROR SwitchAccountPopup OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                }
                // App closing is posted to the UI thread; if no ICloseApplication is registered
                // for the platform, nothing closes and the popup stays open.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                    VelbeTo.Models.ICloseApplication closer = Xamarin.Forms.DependencyService.Get<VelbeTo.Models.ICloseApplication>();
                    if ((closer != null))
                    {
                        closer.closeApplication();
                    }
                });
                this.DisableButton(false);
            }
            catch (Exception) {
            }
        }
        
        private void OnBtnNo(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args) {
            try {
                // Checking Count avoids calling PopAsync on an empty popup stack; the pop is
                // started but not awaited.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0) {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception) {
            }
        }
        
        private void OnBtnClosePopup(object sender, EventArgs args) {
            try {
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0) {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception) {
            }
        }
        
        public void DisableButton(bool IsDisable) {
            if (IsDisable) {
                this.ImgYes.IsEnabled = false;
            }
            else {
                this.ImgYes.IsEnabled = true;
            }
        }
        
        protected override void OnDisappearing() {
            base.OnDisappearing();
            // Setting Content to null lets the popup's visual tree go once it leaves the screen.
            this.Content = null;
            this.IsPageOpen = false;
        }
        
        protected override bool OnBackButtonPressed() {
            // Returning false reports the back press as not handled by this page.
            return false;
        }
    }
}
