/*
 * Checks the typed e-mail, sends it through the view model's BindEmail, shows the server's message
 * as a toast, and closes the popup only when the server reports success.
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
    /// <summary>Binds an e-mail address to the player's account on the server.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BindMailBox : ProfilePopup
    {
        /// <summary>
        /// Each popup instance creates its own view model when it is built.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();

        public BindMailBox()
        {
            InitializeComponent();
        }

        async void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Text made only of spaces counts as empty; the address is trimmed only when it is
                // passed to the call.
                if (string.IsNullOrWhiteSpace(txtEmail.Text))
                {
                    CustomToast.ShortMessage("Please enter your e-mail");
                    return;
                }
                // Disabled while the call runs so a second tap cannot send the address again; the
                // finally block turns it back on, also after a failure or an early return.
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
    }
}
