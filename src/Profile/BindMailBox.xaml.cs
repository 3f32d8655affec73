using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Profile
{
    /// <summary>Binds an e-mail address to the player's account on the server.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BindMailBox : PopupPage
    {
        public bool IsPageOpen = false;
        ProfilePageViewModel vm = new ProfilePageViewModel();

        public BindMailBox()
        {
            InitializeComponent();
        }

        async void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(txtEmail.Text))
                {
                    CustomToast.ShortMessage("Please enter your e-mail");
                    return;
                }
                lblSubmit.IsEnabled = false;
                ProfileReply reply = await vm.BindEmail(txtEmail.Text.Trim());
                CustomToast.ShortMessage(reply.Message);
                if (reply.IsSuccess)
                    ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BindMailBox-Handle_TouchCompleted " + ex.Message);
            }
            finally
            {
                lblSubmit.IsEnabled = true;
            }
        }

        void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        void ClosePopup()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}
