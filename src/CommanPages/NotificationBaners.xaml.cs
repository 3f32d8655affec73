/*
 * Shows a popup with app notifications in a web view that loads a page under ModCommon.BaseURL,
 * and raises PopupClose whenever the popup disappears. The constructor sets the view model as
 * binding context, builds the XAML, then starts the load without awaiting it.
 */
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.CommanPages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationBaners : Rg.Plugins.Popup.Pages.PopupPage
    {
        CommonPagesViewModel vm = new CommonPagesViewModel();
        /// <summary>
        /// Raised from OnDisappearing after the base handler runs.
        /// </summary>
        public event PopupCloseEvent PopupClose;
        public NotificationBaners()
        {
            BindingContext = vm;
            InitializeComponent();
            GetNotificationList();
        }


        /// <summary>
        /// Async void, so the constructor cannot await it; any failure is swallowed here.
        /// </summary>
        public async void GetNotificationList()
        {
            try
            {
                UrlWebViewSource liveSource = new UrlWebViewSource();
                liveSource.Url = ModCommon.BaseURL + "/app/AppNotification.asp";
                HtmlWebViewSource htmlSource = new HtmlWebViewSource();
                // A dark empty page is shown for one second before the live URL replaces it.
                htmlSource.Html = "<html><body bgcolor=\"#0A0A0A\"></body></html>";
                WV_AppNotifications.Source = htmlSource;
                await Task.Delay(1000);
                WV_AppNotifications.Source = liveSource;
            }
            catch (Exception)
            {
            }
        }

        private void OnOK(VisualElement sender, TouchCompletedEventArgs args)
        {
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Popping only when the stack is non-empty; the task is not awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception)
            {
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // False means not handled, so the default back behaviour runs.
            return false;
        }



        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // Null-conditional, so having no subscribers is fine.
                PopupClose?.Invoke();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error NotificationBaners OnDisappearing " + e.Message);

            }
        }
    }
}
