using VelbeTo.Views.PlayNow;
using VelbeTo.Views.Speed;
using VelbeTo.Views.Tour;
using VelbeTo.Views.Tournaments;
using VelbeTo.Views.GlobalTournaments;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewTourneyLobby : ContentPage, IDisposable
    {
        public NewTourneyLobby()
        {
            // Builds the compiled XAML tree; named elements stay null until this runs, so touch
            // them only afterwards.
            InitializeComponent();
        }
    }
}
