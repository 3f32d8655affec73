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

namespace VelbeTo.ViewModels.Lobby
{
    /// <summary>
    /// The tourney lobby: the tournaments that pass its filter (the game type of the chosen tab and
    /// the filter panel's kind and buy-in), loaded from the server and again on pull to refresh.
    /// </summary>
    public class TourneyLobbyViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public TourneyLobbyViewModel()
        {
            RefreshCommand = new Command(async () =>
            {
                await LoadTournaments();
                IsRefreshing = false;
            });
        }

        public TourneyLobbyFilter Filter { get; } = new TourneyLobbyFilter { GameType = "AT", TourneyType = "ALL", BuyInType = "ALL" };

        public ICommand RefreshCommand { get; }

        List<TourneyLobbyData> items;
        public List<TourneyLobbyData> Items { get => items; set => Set(ref items, value); }

        bool isBusy, isRefreshing;
        public bool IsBusy { get => isBusy; set => Set(ref isBusy, value); }
        public bool IsRefreshing { get => isRefreshing; set => Set(ref isRefreshing, value); }
        public bool IsVisibleGestureAnimation { get; set; }

        /// <summary>Loads the tournaments that pass the filter; the list stays as it was when the server can't be reached.</summary>
        public async Task LoadTournaments()
        {
            try
            {
                Items = JsonConvert.DeserializeObject<List<TourneyLobbyData>>(await WebServiceCall.GetDataFromAPI("GetTourneyLobbyData", Filter));
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error TourneyLobbyViewModel-LoadTournaments " + ex.Message);
            }
        }

        void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
