using System;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.Views.CommanPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.GameTables
{
    /// <summary>
    /// One game table. It joins its table over the socket and follows the server's lines for it:
    /// a hand start deals the card stack, an ICM offer shows the deal view, and a lost connection
    /// shows the close-table view. A table that needs the player's location asks for it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameTable : ContentPage, IDisposable
    {
        private Image DealCards1, DealCards2, DealCards3, DealCards4, DealCards5, DealCards6, DealCards7, DealCards8, DealCards9, DealCards10;
        private bool IsWatcher;

        /// <summary>"12" for a cash table, "4-2" for table 2 of tournament 4.</summary>
        public string TableID { get; }

        /// <summary>The card back the player chose, which the deal stack shows.</summary>
        public ImageSource TableDealCard { get; private set; }

        public GameTable(string tableID, string tableName)
        {
            TableID = tableID;
            Title = tableName;
            TableDealCard = ImageSource.FromFile(SettingsImplementationChanges.BACKCARDNAME);
            BindingContext = this;
            InitializeComponent();
            lblTableName.Text = tableName;
            CloseTableView.PopupCommand += OnPopupCommand;
            DealDetailsView.PopupCommand += OnPopupCommand;
            InitializePopups();
            App.objMainUserViewModel.CommandReceived += OnServerCommand;
            App.objMainUserViewModel.objAsyncSocketClient.Disconnected += OnDisconnected;
            MessagingCenter.Subscribe<App>(this, "ChangeTableTheme", sender => OnChangeTableTheme());
            Send("JOINTABLE");
        }

        private void Send(string command)
        {
            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(command + "\t" + TableID);
        }

        /// <summary>The server's lines for this table: command, table id, then the command's fields.</summary>
        private void OnServerCommand(string[] fields)
        {
            try
            {
                if (fields.Length < 2 || fields[1] != TableID)
                    return;
                switch (fields[0])
                {
                    case "JOINTABLE":
                        OnJoined(fields);
                        break;
                    case "HANDSTART":
                        DealCards();
                        break;
                    case "ICMDEAL":
                        DealDetailsView.IsVisible = true;
                        DealDetailsView.LoadTourneyDealInfo(fields[2], int.Parse(fields[3]), int.Parse(fields[4]));
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-OnServerCommand " + ex.Message);
            }
        }

        /// <summary>JOINTABLE, id, OK and the table as JSON; or FAIL and the reason.</summary>
        private void OnJoined(string[] fields)
        {
            if (fields[2] != "OK")
            {
                CustomToast.ShortMessage(fields[3]);
                (Parent as MultiGameTable)?.CloseTable(TableID);
                return;
            }
            // A seat takes its buy-in: the navigation bar shows the balance left.
            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute("CREDITINFO\n");
            JObject table = JObject.Parse(fields[3]);
            IsWatcher = (bool)table["IsWatcher"];
            if (IsWatcher && TableID.Contains("-"))
                MessagingCenter.Send((App)Application.Current, "AddTourneyWatcherTables", table.ToObject<TournamentInfo>());
            if ((bool)table["IsLocation"])
            {
                GPSPopup gpsPopup = new GPSPopup(false, !IsWatcher);
                gpsPopup.OnGpsDisallowClicked += Send;
                PopupNavigation.Instance.PushAsync(gpsPopup);
            }
        }

        /// <summary>The table takes the card back the player has just saved.</summary>
        private void OnChangeTableTheme()
        {
            TableDealCard = ImageSource.FromFile(SettingsImplementationChanges.BACKCARDNAME);
            OnPropertyChanged(nameof(TableDealCard));
        }

        private void OnDisconnected()
        {
            CloseTableView.IsVisible = true;
        }

        /// <summary>
        /// CLOSETABLE from the close-table view leaves the table; the deal view's answer goes to the
        /// server, and an accepted deal's payout shows in the navigation bar.
        /// </summary>
        private void OnPopupCommand(string[] command)
        {
            if (command[0] == "CLOSETABLE")
                (Parent as MultiGameTable)?.CloseTable(TableID);
            else
                Send(command[0]);
            if (command[0] == "ICMACCEPT")
                App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute("CREDITINFO\n");
        }

        /// <summary>Tells the server the player leaves the table and stops following it.</summary>
        public void Leave()
        {
            Send("CLOSETABLE");
            if (IsWatcher && TableID.Contains("-"))
                MessagingCenter.Send((App)Application.Current, "RemoveTourneyWatcherTables", TableID);
            Dispose();
        }

        public void Dispose()
        {
            App.objMainUserViewModel.CommandReceived -= OnServerCommand;
            App.objMainUserViewModel.objAsyncSocketClient.Disconnected -= OnDisconnected;
            MessagingCenter.Unsubscribe<App>(this, "ChangeTableTheme");
            DealDetailsView.ClosePopup();
            DisposePopups();
        }
    }
}
