/*
 * Code-behind for the cashier's withdraw section. Each handler awaits a CashierViewModel call,
 * opens a popup built from the result, and subscribes to that popup's events, which fill the
 * page's fields or start a follow-up server call. A bank picked in one popup is kept in a field
 * until a later button press sends it, so Withdraw and Save Bank fail their checks until a bank
 * has been chosen. Each handler catches its own exceptions and writes them to ModCommon.TraceLog,
 * so errors never reach the user as more than a missing result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Cashier;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Cashier
{
    /// <summary>
    /// The cashier's withdraw section: the balance and pending requests, the bank and amount of a
    /// withdrawal, and the player's saved banks.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Withdraw : ContentView
    {
        /// <summary>
        /// One view model is shared by every handler, and all server calls go through it.
        /// </summary>
        readonly CashierViewModel vm = new CashierViewModel();
        /// <summary>
        /// Set only by the saved-bank popup's callback. It stays null until a bank is picked, and
        /// OnBtnWithdraw refuses to continue while it is null.
        /// </summary>
        string withdrawBankId;
        /// <summary>
        /// Set by the add-bank popup's callback. While it is null, OnBtnSaveBank stops before
        /// calling the server.
        /// </summary>
        string newBankId;
        /// <summary>
        /// Kept so that a second tap does not open another pending-requests popup while this one
        /// reports IsPageOpen.
        /// </summary>
        CancelWithdrawRequest pendingRequestsPopup;

        public Withdraw()
        {
            InitializeComponent();
        }

        /// <summary>Reads the pending requests again and asks the server for the balance.</summary>
        public async void RefreshWithdrawTab()
        {
            try
            {
                // An empty list shows 0 requests and a converted sum of 0. For example, requests
                // of 100 and 250 show "2" and pass 350 to the converter with the "CurrencySymbol"
                // parameter.
                List<PendingTransList> pending = (await vm.GetPlayerPendingTransactions()).ObjPendingTransactions;
                BindableLayout.SetItemsSource(WithdrawSummary, new List<WithdrawData>
                {
                    new WithdrawData { DisplayKey = "Pending requests", DisplayValue = pending.Count.ToString() },
                    new WithdrawData { DisplayKey = "Pending amount", DisplayValue = (string)new CurrencyConverter().Convert(pending.Sum(p => p.Amount), typeof(string), "CurrencySymbol", null) }
                });
                // The balance is not returned here. This line only sends the CREDITINFO command
                // with its trailing newline over the shared socket client.
                App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute("CREDITINFO\n");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Withdraw RefreshWithdrawTab " + ex.Message);
            }
        }

        async void OnPendingRequests(object sender, EventArgs e)
        {
            try
            {
                if (pendingRequestsPopup != null && pendingRequestsPopup.IsPageOpen)
                    return;
                pendingRequestsPopup = new CancelWithdrawRequest(await vm.GetPlayerPendingTransactions()) { IsPageOpen = true };
                // Lets the popup call back into RefreshWithdrawTab. Each newly created popup gets
                // its own subscription.
                pendingRequestsPopup.RefreshWithdrawTab += RefreshWithdrawTab;
                await PopupNavigation.Instance.PushAsync(pendingRequestsPopup);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Withdraw OnPendingRequests " + ex.Message);
            }
        }

        /// <summary>
        /// Lists the saved banks; the chosen one's account details fill in, and the account field
        /// is locked when the server keeps them.
        /// </summary>
        async void OnSelectWithdrawBank(object sender, EventArgs e)
        {
            try
            {
                BankListForWithdrawPopup popup = new BankListForWithdrawPopup(await vm.GetPlayerWithdrawBanks());
                // Re-enabled on every open, so a lock left by an earlier choice is cleared. The
                // popup's event locks the field again when needed.
                txtAccountNumber.IsEnabled = true;
                popup.DisableAcctNumFieldWithDraw += () => txtAccountNumber.IsEnabled = false;
                popup.WithdrawBankMenuCommand += bankData =>
                {
                    lblWithdrawBank.Text = bankData[0];
                    withdrawBankId = bankData[1];
                    // Entry 0 is shown as the bank name and entry 1 is kept as the id. The account
                    // number and IFSC are taken only when the list has more than three entries. A
                    // two-entry list therefore empties both fields instead of leaving old values.
                    txtAccountNumber.Text = bankData.Count > 3 ? bankData[2] : "";
                    txtIFSC.Text = bankData.Count > 3 ? bankData[3] : "";
                };
                await PopupNavigation.Instance.PushAsync(popup);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Withdraw OnSelectWithdrawBank " + ex.Message);
            }
        }

        void OnWithdrawNotes(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PushAsync(new CashierDepositNotePopup("CallFromWithdrawNote"));
        }

        /// <summary>Shows the server's breakdown of the withdrawal; confirming it sends the request.</summary>
        async void OnBtnWithdraw(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // All three are required. TryGetAmount both checks the amount text and yields the
                // number used for the conditions and the request.
                if (withdrawBankId == null || string.IsNullOrWhiteSpace(txtAccountNumber.Text) || !CashierViewModel.TryGetAmount(txtWithdrawAmount.Text, out double amount))
                {
                    CustomToast.ShortMessage("Please select a bank and enter the account number and amount");
                    return;
                }
                // The lambda below captures this parsed amount. Editing the amount field while the
                // popup is open does not change what is sent.
                WithdrawConfirmPopup popup = new WithdrawConfirmPopup(await vm.GetWithdrawConditions(amount)) { IsPageOpen = true };
                // The Task from SendWithdrawRequest is not awaited by the event. Its errors are
                // handled inside that method.
                popup.PopupConfirm += () => SendWithdrawRequest(amount);
                await PopupNavigation.Instance.PushAsync(popup);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Withdraw OnBtnWithdraw " + ex.Message);
            }
        }

        async Task SendWithdrawRequest(double amount)
        {
            try
            {
                // The account and IFSC fields are read now, at confirm time. A blank IFSC field
                // whose Text is null is passed on as null.
                CashierReply reply = await vm.SendWithdrawRequest(amount, withdrawBankId, txtAccountNumber.Text.Trim(), txtIFSC.Text?.Trim());
                CustomToast.ShortMessage(reply.Message);
                if (reply.IsSuccess)
                {
                    // Only a successful reply clears the amount and refreshes the summary. On
                    // failure the input stays for another try.
                    txtWithdrawAmount.Text = "";
                    RefreshWithdrawTab();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Withdraw SendWithdrawRequest " + ex.Message);
            }
        }

        async void OnAddBank(object sender, EventArgs e)
        {
            try
            {
                BankListPopup popup = new BankListPopup(await vm.GetBankList(), "CallFromAddBank");
                popup.BankMenuCommand += (bankIds, bankNames) =>
                {
                    // Only the first id and name of the selection are used.
                    newBankId = bankIds[0];
                    lblAddBank.Text = bankNames[0];
                };
                await PopupNavigation.Instance.PushAsync(popup);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Withdraw OnAddBank " + ex.Message);
            }
        }

        /// <summary>Saves the chosen bank with its account details among the player's withdrawal banks.</summary>
        async void OnBtnSaveBank(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                if (newBankId == null || string.IsNullOrWhiteSpace(txtNewAccountNumber.Text))
                {
                    CustomToast.ShortMessage("Please select a bank and enter the account number");
                    return;
                }
                // The entry fields are left filled after saving, whatever the reply.
                CashierReply reply = await vm.AddPlayerBank(newBankId, txtNewAccountNumber.Text.Trim(), txtNewIFSC.Text?.Trim());
                CustomToast.ShortMessage(reply.Message);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Withdraw OnBtnSaveBank " + ex.Message);
            }
        }

        /// <summary>Lists the saved banks; the chosen one's account details are shown.</summary>
        async void OnMyBanks(object sender, EventArgs e)
        {
            try
            {
                List<CashierViewModel.AllBanks> savedBanks = await vm.GetPlayerWithdrawBanks();
                BankListPopup popup = new BankListPopup(savedBanks, "CallFromBankDetails");
                popup.SaveBankMenuCommand += async (bankNames, bankIndexes) =>
                {
                    try
                    {
                        // The indexes point into savedBanks, the same list the popup was built
                        // from, so they match the rows shown. The reply is a JSON-encoded string
                        // whose parts are separated by pipes. For example, "123|ABC" is shown as
                        // "Name: 123 / ABC".
                        string details = JsonConvert.DeserializeObject<string>(await vm.GetPlayerWithdrawAccountDetials(savedBanks[bankIndexes[0]].BankID));
                        lblSavedBankDetails.Text = bankNames[0] + ": " + details.Replace("|", " / ");
                    }
                    catch (Exception ex)
                    {
                        // This callback runs after OnMyBanks has returned, so the outer catch
                        // cannot see its errors and it needs its own.
                        ModCommon.TraceLog("Error Withdraw SaveBankMenuCommand " + ex.Message);
                    }
                };
                await PopupNavigation.Instance.PushAsync(popup);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Withdraw OnMyBanks " + ex.Message);
            }
        }
    }

    /// <summary>
    /// One label and value row in the summary bound to WithdrawSummary.
    /// </summary>
    public class WithdrawData
    {
        public string DisplayKey
        {
            get;
            set;
        }

        public string DisplayValue
        {
            get;
            set;
        }
    }
}
