using System.Collections.Generic;
using VelbeTo.ViewModels.Cashier;

namespace VelbeTo.Views.Cashier
{
    /// <summary>The chosen withdrawal bank: name, id, then its account number and IFSC when the server keeps them.</summary>
    public delegate void WithdrawBankMenuCommandDelegate(List<string> bankData);

    public delegate void DisableAcctNumFieldWithDrawDelegate();

    public delegate void BankMenuCommandDelegate(List<string> bankIds, List<string> bankNames);

    public delegate void SavedBankMenuCommandDelegate(List<string> bankNames, List<int> bankIndexes);

    public delegate void SelectDeposiBankCommandDelegate(CashierViewModel.AllBanks selectedBank);

    public delegate void RefreshWithdrawTabDelegate();
}
