using Rg.Plugins.Popup.Services;
using VelbeTo.Views.Cashier;
using VelbeTo.Views.CommanPages;
using VelbeTo.Views.Home;
using Xamarin.Forms;

namespace VelbeTo.Views.Lobby
{
    /// <summary>
    /// The lobby tab of the main tabs: the home, the cash games, the tournaments and the player's
    /// active tables. The home's buttons switch between them and open the cashier; back returns
    /// to the home.
    /// </summary>
    public class MainLobby : TabbedPage
    {
        public MainLobby()
        {
            Title = "Lobby";
            Children.Add(new HomeLobby { Title = "Home" });
            Children.Add(new NewGameLobby { Title = "Cash Games" });
            Children.Add(new NewTourneyLobby { Title = "Tournaments" });
            Children.Add(new ActiveTablePage { Title = "Active Tables" });
            App app = (App)Application.Current;
            MessagingCenter.Subscribe<App>(app, "SETCASHGAMEPAGE", sender => CurrentPage = Children[1]);
            MessagingCenter.Subscribe<App>(app, "SETTURNIESPAGE", sender => CurrentPage = Children[2]);
            MessagingCenter.Subscribe<App>(app, "OpenCashierPage", sender => Navigation.PushModalAsync(new CashierHomePage("DEPOSIT")));
        }

        /// <summary>Back returns to the home; back on the home asks whether to close the app.</summary>
        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage != Children[0])
                CurrentPage = Children[0];
            else
                PopupNavigation.Instance.PushAsync(new CloseApplicationPopup { IsPageOpen = true });
            return true;
        }
    }
}
