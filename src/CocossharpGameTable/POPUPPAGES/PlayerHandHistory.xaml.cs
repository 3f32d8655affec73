/*
 * Declares the page's named view elements as private fields so the page code can reach them, and
 * turns off the listed warnings for these declarations.
 */
#pragma warning disable 1591
#pragma warning disable 0414
#pragma warning disable 0219
#pragma warning disable 0169

namespace VelbeTo.Views.CocossharpGameTable.POPUPPAGES {
    
    
    public partial class PlayerHandHistory : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        private VelbeTo.Views.ActionButton.SubmitImage OnClickHandHistoryImage;
        
        private VelbeTo.Views.ActionButton.SubmitImage OnClickReturnImage;
        
        /// <summary>
        /// LastHandDetails and HandHistoryListGrid are the two views that the toggle images switch
        /// between.
        /// </summary>
        private Xamarin.Forms.Grid LastHandDetails;
        
        private Xamarin.Forms.Label lblHandStartTime;
        
        private Xamarin.Forms.Label lblHandNumber;
        
        private Xamarin.Forms.Label lblHandBlinds;
        
        private Xamarin.Forms.Label lblTourId;
        
        private Xamarin.Forms.ListView LastHandDetailsListView;
        
        private Xamarin.Forms.Grid HandHistoryListGrid;
        
        private Xamarin.Forms.ListView HandHistoryListview;
        
        private Xamarin.Forms.Label lblNoHandsPlayed;
        
        /// <summary>
        /// Overlay that ShowLoder shows while a hand is being fetched.
        /// </summary>
        private VelbeTo.Views.CommanPages.LoadingPage PageLoader;
    }
}
#pragma warning restore 1591
