using System.Linq;
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Lobby;
using VelbeTo.Views.Lobby;
using Xamarin.Forms;

namespace VelbeTo.Views.GameTables
{
    /// <summary>
    /// The tab that holds the open game tables, one page each: a table handed over by the lobby or
    /// the active list is opened (up to ModCommon.MaxTableOpenCount) or brought to the front.
    /// </summary>
    public class MultiGameTable : TabbedPage
    {
        readonly ObjInvokeGameTable invokeGameTable;

        public MultiGameTable(ObjInvokeGameTable objInvokeGameTable)
        {
            Title = "Tables";
            // The tables of a main page this one replaces stop following the server's lines.
            foreach (GameTable table in ModCommon.ActiveGameList.Values)
                table.Dispose();
            ModCommon.ActiveGameList.Clear();
            ModCommon.IsGameTableOpen = false;
            invokeGameTable = objInvokeGameTable;
            invokeGameTable.UpdateMultiTable += tableData => ShowTable(TableOf(tableData));
            MessagingCenter.Subscribe<App, string>(Application.Current as App, "CloseTableFromActiveList", (sender, TableID) => CloseTable(TableID));
            MessagingCenter.Subscribe<App>(Application.Current as App, "RemoveGameLoadingPage", sender => ModCommon.ClosePopupPage());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ModCommon.IsGameTableOpen = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ModCommon.IsGameTableOpen = false;
        }

        /// <summary>Back from a table shows the lobby; the table stays open.</summary>
        protected override bool OnBackButtonPressed()
        {
            MessagingCenter.Send((App)Application.Current, "ShowTableGameTable", false);
            return true;
        }

        /// <summary>The table id and name of a lobby table.</summary>
        static string[] TableOf(RingGameTable table) => new[] { table.TableId.ToString(), table.TableName };

        /// <summary>The table id and name of a card of the active list.</summary>
        static string[] TableOf(GameLobbyViewModel.ActiveTableTabModel table) =>
            new[] { table.GameTableID, table.IsTable ? table.DisplayTableName : table.DisplayTournamentName };

        /// <summary>
        /// A table may open when it is open already or fewer than ModCommon.MaxTableOpenCount are;
        /// else the lobby's toast says so and the caller leaves the screen as it is.
        /// </summary>
        public static bool MayOpen(string tableID)
        {
            if (ModCommon.ActiveGameList.ContainsKey(tableID) || ModCommon.ActiveGameList.Count < ModCommon.MaxTableOpenCount)
                return true;
            CustomToast.ShortMessage("You can open only " + ModCommon.MaxTableOpenCount + " tables at a time");
            return false;
        }

        void ShowTable(string[] table)
        {
            if (!MayOpen(table[0]))
                return;
            if (!ModCommon.ActiveGameList.TryGetValue(table[0], out GameTable gameTable))
            {
                gameTable = new GameTable(table[0], table[1]);
                ModCommon.ActiveGameList.Add(table[0], gameTable);
                Children.Add(gameTable);
                // The active list and its count follow once the server has seated the player.
                MessagingCenter.Send((App)Application.Current, "ActiveTableListAndCount");
            }
            CurrentPage = gameTable;
        }

        /// <summary>
        /// Leaves the table; one that is not open here is left at the server all the same. With
        /// the last table gone the tabs go back to the lobby.
        /// </summary>
        public void CloseTable(string TableID)
        {
            if (ModCommon.ActiveGameList.TryGetValue(TableID, out GameTable gameTable))
            {
                ModCommon.ActiveGameList.Remove(TableID);
                Children.Remove(gameTable);
                gameTable.Leave();
                MessagingCenter.Send((App)Application.Current, "ActiveTableList");
            }
            else
            {
                App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute("CLOSETABLE\t" + TableID);
            }
            if (!Children.Any() && ModCommon.IsGameTableOpen)
                MessagingCenter.Send((App)Application.Current, "ShowTableGameTable", false);
        }
    }
}
