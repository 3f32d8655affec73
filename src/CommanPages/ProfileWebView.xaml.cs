/*
 * Shows a popup with a web view whose header and page come from a caller-supplied key. Four fixed
 * keys load pages under ModCommon.BaseURL, "MyAccount" posts an encrypted user session, and any
 * other value is loaded as a URL itself. Every branch shows a dark blank page first, then swaps in
 * the target after one second. Closing pops the top popup, and disappearing drops the content and
 * clears IsPageOpen.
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
    public partial class ProfileWebView : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Shared by every branch except MyAccount; only its Url changes per key.
        /// </summary>
        UrlWebViewSource liveSource;
        /// <summary>
        /// Dark blank page shown for the first second of every load.
        /// </summary>
        HtmlWebViewSource htmlSource;
        public bool IsPageOpen = false;

        public ProfileWebView(string CallFrom)
        {
            InitializeComponent();
            liveSource = new UrlWebViewSource();
            htmlSource = new HtmlWebViewSource();
            htmlSource.Html = "<html><body bgcolor=\"#0A0A0A\"></body></html>";
            // LoadContent is async void, so the constructor returns at its first await while the
            // blank page is still showing.
            LoadContent(CallFrom);
        }

        /// <summary>
        /// Keys match exactly and are case-sensitive. An exception is caught and traced, leaving
        /// whatever source was last set.
        /// </summary>
        public async void LoadContent(string CallFrom)//CallFrom= PrivacyPolicy / FairGaming / MyAccount / TermsOfServices / IOSPrivacyPolicy / sponsor URL
        {
            try
            {
                if (CallFrom == "PrivacyPolicy")
                {
                    lblHeader.Text = "Privacy Policy";
                    liveSource.Url = ModCommon.BaseURL + "/APP/privacy-policy.asp";
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "FairGaming")
                {
                    lblHeader.Text = "Fair Gaming";
                    liveSource.Url = ModCommon.BaseURL + "/app/fair-gaming.asp";
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "MyAccount")
                {
                    lblHeader.Text = "My Account";
                    Encryption objEncryption = new Encryption();
                    // Pipe-separated fields in fixed order: email, password, skin id, a literal 0,
                    // then ModCommon.GetRandomString(); the whole string is encrypted next.
                    string sSessionValue = App.objMainUserViewModel.UserEmail + "|" + App.objMainUserViewModel.Password + "|" + App.objMainUserViewModel.SkinID.ToString() + "|" + (0).ToString() + "|" + ModCommon.GetRandomString();
                    var EncryptedSessionValue = objEncryption.Encrypt(sSessionValue);
                    // The session holds the password, so it is posted as a form field and never
                    // put in the address, where logs, history and proxies keep it.
                    HtmlWebViewSource sessionSource = new HtmlWebViewSource();
                    // The onload handler submits the hidden form at once, so the view navigates to
                    // setSession2.asp with the value in field sid.
                    sessionSource.Html = "<html><body bgcolor=\"#0A0A0A\" onload=\"document.forms[0].submit()\"><form method=\"post\" action=\"" + ModCommon.BaseURL + "/myaccount/setSession2.asp\"><input type=\"hidden\" name=\"sid\" value=\"" + Uri.UnescapeDataString(EncryptedSessionValue) + "\" /></form></body></html>";
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = sessionSource;
                }
                else if (CallFrom == "TermsOfServices")
                {
                    lblHeader.Text = "Terms & Condition";
                    liveSource.Url = ModCommon.BaseURL + "/app/terms.asp";
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "IOSPrivacyPolicy")
                {
                    lblHeader.Text = "Privacy Policy";
                    liveSource.Url = ModCommon.BaseURL + "/privacy-policy.asp";
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else
                {
                    // Fallback: CallFrom itself becomes the URL, so callers must pass a full
                    // address here.
                    lblHeader.Text = "Sponser";
                    liveSource.Url = CallFrom;
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ProfileWebView LoadContent " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // The count guard avoids popping when no popup is open; the pop is not awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ProfileWebView OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled, so default back handling runs.
            return false;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clearing Content lets go of the web view and its page, so this instance shows
            // nothing if displayed again.
            this.Content = null;
            IsPageOpen = false;
        }
    }
}
