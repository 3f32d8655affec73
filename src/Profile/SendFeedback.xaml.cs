/*
 * The player picks a feedback type by tapping one of three labels. The message is checked and
 * trimmed, and both go to the server through the view model's SendFeedback. The popup closes only
 * when the reply reports success.
 */
using System;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Profile
{
    /// <summary>Sends a feedback message of the chosen type to the server; "My Feedback" lists those sent.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendFeedback : ProfilePopup
    {
        ProfilePageViewModel vm = new ProfilePageViewModel();

        public SendFeedback()
        {
            InitializeComponent();
        }

        /// <summary>The tapped type is chosen and shown in white.</summary>
        void OnFeedbackTypeClick(object sender, EventArgs args)
        {
            // Exactly one label is white afterwards; the two labels not tapped go back to grey.
            foreach (Label type in new[] { lblSuggestion, lblProblem, lblComplaint })
                type.TextColor = type == sender ? Color.White : Color.FromHex("#ADAFAE");
            // The label's visible text becomes the type that is sent, so changing a label's
            // wording changes what the server receives.
            vm.FeedbackType = ((Label)sender).Text;
        }

        async void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // FeedbackType stays null until a label is tapped, so sending without choosing a
                // type is stopped here.
                if (vm.FeedbackType == null || string.IsNullOrWhiteSpace(txtFeedbackMessage.Text))
                {
                    CustomToast.ShortMessage("Please choose a type and write your feedback");
                    return;
                }
                lblSend.IsEnabled = false;
                vm.FeedbackMessage = txtFeedbackMessage.Text.Trim();
                ProfileReply reply = await vm.SendFeedback();
                CustomToast.ShortMessage(reply.Message);
                if (reply.IsSuccess)
                    ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SendFeedback-Handle_TouchCompleted " + ex.Message);
            }
            finally
            {
                lblSend.IsEnabled = true;
            }
        }

        async void OnMyFeedbackClick(VisualElement sender, TouchCompletedEventArgs args)
        {
            // The list opens on top of this popup, which stays on the stack underneath it.
            await PopupNavigation.Instance.PushAsync(new FeedbackRecordList());
        }
    }
}
