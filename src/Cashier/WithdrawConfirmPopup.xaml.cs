/*
 * Shows a summary of a pending withdrawal from a WithdrawConditionsData object and asks the user
 * to confirm or cancel it. The labels are filled each time the page appears. Confirming is
 * accepted only when the eligible amount is above zero. Each button first removes the popup from
 * the popup stack and then raises PopupConfirm or PopupClose, so the caller acts after the popup
 * is gone.
 */
using System;
using TouchEffect.EventArgs;
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelbeTo.Views.CocossharpGameTable.POPUPPAGES;
using System.Threading.Tasks;
using System.Linq;

namespace VelbeTo.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WithdrawConfirmPopup : PopupPage
    {

        /// <summary>
        /// Raised after the popup is removed, only when Yes is tapped and the eligible amount is
        /// above zero.
        /// </summary>
        public event PopupCloseDelegate PopupConfirm;

        /// <summary>
        /// Raised by No, by the close button and by the hardware back button.
        /// </summary>
        public event PopupCloseDelegate PopupClose;

        public bool IsPageOpen = false;

        private WithdrawConditionsData ObjWithdrawData;

        public WithdrawConfirmPopup(WithdrawConditionsData ObjWithdraw)
        {
            InitializeComponent();
            ObjWithdrawData = ObjWithdraw;

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Refills the labels on every appearance from the data held since construction.
            ShowWithdrawDataList();
        }

        public void ShowWithdrawDataList()
        {
            try
            {
                lblWithdrawAmount.Text = "Withdraw Amount : " + ObjWithdrawData.WithdrawAmount;
                lblActualWithdrawAmount.Text = "Eligible Withdraw Amount: " + ObjWithdrawData.ActualWithdraw;
                lblWagerCharge.Text = "Wager Charge : " + ObjWithdrawData.WagerCharge;
                lblAccumWager.Text = "Accumulated Wager : " + ObjWithdrawData.AccumWagere;
                lblExpectedVIP.Text = "Expected VIP Point : " + ObjWithdrawData.ExpectedVIPPoint;
                lblAccumVIP.Text = "Accumulated VIP : " + ObjWithdrawData.AccumVIP;
                lblTDS.Text = "TDS Amount : " + ObjWithdrawData.TDSAmount;

                // For example, TotalWithdrawal "500" and TotalDeposit "200" give 300 and the label
                // "300 = 500 - 200 ". A non-numeric value throws here and is logged, so the labels
                // set above stay filled and this one keeps its old text.
                double FormulaValues = Convert.ToDouble(ObjWithdrawData.TotalWithdrawal) - Convert.ToDouble(ObjWithdrawData.TotalDeposit);
                lblFormulaValues.Text = string.Format("{0} = {1} - {2} ", FormulaValues, ObjWithdrawData.TotalWithdrawal, ObjWithdrawData.TotalDeposit);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowWithdrawDataList : " + ex.Message);
            }
        }

        async void OnBtnYes(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // A value such as "0" shows the toast and leaves the popup open; a non-numeric
                // value throws and is only logged.
                if (Convert.ToDouble(ObjWithdrawData.ActualWithdraw) > 0)
                {
                    // Closing is awaited before raising the event, so handlers run with this popup
                    // already off the stack.
                    await ClosePopup();
                    PopupConfirm?.Invoke();
                }
                else
                {
                    CustomToast.ShortMessage("Eligible withdraw amount must be greater than zero!!");
                }
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnYes " + ex.Message);
            }
        }
        async void OnBtnNo(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                await ClosePopup();
                PopupClose?.Invoke();
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnNo " + ex.Message);
            }
        }

        async void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                await ClosePopup();
                PopupClose?.Invoke();
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnClosePopup " + ex.Message);
            }
        }

        public async Task ClosePopup()
        {
            try
            {
                // Skips removal when the page is no longer on the stack, for example after a
                // second tap or a back press.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    await PopupNavigation.Instance.RemovePageAsync(this, true);
                }
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup-ClosePopup " + ex.Message);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            PopupClose?.Invoke();
            // Returning false leaves the back press to the popup framework's default handling
            // after PopupClose is raised.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Clearing Content drops the visual tree; because InitializeComponent runs only in the
            // constructor, this instance shows no content if it is pushed again.
            this.Content = null;
        }



    }
}
