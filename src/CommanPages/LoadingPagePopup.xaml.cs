/*
 * Popup page shown through Rg.Plugins.Popup that ignores the hardware back button and, on a grid
 * tap, pops the top popup only while ModCommon.IsGameTableOpen is set.
 */
using VelbeTo.UtilityClasses;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPagePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public LoadingPagePopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any exception is logged through ModCommon.TraceLog instead of propagating.
        /// </summary>
        public void OnGridTap(object sender, EventArgs args)
        {
            try
            {
                if (ModCommon.IsGameTableOpen)
                {
                    // The count check avoids popping an empty stack; PopAsync is started without
                    // being awaited.
                    if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                        Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync().ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("LoadingPagePopup - OnGridTap {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so back cannot close this popup.
            return true;
        }

        public bool IsPageOpen;
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Nothing in this class sets IsPageOpen back to true.
            this.IsPageOpen = false;
        }
    }
}
