/*
 * Shows a yes/no popup page. Yes removes the popup and then raises PopupClose, while No and the
 * close button only remove it. Every removal goes through ClosePopup, which acts only while
 * IsPageOpen is set and the page is still on the popup stack. OnDisappearing clears that flag.
 */
using VelbeTo.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Cashier
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClosePaymentGatewayPopup : PopupPage
    {
        /// <summary>
        /// The code that shows the popup must set this to true; while it is false, ClosePopup
        /// leaves the page on the stack.
        /// </summary>
        public bool IsPageOpen;

        public event CocossharpGameTable.POPUPPAGES.PopupCloseDelegate PopupClose;

        public ClosePaymentGatewayPopup()
        {
            InitializeComponent();
        }


        private async void OnBtnYes(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            { 
                await ClosePopup(); 
                // Raised only after removal is awaited. ClosePopup logs its own exceptions, so the
                // event fires even if removal failed.
                PopupClose?.Invoke();
                return;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClosePaymentGatewayPopup OnBtnYes " + ex.Message);
            }
        }

        private async void OnBtnNo(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                await ClosePopup();
                return;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClosePaymentGatewayPopup OnBtnNo " + ex.Message);
            }
        }

        private async void OnBtnClosePopup(System.Object sender, EventArgs args)
        {
            await ClosePopup();
        }

        public async Task ClosePopup()
        {
            try
            {
                // The stack check stops a second call, such as a double tap, from removing a page
                // that is already gone.
                if (this.IsPageOpen && PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    await PopupNavigation.Instance.RemovePageAsync(this, true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClosePaymentGatewayPopup-ClosePopup " + ex.Message);
            }
        }

        protected override bool OnBackButtonPressed() { return false; }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.IsPageOpen = false;
            // Detaches the page's views once it leaves the screen.
            this.Content = null;
        }
    }
}
