/*
 * Shows a list of banks in a popup, marks the row the user taps and reports that choice through
 * one of three events, chosen by the caller key given at construction, then closes itself. The
 * selection lives in the rows themselves: the tapped row gets ImageOpacity2 = 1 and the others 0,
 * and each branch finds the choice by filtering on that value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace VelbeTo.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankListPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Holds the same collection as BankListView.ItemsSource, so opacity changes made on its
        /// rows are the ones shown in the list.
        /// </summary>
        IEnumerable<ViewModels.Cashier.CashierViewModel.AllBanks> BankListData;
        private ViewModels.Cashier.CashierViewModel vm = new ViewModels.Cashier.CashierViewModel();
        private string CallFromName;
        public event BankMenuCommandDelegate BankMenuCommand;
        public event SavedBankMenuCommandDelegate SaveBankMenuCommand;
        public event SelectDeposiBankCommandDelegate SelectDepositBankMenuCommand;
        /// <summary>
        /// bankList must be enumerable as AllBanks rows, since it is assigned to BankListData.
        /// CallFrom picks which event fires; any value other than the three checked keys still
        /// marks the row but reports nothing and leaves the popup open.
        /// </summary>
        public BankListPopup(dynamic bankList, string CallFrom)
        {
            this.BindingContext = vm;
            InitializeComponent();
            BankListView.ItemsSource = bankList;
            BankListData = bankList;
            CallFromName = CallFrom;
        }
        private void BankItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A tap that carries no item is ignored.
                if (e.Item == null)
                    return;
                BankListItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                VelbeTo.UtilityClasses.ModCommon.TraceLog("Error Cashier-BankItemTapped " + ex.Message.ToString());
            }
        }

        public async void BankListItemTapped(dynamic tappedBank)
        {
            try
            {
                // Resetting every row first leaves exactly one row marked after the tap; with rows
                // A, B and C, tapping B leaves only B at ImageOpacity2 = 1.
                foreach (var itemsdata in BankListData)
                {
                    itemsdata.ImageOpacity2 = 0;
                    itemsdata.ImageOpacity1 = 1;
                }
                // tappedBank must be the same instance as one in BankListData, otherwise the filters
                // below find no chosen row and nothing is reported.
                tappedBank.ImageOpacity1 = 0;
                tappedBank.ImageOpacity2 = 1;
                if (CallFromName == "CallFromAddBank")
                {
                    // Both lists use the same filter, so their items line up by position, each
                    // normally holding one entry.
                    var selectedBanKID = BankListData.Where(x => x.ImageOpacity2 == 1).Select(x => x.BankID).ToList();
                    var selectedMyName = BankListData.Where(x => x.ImageOpacity2 == 1).Select(x => x.MyBankName).ToList();
                    if (selectedBanKID.Count > 0)
                    {
                        BankMenuCommand?.Invoke(selectedBanKID, selectedMyName);
                        // The popup is closed only after the event has been raised, and only if
                        // the popup stack is not empty.
                        if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                        }
                    }
                }
                else if (CallFromName == "CallFromBankDetails")
                {
                    // Passes the bank name together with its Index so the handler can tell which
                    // saved entry was chosen.
                    var BankName = BankListData.Where(x => x.ImageOpacity2 == 1).Select(x => x.MyBankName).ToList();
                    var SelectedBankIndex = BankListData.Where(x => x.ImageOpacity2 == 1).Select(x => x.Index).ToList();
                    if (BankName.Count > 0)
                    {
                        SaveBankMenuCommand?.Invoke(BankName, SelectedBankIndex);
                        if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                        }
                    }
                }
                else if (CallFromName == "CallFromSelectDepositBank")
                {
                    // SingleOrDefault throws if more than one row is marked; the reset loop above
                    // prevents that, and any exception is caught and logged below.
                    dynamic SelectedOption = BankListData.Where(x => x.ImageOpacity2 == 1).SingleOrDefault();
                    if (SelectedOption != null)
                    {
                        SelectDepositBankMenuCommand?.Invoke(SelectedOption);
                        if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                VelbeTo.UtilityClasses.ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message.ToString());
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception)
            {

            }
           
        }
        /// <summary>
        /// Returns false, so this page does not mark the back press as handled.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

    }
}
