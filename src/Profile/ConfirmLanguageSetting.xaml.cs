/*
 * Popup page whose confirm touch logs the user out, unsubscribes messages, closes the socket
 * connection and then asks the platform to close the app, while cancel or close only pops the top
 * popup. A failure in the logout steps is logged and the app is still closed.
 */
using VelbeTo.UtilityClasses;
using System;
using TouchEffect;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using VelbeTo.Models;

namespace VelbeTo.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmLanguageSetting : PopupPage
    {
        public ConfirmLanguageSetting()
        {
            // Set before InitializeComponent so XAML bindings resolve against the page itself.
            BindingContext = this;
            InitializeComponent();
        }

        async void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Blocks repeat touches from starting a second logout while awaiting.
                DisableButton(true);
                // If one step throws, the remaining steps are skipped, but the close below still
                // runs.
                try
                {
                    await App.objMainUserViewModel.SendLogout();
                    ModCommon.UnsubscribeMessage();
                    App.objMainUserViewModel.CloseSocketConnection();
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog(string.Format("ERROR ConfirmLanguageSetting OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    ICloseApplication closer = DependencyService.Get<ICloseApplication>();
                    // Null-conditional, so nothing happens when no implementation is registered.
                    closer?.closeApplication();
                });
                DisableButton(false);
            }
            catch (Exception)
            {

            }
        }

        void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            // Pops only when some popup is on the stack; PopAsync is not awaited.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
              PopupNavigation.Instance.PopAsync();
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
              PopupNavigation.Instance.PopAsync();
            }
        }

        public void DisableButton(bool IsDisable)
        {
            if (IsDisable)
                ImgYes.IsEnabled = false;
            else
                ImgYes.IsEnabled = true;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled by this page.
            return false;
        }
    }
}
