/*
 * A popup page shows a title and a web view. The constructor builds the controls, then starts
 * SetGiftLink without awaiting it. That method loads a dark blank HTML page, waits one second,
 * then loads the given URL and sets the header. The close button removes this page from the popup
 * stack, and leaving the page empties its content.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using VelbeTo.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GiftPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public GiftPopup (string Title,string Link)
		{
			InitializeComponent ();
            // SetGiftLink is async void, so the constructor returns before the link loads; its
            // errors are caught and logged inside it.
            SetGiftLink(Title, Link);
            ModCommon.TraceLog("GiftPopup Shows");
        }

        public async void SetGiftLink(string Title,string Link)
        {
            try
            {
                var liveSource = new UrlWebViewSource
                {
                    Url = Link
                };

                var blankSource = new HtmlWebViewSource
                {
                    Html = "<html><body bgcolor=\"#232122\"></body></html>"
                };

                WV_AppGift.Source = blankSource;
                // The header keeps its XAML text until this one-second delay ends.
                await Task.Delay(1000);
                WV_AppGift.Source = liveSource;
                lblNotifiHeader.Text = Title;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GiftPopup SetGiftLink " + ex.Message.ToString());
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GiftPopup OnBtnClosePopup " + ex.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false reports the back press as unhandled.
            return false;
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // After this, showing the same instance again would display no controls.
                this.Content = null;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GiftPopup OnDisappearing " + ex.Message.ToString());
            }
        }
    }
}
