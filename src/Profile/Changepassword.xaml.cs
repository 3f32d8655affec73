/*
 * Checks the three password boxes on the device, then sends the old and new password through the
 * view model and shows the server's reply as a toast, closing the popup only on success.
 */
using System;
using TouchEffect.EventArgs;
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Profile
{
    /// <summary>Changes the player's password on the server, which checks the old one first.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Changepassword : ProfilePopup
    {
        ProfilePageViewModel vm = new ProfilePageViewModel();

        public Changepassword()
        {
            InitializeComponent();
        }

        async void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // The confirm box is not tested for empty: it must equal the new password, and
                // this line already requires that one to be filled.
                if (string.IsNullOrEmpty(txtOldPassword.Text) || string.IsNullOrEmpty(txtNewPassword.Text))
                {
                    CustomToast.ShortMessage("Please enter the old and the new password");
                    return;
                }
                // The comparison is exact, with no trimming, so a trailing space in only one box
                // fails the match; the passwords are also sent untrimmed.
                if (txtNewPassword.Text != txtConfirmPassword.Text)
                {
                    CustomToast.ShortMessage("The new passwords do not match");
                    return;
                }
                // Stays disabled until the finally block, so repeated taps cannot start a second
                // change while the first one is waiting for the server.
                lblSubmit.IsEnabled = false;
                ProfileReply reply = await vm.ChangePassword(txtOldPassword.Text, txtNewPassword.Text);
                CustomToast.ShortMessage(reply.Message);
                if (reply.IsSuccess)
                    ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Changepassword-Handle_TouchCompleted " + ex.Message);
            }
            finally
            {
                lblSubmit.IsEnabled = true;
            }
        }
    }
}
