/*
 * A popup page that shows the app version, writes the screen metrics to the trace log when built,
 * and opens mail or social links on tap. Each link handler builds a Uri and passes its string to
 * openURL, which hands it to the device. Every handler swallows exceptions, so a failed open does
 * nothing visible.
 */
namespace VelbeTo.Views.Profile {
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactPopup : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        public ContactPopup() {
            this.InitializeComponent();
            // lblVersionNumber comes from the XAML, so this must run after InitializeComponent.
            this.lblVersionNumber.Text = ("V " + UtilityClasses.ModCommon.CurrentVersion);
            UtilityClasses.ModCommon.TraceLog(((((("Height= " + App.DisplayScreenHeight.ToString()) 
                            + (" Width= " + App.DisplayScreenWidth.ToString())) 
                            + (" Density= " + App.DSF.ToString())) 
                            + (" ScaleX= " + App.DisplayScaleX.ToString())) 
                            + (" ScaleY= " + App.DisplayScaleY.ToString())) 
                            + (" BarHeight= " + App.BarHeight.ToString()));
        }
        
        private void OnBtnClosePopup(object sender, System.EventArgs args) {
            try {
                // Popping only when the stack holds a popup keeps PopAsync from being called on an
                // empty stack; the true argument animates the close.
                if ((Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)) {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (System.Exception ) {
            }
        }
        
        protected override void OnDisappearing() {
            base.OnDisappearing();
            // Setting Content to null drops the popup's view tree each time it leaves the screen.
            this.Content = null;
        }
        
        private void onTapMail(object sender, System.EventArgs args) {
            try {
                Uri uri = null;
                // Play-money users get a different mail recipient from other users.
                if (UtilityClasses.ModCommon.IsPlayMoneyUser) {
                    uri = new Uri("mailto:info@company.example");
                }
                else {
                    uri = new Uri("mailto:care@company.example");
                }
                
                this.openURL(uri.ToString());
            }
            catch (System.Exception ) {
            }
        }
        
        private void onTapFB(object sender, System.EventArgs args) {
            try {
                Uri uri = new Uri("https://www.facebook.com/ExampleCardroom/");
                this.openURL(uri.ToString());
            }
            catch (System.Exception ) {
            }
        }
        
        private void onTapTwitter(object sender, System.EventArgs args) {
            try {
                Uri uri = new Uri("https://twitter.com/ExampleCardroom");
                this.openURL(uri.ToString());
            }
            catch (System.Exception ) {
            }
        }
        
        private void openURL(string url) {
            try {
                // Device.OpenUri passes the URI to the platform, which picks the app for it, such
                // as the mail client for a mailto link.
                Device.OpenUri(new Uri(url));
            }
            catch (Exception ) {
            }
        }
        
        protected override bool OnBackButtonPressed() {
            // Returning false leaves the back press unhandled, so the default back handling goes
            // ahead.
            return false;
        }
    }
}
