using System.Collections.Generic;
using System.Linq;
using GameServer;
using Rg.Plugins.Popup.Services;
using VelbeTo.Views.Career;
using VelbeTo.Views.IPhone;
using VelbeTo.Views.Profile;
using Xamarin.Forms;
using Xunit;

namespace VelbeTo.Tests
{
    /// <summary>The side menus, the career page with its game filter, and the career notice.</summary>
    public class MenuCareerTests : AppTest
    {
        /// <summary>The career list's rows: date, session, hands and balance as shown.</summary>
        string[] Sessions() => Phone.Run(() => Rows().Select(row => string.Join(" ", row.Children.OfType<Label>().Select(l => l.Text))).ToArray());

        IEnumerable<Grid> Rows() => ((ITemplatedItemsView<Cell>)Phone.Top.FindByName<ListView>("CareerReportList")).TemplatedItems
            .Select(cell => (Grid)((ViewCell)cell).View).ToList();

        void OpenCareer()
        {
            Login();
            Phone.Run(() => Phone.App.MainPage.Navigation.PushModalAsync(new Career()));
        }

        [Fact]
        public void CareerListsThePlayersSessionsOfTheGamePickedInTheMenu()
        {
            OpenCareer();
            Assert.True(Phone.WaitFor(() => Sessions().Length == 2), Phone.Screen());
            Assert.Equal(new[] { "04/05/2024 S-1057 64 -300", "02/05/2024 S-1041 120 850" }, Sessions());
            Assert.Equal(new[] { Color.FromHex("#E53935"), Color.FromHex("#3FBF3F") }, Phone.Run(() => Rows().Select(row => ((Label)row.Children[3]).TextColor).ToArray()));

            Phone.Tap("Omaha");
            Assert.True(Phone.WaitFor(() => Sessions().SequenceEqual(new[] { "03/05/2024 S-1049 88 1,250" })), Phone.Screen());
            Phone.Tap("PLO7 RIT");
            Assert.True(Phone.WaitFor(() => Sessions().Length == 0), Phone.Screen());

            Assert.DoesNotContain("SNG", Phone.Screen());
            Phone.Tap("Tournament");
            Phone.Tap("SNG");
            Assert.True(Phone.WaitFor(() => Sessions().SequenceEqual(new[] { "05/05/2024 T-2210 45 -100" })), Phone.Screen());
            Phone.Tap("Ring Game");
            Assert.DoesNotContain("Texas Holdem", Phone.Screen());
        }

        /// <summary>Shows a side menu on a page of its own that hides it when the menu asks.</summary>
        void Host(View menu)
        {
            Phone.Run(() => Phone.App.MainPage.Navigation.PushModalAsync(new ContentPage { Content = menu }));
        }

        [Fact]
        public void PlayMoneyMenuReloadsChipsOnTheServerAndLogsOut()
        {
            Player play = Server.Room.Players.Single(p => p.IsPlayMoneyUser);
            play.PlayerChip = 120;
            Login(play.UserEmail, play.Password);
            IPhoneMenuOption menu = Phone.Run(() => new IPhoneMenuOption());
            menu.OnMenuClicked += open => menu.IsVisible = open;
            Host(menu);

            Phone.Tap("Reload Chips");
            Assert.True(Phone.WaitFor(() => App.objMainUserViewModel.PlayerChip == 10000), Phone.Screen());
            Assert.Equal(10000, play.PlayerChip);
            Assert.Equal("Chips reload successfully", Phone.Toasts.Last());
            Assert.False(menu.IsVisible);

            Phone.Run(() => menu.IsVisible = true);
            Phone.Tap("Logout");
            Assert.IsType<SwitchAccountPopup>(Phone.Top);
            Assert.False(menu.IsVisible);
            Phone.Tap("ImgYes");
            Assert.True(Phone.WaitFor(() => Phone.IsClosed && !Server.IsSignedIn(play.UserEmail)));
        }

        [Fact]
        public void CareerNoticeOpensFromTheInfoIconAndClosesWithConfirm()
        {
            OpenCareer();
            Phone.Tap("ImgCareerNotice");
            Assert.IsType<CareerNotice>(Phone.Top);
            Assert.Contains("Went to showdown", Phone.Screen());
            Phone.Tap("Confirm");
            Assert.True(Phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
            Assert.IsType<Career>(Phone.Top);
        }
    }
}
