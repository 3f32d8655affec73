using Android.Runtime;

namespace VelbeTo.Views.CommanPages {
    public partial class ConfirmationPage : global::Rg.Plugins.Popup.Pages.PopupPage {





        global::Xamarin.Forms.Label lblCloseAppHeader;
        global::Xamarin.Forms.Image ImgClosePopup;
        global::Xamarin.Forms.Label lblBodyMsg;
        global::Xamarin.Forms.Image ImgFooterBG;
        global::VelbeTo.Views.ActionButton.SubmitImage ImgYes;
        global::VelbeTo.Views.ActionButton.SubmitImage ImgNo;
        
        /// <summary>
        /// Fields are filled by name lookup after the XAML is loaded; each name must match an
        /// x:Name in the markup, or the field stays null.
        /// </summary>
        void InitializeComponent ()
        {
            // Loading must come first, since FindByName searches the tree this call builds.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof (ConfirmationPage));
            lblCloseAppHeader = this.FindByName<global::Xamarin.Forms.Label> ("lblCloseAppHeader");
            ImgClosePopup = this.FindByName<global::Xamarin.Forms.Image> ("ImgClosePopup");
            lblBodyMsg = this.FindByName<global::Xamarin.Forms.Label> ("lblBodyMsg");
            ImgFooterBG = this.FindByName<global::Xamarin.Forms.Image> ("ImgFooterBG");
            ImgYes = this.FindByName<global::VelbeTo.Views.ActionButton.SubmitImage> ("ImgYes");
            ImgNo = this.FindByName<global::VelbeTo.Views.ActionButton.SubmitImage> ("ImgNo");
        }
    }
}
