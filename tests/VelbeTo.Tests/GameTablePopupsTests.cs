/*
 * Tests that drive the game table's popups through the Phone harness against a local GameServer.
 * Each test signs in or opens a table from the lobby, taps named elements and waits for the screen
 * dump or the top page to change. It then checks view models, the rendered text or the server's
 * room state. OtherPlayer opens a second socket session, so joins, chat lines and emoji arrive
 * from another account. Server.Room is read or edited only under Server.Lock. Tree walks the
 * logical children to reach views that have no tappable name, such as the close strip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Rg.Plugins.Popup.Services;
using VelbeTo.Models;
using VelbeTo.Splashpage.Classes;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Chat;
using VelbeTo.Views.Chat;
using VelbeTo.Views.CocossharpGameTable.POPUPPAGES;
using VelbeTo.Views.GameTables;
using VelbeTo.Views.GameTables.SubViews;
using Xamarin.Forms;
using Xunit;

namespace VelbeTo.Tests
{
    /// <summary>The game table's popups: chat, hand history, hand replayer, another player's profile and tourney info.</summary>
    public class GameTablePopupsTests : AppTest
    {
        /// <summary>
        /// Signs in if need be and opens the table from the lobby: cash table 2 (Omaha Deep) from
        /// the cash games, a table of tournament 12 (Sunday Million) from the tournament's page.
        /// </summary>
        void OpenTable(string id)
        {
            // Signs in only when the main page is not already the tab lobby, so a test that has
            // signed in earlier keeps its session.
            if (!(Phone.App.MainPage is Views.Lobby.MainTabPage))
                Login();
            // An id with no dash, such as "2", is a cash table. "12-3" splits into two parts,
            // which selects the tournament path, and ids[1] ("3") is the table tapped in the
            // tournament's list.
            string[] ids = id.Split('-');
            string name = ids.Length == 1 ? "Omaha Deep" : "Sunday Million";
            Phone.Tap(ids.Length == 1 ? "Cash Games" : "Tournaments");
            // A quoted name in the dump means the label has rendered. The dump itself is the
            // failure message, here and in the other waits.
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("\"" + name + "\"")), Phone.Screen());
            Phone.Tap(name);
            if (ids.Length == 2)
            {
                // Waits for the tournament's table list to hold both rows before tapping one.
                Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("ListView TableListView (2 rows)")), Phone.Screen());
                Phone.Tap(ids[1]);
            }
            // The table counts as open only when the top page is a GameTable whose TableID equals
            // the whole id, for example "12-3" and not just "3".
            Assert.True(Phone.WaitFor(() => Phone.Top is GameTable table && table.TableID == id), Phone.Screen());
        }

        /// <summary>Another player, on his own connection.</summary>
        sealed class OtherPlayer : IDisposable
        {
            /// <summary>
            /// One connection per player. Disposing the object closes it, which ends that player's
            /// session.
            /// </summary>
            readonly TcpClient client;

            public OtherPlayer(int port, params string[] lines)
            {
                client = new TcpClient("127.0.0.1", port);
                // The login line is tab separated: command, email, password, version. Any extra
                // lines, such as JOINTABLE, go out in the same write straight after it.
                Send(new[] { "LOGIN\tplayer2@velbeto.test\tsecret2\t1.0.0" }.Concat(lines).ToArray());
            }

            public void Send(params string[] lines)
            {
                // Each line gets a "\n" terminator, and all of them are joined into one UTF-8
                // buffer that is written in a single call.
                byte[] bytes = Encoding.UTF8.GetBytes(string.Concat(lines.Select(l => l + "\n")));
                client.GetStream().Write(bytes, 0, bytes.Length);
            }

            public void Dispose() => client.Dispose();
        }

        /// <summary>
        /// Pre-order walk: the element itself, then each logical child's whole subtree, in child
        /// order.
        /// </summary>
        static IEnumerable<Element> Tree(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Tree));

        /// <summary>A tap on the popup's close strip (a clear box beside its panel).</summary>
        void TapCloseStrip() => Phone.Run(() =>
        {
            // Takes the first BoxView in tree order that has any gesture recognizer. The cast
            // assumes that view's first recognizer is a tap, and SendTapped raises the tap as a
            // finger would.
            BoxView strip = Tree(Phone.Top).OfType<BoxView>().First(b => b.GestureRecognizers.Any());
            ((TapGestureRecognizer)strip.GestureRecognizers[0]).SendTapped(strip);
        });

        T Room<T>(Func<GameServer.RoomData, T> read)
        {
            // The lock keeps the server from changing the room while read looks at it. Only read's
            // result leaves the lock.
            lock (Server.Lock)
                return read(Server.Room);
        }

        MainChatViewModel OpenChat()
        {
            Phone.Tap("Chat");
            Assert.IsType<ChatBox>(Phone.Top);
            // The binding context is read inside Phone.Run, like the other reads of views here.
            return Phone.Run(() => (MainChatViewModel)Phone.Top.BindingContext);
        }

        void Send(string text)
        {
            // The entry is found by its placeholder text "Type here..".
            Phone.Type("Type here..", text);
            Phone.Tap("iconsend.png");
        }

        [Fact]
        public void ChatSendsToTheTableTakesOthersLinesAndTheDealersAndItsTabsSwitch()
        {
            OpenTable("2");
            // Player2 joins table 2 and sends "good luck" before the chat is opened. The using
            // block closes his connection at the end of the test.
            using (new OtherPlayer(Server.SocketPort, "JOINTABLE\t2", "SENDCHAT\t2\tgood luck"))
            {
                MainChatViewModel chat = OpenChat();
                // Waiting for the incoming line before sending fixes the order: index 0 is his
                // line and index 1 is ours.
                Assert.True(Phone.WaitFor(() => chat.Messages.Count == 1), Phone.Screen());
                Send("Nice hand");
                Assert.True(Phone.WaitFor(() => chat.Messages.Count == 2), Phone.Screen());
                Assert.True(chat.Messages[0].IsIncoming);
                Assert.Equal("good luck", chat.Messages[0].Text);
                // The time and sender field ends in three spaces followed by the sender's email.
                Assert.EndsWith("   player2@velbeto.test", chat.Messages[0].TimeNPlayerName);
                Assert.False(chat.Messages[1].IsIncoming);
                Assert.Equal("Nice hand", chat.Messages[1].Text);
                // Sending clears the entry.
                Assert.Equal("", chat.OutGoingText);
                Assert.Contains("Nice hand", Phone.Screen());

                Phone.Tap("Dealer Chat");
                string dealer = Phone.Screen();
                // The dealer tab hides the player message list. It shows the dealer lines and also
                // repeats player lines as "name : text".
                Assert.DoesNotContain("MessagesListView", dealer);
                Assert.Contains("Dealing hand #2", dealer);
                Assert.Contains("player2@velbeto.test : good luck", dealer);
                Phone.Tap("Player Chat");
                Assert.DoesNotContain("AdminChatListView", Phone.Screen());
                TapCloseStrip();
                Assert.IsType<GameTable>(Phone.Top);
            }
        }

        [Fact]
        public void ALineIsCutAt65CharactersABlankOneIsNotSentAndNewLinesComeBack()
        {
            OpenTable("2");
            MainChatViewModel chat = OpenChat();
            // The line is 70 characters. A cut at 65 keeps the 60 x's and "abcde" and drops
            // "fghij".
            string longLine = new string('x', 60) + "abcdefghij";
            Send(longLine);
            // A line of spaces only is not sent, so two messages are expected from three sends.
            Send("   ");
            Send("two\nlines");
            Assert.True(Phone.WaitFor(() => chat.Messages.Count == 2), Phone.Screen());
            Assert.Equal(longLine.Substring(0, 65), chat.Messages[0].Text);
            Assert.Equal("two\nlines", chat.Messages[1].Text);
        }

        [Fact]
        public void DealerLinesAreColouredByKindAndPlayersLinesInThePlayersColour()
        {
            Login();
            // The three colours are set before the ChatBox is built. The expected list below maps
            // each line to one of them.
            SettingsImplementationChanges.DColor = "#00FFFF";
            SettingsImplementationChanges.WColor = "#FFD700";
            SettingsImplementationChanges.PColor = "#C0C0C0";
            ChatBox chat = Phone.Run(() => new ChatBox());
            string[] lines = { "Dealing hand #4", "Dealing *bonus* round", "Ann shows Ah Kd", "Bob wins 40", "Cid won the pot", "Dan joins the table" };
            Phone.Run(() =>
            {
                foreach (string line in lines)
                    chat.AddMessagesToChat(line);
                // The received chat array holds the sender, the text and an empty third item. It
                // shows up as "sender : text" in the player colour.
                chat.ReceiveChat(new[] { "player2@velbeto.test", "hi", "" });
            });
            List<AdminMessage> shown = ((MainChatViewModel)chat.BindingContext).AdminMessages.ToList();
            Assert.Equal(lines.Append("player2@velbeto.test : hi"), shown.Select(m => m.Text));
            // Traced by line: "Dealing hand #4" is dealer cyan, "Dealing *bonus* round" is player
            // silver, "shows" is cyan, "wins" and "won" are gold, and the join and player lines
            // are silver.
            Assert.Equal(new[] { "#00FFFF", "#C0C0C0", "#00FFFF", "#FFD700", "#FFD700", "#C0C0C0", "#C0C0C0" }, shown.Select(m => m.MessageColor));
        }

        [Fact]
        public void HandHistoryOpensTheLastHandSwitchesToTheListAndOpensAnother()
        {
            OpenTable("2");
            Phone.Tap("Hand History");
            // Hand History opens on the last hand, 3002, with its blinds, stages and card and
            // action images.
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("Hand Id : 3002")), Phone.Screen());
            string last = Phone.Screen();
            Assert.Contains("Blinds:5/10", last);
            Assert.Contains("FLOP", last);
            Assert.Contains("img=facecards1_Jc", last);
            Assert.Contains("img=HHActionFold", last);
            // A second tap on Hand History switches to the list, and "Last Hand" switches back.
            Phone.Tap("Hand History");
            Assert.Contains("Hands ID: 3001", Phone.Screen());
            Phone.Tap("Last Hand");
            Assert.Contains("Hand Id : 3002", Phone.Screen());
            Phone.Tap("Hand History");
            Phone.Tap("Hands ID: 3001");
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("Hand Id : 3001")), Phone.Screen());
            Assert.Contains("Straight", Phone.Screen());
            Assert.DoesNotContain("Hands ID:", Phone.Screen());

            // A hand without its starting line opens with no start time, not the last hand's.
            string started3001 = DateTime.Today.AddHours(20.25).ToString("dd MMM yyyy hh:mm tt", System.Globalization.CultureInfo.InvariantCulture);
            // 20.25 hours is 8:15 PM today, in the invariant "dd MMM yyyy hh:mm tt" form that hand
            // 3001 shows as its start.
            Assert.Contains(started3001, Phone.Screen());
            // Replacing the first stage's action values with the blinds removes that hand's
            // starting line on the server. Reopening it should then show no start time at all.
            lock (Server.Lock)
                Server.Room.HandHistories.Single(h => h.HandId == 3001).Stages[0].ActionValues = "5/10";
            Phone.Tap("Hand History");
            Phone.Tap("Hands ID: 3001");
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("Hand Id : 3001")), Phone.Screen());
            Assert.DoesNotContain(started3001, Phone.Screen());
            // The loading overlay has to be hidden once the hand has loaded.
            Assert.False(Phone.Run(() => Tree(Phone.Top).OfType<Views.CommanPages.LoadingPage>().Single().IsVisible));
            TapCloseStrip();
            Assert.IsType<GameTable>(Phone.Top);
        }

        [Fact]
        public void ATournamentHandComesFromItsOwnCallAndATableWithoutHandsSaysSo()
        {
            OpenTable("12-3");
            Phone.Tap("Hand History");
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("Hand Id : 4001")), Phone.Screen());
            // A tournament hand carries its tournament id, 12, in its header.
            Assert.Contains("Tour ID:12", Phone.Screen());
            Assert.Contains("Three of a Kind", Phone.Screen());
            Phone.Back();
            // The first Back closes the popup.
            Phone.Back(); // from the table to the lobby
            // Table 4 of the same tournament has no hands, so the popup shows the empty message
            // and no hand header.
            OpenTable("12-4");
            Phone.Tap("Hand History");
            Assert.True(Phone.WaitFor(() => Phone.Top is PlayerHandHistory));
            Assert.Contains("No Hands Played", Phone.Screen());
            Assert.DoesNotContain("Hand Id", Phone.Screen());
        }

        SelectHandForVisualizer OpenReplayer()
        {
            Login();
            // The menu is built on its own and pushed modally inside a ContentPage so that its
            // Replayer entry can be tapped. The handler hides the menu when it reports closed.
            Views.Menu.MenuOption menu = Phone.Run(() => new Views.Menu.MenuOption());
            menu.OnMenuClicked += open => menu.IsVisible = open;
            Phone.Run(() => Phone.App.MainPage.Navigation.PushModalAsync(new ContentPage { Content = menu }));
            Phone.Tap("Replayer");
            Assert.IsType<SelectHandForVisualizer>(Phone.Top);
            return (SelectHandForVisualizer)Phone.Top;
        }

        /// <summary>
        /// Short date in the current culture, which is the form the replayer's date labels use.
        /// </summary>
        static string Day(int fromToday) => DateTime.Today.AddDays(fromToday).ToShortDateString();

        /// <summary>Taps a date label, then the day in the calendar, turning to its month.</summary>
        void PickDate(string dateLabel, int fromToday)
        {
            Phone.Tap(dateLabel);
            DateTime day = DateTime.Today.AddDays(fromToday);
            // The label is parsed in the same culture Day formatted it with.
            DateTime shown = Convert.ToDateTime(dateLabel);
            // Months to turn: shown 30 Jan and target 2 Mar of the same year gives 0*12 + 3 - 1 =
            // 2, so ">" is tapped twice. A negative count taps "<" instead.
            for (int months = (day.Year - shown.Year) * 12 + day.Month - shown.Month; months != 0; months -= Math.Sign(months))
                Phone.Tap(months > 0 ? ">" : "<");
            Phone.Tap(day.Day.ToString());
        }

        /// <summary>Waits for the calendar to slide away, as a finger would before tapping what it covered.</summary>
        void CalendarClosed() => Assert.True(Phone.WaitFor(() => !Phone.Screen().Contains("Label \"Mon\"")), Phone.Screen());

        /// <summary>
        /// Reads the first ListView's day groups; a null source gives an empty list. Each group
        /// becomes "date:id,id", with the ids in list order.
        /// </summary>
        List<string> Days(SelectHandForVisualizer replayer) => Phone.Run(() =>
            ((IEnumerable<VisualizerHandDetail>)Tree(replayer).OfType<ListView>().First().ItemsSource ?? new VisualizerHandDetail[0])
                .Select(d => d.HandDate.ToShortDateString() + ":" + string.Join(",", d.FilteredList.Select(h => h.HandID))).ToList());

        [Fact]
        public void ReplayerGroupsTheHandsByDayFiltersThemAndReplaysOne()
        {
            SelectHandForVisualizer replayer = OpenReplayer();
            // By default only today is searched, and its hands are listed newest first.
            Assert.Equal(new[] { Day(0) + ":3002,3001" }, Days(replayer));
            // Moves the from date back two days, which brings in the hands played yesterday and
            // two days ago.
            PickDate(Day(0), -2);
            Phone.Tap("VisualizerBtnSearch.png");
            Assert.Equal(new[] { Day(0) + ":3002,3001", Day(-1) + ":4001", Day(-2) + ":3003" }, Days(replayer));
            CalendarClosed();

            // The game-type filter opens from its icon, and its list offers "All Games" and the
            // per-game types.
            Phone.Tap("VisualizerWHIconUnSelected.png");
            Phone.Tap("All Games");
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("Omaha Tournament")), Phone.Screen());
            Phone.Tap("Omaha");
            Assert.Contains("\"Omaha\"", Phone.Screen());
            Phone.Tap("VisualizerBtnSearch.png");
            // With Omaha picked, only hand 3001 is left, on today.
            Assert.Equal(new[] { Day(0) + ":3001" }, Days(replayer));

            Phone.Tap("3001");
            Assert.IsType<HandsDetailForVisualizer>(Phone.Top);
            string start = Phone.Screen();
            Assert.Contains("PRE-FLOP", start);
            Assert.Contains("img=facecards1_7c", start);
            Assert.Contains("Cid  SmallBlind  5", start);
            // Four Next taps step from pre-flop through to the showdown, where the Next button is
            // no longer shown.
            for (int stage = 0; stage < 4; stage++)
                Phone.Tap("Next");
            string end = Phone.Screen();
            Assert.Contains("SHOWDOWN", end);
            Assert.Contains("Winner: Player1 - 80", end);
            Assert.DoesNotContain("Next", end);
            Phone.Tap("Icon_PopupPageClose");
            // Closing the replay returns to the same selector popup instance.
            Assert.Same(replayer, Phone.Top);
            TapCloseStrip();
            // The close strip empties the whole popup stack.
            Assert.True(Phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
        }

        [Fact]
        public void AFromDateAfterTheToDateIsRefusedWhicheverIsPickedAndTheToDatePickerSetsTheToDate()
        {
            OpenReplayer();
            // A from date two days after today's to date is refused with an alert.
            PickDate(Day(0), 2);
            Assert.Contains("From date can't be greater than to date", Phone.Screen());
            Phone.Tap("OK");
            Phone.Tap(Day(1)); // a tap on a date while the calendar is open closes it
            CalendarClosed();
            PickDate(Day(1), 3);
            Phone.Tap(Day(3));
            CalendarClosed();
            // A from date after the newly chosen to date is refused too. The final labels show
            // that neither refusal changed a date: today and three days ahead.
            PickDate(Day(3), -1);
            Assert.Contains("From date can't be greater than to date", Phone.Screen());
            Phone.Tap("OK");
            string screen = Phone.Screen();
            Assert.Contains("\"" + Day(0) + "\"", screen);
            Assert.Contains("\"" + Day(3) + "\"", screen);
        }

        [Fact]
        public void AnotherPlayersProfileShowsHisStatsKeepsTheNoteMutesReportsAndTakesAnEmoji()
        {
            OpenTable("2");
            using (OtherPlayer player2 = new OtherPlayer(Server.SocketPort, "JOINTABLE\t2"))
            {
                Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("Player2")), Phone.Screen());
                Phone.Tap("Player2");
                // The profile's "30" stat is the sign that his data has loaded.
                Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("\"30\"")), Phone.Screen());
                Assert.Contains("0 %", Phone.Screen());
                Phone.Tap("IconTick3"); // the sixth colour's tick
                Phone.Type("Write a note on this player", "Raises light");
                Assert.Contains("img=CheckBox1", Phone.Screen());
                Phone.Tap("Mute Player");
                // The mute is recorded on the server for user 101 against player2's email.
                Assert.True(Phone.WaitFor(() => Room(r => r.ChatMutes.Any(m => m.UserId == 101 && m.Player == "player2@velbeto.test"))));
                Assert.Contains("img=CheckBox2", Phone.Screen());
                Phone.Tap("btnreportplayer");
                Assert.True(Phone.WaitFor(() => Phone.Toasts.Contains("Player2 has been reported")));
                Phone.Tap("EmojiBeer");
                Assert.True(Phone.WaitFor(() => Phone.Top is GameTable && Phone.Screen().Contains("img=EmojiBeer")), Phone.Screen());
                // The note and its colour, 6, reach the server only after the profile has closed
                // from the emoji throw.
                Assert.True(Phone.WaitFor(() => Room(r => r.PlayerNotes.Any(n => n.TagText == "Raises light" && n.NoteColor == 6))));

                // Muted, his lines no longer come; his emoji, sent after them, does.
                player2.Send("SENDCHAT\t2\tcan you hear me", "SENDEMOJI\t2\tplayer1@velbeto.test\tRose");
                // The emoji was sent after the chat line, so once it shows, the line has been
                // handled; an empty chat therefore means the mute worked.
                Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("img=EmojiRose")), Phone.Screen());
                Assert.Empty(OpenChat().Messages);
                Phone.Back();

                Phone.Tap("Player2");
                Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("Raises light")), Phone.Screen());
                ShowOtherProfileData profile = (ShowOtherProfileData)Phone.Top;
                // Only the sixth colour's tick is opaque: five zeros and then 1.
                Assert.Equal(new double[] { 0, 0, 0, 0, 0, 1 }, Phone.Run(() => Tree(profile).OfType<Image>().Where(i => (i.Source as FileImageSource)?.File == "IconTick3").Select(i => i.Opacity).ToArray()));
                Assert.True(Phone.Run(() => Tree(profile).OfType<CSTCheckBox>().Single().IsChecked));
                Assert.Contains("img=CheckBox2", Phone.Screen());
                Phone.Tap("Icon_PopupPageClose");
                Assert.IsType<GameTable>(Phone.Top);
            }
        }

        [Fact]
        public void WithEmoticonsDisabledInTheChatSettingsAThrownEmojiIsNotShown()
        {
            Login();
            Phone.Tap("lblNickName");
            Phone.Tap("ProfileSettings.png");
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("Label \"Chat\"")), Phone.Screen());
            Phone.Tap("Chat");
            Phone.Tap("Disable emoticons");
            Phone.Tap("Save");
            // Saving stores the flag in the settings the table reads.
            Assert.True(SettingsImplementationChanges.DisableEmoticons);
            Phone.Back();
            Phone.Tap("ImgBack");
            OpenTable("2");
            using (OtherPlayer player2 = new OtherPlayer(Server.SocketPort, "JOINTABLE\t2"))
            {
                Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("Player2")), Phone.Screen());
                // His emoji comes before his line, which shows that both have arrived.
                player2.Send("SENDEMOJI\t2\tplayer1@velbeto.test\tRose", "SENDCHAT\t2\thello");
                MainChatViewModel chat = OpenChat();
                // The chat line came after the emoji, so once it has arrived the emoji has been
                // handled, and its absence on the table means it was suppressed.
                Assert.True(Phone.WaitFor(() => chat.Messages.Any()));
                Phone.Back();
                Assert.DoesNotContain("img=EmojiRose", Phone.Screen());
            }
        }

        [Fact]
        public void TourneyInfoShowsTheTournamentsRowsWithThePlayersRankWhileHeIsIn()
        {
            OpenTable("12-3");
            Phone.Tap("Info");
            // Waits for the tourney info list to hold its 12 rows.
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("(12 rows)")), Phone.Screen());
            // Label and value can wrap onto separate indented lines in the dump; joining them lets
            // each pair match as one string.
            string info = Phone.Screen().Replace(Environment.NewLine + "    ", " ");
            Assert.Contains("\"Tournament ID : \" Label \"12\"", info);
            // The player's rank and the field size, shown as 1/10.
            Assert.Contains("\"My Position : \" Label \"1/10\"", info);
            Assert.Contains("\"Current Level : \" Label \"50/100\"", info);
            Phone.Tap("ImgClosePopup");
            Assert.IsType<GameTable>(Phone.Top);

            lock (Server.Lock)
                Server.Room.Tournaments.Single(t => t.TourID == 12).Entries.RemoveAt(0);
            Phone.Tap("Info");
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("(12 rows)")), Phone.Screen());
            Assert.Contains("\"My Position : \" Label \"-\"", Phone.Screen().Replace(Environment.NewLine + "    ", " "));
        }
    }
}
