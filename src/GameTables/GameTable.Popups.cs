/*
 * Adds the table's popup layer. The GameTable constructor calls InitializePopups after
 * InitializeComponent; it puts a seat strip and the buttons into row 1 of MainGridLayout and
 * subscribes OnPopupServerCommand. That handler gets the same line stream as OnServerCommand. It
 * keeps only this table's lines, from which it rebuilds the seats, feeds the chat box and sets
 * emojis. Hand history and tournament info each fetch data by web call before pushing their popup.
 * DisposePopups ends the subscription and disposes the chat box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.GameTables;
using VelbeTo.Views.Chat;
using VelbeTo.Views.CocossharpGameTable.POPUPPAGES;
using VelbeTo.WebCall;
using Xamarin.Forms;

namespace VelbeTo.Views.GameTables
{
    /// <summary>
    /// The game table's popups: its chat (which keeps the table's chat and dealer lines while it
    /// is closed), its hand history, a tournament table's info, and another player's profile,
    /// opened by a tap on his seat, where an emoji thrown at a seat shows.
    /// </summary>
    public partial class GameTable
    {
        /// <summary>
        /// One instance per table, created once and pushed again on every Chat tap, so lines
        /// received while it is closed stay in it.
        /// </summary>
        private ChatBox chatBox;
        private readonly StackLayout seatViews = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
        /// <summary>
        /// Keyed by each seat's "Player" value, so an EMOJI line can find the seat's image; PLAYERS
        /// rebuilds it.
        /// </summary>
        private readonly Dictionary<string, Image> seatEmojis = new Dictionary<string, Image>();

        /// <summary>
        /// Tournament tables have ids like "4-2"; cash tables like "12" have no dash.
        /// </summary>
        private bool IsTourneyTable => TableID.Contains("-");

        private void InitializePopups()
        {
            chatBox = new ChatBox();
            // A {"SENDCHAT", text} command goes out as "SENDCHAT", tab, the table id, tab, the
            // text.
            chatBox.ChatCommand += command =>
                App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(command[0] + "\t" + TableID + "\t" + command[1]);
            StackLayout buttons = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
            buttons.Children.Add(TableButton("Chat", OnChatClicked));
            buttons.Children.Add(TableButton("Hand History", OnHandHistoryClicked));
            // Only tournament tables get the Info button, since OnTourneyInfoClicked takes the
            // tournament id from the part before the dash.
            if (IsTourneyTable)
                buttons.Children.Add(TableButton("Info", OnTourneyInfoClicked));
            StackLayout bottom = new StackLayout { VerticalOptions = LayoutOptions.End, Margin = new Thickness(0, 0, 0, 10), Children = { seatViews, buttons } };
            Grid.SetRow(bottom, 1);
            // Needs MainGridLayout, which exists only after InitializeComponent.
            MainGridLayout.Children.Add(bottom);
            App.objMainUserViewModel.CommandReceived += OnPopupServerCommand;
        }

        private static Button TableButton(string text, EventHandler clicked)
        {
            Button button = new Button { Text = text, TextColor = Color.White, BackgroundColor = Color.FromHex("#272727") };
            button.Clicked += clicked;
            return button;
        }

        private void DisposePopups()
        {
            // Without this, a closed table would keep reacting to lines and holding its views.
            App.objMainUserViewModel.CommandReceived -= OnPopupServerCommand;
            chatBox.Dispose();
        }

        /// <summary>The server's lines for the table's seats, chat and emojis: command, table id, then its fields.</summary>
        private void OnPopupServerCommand(string[] fields)
        {
            try
            {
                // Lines for other open tables, and lines too short to carry a table id, are
                // dropped.
                if (fields.Length < 2 || fields[1] != TableID)
                    return;
                switch (fields[0])
                {
                    case "JOINTABLE":
                    case "HANDSTART":
                        // A join or a new hand asks for the seat list again; the answer comes back
                        // as PLAYERS with a JSON array in fields[2].
                        Send("TABLEPLAYERS");
                        break;
                    case "PLAYERS":
                        ShowSeats(JArray.Parse(fields[2]));
                        break;
                    case "CHAT":
                        // The sender's newlines travel as "//n".
                        chatBox.ReceiveChat(new[] { fields[2], fields[3].Replace("//n", "\n"), fields[4] });
                        break;
                    case "DEALER":
                        chatBox.AddMessagesToChat(fields[2]);
                        break;
                    case "EMOJI":
                        // "Disable emoticons" in the chat settings keeps thrown emojis off the seats.
                        if (!SettingsImplementationChanges.DisableEmoticons && seatEmojis.TryGetValue(fields[3], out Image emoji))
                            emoji.Source = fields[4];
                        break;
                }
            }
            catch (Exception ex)
            {
                // A line with missing fields or bad JSON ends here, logged and otherwise ignored.
                ModCommon.TraceLog("Error GameTable-OnPopupServerCommand " + ex.Message);
            }
        }

        /// <summary>A seat for each player: his name and chips; another player's opens his profile.</summary>
        private void ShowSeats(JArray seats)
        {
            // Every PLAYERS line rebuilds the strip, so an emoji shown before is gone afterwards.
            seatViews.Children.Clear();
            seatEmojis.Clear();
            foreach (JToken seat in seats)
            {
                string player = (string)seat["Player"];
                Image emoji = new Image { HeightRequest = 24, WidthRequest = 24 };
                // The indexer lets a repeated player overwrite the earlier entry, so only his last
                // image takes emojis.
                seatEmojis[player] = emoji;
                StackLayout view = new StackLayout
                {
                    Padding = new Thickness(6, 2),
                    BackgroundColor = Color.FromHex("#191919"),
                    Children =
                    {
                        new Label { Text = (string)seat["NickName"], TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center },
                        new Label { Text = ((double)seat["Chips"]).ToString("0.##"), TextColor = Color.Gold, HorizontalTextAlignment = TextAlignment.Center },
                        emoji
                    }
                };
                // The player's own seat gets no tap; his seat is found by comparing "Player" with
                // his email.
                if (player != App.objMainUserViewModel.UserEmail)
                {
                    TapGestureRecognizer tap = new TapGestureRecognizer();
                    // Each lambda captures its own seat's player, so every seat opens the right
                    // profile.
                    tap.Tapped += (sender, e) => PopupNavigation.Instance.PushAsync(new ShowOtherProfileData
                    {
                        BindingContext = new GameTablePopupViewModel { TableID = TableID, Player = player }
                    });
                    view.GestureRecognizers.Add(tap);
                }
                seatViews.Children.Add(view);
            }
        }

        private void OnChatClicked(object sender, EventArgs e)
        {
            // Stops a second push of the same chat popup while it is on screen.
            if (chatBox.IsPageOpen)
                return;
            chatBox.IsPageOpen = true;
            PopupNavigation.Instance.PushAsync(chatBox);
        }

        /// <summary>The hands the player played at this table, the last one opened first.</summary>
        private async void OnHandHistoryClicked(object sender, EventArgs e)
        {
            try
            {
                // Network or parse failure skips the popup and goes to the log.
                TableHandHistory history = JsonConvert.DeserializeObject<TableHandHistory>(
                    await WebServiceCall.GetDataFromAPI("GetTableHandHistory", new { TableId = TableID, App.objMainUserViewModel.UserId }));
                await PopupNavigation.Instance.PushAsync(new PlayerHandHistory
                {
                    objHandHistoryList = new ObservableCollection<object>(history.Hands),
                    Blinds = history.Blinds,
                    HandGameId = history.GameId.ToString(),
                    IsTourney = IsTourneyTable,
                    TourneyId = IsTourneyTable ? TableID.Split('-')[0] : "",
                    IsPageOpen = true
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-OnHandHistoryClicked " + ex.Message);
            }
        }

        /// <summary>The tournament's info, with the player's place among its entries ("Rank 2/30") while he is in it.</summary>
        private async void OnTourneyInfoClicked(object sender, EventArgs e)
        {
            try
            {
                string tourId = TableID.Split('-')[0];
                JArray entries = JArray.Parse(await WebServiceCall.GetDataFromAPI("GetTourneyPlayers", new TourneyLobbyFilter { TourId = tourId }));
                // Matching is by nickname against each entry's "Players"; when none matches,
                // MyRank is null.
                JToken mine = entries.FirstOrDefault(entry => (string)entry["Players"] == App.objMainUserViewModel.NickName);
                await PopupNavigation.Instance.PushAsync(new TourneyInfo
                {
                    TourneyId = tourId,
                    MyRank = mine == null ? null : "Rank " + mine["Sr"] + "/" + entries.Count,
                    IsPageOpen = true
                });
            }
            catch (Exception ex)
            {
                // When the fetch or parse fails, no info popup shows.
                ModCommon.TraceLog("Error GameTable-OnTourneyInfoClicked " + ex.Message);
            }
        }
    }
}
