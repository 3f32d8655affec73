/*
 * Tests the home lobby after login through the Phone harness against the local server. Different
 * accounts (real money, one with notifications, play money) check banners, rewards pages, menus,
 * buttons and back navigation, and also the limit on open tables. Url reads a named WebView's URL,
 * Field reads private instance fields by reflection so tests can wait on state that is not on
 * screen, and ShowsAfterTap taps and then waits until the top page passes a predicate.
 */
using System.Linq;
using System.Reflection;
using Rg.Plugins.Popup.Services;
using VelbeTo.Views.Chat;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Tournament;
using VelbeTo.Views.Cashier;
using VelbeTo.Views.CommanPages;
using VelbeTo.Views.GameTables;
using VelbeTo.Views.GlobalTournaments;
using VelbeTo.Views.Home;
using VelbeTo.Views.Lobby;
using VelbeTo.Views.Profile;
using Xamarin.Forms;
using Xunit;

namespace VelbeTo.Tests
{
    /// <summary>The home lobby after the login, and every part reached from it.</summary>
    public class HomeTests : AppTest
    {
        /// <summary>
        /// Returns null when no view has that name or its source is not a URL source.
        /// </summary>
        string Url(string webViewName) =>
            Phone.Run(() => (Phone.Top.FindByName<WebView>(webViewName)?.Source as UrlWebViewSource)?.Url);

        /// <summary>
        /// Looks up non-public instance fields only. A wrong name makes GetField return null, and
        /// the GetValue call then throws.
        /// </summary>
        static object Field(object owner, string name) =>
            owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        void ShowsAfterTap(string view, System.Func<Page, bool> shown)
        {
            Phone.Tap(view);
            Assert.True(Phone.WaitFor(() => shown(Phone.Top)), Phone.Screen());
        }

        [Fact]
        public void ARealMoneyPlayersHomeShowsHisBannerAndRewardsAndEachAdminMessageOnce()
        {
            Login();
            Assert.IsType<HomeLobby>(Phone.Top);
            // This account's top banner loads the android banner page from the base URL.
            Assert.Equal(ModCommon.BaseURL + "/APP/mobile/topbanner-android.asp", Url("CV_TopAdvertiseBanner"));
            Assert.Empty(PopupNavigation.Instance.PopupStack);

            ShowsAfterTap("ImgGift", top => top is GiftPopup);
            // This account's rewards page points at the local server's HTTP port, while the play
            // money account gets the base URL one.
            Assert.True(Phone.WaitFor(() => Url("WV_AppGift") == "http://127.0.0.1:" + Server.HttpPort + "/app/rewards.asp"));
            Assert.Contains("Weekly Rewards", Phone.Screen());
            // Opening the gift stores version 3 in the settings.
            Assert.Equal(3, SettingsImplementationChanges.GiftVersionCode);
            Phone.Tap("ImgClosePopup");

            // A second login's message must not toast the admin messages twice.
            Phone.Run(() => MessagingCenter.Send((App)Phone.App, "LoadValuesAfterLogin"));
            Server.SendAdminMessage("Table races tonight");
            Assert.True(Phone.WaitFor(() => Phone.Toasts.Contains("Table races tonight")));
            // The pause gives a duplicate toast time to appear before the count is checked to be
            // exactly one.
            System.Threading.Thread.Sleep(300);
            Assert.Single(Phone.Toasts, t => t == "Table races tonight");
        }

        [Fact]
        public void APlayerWithNotificationsSeesThemAfterTheLogin()
        {
            Login("player2@velbeto.test", "secret2");
            // This account's notifications open as a popup right after the login.
            Assert.True(Phone.WaitFor(() => Phone.Top is NotificationBaners));
            Phone.Tap("ImgClosePopup");
        }

        [Fact]
        public void APlayMoneyPlayersHomeShowsTheOtherBannerNoNotificationsAndTheDefaultRewards()
        {
            Login("play@velbeto.test", "play1");
            Assert.Equal(ModCommon.BaseURL + "/APP/mobile/topbanner-ios.asp", Url("CV_TopAdvertiseBanner"));
            // The pause lets any popup arrive; the top still being the home lobby shows that none
            // did.
            System.Threading.Thread.Sleep(300);
            Assert.IsType<HomeLobby>(Phone.Top);
            ShowsAfterTap("ImgGift", top => top is GiftPopup);
            Assert.True(Phone.WaitFor(() => Url("WV_AppGift") == ModCommon.BaseURL + "/app/rewards.asp"));
            Phone.Tap("ImgClosePopup");

            Phone.Tap("btnCashier");
            // For this account the cashier only shows a toast and opens no page.
            Assert.True(Phone.WaitFor(() => Phone.Toasts.Contains("Coming Soon ...!")));
            Assert.IsType<HomeLobby>(Phone.Top);
            Phone.Tap("ImgMenu");
            Assert.Contains("Reload Chips", Phone.Screen());
            // The play money menu offers chip reloads and no KYC entry.
            Assert.DoesNotContain("KYC Documents", Phone.Screen());
        }

        [Fact]
        public void TheHomeButtonsOpenTheirLobbiesAndTheCashierAndBackReturnsHome()
        {
            Login();
            ShowsAfterTap("btncashgames", top => top is NewGameLobby);
            Phone.Back();
            Assert.IsType<HomeLobby>(Phone.Top);
            ShowsAfterTap("btnfreerolls", top => top is NewTourneyLobby);
            Phone.Back();
            ShowsAfterTap("btnTournies", top => top is NewTourneyLobby);
            Phone.Back();
            ShowsAfterTap("btnCashier", top => top is CashierHomePage);
            // Opened from home, the cashier shows its back button.
            Assert.True(App.objMainUserViewModel.isBackBtnVisible);
            Phone.Tap("ImgClosePopup");
            Assert.True(Phone.WaitFor(() => Phone.Top is HomeLobby));
            Phone.Tap("Active Tables");
            Assert.IsType<ActiveTablePage>(Phone.Top);
        }

        [Fact]
        public void TheBarsBellGiftNicknameAndCashierOpenTheirPagesAndTheMenuButtonTogglesEachLobbysMenu()
        {
            Login();
            ShowsAfterTap("ImgBell", top => top is NotificationBaners);
            Phone.Tap("ImgClosePopup");
            ShowsAfterTap("lblNickName", top => top is ProfilePage);
            Phone.Tap("ImgBack");
            Assert.True(Phone.WaitFor(() => Phone.Top is HomeLobby));
            ShowsAfterTap("ImgCashier", top => top is CashierHomePage);
            Phone.Tap("ImgClosePopup");
            Assert.True(Phone.WaitFor(() => Phone.Top is HomeLobby));

            // A menu left open on one tab is not opened on the next: only the page on show toggles.
            foreach (string tab in new[] { "Home", "Cash Games", "Tournaments", "Active Tables" })
            {
                // Each tab's menu must be closed when the tab is shown, even though the previous
                // tab's was left open.
                Phone.Tap(tab);
                Assert.DoesNotContain("KYC Documents", Phone.Screen());
                Phone.Tap("ImgMenu");
                Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("KYC Documents")), tab);
            }
            // Closes the last tab's menu, which shows the button toggles it.
            Phone.Tap("ImgMenu");
            Assert.True(Phone.WaitFor(() => !Phone.Screen().Contains("KYC Documents")));
        }

        [Fact]
        public void PastTheOpenTableLimitTheActiveListAndATournamentsTableOpenNothingAndSaySo()
        {
            Login();
            ShowsAfterTap("btncashgames", top => top is NewGameLobby);
            // Four cash tables are opened and left, and each stays open in the background.
            foreach (string name in new[] { "Texas Starter", "Omaha Deep", "Hi-Lo Club", "Texas High" })
            {
                ShowsAfterTap(name, top => top is GameTable);
                Phone.Back();
                Assert.True(Phone.WaitFor(() => Phone.Top is NewGameLobby));
            }
            const string refused = "You can open only 4 tables at a time";
            Phone.Tap("Active Tables");
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("Sunday Million")), Phone.Screen());
            Phone.Tap("Sunday Million");
            // At the limit, a tap on the tournament in the active list only toasts and leaves no
            // popup open.
            Assert.True(Phone.WaitFor(() => Phone.Toasts.Contains(refused)));
            Assert.True(Phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
            Assert.IsType<ActiveTablePage>(Phone.Top);

            Phone.Tap("Tournaments");
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("Sunday Million")), Phone.Screen());
            ShowsAfterTap("Sunday Million", top => top is TournamentGameDetails);
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("TableListView (2 rows)")), Phone.Screen());
            Phone.Tap("3");
            // A tournament table tap is refused as well, which makes the refusal toast count two.
            Assert.Equal(2, Phone.Toasts.Count(t => t == refused));
            Assert.IsType<TournamentGameDetails>(Phone.Top);
            // The count of open games stays at four after both refusals.
            Assert.Equal(4, ModCommon.ActiveGameList.Count);
        }

        [Fact]
        public void FromTheHomeATableWithItsChatATournamentRegistrationTheWithdrawAndTheLogoutAreReached()
        {
            Login();
            ShowsAfterTap("btncashgames", top => top is NewGameLobby);
            ShowsAfterTap("Texas Starter", top => top is GameTable);
            ShowsAfterTap("Chat", top => top is ChatBox);
            Phone.Type("TxtMessage", "hello table");
            Phone.Tap("iconsend.png");
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("hello table")));
            Phone.Back();
            Assert.True(Phone.WaitFor(() => Phone.Top is GameTable));
            Phone.Back();
            Assert.True(Phone.WaitFor(() => Phone.Top is NewGameLobby));
            Phone.Back();

            ShowsAfterTap("btnTournies", top => top is NewTourneyLobby);
            ShowsAfterTap("Daily Freeroll", top => top is TournamentGameDetails);
            // Register and Confirm wait for the tournament's details and the player's status.
            TournamentViewModel details = (TournamentViewModel)Field(Phone.Top, "tvm");
            Assert.True(Phone.WaitFor(() => details.TourInfo != null));
            ShowsAfterTap("BtnRegister", top => top is TournamentAlert);
            Assert.True(Phone.WaitFor(() => Field(Phone.Top, "playerRegStatus") != null));
            Phone.Tap("Confirm");
            // Confirming adds the player, so the player list grows to three rows.
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("PlayerListView (3 rows)")));
            Phone.Tap("ImgClosePopup");
            Assert.True(Phone.WaitFor(() => Phone.Top is NewTourneyLobby));
            Phone.Back();

            Phone.Tap("ImgMenu");
            ShowsAfterTap("Withdraw", top => top is CashierHomePage);
            Assert.Contains("BtnWithdraw", Phone.Screen());
            Phone.Tap("ImgClosePopup");
            Assert.True(Phone.WaitFor(() => Phone.Top is HomeLobby));

            Phone.Tap("ImgMenu");
            ShowsAfterTap("Logout", top => top is SwitchAccountPopup);
            Phone.Tap("ImgYes");
            // Confirming the logout closes the app.
            Assert.True(Phone.WaitFor(() => Phone.IsClosed));
        }

        [Fact]
        public void OpenTablesTakeASavedThemeAndTheActiveListFollowsTheTablesOpened()
        {
            Login();
            ShowsAfterTap("btncashgames", top => top is NewGameLobby);
            ShowsAfterTap("Texas Starter", top => top is GameTable);
            GameTable table = (GameTable)Phone.Top;
            Phone.Run(() =>
            {
                SettingsImplementationChanges.BACKCARDNAME = "backcard1";
                // The theme message makes the open table reload its deal card from the saved back
                // card name.
                MessagingCenter.Send((App)Phone.App, "ChangeTableTheme");
            });
            Assert.Equal("backcard1", ((FileImageSource)table.TableDealCard).File);

            MainLobby lobby = (MainLobby)((MainTabPage)Phone.App.MainPage).Children[0];
            // The fourth child of the lobby is the page whose "vm" field holds the active table
            // list, which is waited on for up to 7000 ms.
            var active = (ViewModels.Lobby.GameLobbyViewModel)Field(lobby.Children[3], "vm");
            Assert.True(Phone.WaitFor(() => active.Items.Any(t => t.DisplayTableName == "Texas Starter"), 7000));
        }
    }
}
