/*
 * Shows a web page in a popup with a "Deposit" header. The constructor builds a dark blank HTML
 * source and a URL source, then starts LoadContent. LoadContent shows the blank page first and
 * swaps in the URL one second later. The close button and hardware back both go through
 * OnBtnClosePopup, which stacks a confirmation popup on top. On disappearing, the page drops its
 * content and clears IsPageOpen.
 */
using VelbeTo.UtilityClasses;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DepositWebView : Rg.Plugins.Popup.Pages.PopupPage
    {
        UrlWebViewSource liveSource;
        HtmlWebViewSource htmlSource;
        public bool IsPageOpen = false;
        public DepositWebView(string CallFrom, string WebUrl = "")
        {
            InitializeComponent();

            liveSource = new UrlWebViewSource();
            htmlSource = new HtmlWebViewSource();
            // This near-black page is what the web view shows during the one-second wait before
            // the URL source is set.
            htmlSource.Html = "<html><body bgcolor=\"#0A0A0A\"></body></html>";

            LoadContent(CallFrom, WebUrl);
        }
        /// <summary>
        /// Because this is async void, the constructor does not wait for it, so the switch to the
        /// URL happens after construction returns. Exceptions here are only logged.
        /// </summary>
        public async void LoadContent(string CallFrom, string WebUrl = "")
        {
            try
            {
                // "DepositMoney" loads WebUrl; any other CallFrom is itself the URL to load.
                if (CallFrom == "DepositMoney")
                {
                    lblHeader.Text = "Deposit"; 
                    liveSource.Url = WebUrl;
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else
                {
                    lblHeader.Text = "Deposit"; 
                    liveSource.Url = CallFrom;
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ProfileWebView LoadContent " + ex.Message + ex.StackTrace);
            }
        }
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Leaving the payment gateway is asked first; Yes pops this page, which is then on top.
                Cashier.ClosePaymentGatewayPopup closeAsk = new Cashier.ClosePaymentGatewayPopup { IsPageOpen = true };
                closeAsk.PopupClose += () => PopupNavigation.Instance.PopAsync();
                PopupNavigation.Instance.PushAsync(closeAsk);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ProfileWebView OnBtnClosePopup " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Back asks before leaving, as the close icon does.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            OnBtnClosePopup(this, EventArgs.Empty);
            // Returning true stops the default back handling, so the popup closes only through the
            // confirmation.
            return true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clearing Content detaches the view tree, including the web view, once the popup
            // leaves the screen.
            Content = null;
            IsPageOpen = false;
        }
    }
}
