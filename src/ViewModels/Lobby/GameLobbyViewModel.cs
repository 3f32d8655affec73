/*
 * Holds the state the cash lobby page binds to, along with its server calls. GetLobbyTables sends
 * the current LobbyFilters. GetActiveTables refills, in place, the two observable lists of tables
 * the player sits at and watches. Tournament tables are also added to or dropped from the watcher
 * list locally. Pull to refresh goes back to the page through the UpdateActiveTableLobby event.
 * Every notifying property goes through Set, which raises PropertyChanged even when the value has
 * not changed.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.WebCall;
using Xamarin.Forms;

namespace VelbeTo.ViewModels.Lobby
{
    /// <summary>
    /// The cash lobby (its tables, tabs, filter and menu state), the player's active and watched
    /// tables, and the table password the password panel asks for.
    /// </summary>
    public class GameLobbyViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>Asks the page to load its tables again (pull to refresh).</summary>
        public event Action UpdateActiveTableLobby;

        public GameLobbyViewModel()
        {
            // IsRefreshing is cleared as soon as the event's handlers return, without waiting for
            // any work they start.
            FlowListRefreshCommand = new Command(() =>
            {
                UpdateActiveTableLobby?.Invoke();
                IsRefreshing = false;
            });
        }

        /// <summary>
        /// One LobbyFilters object for the view model's life; GetLobbyTables reads it at each call.
        /// </summary>
        public LobbyFilters LobbyFilters { get; } = new LobbyFilters();

        public ICommand FlowListRefreshCommand { get; }
        /// <summary>
        /// The same command object as FlowListRefreshCommand, so both lists refresh the same way.
        /// </summary>
        public ICommand ActiveTableRefreshCommand => FlowListRefreshCommand;

        public ObservableCollection<ActiveTableTabModel> Items { get; } = new ObservableCollection<ActiveTableTabModel>();
        public ObservableCollection<ActiveTableTabModel> WatcherItems { get; } = new ObservableCollection<ActiveTableTabModel>();

        /// <summary>
        /// Backing fields of the properties below that notify through Set; the plain
        /// auto-properties further down do not notify.
        /// </summary>
        bool isBusy, isRefreshing, isFilterVisible, isBGFrameVisible, isMenuVisible, isIPhoneMenuVisible, isShowNoDataFoundIcon, isLegendinfoVisible;
        public bool IsBusy { get => isBusy; set => Set(ref isBusy, value); }
        public bool IsRefreshing { get => isRefreshing; set => Set(ref isRefreshing, value); }
        public bool IsFilterVisible { get => isFilterVisible; set => Set(ref isFilterVisible, value); }
        public bool IsBGFrameVisible { get => isBGFrameVisible; set => Set(ref isBGFrameVisible, value); }
        public bool IsMenuVisible { get => isMenuVisible; set => Set(ref isMenuVisible, value); }
        public bool IsIPhoneMenuVisible { get => isIPhoneMenuVisible; set => Set(ref isIPhoneMenuVisible, value); }
        public bool IsShowNoDataFoundIcon { get => isShowNoDataFoundIcon; set => Set(ref isShowNoDataFoundIcon, value); }
        public bool IsLegendinfoVisible { get => isLegendinfoVisible; set => Set(ref isLegendinfoVisible, value); }
        public bool IsVisibleGestureAnimation { get; set; }

        public bool BtnAllSelected { get; set; } = true;
        public bool BtnTexasSelected { get; set; }
        public bool BtnPLOSelected { get; set; }
        public bool BtnHiLoSelected { get; set; }
        public bool Btn5CardsSelected { get; set; }
        public bool Btn6CardsSelected { get; set; }
        public bool Btn7CardsSelected { get; set; }
        public bool BtnFilterSelected { get; set; }

        string imageAllSource = "GameLobbyBtnAllOn", imageTexasSource = "GameLobbyBtnNLHOff", imagePLOSource = "GameLobbyBtnPLOOff",
            imageHILOSource = "GameLobbyBtnHILOOff", image5CardsSource = "GameLobbyBtn5CardsOff", image6CardsSource = "GameLobbyBtn6CardsOff",
            image7CardsSource = "GameLobbyBtn7CardsOff";
        public string ImageAllSource { get => imageAllSource; set => Set(ref imageAllSource, value); }
        public string ImageTexasSource { get => imageTexasSource; set => Set(ref imageTexasSource, value); }
        public string ImagePLOSource { get => imagePLOSource; set => Set(ref imagePLOSource, value); }
        public string ImageHILOSource { get => imageHILOSource; set => Set(ref imageHILOSource, value); }
        public string Image5CardsSource { get => image5CardsSource; set => Set(ref image5CardsSource, value); }
        public string Image6CardsSource { get => image6CardsSource; set => Set(ref image6CardsSource, value); }
        public string Image7CardsSource { get => image7CardsSource; set => Set(ref image7CardsSource, value); }
        public string ImageFilterSource => "GameLobbyBtnFilter";

        public double GLobbyImgBtnsWidth => AnimationCLS.GLobbyImgBtnsWidth;
        public double GLobbyImgBtnsHeight => AnimationCLS.GLobbyImgBtnsHeight;
        public double GLobbyFilterImgHW => AnimationCLS.GLobbyFilterImgHW;

        string password;
        public string Password { get => password; set => Set(ref password, value); }

        int activeTablesCount;
        public int ActiveTablesCount { get => activeTablesCount; set => Set(ref activeTablesCount, value); }

        /// <summary>The cash tables that pass the lobby filters; null when the server can't be reached.</summary>
        public async Task<LobbyTables> GetLobbyTables()
        {
            try
            {
                // Sends only the game type and the two hide flags; the panel's choice in
                // LobbyFilters stays out until ApplyFilters copies it into GameType.
                string json = await WebServiceCall.GetDataFromAPI("GetLobbyTables", new
                {
                    LobbyFilters.GameType,
                    LobbyFilters.HideFullTables,
                    LobbyFilters.HideEmptyTables
                });
                return JsonConvert.DeserializeObject<LobbyTables>(json);
            }
            catch (Exception ex)
            {
                // Any error, from the call or from the JSON, is logged and turned into null, so
                // the caller tests for null.
                ModCommon.TraceLog("Error GameLobbyViewModel-GetLobbyTables " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Fixed sizes, unlike the lobby button sizes above, which come from AnimationCLS.
        /// </summary>
        public double HomeImageBtnsWidth => 150;
        public double HomeImageBtnsHeight => 150;

        /// <summary>The rewards page offered to the player.</summary>
        public async Task<RewardDetails> GetRewardDetails()
        {
            // Unlike GetLobbyTables, errors are not caught here and reach the caller.
            string json = await WebServiceCall.GetDataFromAPI("GetRewardDetails", new { App.objMainUserViewModel.UserId, SkinId = App.objMainUserViewModel.SkinID });
            return JsonConvert.DeserializeObject<RewardDetails>(json);
        }

        /// <summary>The tables the player sits at (Items) and watches (WatcherItems).</summary>
        public async Task GetActiveTables()
        {
            string json = await WebServiceCall.GetDataFromAPI("GetActiveTables", new { App.objMainUserViewModel.UserId });
            // The reply is a JSON object whose ActiveTables and WatcherTables members are arrays
            // of table cards.
            JObject tables = JObject.Parse(json);
            Fill(Items, tables["ActiveTables"]);
            Fill(WatcherItems, tables["WatcherTables"]);
        }

        static void Fill(ObservableCollection<ActiveTableTabModel> items, JToken tables)
        {
            // Clears and re-adds in place rather than replacing the collection, so bindings to
            // Items and WatcherItems stay attached; views see a reset and then one add per table.
            items.Clear();
            foreach (ActiveTableTabModel table in tables.ToObject<ActiveTableTabModel[]>())
                items.Add(table);
        }

        public async Task GetActiveTablesCount()
        {
            try
            {
                string json = await WebServiceCall.GetDataFromAPI("GetActiveTablesCount", new { App.objMainUserViewModel.UserId });
                // Reads the Count member as an int; on any failure the error is logged and the
                // previous count stays.
                ActiveTablesCount = (int)JObject.Parse(json)["Count"];
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobbyViewModel-GetActiveTablesCount " + ex.Message);
            }
        }

        /// <summary>Lists a tournament table the player has begun to watch.</summary>
        public void AddWatcherTourney(TournamentInfo tournament)
        {
            // Builds the same key GameTableID gives for a tournament card: Tournamentid "4" and
            // TableId "2" give "4-2".
            string tableID = tournament.Tournamentid + "-" + tournament.TableId;
            // A table already listed is left alone, so watching it twice still yields one card.
            if (WatcherItems.Any(item => item.GameTableID == tableID))
                return;
            // With IsTable false the card counts as a tourney, and its GameTableID equals the key
            // checked above.
            WatcherItems.Add(new ActiveTableTabModel
            {
                IsTable = false,
                IsWatcher = true,
                Tournamentid = tournament.Tournamentid,
                tableid = tournament.TableId,
                DisplayTournamentName = tournament.TournamentName,
                LevelTime = tournament.LevelTime,
                ShowStartDateTime = tournament.StartDateTime
            });
        }

        /// <summary>Drops the watched table with this table id ("12" or "4-2").</summary>
        public void CloseWatcherFromTable(string TableId)
        {
            // ToList copies the matches first, because removing from WatcherItems while
            // enumerating its Where would throw; every match is removed, and no match does
            // nothing.
            foreach (ActiveTableTabModel item in WatcherItems.Where(item => item.GameTableID == TableId).ToList())
                WatcherItems.Remove(item);
        }

        public void RemoveWatcherTourney(ActiveTableTabModel model)
        {
            // Removes by the collection's equality; a model not in the list is ignored.
            WatcherItems.Remove(model);
        }

        /// <summary>
        /// Assigns and notifies unconditionally, with the property name supplied through
        /// CallerMemberName.
        /// </summary>
        void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>One card of the active or watcher list: a cash table or a tournament's table.</summary>
        public class ActiveTableTabModel : TableTileSizes
        {
            public bool IsTable { get; set; }
            /// <summary>
            /// Derived from IsTable, so a card is always exactly one of the two kinds.
            /// </summary>
            public bool IsTourney => !IsTable;
            public bool IsWatcher { get; set; }
            public string tableid { get; set; }
            public string Tournamentid { get; set; }
            public string ImageUrl { get; set; }
            public string DisplayTableName { get; set; }
            public string Blinds { get; set; }
            public string TotalPlayers { get; set; }
            public string ShowGameType { get; set; }
            public string DisplayTournamentName { get; set; }
            public int LevelTime { get; set; }
            public string ShowStartDateTime { get; set; }

            /// <summary>The game table's id: the table's own for a cash table, "tournament-table" for a tournament's.</summary>
            public string GameTableID => IsTable ? tableid : Tournamentid + "-" + tableid;
        }
    }
}
