/*
 * Holds one tournament, keyed by TourID, for the signed-in player and loads its parts from the web
 * API; each request carries TourID as text and the player's UserId. Most loads return their result
 * to the caller; only the registration status, TourInfo and TourneyData are kept here. The
 * constructor subscribes to the shared player model's CommandReceived through a weak reference. A
 * TOURNEYUPDATE line for this TourID then raises UpdateEntryList and UpdateBStructList, and
 * pull-to-refresh raises UpdateEntryList alone, so the subscribed pages do the actual reloading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using VelbeTo.Models;
using VelbeTo.WebCall;
using Xamarin.Forms;

namespace VelbeTo.ViewModels.Tournament
{
    /// <summary>
    /// One tournament (TourID) for the signed-in player: its details, entries, tables, blind levels
    /// and bounty, the player's registration status and tickets, and the registration popup's
    /// choices. The server's TOURNEYUPDATE\t{tourId} line raises UpdateEntryList and
    /// UpdateBStructList, so the pages showing the tournament load it again.
    /// </summary>
    public class TournamentViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event Action UpdateEntryList;
        public event Action UpdateBStructList;

        public TournamentViewModel(int tourId)
        {
            TourID = tourId;
            // Pull-to-refresh only raises the event. IsRefreshing is cleared right after the
            // listeners return, without waiting for any reload they start.
            EntryRefreshCommand = new Command(() =>
            {
                UpdateEntryList?.Invoke();
                IsRefreshing = false;
            });
            // Only a weak reference reaches the handler, so the long-lived user model does not
            // keep this view model alive.
            WatchServer(new WeakReference<TournamentViewModel>(this));
        }

        /// <summary>The view model is held weakly here, so a closed page's one stops listening once it is collected.</summary>
        static void WatchServer(WeakReference<TournamentViewModel> owner)
        {
            MainUserViewModel user = App.objMainUserViewModel;
            // The variable is declared first so that the lambda can refer to itself when it
            // unsubscribes.
            Action<string[]> onLine = null;
            onLine = fields =>
            {
                // A collected view model is unhooked only when the next line arrives; until then
                // its handler stays subscribed.
                if (!owner.TryGetTarget(out TournamentViewModel vm))
                    user.CommandReceived -= onLine;
                else if (fields[0] == "TOURNEYUPDATE" && fields.Length > 1 && fields[1] == vm.TourID.ToString())
                {
                    vm.UpdateEntryList?.Invoke();
                    vm.UpdateBStructList?.Invoke();
                }
            };
            user.CommandReceived += onLine;
        }

        public int TourID { get; set; }

        /// <summary>
        /// Filled by GetTournamentRegStatus.
        /// </summary>
        public TourRegData playerRegStatus { get; set; }

        public ICommand EntryRefreshCommand { get; }

        bool isBusy, isRefreshing;
        /// <summary>
        /// Set raises PropertyChanged on every assignment, even when the value has not changed.
        /// </summary>
        public bool IsBusy { get => isBusy; set => Set(ref isBusy, value); }
        public bool IsRefreshing { get => isRefreshing; set => Set(ref isRefreshing, value); }

        string bountyType, bountyDesc, bountyPlayer;
        double bountyFees, bountyPool;
        public string BountyType { get => bountyType; set => Set(ref bountyType, value); }
        public double BountyFees { get => bountyFees; set => Set(ref bountyFees, value); }
        public double BountyPool { get => bountyPool; set => Set(ref bountyPool, value); }
        public string BountyDesc { get => bountyDesc; set => Set(ref bountyDesc, value); }
        public string BountyPlayer { get => bountyPlayer; set => Set(ref bountyPlayer, value); }

        TournamentInfo tourInfo;
        GetTourneyData tourneyData;
        public TournamentInfo TourInfo { get => tourInfo; set => Set(ref tourInfo, value); }
        public GetTourneyData TourneyData { get => tourneyData; set => Set(ref tourneyData, value); }

        // The registration popup's choices.
        public string GenericTicket { get; set; }
        public string SpecificTicket { get; set; }
        public string IsFreeRoll { get; set; }
        public double TourFeeTotal { get; set; }
        public List<TourTicket> tourTickets { get; set; }
        /// <summary>"true" when the player enters without a ticket.</summary>
        public string WithOutTicket { get; set; }

        string buyIn, registerTicketNote, ticketName;
        double tourneyChips, vipPoints;
        public string BuyIn { get => buyIn; set => Set(ref buyIn, value); }
        public double TourneyChips { get => tourneyChips; set => Set(ref tourneyChips, value); }
        public double VipPoints { get => vipPoints; set => Set(ref vipPoints, value); }
        public string RegisterTicketNote { get => registerTicketNote; set => Set(ref registerTicketNote, value); }
        public string TicketName { get => ticketName; set => Set(ref ticketName, value); }

        /// <summary>
        /// The filter is built again on each read, so a changed TourID or UserId goes into the next
        /// request.
        /// </summary>
        TourneyLobbyFilter Filter => new TourneyLobbyFilter { TourId = TourID.ToString(), UserId = App.objMainUserViewModel.UserId };

        static async Task<T> Call<T>(string method, object filter)
        {
            return JsonConvert.DeserializeObject<T>(await WebServiceCall.GetDataFromAPI(method, filter));
        }

        /// <summary>Asks whether the player may register; the answer is also kept in playerRegStatus.</summary>
        public async Task<TourRegData> GetTournamentRegStatus(long TourID)
        {
            // The TourID parameter hides the property, so this asks about the id passed in, which
            // may differ from this view model's own. The answer is stored in playerRegStatus
            // either way.
            playerRegStatus = await Call<TourRegData>("GetRegAllowedStatus", new TourneyLobbyFilter { TourId = TourID.ToString(), UserId = App.objMainUserViewModel.UserId });
            return playerRegStatus;
        }

        /// <summary>Loads the tournament's details (TourInfo) and the state of its game (TourneyData).</summary>
        public async Task GetTournamentDetails()
        {
            TourInfo = await Call<TournamentInfo>("GetTournamentInfo", Filter);
            // The second request starts only after the first completes. If the first throws,
            // TourneyData keeps its old value.
            TourneyData = await Call<GetTourneyData>("GetTourneyInfoData", Filter);
        }

        public Task<TourneyPlayersData> BindEntryData()
        {
            return Call<TourneyPlayersData>("GetTourneyPlayers", Filter);
        }

        public Task<List<TourneyTableData>> GetTourneyTables()
        {
            return Call<List<TourneyTableData>>("GetTourneyTables", Filter);
        }

        public Task<TourneyTablesBlindStructure> BindDataToBlindListView()
        {
            return Call<TourneyTablesBlindStructure>("GetTourneyBlindStructure", Filter);
        }

        /// <summary>The player's unused tickets of the kinds the tournament takes.</summary>
        public Task<List<TourTicket>> TourTicketList()
        {
            // GenericTicket and SpecificTicket are sent as they stand, so the popup sets them
            // before this call.
            return Call<List<TourTicket>>("GetTourTicketList", new { TourId = TourID.ToString(), App.objMainUserViewModel.UserId, GenericTicket, SpecificTicket });
        }

        /// <summary>
        /// This is the single notifying setter behind every backing-field property in the class.
        /// </summary>
        void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
