/*
 * Shows a sign-out notice popup whose message depends on a case string passed in by the caller.
 * Confirming with the Yes button sends the logout, unsubscribes messaging and then asks a platform
 * service to close the app. The back key cannot dismiss the popup, and its content is cleared once
 * it disappears.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace VelbeTo.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogoutPopup : PopupPage
    {
        public LogoutPopup(string FromCase)
        {
            // The binding context is set before InitializeComponent so that XAML bindings resolve
            // against this page.
            this.BindingContext = this;
            InitializeComponent();

            try
            {

                // Only "LOGOUT" and "KICKED" change the label; any other value, including null,
                // leaves the text defined in XAML.
                switch (FromCase)
                {
                    case "LOGOUT":
                        lblLogoutBodyMsg.Text = "Logged in elsewhere";
                        break;
                    case "KICKED":
                        lblLogoutBodyMsg.Text = App.objMainUserViewModel.UserEmail + ", You are kicked by our administrator.";
                        break;
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog(string.Format("ERROR LogoutPopup switch CMD={2}  MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace, FromCase));
            }
        }

        #region :: BUTTON Click EVENT ::
        async void OnBtnYes(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            // Blocks repeat taps while sign-out is awaited; if SendLogout throws, the button is
            // enabled again so the player can retry.
            DisableButton(true);
            try
            {
                await App.objMainUserViewModel.SendLogout();
                UtilityClasses.ModCommon.UnsubscribeMessage();
                // The close is queued onto the main thread rather than awaited, so the button can
                // be re-enabled before the app actually closes.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Models.ICloseApplication closer = DependencyService.Get<Models.ICloseApplication>();
                    // If no ICloseApplication implementation is registered, IsDirectLogin stays
                    // unchanged and the app remains open.
                    if (closer != null)
                    {
                        App.objMainUserViewModel.IsDirectLogin = false;
                        closer.closeApplication();
                    }
                    return;
                });
                DisableButton(false);
            }
            catch (Exception ex)
            {
                DisableButton(false);
                UtilityClasses.ModCommon.TraceLog(string.Format("ERROR LogoutPopup OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
            }
        }
        /// <summary>
        /// Passing true disables the Yes image and false enables it.
        /// </summary>
        public void DisableButton(bool IsDisable)
        {
            if (IsDisable)
            {
                ImgYes.IsEnabled = false;
            }
            else
            {
                ImgYes.IsEnabled = true;
            }
        }

        #endregion

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Setting Content to null drops the popup's view tree after it is hidden.
            Content = null;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press.
            return true;
        }
    }
}
