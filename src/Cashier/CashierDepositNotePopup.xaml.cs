/*
 * Popup that shows a deposit-note or withdraw-note grid, chosen by the caller's string, and closes
 * by popping the top of the shared popup stack.
 */
using System;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace VelbeTo.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashierDepositNotePopup : PopupPage
    {
        public CashierDepositNotePopup(string CallFrom)
        {
            InitializeComponent();
            // Any other CallFrom value leaves both grids at their XAML-set visibility.
            if (CallFrom == "CallFromDepositeNote")
            {
                NoteGrid.IsVisible = true;
                WithdrawNoteGrid.IsVisible = false;
            }
            else if (CallFrom == "CallFromWithdrawNote")
            {
                WithdrawNoteGrid.IsVisible = true;
                NoteGrid.IsVisible = false;
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Popping is skipped when the stack is empty.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception EX)
            {
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // False leaves the back press unhandled, so default back handling proceeds.
            return false;
        }
    }
}
