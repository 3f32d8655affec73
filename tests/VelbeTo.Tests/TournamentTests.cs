/*
 * Tests the tournament lobby, a tournament's page and its popups against the test server's seeded
 * room, where Player1 is the signed-in account and tournaments are picked by id (11 to 15).
 * Helpers navigate: OpenLobby signs in and opens the lobby, OpenFromLobby opens one tournament,
 * and Open does both. Other helpers wait for a top page, a screen text or a toast. Views that have
 * no name on screen are reached by walking the logical tree or through private fields read by
 * reflection, inside Phone.Run. Each test checks both what the phone shows and what the server
 * recorded: entries with their paid-with codes, balances and tickets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameServer;
using Rg.Plugins.Popup.Services;
using VelbeTo.Models;
using VelbeTo.ViewModels.Tournament;
using VelbeTo.Views.GameTables;
using VelbeTo.Views.Cashier;
using VelbeTo.Views.GlobalTournaments;
using VelbeTo.Views.Lobby;
using VelbeTo.Views.Menu;
using Xamarin.Forms;
using Xunit;

namespace VelbeTo.Tests
{
    /// <summary>The tourney lobby, a tournament's page, registering (by each way to pay, or by a confirmation), leaving, and its popups.</summary>
    public class TournamentTests : AppTest
    {
        /// <summary>
        /// Single throws if the id is missing or appears twice, so a wrong id fails loudly.
        /// </summary>
        Tournament Tour(int tourId) => Server.Room.Tournaments.Single(t => t.TourID == tourId);

        /// <summary>
        /// Player1 is the first seeded player, the account Login() signs in.
        /// </summary>
        Player Player1 => Server.Room.Players[0];

        /// <summary>
        /// EntryOf returns null when the player has no entry, which is how unregistering is
        /// checked; Entries is read under Server.Lock.
        /// </summary>
        TourneyEntry EntryOf(int tourId, string email = "player1@velbeto.test")
        {
            lock (Server.Lock)
            {
                return Tour(tourId).Entries.FirstOrDefault(e => e.Player == email);
            }
        }

        /// <summary>Signs in and opens the tourney lobby from the home's Tournaments button.</summary>
        void OpenLobby()
        {
            Login();
            Phone.Tap("btnTournies");
            WaitForTop<NewTourneyLobby>();
        }

        /// <summary>Opens the tournament's page from the tourney lobby's list.</summary>
        void OpenFromLobby(int tourId)
        {
            // The screen dump shows label text in quotes. So the name is awaited in quotes in the
            // list, tapped by its text, and the page counts as open once the label lblTourName
            // shows it.
            WaitForScreen("\"" + Tour(tourId).TourName + "\"");
            Phone.Tap(Tour(tourId).TourName);
            WaitForScreen("lblTourName \"" + Tour(tourId).TourName + "\"");
        }

        void Open(int tourId)
        {
            OpenLobby();
            OpenFromLobby(tourId);
        }

        T WaitForTop<T>() where T : Page
        {
            // The screen dump is the failure message, so a timeout shows what was on top instead.
            Assert.True(Phone.WaitFor(() => Phone.Top is T), Phone.Screen());
            return (T)Phone.Top;
        }

        void WaitForScreen(string text)
        {
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains(text)), Phone.Screen());
        }

        void WaitForToast(string text)
        {
            // On a timeout, every toast seen so far is listed, separated by " | ".
            Assert.True(Phone.WaitFor(() => Phone.Toasts.Contains(text)), string.Join(" | ", Phone.Toasts));
        }

        /// <summary>The registration popup (a private tournament's password given first), once the server has told whether the player may register and his tickets.</summary>
        TournamentRegistration OpenRegistration(string password = null)
        {
            Phone.Tap("BtnRegister");
            // Private tournaments put the password panel in front of the registration popup.
            if (password != null)
            {
                WaitForTop<PasswordProtectedPanel>();
                Phone.Type("Password", password);
                Phone.Tap("ImgOK");
            }
            TournamentRegistration popup = WaitForTop<TournamentRegistration>();
            // The popup's private view model is read by reflection. The wait holds until the
            // registration status has loaded and, when AcceptTicket is "Y", the tickets too, so
            // the pay options reflect the server's answer.
            var tvm = (TournamentViewModel)typeof(TournamentRegistration).GetField("tvm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popup);
            Assert.True(Phone.WaitFor(() => tvm.playerRegStatus != null && (popup.tournamentInfo.AcceptTicket != "Y" || tvm.tourTickets != null)));
            return popup;
        }

        /// <summary>
        /// Walks the logical tree depth first, each child coming before its own descendants. For
        /// example, a Grid holding a Label yields the Grid, then the Label.
        /// </summary>
        static IEnumerable<Element> Descendants(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(child => Descendants(child).Prepend(child));

        /// <summary>Which of the popup's ways to pay can be chosen: cash, tourney chips, VIP points, tickets.</summary>
        bool[] PayOptions() => Phone.Run(() => new[] { "Pay Cash", "Tourney Chips", "VIP Points", "Use Tickets" }
            .Select(text => Descendants(Phone.Top).OfType<Label>().Single(l => l.Text == text).IsEnabled).ToArray());

        /// <summary>A finger on a view that has no name or text on the screen.</summary>
        void TapView(Func<View> find) => Phone.Run(() =>
        {
            // Each tap recognizer on the found view is fired directly, because the view has no
            // name or text to tap.
            View view = find();
            foreach (TapGestureRecognizer tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                tap.SendTapped(view);
        });

        /// <summary>
        /// Takes the first label's text color in each templated row of the blind list; the level
        /// being played is drawn in a different color.
        /// </summary>
        Color[] BlindRowColors() => Phone.Run(() => ((ITemplatedItemsView<Cell>)Phone.Top.FindByName<ListView>("BlindstructListView")).TemplatedItems
            .Select(cell => Descendants(cell).OfType<Label>().First().TextColor).ToArray());

        /// <summary>
        /// The type must equal ListView exactly, so derived list types are passed over. The result
        /// is null while the items are not TourneyLobbyData.
        /// </summary>
        string[] Listed() => Phone.Run(() => (((ListView)Descendants(Phone.Top).First(e => e.GetType() == typeof(ListView))).ItemsSource as IEnumerable<TourneyLobbyData>)?
            .Select(t => t.TourName).ToArray());

        void WaitForListed(params string[] names)
        {
            // The comparison with true counts a null list as not yet matching, so the wait
            // continues.
            Assert.True(Phone.WaitFor(() => Listed()?.SequenceEqual(names) == true), string.Join(", ", Listed() ?? new string[0]));
        }

        /// <summary>A tap on the lobby beside its panels.</summary>
        void TapBeside() => TapView(() => Descendants(Phone.Top).OfType<Grid>().First(grid => grid.GestureRecognizers.Count > 0));

        [Fact]
        public void TheTourneyLobbyListsTheTournamentsOfItsTabAndFilterAndOpensTheOneTapped()
        {
            OpenLobby();
            // The All tab lists every seeded tournament in this order.
            WaitForListed("Sunday Million", "Turbo SNG", "Daily Freeroll", "Omaha Weekly", "High Roller");
            // The PLO toggle leaves only the Omaha tournament, and the NLH toggle shows the other
            // four.
            Phone.Tap("GameLobbyBtnPLOOff");
            WaitForListed("Omaha Weekly");
            Phone.Tap("GameLobbyBtnNLHOff");
            WaitForListed("Sunday Million", "Turbo SNG", "Daily Freeroll", "High Roller");

            // Sit & Go and Freeroll chosen together match nothing, so the list is empty and the
            // no-data image shows. The tap beside closes the panel.
            Phone.Tap("GameLobbyBtnFilter");
            Phone.Tap("Sit & Go");
            Phone.Tap("Freeroll");
            TapBeside();
            WaitForListed();
            WaitForScreen("img=NoDataFound");
            Phone.Tap("GameLobbyBtnFilter");
            // Adding Paid narrows the list to the one paid Sit & Go.
            Phone.Tap("Paid");
            TapBeside();
            WaitForListed("Turbo SNG");
            Phone.Tap("GameLobbyBtnFilter");
            // Reset restores the NLH list and clears the filter labels from the screen.
            Phone.Tap("Reset");
            WaitForListed("Sunday Million", "Turbo SNG", "Daily Freeroll", "High Roller");
            Assert.DoesNotContain("Sit & Go", Phone.Screen());

            Phone.Tap("GameLobbyBtnAllOff");
            WaitForListed("Sunday Million", "Turbo SNG", "Daily Freeroll", "Omaha Weekly", "High Roller");
            // A new entry is added on the server under the lock, and the list's refresh command
            // reloads it, so the count becomes "3/6".
            lock (Server.Lock)
            {
                Tour(15).Entries.Add(new TourneyEntry { Player = "Wes", PaidWith = "RM", Paid = 22 });
            }
            Phone.Run(() => Descendants(Phone.Top).OfType<ListView>().First().RefreshCommand.Execute(null));
            WaitForScreen("\"3/6\"");

            // After rotation, the one visible FlowListView holds 3 items, and tapping a name there
            // still opens that tournament's details.
            Phone.Rotate();
            Assert.Equal(3, Phone.Run(() => Descendants(Phone.Top).OfType<DLToolkit.Forms.Controls.FlowListView>().Single(l => l.IsVisible).ItemsSource.Cast<object>().Count()));
            Phone.Tap("Omaha Weekly");
            WaitForTop<TournamentGameDetails>();
            WaitForScreen("lblTourName \"Omaha Weekly\"");
        }

        [Fact]
        public void TheTourneyLobbysMenuButtonOpensItsSideMenuAndATapBesideClosesIt()
        {
            OpenLobby();
            // Exactly one MenuOption must exist; only its visibility changes.
            bool MenuShown() => Phone.Run(() => Descendants(Phone.Top).OfType<MenuOption>().Single().IsVisible);
            Phone.Tap("ImgMenu");
            Assert.True(MenuShown());
            TapBeside();
            Assert.False(MenuShown());
        }

        [Fact]
        public void TheTournamentPageShowsItsDetailsPlayersAndTablesAndItsActionsOpenTheirPopups()
        {
            Open(12);
            // The level line is awaited so the details have loaded before the screen is read once
            // and checked.
            WaitForScreen("\"Level : 50/100\"");
            WaitForScreen("ListView TableListView (2 rows)");
            string screen = Phone.Screen();
            Assert.Contains("\"Prize Pool : 10000\"", screen);
            Assert.Contains("\"Average Stack : 2857\"", screen);
            Assert.Contains("ListView PlayerListView (10 rows)", screen);
            // Reads the first player row's label texts in order: name, payout, ranking, table,
            // chips and bounty.
            string[] first = Phone.Run(() => Descendants(((ITemplatedItemsView<Cell>)Phone.Top.FindByName<ListView>("PlayerListView")).TemplatedItems[0])
                .OfType<Label>().Select(l => l.Text).ToArray());
            Assert.Equal(new[] { "Player1", "Payout : -", "Ranking: 1", "Table ID : 3", "Chips: 6000", "Bounty: 40" }, first);

            var opened = new List<Type>();
            // Each action must open exactly one popup, and Back must close it before the next, so
            // the stack is back to zero and the recorded types line up with the actions.
            foreach (string action in new[] { "BtnRegister", "BtnUnregister", "BtnBlindStructure", "BtnLiveResult", "BtnBountyInfo" })
            {
                Phone.Tap(action);
                Assert.True(Phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 1));
                opened.Add(Phone.Top.GetType());
                Phone.Back();
                Assert.True(Phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
            }
            Assert.Equal(new[] { typeof(TournamentRegistration), typeof(UnregisterTournament), typeof(TournamentBStructure), typeof(RunningTourneyInfo), typeof(BountyTournamentInfo) }, opened);

            // ImgClosePopup closes the modal tournament page, leaving the modal stack empty.
            Phone.Tap("ImgClosePopup");
            Assert.True(Phone.WaitFor(() => Phone.App.MainPage.Navigation.ModalStack.Count == 0));
        }

        [Fact]
        public void ARunningTableTappedOpensItsGameTableToWatchAndIsAnnouncedToTheActiveTables()
        {
            lock (Server.Lock)
            {
                // The table's watchers are cleared first, so afterwards the list must hold just
                // this player.
                Server.Room.TourneyTables[1].Watchers.Clear();
            }
            Open(12);
            TournamentInfo watched = null;
            // The test subscribes before tapping so the AddTourneyWatcherTables message is not
            // missed; the message carries the tournament id, table id and name.
            MessagingCenter.Subscribe<App, TournamentInfo>(this, "AddTourneyWatcherTables", (app, info) => watched = info);
            WaitForScreen("ListView TableListView (2 rows)");
            Phone.Tap("4");
            // The game table's id joins the tournament and table ids, as "12-4".
            Assert.Equal("12-4", WaitForTop<GameTable>().TableID);
            Assert.True(Phone.WaitFor(() => watched != null));
            Assert.Equal(("12", "4", "Sunday Million"), (watched.Tournamentid, watched.TableId, watched.TournamentName));
            Assert.Equal(new[] { "player1@velbeto.test" }, Server.Room.TourneyTables[1].Watchers);
        }

        [Fact]
        public void RegisteringByCashTakesTheBuyInAndTheChipsShownChange()
        {
            Open(13);
            OpenRegistration();
            Phone.Tap("Pay Cash");
            // The prompt shows a 500 buy-in plus a 50 fee, so 5000 chips drop to 4450, displayed
            // as "4,450.00". The server records the entry as "RM" with 550 paid.
            WaitForScreen("\"Do you wish to pay 500-50 for this event?\"");
            Phone.Tap("OK");
            Assert.True(Phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
            Assert.True(Phone.WaitFor(() => App.objMainUserViewModel.PlayerChipDisplay == "4,450.00"));
            Assert.Equal(("RM", 550d), (EntryOf(13).PaidWith, EntryOf(13).Paid));
            WaitForScreen("\"Player1\"");
        }

        [Fact]
        public void TheRegisterCommandCarriesTheWayToPayChosen()
        {
            Open(13);
            // The local function registers with one option, checks the paid-with code and the
            // balance left, then unregisters so the next option starts from no entry.
            void Register(string option, string paidWith, Func<double> balance, double left)
            {
                OpenRegistration();
                Phone.Tap(option);
                Phone.Tap("OK");
                Assert.True(Phone.WaitFor(() => EntryOf(13)?.PaidWith == paidWith), Phone.Screen());
                Assert.Equal(left, balance());
                Phone.Tap("BtnUnregister");
                Phone.Tap("lblBtnConfirm");
                Assert.True(Phone.WaitFor(() => EntryOf(13) == null && PopupNavigation.Instance.PopupStack.Count == 0));
            }
            // Tourney chips fall from the seeded 200 to 50, and VIP points from 50 to 10, the
            // seeded values the refusal test checks.
            Register("Tourney Chips", "TC", () => Player1.PlayerTourneyChips, 50);
            Register("VIP Points", "VP", () => Player1.VIPChips, 10);

            OpenRegistration();
            // The ticket picker starts on T55. Index 1 selects T56, and only that ticket is marked
            // used; the cash balance stays 5000.
            WaitForScreen("\"T55 | Omaha Weekly Seat\"");
            Phone.Tap("T55 | Omaha Weekly Seat");
            Phone.Run(() => Descendants(Phone.Top).OfType<Picker>().Single().SelectedIndex = 1);
            WaitForScreen("\"T56 | 500 Ticket\"");
            Phone.Tap("OK");
            Assert.True(Phone.WaitFor(() => EntryOf(13)?.PaidWith == "TK"));
            Assert.Equal(("T56", true, false), (EntryOf(13).TicketNo, Server.Room.TourneyTickets[1].Used, Server.Room.TourneyTickets[0].Used));
            Assert.Equal(5000, Player1.PlayerChip);
        }

        [Fact]
        public void TheWaysToPayOfferedFollowThePlayersBalances()
        {
            // 39 VIP points is one short of the 40 that the VIP entry draws in the register test,
            // so that option is disabled.
            Player1.VIPChips = 39;
            Open(13);
            OpenRegistration();
            Assert.Equal(new[] { true, true, false, true }, PayOptions());
            Phone.Back();
            Phone.Tap("ImgClosePopup");

            OpenFromLobby(14);
            OpenRegistration("roller");
            // Tournament 14, behind a password, allows no way to pay with the seeded balances, and
            // the popup says so.
            Assert.Equal(new[] { false, false, false, false }, PayOptions());
            WaitForScreen("\"Not enough balance to register.\"");
        }

        [Fact]
        public void AShortBalanceAMissingTicketAWrongPasswordAndAnEntryAlreadyMadeAreRefused()
        {
            // Every ticket is marked used before the page opens, so paying by ticket finds none.
            Server.Room.TourneyTickets.ForEach(t => t.Used = true);
            Open(13);
            OpenRegistration();
            Phone.Tap("Use Tickets");
            Phone.Tap("OK");
            WaitForToast("You don't have any ticket for this tournament");
            Assert.IsType<TournamentRegistration>(Phone.Top);
            Phone.Back();

            Phone.Tap("ImgClosePopup");
            OpenFromLobby(14);
            Phone.Tap("BtnRegister");
            WaitForTop<PasswordProtectedPanel>();
            Phone.Type("Password", "rolled");
            Phone.Tap("ImgOK");
            WaitForToast("Invalid Password !!!");
            Phone.Type("Password", "roller");
            Phone.Tap("ImgOK");
            WaitForTop<TournamentRegistration>();
            Phone.Tap("OK");
            WaitForToast("Not Enough Balance to register");
            Phone.Back();

            Phone.Tap("ImgClosePopup");
            OpenFromLobby(15);
            OpenRegistration();
            Phone.Tap("OK");
            WaitForToast("You are already Registered for this tournament");
            // None of the refusals adds an entry or takes money: the entry counts and the three
            // balances are unchanged.
            Assert.Equal((1, 0, 2), (Tour(13).Entries.Count, Tour(14).Entries.Count, Tour(15).Entries.Count));
            Assert.Equal((5000d, 200d, 50d), (Player1.PlayerChip, Player1.PlayerTourneyChips, Player1.VIPChips));
        }

        [Fact]
        public void AFreeRollOfferingWaysToPayIsEnteredFree()
        {
            // Tournament 11 is a freeroll that still allows tourney chips. OK enters it with code
            // "O", and the tourney chips stay at 200.
            Tour(11).IsAllowRegWithTournyChip = true;
            Open(11);
            OpenRegistration();
            Phone.Tap("OK");
            Assert.True(Phone.WaitFor(() => EntryOf(11) != null));
            Assert.Equal(("O", 200d), (EntryOf(11).PaidWith, Player1.PlayerTourneyChips));
        }

        [Fact]
        public void DepositFromTheRegistrationOpensTheCashier()
        {
            Open(14);
            OpenRegistration("roller");
            Phone.Tap("Deposit");
            // Deposit clears every popup and opens the cashier with its deposit section visible.
            Assert.True(Phone.Run(() => WaitForTop<CashierHomePage>().FindByName<View>("DepositSection").IsVisible));
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public void TheConfirmationRegistersForAFreeRollThenTellsThePlayerHeIsIn()
        {
            Open(11);
            Phone.Tap("BtnRegister");
            WaitForTop<TournamentAlert>();
            WaitForScreen("lblTourneyName \"Daily Freeroll\"");
            TournamentAlert alert = (TournamentAlert)Phone.Top;
            // The alert's private registration status is awaited by reflection, so the confirm
            // button acts on a loaded status.
            FieldInfo status = typeof(TournamentAlert).GetField("playerRegStatus", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.True(Phone.WaitFor(() => status.GetValue(alert) != null));
            Phone.Tap("BtnWithdrawMoney");
            Assert.True(Phone.WaitFor(() => EntryOf(11)?.PaidWith == "O"));
            WaitForScreen("\"Player1\"");

            Phone.Tap("BtnRegister");
            alert = WaitForTop<TournamentAlert>();
            Assert.True(Phone.WaitFor(() => status.GetValue(alert) != null));
            Phone.Tap("BtnWithdrawMoney");
            WaitForToast("You are already Registered for this tournament");
            // The refused second attempt adds nothing; the count of 3 includes the single entry
            // made above.
            Assert.Equal(3, Tour(11).Entries.Count);
        }

        [Fact]
        public void UnregisteringRemovesTheEntryAndRefundsIt()
        {
            Open(15);
            WaitForScreen("\"Player1\"");
            Phone.Tap("BtnUnregister");
            WaitForTop<UnregisterTournament>();
            Phone.Tap("lblBtnConfirm");
            // Unregistering refunds the entry, so 5000 chips become 5022, and the server entry is
            // gone.
            Assert.True(Phone.WaitFor(() => App.objMainUserViewModel.PlayerChip == 5022));
            Assert.Null(EntryOf(15));
            Assert.True(Phone.WaitFor(() => !Phone.Screen().Contains("\"Player1\"")), Phone.Screen());
        }

        [Fact]
        public void TheBlindStructureFollowsTheLevelPlayedAndCloses()
        {
            Open(12);
            Phone.Tap("BtnBlindStructure");
            WaitForTop<TournamentBStructure>();
            // The row of the level being played is yellow, the third row at first.
            // Server.NextLevel moves it to the fourth row.
            Color yellow = Color.FromHex("#FFCE00");
            Assert.True(Phone.WaitFor(() => BlindRowColors().SequenceEqual(new[] { Color.White, Color.White, yellow, Color.White, Color.White })));
            Server.NextLevel(12);
            Assert.True(Phone.WaitFor(() => BlindRowColors().SequenceEqual(new[] { Color.White, Color.White, Color.White, yellow, Color.White })));
            Phone.Tap("ImgClosePopup");
            Assert.True(Phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
        }

        [Fact]
        public void TheBountyInfoShowsThePoolOrThePlayerByTheBountyTypeAndCloses()
        {
            Open(12);
            Phone.Tap("BtnBountyInfo");
            // Tournament 12 shows its bounty pool and no bounty player, while tournament 14 shows
            // the bounty player and no pool.
            WaitForScreen("LblBountyPoolTxt \"₹ 200\"");
            Assert.DoesNotContain("LblBountyPlayer", Phone.Screen());
            Phone.Tap("lblOK");
            Assert.True(Phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));

            Phone.Tap("ImgClosePopup");
            OpenFromLobby(14);
            Phone.Tap("BtnBountyInfo");
            WaitForScreen("LblBountyPlayerTxt \"Jon\"");
            Assert.DoesNotContain("LblBountyPool", Phone.Screen());
            Phone.Tap("ImgClosePopup");
            Assert.True(Phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
        }

        [Fact]
        public void TheLiveResultShowsChipsOrPayoutsReloadsAndCloses()
        {
            Open(12);
            Phone.Tap("BtnLiveResult");
            WaitForScreen("\"Omaha Weekly Seat\"");
            Assert.Contains("\"6,000\"", Phone.Screen());
            lock (Server.Lock)
            {
                // A seat's chips are changed on the server. The list's refresh command reloads
                // them, and the new value shows with a thousands separator as "7,500".
                Server.Room.TourneyTables[0].Seats[0].Chips = 7500;
            }
            Phone.Run(() => Phone.Top.FindByName<ListView>("EntryListView").RefreshCommand.Execute(null));
            WaitForScreen("\"7,500\"");
            // The first BoxView in the tree takes the closing tap, since it has no name or text.
            TapView(() => Descendants(Phone.Top).OfType<BoxView>().First());
            Assert.True(Phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
        }
    }
}
