/*
 * Exercises the side menus of the lobby and the profile, the career page and its notice through
 * the Phone harness. OpenProfile signs in and pushes a ProfilePage modally with the back-button
 * flag set, and OpenCareer goes on from there to the career page. Rows and Sessions read the
 * career page's rows from the templated cells of its list. The side-menu test hosts a MenuOption
 * on a bare modal page and wires its OnMenuClicked event to its own visibility. After every row it
 * pops back to that host page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Rg.Plugins.Popup.Services;
using VelbeTo.Views.Career;
using VelbeTo.Views.Cashier;
using VelbeTo.Views.CocossharpGameTable.POPUPPAGES;
using VelbeTo.Views.CommanPages;
using VelbeTo.Views.Menu;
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

        /// <summary>
        /// Must run inside Phone.Run, since it reads Phone.Top and its cells. Each cell's view must
        /// be a Grid, and ToList enumerates the rows while still inside that call.
        /// </summary>
        IEnumerable<Grid> Rows() => ((ITemplatedItemsView<Cell>)Phone.Top.FindByName<ListView>("CareerReportList")).TemplatedItems
            .Select(cell => (Grid)((ViewCell)cell).View).ToList();

        /// <summary>Opens the profile as the lobby's nickname does: pushed over the app, with a back button.</summary>
        ProfilePage OpenProfile(string email = "player1@velbeto.test", string password = "secret1")
        {
            Login(email, password);
            Phone.Run(() =>
            {
                // The flag is set before the push so that the new page shows its back button.
                App.objMainUserViewModel.isBackBtnVisible = true;
                return Phone.App.MainPage.Navigation.PushModalAsync(new ProfilePage());
            });
            // IsType checks the top page's type and also returns it cast.
            return Assert.IsType<ProfilePage>(Phone.Top);
        }

        void OpenCareer()
        {
            OpenProfile();
            // The stats tile on the profile leads to the career page.
            Phone.Tap("ProfileStats");
            Assert.IsType<Career>(Phone.Top);
        }

        /// <summary>Shows a side menu on a page of its own that hides it when the menu asks.</summary>
        void Host(View menu)
        {
            // The host page is the one modal page that every row's cleanup returns to.
            Phone.Run(() => Phone.App.MainPage.Navigation.PushModalAsync(new ContentPage { Content = menu }));
        }

        [Fact]
        public void ProfileSideMenuOpensAndClosesFromTheMenuButtonAndInviteOpensNoSecondProfile()
        {
            ProfilePage profile = OpenProfile();
            Assert.DoesNotContain("KYC Documents", Phone.Screen());
            Phone.Tap("ImgMenu");
            Assert.Contains("KYC Documents", Phone.Screen());
            Phone.Tap("ImgMenu");
            Assert.DoesNotContain("KYC Documents", Phone.Screen());

            Phone.Tap("ImgMenu");
            Phone.Tap("Invite");
            Assert.True(Phone.WaitFor(() => !Phone.Screen().Contains("KYC Documents")));
            Assert.Same(profile, Phone.Top);
            // Invite from the profile's own menu only closes the menu: the same page stays on top
            // and the modal stack still holds one page.
            Assert.Equal(1, Phone.Run(() => Phone.App.MainPage.Navigation.ModalStack.Count));
        }

        [Fact]
        public void EverySideMenuRowReachesItsPageAndClosesTheMenu()
        {
            Login();
            // The menu is built inside Phone.Run like the other pages.
            MenuOption menu = Phone.Run(() => new MenuOption());
            // OnMenuClicked passes whether the menu should show, and the handler applies that to
            // IsVisible, so a row closes the menu by raising false.
            menu.OnMenuClicked += open => menu.IsVisible = open;
            Host(menu);
            // Section builds a check that the cashier page is on top with the named section
            // visible. Four rows share the cashier page and differ only in the section.
            Func<Page, bool> Section(string name) => top => top is CashierHomePage cashier && cashier.FindByName<View>(name).IsVisible;
            var rows = new (string Row, Func<Page, bool> Reached)[]
            {
                ("icon_setting", top => top is SettingPopup),
                ("icon_dashboard", Section("DashboardSection")),
                ("icon_deposit", Section("DepositSection")),
                ("icon_withdraw", Section("WithdrawSection")),
                ("icon_kyc", Section("KYCSection")),
                ("icon_feedback", top => top is SendFeedback),
                ("icon_visualizer", top => top is SelectHandForVisualizer),
                ("icon_myaccount", top => top is ProfileWebView),
                ("icon_invite", top => top is ProfilePage),
                ("icon_logout", top => top is SwitchAccountPopup),
            };
            // Each row is tapped on its icon: the dashboard row's icon is named "Deposit".
            foreach (var (row, reached) in rows)
            {
                // The menu is shown again before each row, since the previous row hid it.
                Phone.Run(() => menu.IsVisible = true);
                Phone.Tap(row);
                // Both conditions must hold: the row's page is on top, and the menu has hidden
                // itself.
                Assert.True(Phone.WaitFor(() => reached(Phone.Top) && !menu.IsVisible), row + ": " + Phone.Screen());
                // Clears all popups, then pops modals until only the host page is left, so that
                // each row starts from the same state.
                Phone.Run(async () =>
                {
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                        await PopupNavigation.Instance.PopAllAsync();
                    while (Phone.App.MainPage.Navigation.ModalStack.Count > 1)
                        await Phone.App.MainPage.Navigation.PopModalAsync();
                });
            }
        }

        [Fact]
        public void CareerListsThePlayersSessionsOfTheGamePickedInTheMenu()
        {
            OpenCareer();
            Assert.True(Phone.WaitFor(() => Sessions().Length == 2), Phone.Screen());
            // The default game has two sessions. Each row joins its date, session, hands and
            // balance labels.
            Assert.Equal(new[] { "04/05/2024 S-1057 64 -300", "02/05/2024 S-1041 120 850" }, Sessions());
            // The balance label, child 3, is red for −300 and green for 850.
            Assert.Equal(new[] { Color.FromHex("#E53935"), Color.FromHex("#3FBF3F") }, Phone.Run(() => Rows().Select(row => ((Label)row.Children[3]).TextColor).ToArray()));

            Phone.Tap("Omaha");
            // The Omaha pick narrows the list to one session.
            Assert.True(Phone.WaitFor(() => Sessions().SequenceEqual(new[] { "03/05/2024 S-1049 88 1,250" })), Phone.Screen());
            Phone.Tap("PLO7 RIT");
            // A game with no sessions leaves the list empty.
            Assert.True(Phone.WaitFor(() => Sessions().Length == 0), Phone.Screen());

            Assert.DoesNotContain("SNG", Phone.Screen());
            Phone.Tap("Tournament");
            // SNG appears only in the tournament menu, and picking it lists the one tournament
            // session.
            Phone.Tap("SNG");
            Assert.True(Phone.WaitFor(() => Sessions().SequenceEqual(new[] { "05/05/2024 T-2210 45 -100" })), Phone.Screen());
            Phone.Tap("Ring Game");
            Assert.DoesNotContain("Texas Holdem", Phone.Screen());
        }

        [Fact]
        public void PlayMoneyMenuReloadsChipsOnTheServerAndLogsOut()
        {
            Player play = Server.Room.Players.Single(p => p.IsPlayMoneyUser);
            // The balance starts at 120 so that the reload's effect can be seen.
            play.PlayerChip = 120;
            OpenProfile(play.UserEmail, play.Password);

            Phone.Tap("ImgMenu");
            Phone.Tap("icon_dashboard");
            // The play-money menu's dashboard row reloads chips to 10000 in the app and on the
            // server.
            Assert.True(Phone.WaitFor(() => App.objMainUserViewModel.PlayerChip == 10000), Phone.Screen());
            Assert.Equal(10000, play.PlayerChip);
            Assert.Equal("Chips reload successfully", Phone.Toasts.Last());
            // After the reload, the menu no longer shows the reload row.
            Assert.DoesNotContain("Reload Chips", Phone.Screen());

            Phone.Tap("ImgMenu");
            Phone.Tap("Logout");
            Assert.IsType<SwitchAccountPopup>(Phone.Top);
            // Confirming logout closes the app and signs the player out on the server.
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
            // Confirm closes the notice popup and leaves the career page on top.
            Assert.True(Phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
            Assert.IsType<Career>(Phone.Top);
            Phone.Tap("ImgBack");
            // ImgBack on the career page returns to the profile.
            Assert.True(Phone.WaitFor(() => Phone.Top is ProfilePage), Phone.Screen());
        }
    }
}
