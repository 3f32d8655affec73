/*
 * Shows a popup list of saved banks for a withdrawal and marks the tapped one as selected by
 * swapping two opacity values. It then fetches that bank's saved account details from the view
 * model. The bank name, ID and any details go to subscribers through WithdrawBankMenuCommand
 * before the popup closes.
 */
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Cashier;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankListForWithdrawPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Receives [name, BankID] or, when saved details exist, [name, BankID, detail0, detail1].
        /// </summary>
        public event WithdrawBankMenuCommandDelegate WithdrawBankMenuCommand;
        /// <summary>
        /// Raised only when the fetched details split into at least two parts, and before
        /// WithdrawBankMenuCommand fires.
        /// </summary>
        public event DisableAcctNumFieldWithDrawDelegate DisableAcctNumFieldWithDraw;

        CashierViewModel vm = new CashierViewModel();
        IEnumerable<CashierViewModel.AllBanks> BankListData;
        public BankListForWithdrawPopup(object bankList)
        {
            this.BindingContext = vm;
            InitializeComponent();

            System.Collections.ObjectModel.ObservableCollection<CashierViewModel.AllBanks> observable = new System.Collections.ObjectModel.ObservableCollection<CashierViewModel.AllBanks>();
            // bankList is enumerated dynamically, so each item must expose MyBankName and BankID or
            // this throws at runtime.
            foreach (var BanksItem in (dynamic)bankList)
            {
                CashierViewModel.AllBanks allBanks = new CashierViewModel.AllBanks();
                // Unselected state: first image shown, second hidden. BankListItemTapped reverses
                // this for the chosen bank.
                allBanks.ImageOpacity1 = 1;
                allBanks.ImageOpacity2 = 0;
                allBanks.MyBankName = BanksItem.MyBankName;
                allBanks.BankID = BanksItem.BankID;
                observable.Add(allBanks);
            }

            vm.WithdrawSavedBankList = observable;
            // BankListData, the view model and the ListView all share one collection, so opacity
            // changes made in the tap handler are the ones the list displays.
            BankListData = vm.WithdrawSavedBankList;
            BankListView.ItemsSource = vm.WithdrawSavedBankList;
        }

        private void BankItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;

                BankListItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankItemTapped " + ex.Message);
            }
        }

        public async void BankListItemTapped(dynamic tappedBank)
        {
            try
            {
                foreach (var Item in BankListData)
                {
                    // Resetting every item first leaves at most one bank marked selected.
                    Item.ImageOpacity2 = 0;
                    Item.ImageOpacity1 = 1;
                }

                tappedBank.ImageOpacity1 = 0;
                tappedBank.ImageOpacity2 = 1;

                List<string> ArrBank = new List<string>();
                // Finds the bank selected just above. The loop's break keeps only the first match,
                // so ArrBank[1] is its BankID.
                var myBankData = BankListData.Where(x => x.ImageOpacity2 == 1);
                foreach (var Bank in myBankData)
                {
                    ArrBank.Add(Bank.MyBankName);
                    ArrBank.Add(Bank.BankID);
                    break;
                }

                // The server keeps the account details by BankID.
                string Response = await vm.GetPlayerWithdrawAccountDetials(ArrBank[1]);
                // The response is a JSON-encoded string, so it is decoded to plain text before
                // splitting.
                var BankDetails = JsonConvert.DeserializeObject<string>(Response);
                if (!string.IsNullOrWhiteSpace(BankDetails))
                {
                    var arrBankDetails = BankDetails.Split(new char[] { '|' });
                    // Needs at least one '|'. For example, "A|B" adds "A" and "B", giving four
                    // entries. Any parts past the second are ignored.
                    if (arrBankDetails.Length > 1)
                    {
                        ArrBank.Add(arrBankDetails[0]);
                        ArrBank.Add(arrBankDetails[1]);

                        DisableAcctNumFieldWithDraw?.Invoke();
                    }
                }

                if (ArrBank.Count > 0)
                {
                    WithdrawBankMenuCommand?.Invoke(ArrBank);

                    // Pops only when a popup is open.
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        await PopupNavigation.Instance.PopAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message);
            }
        }

        async void OnBtnClosePopup(System.Object sender, System.EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync();
                }
            }
            catch
            {

            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves back-button handling to the default behaviour.
            return false;
        }
    }
}
