/*
 * Drives the cash lobby, the active-tables page and the game tables through the Phone harness, and
 * checks what shows on screen against the room the test server keeps. Each test signs in through
 * Open, which builds a page and swaps it into the first tab of the main tab page; tables are
 * reached through the second tab, cast to MultiGameTable. Shown and Tree read the lobby's visible
 * list or grid, and Room and SeatOf read the server room under Server.Lock. Tests change that room
 * under the same lock before they ask the app to refresh. TableOnTop and Loaded wait for the app
 * to settle before a test goes on.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DLToolkit.Forms.Controls;
using GameServer;
using Rg.Plugins.Popup.Services;
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.Views.CommanPages;
using VelbeTo.Views.GameTables;
using VelbeTo.Views.Lobby;
using Xamarin.Forms;
using Xunit;

namespace VelbeTo.Tests
{
    /// <summary>The cash lobby, the open tables and the game table, against the stand-in server's room.</summary>
    public class LobbyTests : AppTest
    {
        /// <summary>
        /// The cast throws unless the app's main page is a MainTabPage, so use this only after
        /// Login.
        /// </summary>
        MainTabPage Tabs => (MainTabPage)Phone.App.MainPage;

        /// <summary>Signs in and shows the page in the lobby's tab, as the home lobby will.</summary>
        T Open<T>(System.Func<T> create) where T : Page
        {
            // Login runs first so that the page is built for a signed-in player.
            Login();
            T page = Phone.Run(create);
            Phone.Run(() =>
            {
                // Tab 0 is replaced in place rather than pushed, and CurrentPage is set too, so
                // that the new page is the one the tab page shows.
                Tabs.Children[0] = page;
                Tabs.CurrentPage = page;
            });
            return page;
        }

        NewGameLobby OpenLobby()
        {
            NewGameLobby lobby = Open(() => new NewGameLobby());
            // Seven is the room's table count with no filter, so reaching it means the first load
            // is done. The screen dump passed as the message is taken after the wait, so a failure
            // shows the last screen.
            Assert.True(Phone.WaitFor(() => Shown(lobby).Count == 7), Phone.Screen());
            return lobby;
        }

        /// <summary>
        /// Walks depth first, each element before its logical children: a page yields itself, then
        /// its content, then the content's children.
        /// </summary>
        static IEnumerable<Element> Tree(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Tree));

        /// <summary>The table names of the list or grid that shows.</summary>
        List<string> Shown(NewGameLobby lobby) => Phone.Run(() =>
        {
            // Exactly one list may be visible, either the list or the grid. Single throws if
            // neither or both show.
            ListView list = Tree(lobby.Content).OfType<ListView>().Single(l => l.IsVisible);
            // A FlowListView keeps its rows in FlowItemsSource rather than ItemsSource, so the
            // grid is read through that.
            IEnumerable items = list is FlowListView grid ? grid.FlowItemsSource : list.ItemsSource;
            // A null source, before the first load, gives an empty list so that WaitFor conditions
            // keep failing. Any item that is not a RingGameTable throws on the cast.
            return items == null ? new List<string>() : items.Cast<RingGameTable>().Select(t => t.TableName).ToList();
        });

        /// <summary>
        /// Sends ShowTableGameTable with false from the App instance to leave the table tab for the
        /// lobby. Tests use it between table openings.
        /// </summary>
        void BackToLobby() => Phone.Run(() => MessagingCenter.Send((App)Phone.App, "ShowTableGameTable", false));

        GameTable TableOnTop(string name)
        {
            // Matches on the table's Title, so a different table on top keeps the wait going.
            Assert.True(Phone.WaitFor(() => Phone.Top is GameTable table && table.Title == name), Phone.Screen());
            return (GameTable)Phone.Top;
        }

        T Room<T>(System.Func<RoomData, T> read)
        {
            // The server thread changes the room, so every read takes the same lock that the tests
            // take for their writes.
            lock (Server.Lock)
                return read(Server.Room);
        }

        /// <summary>
        /// First throws when no cash table has that name. FirstOrDefault gives null when the player
        /// has no seat, and tests use that null to mean "not seated".
        /// </summary>
        Seat SeatOf(string table, string player = "player1@velbeto.test") =>
            Room(r => r.CashTables.First(t => t.TableName == table).Seats.FirstOrDefault(s => s.Player == player));

        [Fact]
        public void CashLobbyTabsFiltersPanelAndRefreshChooseTheTablesShown()
        {
            NewGameLobby lobby = OpenLobby();
            Phone.Tap("GameLobbyBtnNLHOff");
            // The NLH tab, tapped while off, keeps only the two Texas tables, in the room's order.
            Assert.True(Phone.WaitFor(() => Shown(lobby).SequenceEqual(new[] { "Texas Starter", "Texas High" })));
            Phone.Tap("GameLobbyBtnHILOOff");
            Assert.True(Phone.WaitFor(() => Shown(lobby).SequenceEqual(new[] { "Hi-Lo Club" })));
            Phone.Tap("GameLobbyBtn7CardsOff");
            Assert.True(Phone.WaitFor(() => Shown(lobby).SequenceEqual(new[] { "Seven Card Local" })));
            Phone.Tap("GameLobbyBtnAllOff");
            // The All tab brings back all seven tables.
            Assert.True(Phone.WaitFor(() => Shown(lobby).Count == 7));

            Phone.Tap("Hide Full Tables");
            // Hide Full Tables drops one table, Five Card Rush, which leaves 6.
            Assert.True(Phone.WaitFor(() => Shown(lobby).Count == 6 && !Shown(lobby).Contains("Five Card Rush")));
            Phone.Tap("Hide Empty Tables");
            // Hide Empty Tables adds to the first switch and also drops Hi-Lo Club, which leaves
            // 5.
            Assert.True(Phone.WaitFor(() => Shown(lobby).Count == 5 && !Shown(lobby).Contains("Hi-Lo Club")));

            // The panel's game type is taken when the panel is closed by a tap beside it.
            Phone.Tap("GameLobbyBtnFilter");
            Phone.Tap("Texas Hold'em");
            // Picking a type alone changes nothing yet, so the count is still 5.
            Assert.Equal(5, Shown(lobby).Count);
            // The tap on Menubarbg, beside the panel, closes the panel and applies the Texas pick.
            Phone.Tap("Menubarbg");
            Assert.True(Phone.WaitFor(() => Shown(lobby).SequenceEqual(new[] { "Texas Starter", "Texas High" })));
            // The tab strip follows the panel's pick: the NLH tab now shows its on image.
            Assert.Contains("img=GameLobbyBtnNLHOn", Phone.Screen());
            Phone.Tap("GameLobbyBtnFilter");
            Phone.Tap("Omaha Hi-Lo");
            // Reset shows its toast and closes the panel. The Omaha Hi-Lo pick is dropped and the
            // Texas filter already applied stays.
            Phone.Tap("Reset");
            Assert.Equal("Game lobby settings set successfully!!!", Phone.Toasts.Last());
            Assert.DoesNotContain("Omaha Hi-Lo", Phone.Screen());
            Assert.True(Phone.WaitFor(() => Shown(lobby).SequenceEqual(new[] { "Texas Starter", "Texas High" })));

            // A pull reloads what the server has now; the rotate gesture switches to the grid.
            lock (Server.Lock)
                Server.Room.CashTables.Add(new CashTable { TableId = 8, TableName = "Texas Night", GameType = "TX", Maxplayers = 6, Seats = { new Seat { Player = "Zed" } } });
            // Running the RefreshCommand of the first ListView in tree order acts as the pull.
            // Table 8 has one seated player, so Hide Empty Tables keeps it, and as a TX table it
            // passes the Texas filter, so it shows third.
            Phone.Run(() => Tree(lobby.Content).OfType<ListView>().First().RefreshCommand.Execute(null));
            Assert.True(Phone.WaitFor(() => Shown(lobby).SequenceEqual(new[] { "Texas Starter", "Texas High", "Texas Night" })));
            // Rotating switches to the grid, which shows the same three tables in the same order.
            Phone.Rotate();
            Assert.True(Phone.Run(() => Tree(lobby.Content).OfType<FlowListView>().Single().IsVisible));
            Assert.Equal(new[] { "Texas Starter", "Texas High", "Texas Night" }, Shown(lobby));
        }

        [Fact]
        public void SortsOrderTheShownViewByBlindsOrByBuyInBothWays()
        {
            NewGameLobby lobby = OpenLobby();
            // Sorting starts in the grid, and the rotate at the end checks that the list keeps the
            // last order.
            Phone.Rotate();
            string[] byBlinds = { "Six Card Private", "Texas Starter", "Hi-Lo Club", "Omaha Deep", "Five Card Rush", "Seven Card Local", "Texas High" };
            // The two orders differ only in where Five Card Rush falls: fifth by blinds, third by
            // buy-in.
            string[] byBuyIn = { "Six Card Private", "Texas Starter", "Five Card Rush", "Hi-Lo Club", "Omaha Deep", "Seven Card Local", "Texas High" };
            Phone.Tap("Blinds");
            Assert.Equal(byBlinds, Shown(lobby));
            // A second tap on the same header flips the order to descending. LINQ Reverse of the
            // array is compared element by element.
            Phone.Tap("Blinds");
            Assert.Equal(byBlinds.Reverse(), Shown(lobby));
            Phone.Tap("Buy-In");
            Assert.Equal(byBuyIn, Shown(lobby));
            Phone.Tap("Buy-In");
            Assert.Equal(byBuyIn.Reverse(), Shown(lobby));
            Phone.Rotate();
            // After rotating back to the list, the last order, buy-in descending, still holds.
            Assert.Equal(byBuyIn.Reverse(), Shown(lobby));
        }

        [Fact]
        public void ATappedTableOpensInTheTableTabAndSeatsThePlayer()
        {
            OpenLobby();
            Phone.Tap("Texas Starter");
            TableOnTop("Texas Starter");
            // The server seats the player asynchronously, so the test waits for the seat instead
            // of checking once.
            Assert.True(Phone.WaitFor(() => SeatOf("Texas Starter") != null));
            // The buy-in of 40 comes off the first player's server balance: 5000 − 40 = 4960.
            Assert.Equal(5000 - 40, Room(r => r.Players[0].PlayerChip));
            // The app shows the same 4960 with a thousands separator and two decimals, as
            // "4,960.00".
            Assert.True(Phone.WaitFor(() => App.objMainUserViewModel.PlayerChipDisplay == "4,960.00"));
            Assert.True(ModCommon.IsGameTableOpen);
        }

        [Fact]
        public void PastTheOpenTableLimitANewTableIsRefusedButAnOpenOneComesToTheFront()
        {
            OpenLobby();
            // Four tables are opened one after another, each followed by a return to the lobby,
            // which reaches the limit.
            foreach (string name in new[] { "Texas Starter", "Omaha Deep", "Hi-Lo Club", "Texas High" })
            {
                Phone.Tap(name);
                TableOnTop(name);
                BackToLobby();
            }
            // A fifth table is refused with a toast, and the lobby stays on top.
            Phone.Tap("Seven Card Local");
            Assert.Equal("You can open only 4 tables at a time", Phone.Toasts.Last());
            Assert.IsType<NewGameLobby>(Phone.Top);
            // An already open table does not count as a new one, so it comes to the front; the
            // table tab still holds 4 children afterwards.
            Phone.Tap("Hi-Lo Club");
            TableOnTop("Hi-Lo Club");
            Assert.Equal(4, Phone.Run(() => ((MultiGameTable)Tabs.Children[1]).Children.Count));
        }

        [Fact]
        public void APasswordTableOpensOnlyWithItsPassword()
        {
            OpenLobby();
            Phone.Tap("Six Card Private");
            Assert.IsType<PasswordProtectedPanel>(Phone.Top);
            Phone.Type("Password", "open");
            // The eye icons toggle plain text: the typed word shows as typed, then as four stars,
            // one per letter.
            Phone.Tap("EyeOn");
            Assert.Contains("\"open\"", Phone.Screen());
            Phone.Tap("EyeOff");
            Assert.Contains("\"****\"", Phone.Screen());
            // A wrong password keeps the panel open, shows a toast and empties the field, so the
            // "(Password)" placeholder shows again.
            Phone.Tap("OK");
            Assert.Equal("Invalid Password !!!", Phone.Toasts.Last());
            Assert.Contains("(Password)", Phone.Screen());
            Phone.Tap("Cancel");
            Assert.IsType<NewGameLobby>(Phone.Top);

            Phone.Tap("Six Card Private");
            // Closing with the icon pops the panel and takes no seat on the server.
            Phone.Tap("Icon_PopupPageClose");
            Assert.IsType<NewGameLobby>(Phone.Top);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.Null(SeatOf("Six Card Private"));

            Phone.Tap("Six Card Private");
            // With the table's right password, the table opens and the player gets a seat.
            Phone.Type("Password", "open6");
            Phone.Tap("OK");
            TableOnTop("Six Card Private");
            Assert.True(Phone.WaitFor(() => SeatOf("Six Card Private") != null));
        }

        [Fact]
        public void AHandStartDealsTheChosenCardBackAndALostConnectionClosesTheTable()
        {
            // The back card is set before the table opens so that its deal uses this image.
            SettingsImplementationChanges.BACKCARDNAME = "backcard1";
            OpenLobby();
            Phone.Tap("Texas Starter");
            GameTable table = TableOnTop("Texas Starter");
            // Counts the images in the table's MainGridLayout whose file is backcard1. Ten of them
            // must show once a hand starts.
            Assert.True(Phone.WaitFor(() => Phone.Run(() => table.FindByName<Grid>("MainGridLayout").Children
                .OfType<Image>().Count(i => (i.Source as FileImageSource)?.File == "backcard1")) == 10), Phone.Screen());

            // After the server is disposed, the table shows the connection error, and its exit
            // returns to the lobby with no active game left.
            Server.Dispose();
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("Could not connect to server!!")));
            Phone.Tap("ImgExit");
            Assert.True(Phone.WaitFor(() => Phone.Top is NewGameLobby));
            Assert.Empty(ModCommon.ActiveGameList);
        }

        [Fact]
        public void ALocationTableAsksForTheLocationAndARefusalSitsThePlayerOut()
        {
            OpenLobby();
            Phone.Tap("Seven Card Local");
            // A location table pushes GPSPopup before anything else.
            Assert.True(Phone.WaitFor(() => Phone.Top is GPSPopup));
            Phone.Tap("ImgCancel");
            Assert.Equal("Need GPS Service To Play on this table", Phone.Toasts.Last());
            // After the refusal the player is still seated but marked SittingOut. The ?. covers
            // the time before the seat exists.
            Assert.True(Phone.WaitFor(() => SeatOf("Seven Card Local")?.SittingOut == true));
            // The table opens anyway.
            TableOnTop("Seven Card Local");
        }

        ActiveTablePage OpenActiveTables()
        {
            ActiveTablePage page = Open(() => new ActiveTablePage());
            Loaded(page);
            // The seeded tournament table's name proves that the list has loaded with server data.
            Assert.Contains("Sunday Million", Phone.Screen());
            return page;
        }

        /// <summary>Waits until the active list has loaded (it is disabled while it loads).</summary>
        void Loaded(ActiveTablePage page) =>
            Assert.True(Phone.WaitFor(() => Tree(page).OfType<FlowListView>().Single().IsEnabled && Phone.Screen().Contains("#0")), Phone.Screen());

        [Fact]
        public void TheIcmDealOfATournamentTableIsAcceptedOrDeclined()
        {
            OpenActiveTables();
            Phone.Tap("Sunday Million");
            GameTable table = TableOnTop("Sunday Million");
            // The table's ID joins the tournament id and the table id with a dash.
            Assert.Equal("12-3", table.TableID);
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("30 sec")), Phone.Screen());
            Assert.Contains("player1@velbeto.test", Phone.Screen());
            // The rejection is recorded on the server's first tournament table.
            Phone.Tap("ImgReject");
            Assert.True(Phone.WaitFor(() => Room(r => r.TourneyTables[0].DealDeclined)));

            lock (Server.Lock)
            {
                // The decline is cleared and a second player is put in seat index 2, so that two
                // players can accept the deal.
                Server.Room.TourneyTables[0].DealDeclined = false;
                Server.Room.TourneyTables[0].Seats[2].Player = "player2@velbeto.test";
            }
            // Closing the table by its ID returns to the active-tables page, whose reload is
            // awaited before the table is opened again.
            Phone.Run(() => ((MultiGameTable)Tabs.Children[1]).CloseTable("12-3"));
            Loaded((ActiveTablePage)Phone.Top);
            Phone.Tap("Sunday Million");
            TableOnTop("Sunday Million");
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("30 sec")));
            // player2 has accepted; player1's accept pays both by their share of the prizes (ICM).
            using (System.Net.Sockets.TcpClient other = new System.Net.Sockets.TcpClient("127.0.0.1", Server.SocketPort))
            {
                // The server reads one command per line ending in \n, with tab-separated fields.
                // The login and the acceptance of table 12-3 go out in one write.
                byte[] lines = System.Text.Encoding.UTF8.GetBytes("LOGIN\tplayer2@velbeto.test\tsecret2\t1.0.0\nICMACCEPT\t12-3\n");
                other.GetStream().Write(lines, 0, lines.Length);
                // The using block keeps the second connection open until the server has counted
                // that acceptance as the first one.
                Assert.True(Phone.WaitFor(() => Room(r => r.TourneyTables[0].DealAccepted.Count == 1)));
            }
            // With both players accepted, the deal goes through and the tournament table leaves
            // the room, which leaves one tournament table.
            Phone.Tap("ImgAccept");
            Assert.True(Phone.WaitFor(() => Room(r => r.TourneyTables.Count == 1)));
            // The first player's 5000 + 4123.81 = 9123.81, compared to 2 decimal places; the app
            // then shows "9,123.81".
            Assert.Equal(5000 + 4123.81, Room(r => r.Players[0].PlayerChip), 2);
            Assert.True(Phone.WaitFor(() => App.objMainUserViewModel.PlayerChipDisplay == "9,123.81"));
            // The second player's 2500 + 2492.86 = 4992.86.
            Assert.Equal(2500 + 2492.86, Room(r => r.Players[1].PlayerChip), 2);
        }

        [Fact]
        public void ActiveTablesListTheTablesBringOneToTheFrontCloseAWatchedOneAndRefresh()
        {
            ActiveTablePage page = OpenActiveTables();
            Assert.Contains("Omaha Deep", Phone.Screen());
            // The Active tab lists the seated cash table and shows no close areas.
            Assert.DoesNotContain("closeArea", Phone.Screen());
            Phone.Tap("Watcher");
            // The Watcher tab lists only watched tables, so the cash table goes and the tournament
            // table shows.
            Assert.True(Phone.WaitFor(() => !Phone.Screen().Contains("Omaha Deep")));
            Assert.Contains("Sunday Million", Phone.Screen());
            Phone.Tap("closeArea");
            // The close area ends the watch on the server, leaving the second tournament table
            // with no watchers, and removes the row.
            Assert.True(Phone.WaitFor(() => Room(r => r.TourneyTables[1].Watchers.Count == 0)));
            Assert.DoesNotContain("Sunday Million", Phone.Screen());

            Phone.Tap("Active");
            List<Page> shown = new List<Page>();
            // Records every page that appears from here on, so that popups shown while the table
            // opens can be counted.
            Phone.App.PageAppearing += (sender, appeared) => shown.Add(appeared);
            Phone.Tap("Omaha Deep");
            TableOnTop("Omaha Deep");
            // The loading popup covers the table's opening and goes once the table shows.
            Assert.Single(shown.OfType<LoadingPagePopup>());
            Assert.Empty(PopupNavigation.Instance.PopupStack);

            BackToLobby();
            // Going back to the lobby returns to this page, and Loaded waits for its reload.
            Loaded(page);
            // A seat for the signed-in player is added to the first cash table, and the refresh
            // then lists that table.
            lock (Server.Lock)
                Server.Room.CashTables[0].Seats.Add(new Seat { Player = "player1@velbeto.test", Chips = 40 });
            Phone.Run(() => Tree(page).OfType<FlowListView>().Single().RefreshCommand.Execute(null));
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("Texas Starter")));
        }

        [Fact]
        public void AWatchedTournamentTableIsListedWhileItsTableIsOpenAndItsIdIsTournamentDashTable()
        {
            ActiveTablePage page = OpenActiveTables();
            Phone.Tap("Watcher");
            Phone.Tap("Sunday Million");
            GameTable table = TableOnTop("Sunday Million");
            // Same tournament 12, but table 4, the watched one.
            Assert.Equal("12-4", table.TableID);
            Phone.Run(() => ((MultiGameTable)Tabs.Children[1]).CloseTable("12-4"));
            // Closing the watched table removes the watcher on the server, and the list empties to
            // "No tables".
            Assert.True(Phone.WaitFor(() => Room(r => r.TourneyTables[1].Watchers.Count == 0)));
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("No tables")));

            // The add message puts a row in the list without the server: LevelTime 15 shows as "15
            // min".
            Phone.Run(() => MessagingCenter.Send((App)Phone.App, "AddTourneyWatcherTables",
                new TournamentInfo { Tournamentid = "12", TableId = "4", TournamentName = "Sunday Million", LevelTime = 15 }));
            Assert.Contains("Sunday Million", Phone.Screen());
            Assert.Contains("15 min", Phone.Screen());
            // The remove message takes the ID built as Tournamentid "12" + "-" + TableId "4" =
            // "12-4", and the list is empty again.
            Phone.Run(() => MessagingCenter.Send((App)Phone.App, "RemoveTourneyWatcherTables", "12-4"));
            Assert.Contains("No tables", Phone.Screen());
        }

        [Fact]
        public void TheMenuButtonOpensAndClosesTheLobbysSideMenuWhichOpensTheProfile()
        {
            OpenLobby();
            Phone.Tap("ImgMenu");
            // The same ImgMenu image opens the side menu and closes it again.
            Assert.Contains("Withdraw", Phone.Screen());
            Phone.Tap("ImgMenu");
            Assert.DoesNotContain("Withdraw", Phone.Screen());
            Phone.Tap("ImgMenu");
            // Invite in the lobby's menu leads to the profile page.
            Phone.Tap("Invite");
            Assert.True(Phone.WaitFor(() => Phone.Top is VelbeTo.Views.Profile.ProfilePage), Phone.Screen());
        }
    }
}
