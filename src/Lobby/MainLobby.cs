using Rg.Plugins.Popup.Services;
using VelbeTo.Views.CommanPages;
using Xamarin.Forms;

namespace VelbeTo.Views.Lobby
{
    /// <summary>The lobby tab of the main tabs.</summary>
    public class MainLobby : ContentPage
    {
        public MainLobby()
        {
            Title = "Lobby";
        }

        /// <summary>Back on the lobby's root asks whether to close the app.</summary>
        protected override bool OnBackButtonPressed()
        {
            PopupNavigation.Instance.PushAsync(new CloseApplicationPopup { IsPageOpen = true });
            return true;
        }
    }
}
