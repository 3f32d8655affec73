/*
 * Checks the typed email and password and asks the main user view model to log in. Only when no
 * refusal comes back and the server is neither in maintenance nor ahead of the app's version does
 * it swap the app's main page to the page given at construction, then send LoadValuesAfterLogin.
 * The loader disables the login image while the request runs.
 */
using System;
using Rg.Plugins.Popup.Services;
using VelbeTo.UtilityClasses;
using VelbeTo.Views.CommanPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.LOGIN
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        readonly Page nextPage;

        /// <summary>Signs the player in, then shows the page it was given in its place.</summary>
        public LoginPage(Page next)
        {
            nextPage = next;
            InitializeComponent();
        }

        async void OnBtnLogin(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            string email = txtEmail.Text?.Trim();
            string password = txtPassword.Text;
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
            {
                CustomToast.ShortMessage("Please enter email and password");
                return;
            }
            ShowLoader(true);
            try
            {
                // A non-null result is taken as the reason for refusal and is shown as it is.
                string refusal = await App.objMainUserViewModel.Login(email, password);
                if (refusal != null)
                {
                    CustomToast.ShortMessage(refusal);
                    return;
                }
                if (App.objMainUserViewModel.IsMaintenance)
                {
                    await PopupNavigation.Instance.PushAsync(new UpdateAppVersion("MAINTANANCE"));
                    return;
                }
                // For example, server "2.1.0" against current "2.0.5" opens the update popup. A
                // string that System.Version cannot parse throws; the catch below logs it and the
                // login stops there.
                if (new Version(App.objMainUserViewModel.ServerAppVersion) > new Version(ModCommon.CurrentVersion))
                {
                    await PopupNavigation.Instance.PushAsync(new UpdateAppVersion("UPDATE"));
                    return;
                }
                Application.Current.MainPage = nextPage;
                // The message is sent after the swap, with the App as its sender.
                MessagingCenter.Send((App)Application.Current, "LoadValuesAfterLogin");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoginPage OnBtnLogin " + ex.Message);
            }
            finally
            {
                // This runs on every path, the early returns included, so the login image is
                // enabled again.
                ShowLoader(false);
            }
        }

        void ShowLoader(bool isBusy)
        {
            ImgLogin.IsEnabled = !isBusy;
            ActLoader.IsRunning = isBusy;
            ActLoader.IsVisible = isBusy;
        }

        /// <summary>Back on the first page asks whether to close the app.</summary>
        protected override bool OnBackButtonPressed()
        {
            // The popup is not awaited. Returning true stops the platform from leaving the page.
            PopupNavigation.Instance.PushAsync(new CloseApplicationPopup { IsPageOpen = true });
            return true;
        }
    }
}
