/*
 * Shows a popup that asks the user to confirm closing the app. Choosing yes logs the user out,
 * drops message subscriptions and the socket connection, then asks a platform service to close the
 * app. Choosing no, or the close control, only pops the top popup. The yes button stays disabled
 * while the close runs, and the page lets go of its content when it disappears.
 */
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CloseApplicationPopup : PopupPage
    {
        public bool IsPageOpen = false;
        public CloseApplicationPopup()
        {
            // The page is its own binding source, and this is set before the XAML loads.
            BindingContext = this;
            InitializeComponent();
        }
        async void OnBtnYes(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Disabling yes first stops a second tap from starting another logout while the
                // await is still pending.
                DisableButton(true);
                // Inner try: a failed logout or teardown is only logged, so the app still goes on
                // to close.
                try
                {
                    await App.objMainUserViewModel.SendLogout();
                    ModCommon.UnsubscribeMessage();
                    App.objMainUserViewModel.CloseSocketConnection();

                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog(string.Format("ERROR CloseApplicationPopup OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                }

                ICloseApplication CloseApp = DependencyService.Get<ICloseApplication>();
                // If no platform service is registered, nothing closes and the yes button is
                // enabled again below.
                if (CloseApp != null)
                {
                    CloseApp.closeApplication();
                }

                DisableButton(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseApplicationPopup OnBtnYes " + ex.Message.ToString());
            }
        }
        void OnBtnNo(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            ClosePopup();
        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }
        public void ClosePopup()
        {
            try
            {
                // The pop runs only when the popup stack holds at least one page, and it is not
                // awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseApplicationPopup ClosePopup " + ex.Message.ToString());
            }
        }
        public void DisableButton(bool IsDisable)
        {
            try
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
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseApplicationPopup DisableButton " + ex.Message.ToString());
            }
        }
        protected override bool OnBackButtonPressed() => false;

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Resets the flag and detaches the content each time the popup leaves the screen.
            IsPageOpen = false;
            this.Content = null;
        }
    }
}
