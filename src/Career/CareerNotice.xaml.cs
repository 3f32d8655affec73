/*
 * Popup page whose close handler removes the topmost popup from the Rg.Plugins popup stack with
 * animation.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Career
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CareerNotice : PopupPage
    {
        public CareerNotice()
        {
            InitializeComponent();
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Pops only when at least one popup is open, so an empty stack is left alone.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception e)
            {
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false marks the back press as unhandled, so default handling proceeds.
            return false;
        }
    }
}
