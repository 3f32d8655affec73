using VelbeTo.Views.Lobby;
using Xamarin.Forms;

namespace VelbeTo.Views.GameTables
{
    /// <summary>The tab that holds the open game tables.</summary>
    public class MultiGameTable : ContentPage
    {
        readonly ObjInvokeGameTable invokeGameTable;

        public MultiGameTable(ObjInvokeGameTable objInvokeGameTable)
        {
            Title = "Tables";
            invokeGameTable = objInvokeGameTable;
        }
    }
}
