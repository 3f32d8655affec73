namespace VelbeTo.Views.Cashier
{
    /// <summary>
    /// Caption/value pair for one entry on the withdrawal screen; both properties start null.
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
