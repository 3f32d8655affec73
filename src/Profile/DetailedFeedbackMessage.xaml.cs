/*
 * A popup page that shows one feedback entry: the constructor copies the entry's
 * FeedbackTypeDetail and Message into a new view model bound to the page, and the close button
 * pops the top popup.
 */
using System;
using System.Net.Http;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Profile;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailedFeedbackMessage
    {
        readonly ProfilePageViewModel vm = new ProfilePageViewModel();

        /// <summary>
        /// Because obj is dynamic, a missing FeedbackTypeDetail or Message member fails at run
        /// time, not at compile time.
        /// </summary>
        public DetailedFeedbackMessage(dynamic obj)
        {
            BindingContext = vm;
            InitializeComponent();            
            vm.FeedbackType = obj.FeedbackTypeDetail ;
            vm.FeedbackMessage = obj.Message ;
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // The pop runs only when at least one popup is open.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Tournament-OnBtnClosePopup " + ex.Message);
            }
        }


        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled here, so the default back behaviour
            // runs.
            return false;
        }

    }
}
