/*
 * Builds a popup that replays one hand. The constructor lays out a header, one card row per player
 * and reusable stage areas, then calls ShowStage(0). Each Next tap calls ShowStage with the stored
 * stage plus one. ShowStage clears the board and action lists and refills them from that stage's
 * entry in hand.ObjGamestatus. The stage label, board, actions, winner label and Next button are
 * single fields reused for every stage, so only their contents and visibility change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using VelbeTo.Splashpage.Classes;
using VelbeTo.UtilityClasses;
using Xamarin.Forms;

namespace VelbeTo.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>
    /// The hand replayer: a hand of the replayer's list played again stage by stage. It shows the
    /// players and their cards, then each stage's board and actions as Next is pressed, and at the
    /// end the winner and the pot.
    /// </summary>
    public class HandsDetailForVisualizer : PopupPage
    {
        /// <summary>
        /// Supplies everything shown: PlayerCards for the rows, ObjGamestatus for the stages, and
        /// WinnerName, PotValue and HandID for the header and end.
        /// </summary>
        readonly PlayerHandDetailVisualizer hand;
        readonly HandHistoryGameStatus stageName = new HandHistoryGameStatus();
        readonly Label lblStage = new Label { TextColor = Color.White, FontSize = App.DefaultFontSize16 };
        readonly StackLayout board = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 2 };
        readonly StackLayout actions = new StackLayout { Spacing = 2 };
        readonly Label lblWinner = new Label { TextColor = Color.FromHex("#FFD700"), FontSize = App.DefaultFontSize14, IsVisible = false };
        readonly Button btnNext = new Button { Text = "Next", TextColor = Color.White, BackgroundColor = Color.FromHex("#10528F") };
        /// <summary>
        /// Index into hand.ObjGamestatus of the stage on show; only ShowStage writes it.
        /// </summary>
        int stage;

        public HandsDetailForVisualizer(PlayerHandDetailVisualizer hand)
        {
            this.hand = hand;
            BackgroundColor = Color.FromRgba(7, 8, 10, 153);
            // With this off, only the close image removes the popup.
            CloseWhenBackgroundIsClicked = false;

            Image close = new Image { Source = AnimationCLS.Icon_PopupPageClose, WidthRequest = AnimationCLS.PopupClosebtnWidth, HeightRequest = AnimationCLS.PopupClosebtnHeight, HorizontalOptions = LayoutOptions.End };
            TapGestureRecognizer closeTap = new TapGestureRecognizer();
            closeTap.Tapped += (sender, e) => PopupNavigation.Instance.RemovePageAsync(this);
            close.GestureRecognizers.Add(closeTap);

            StackLayout players = new StackLayout { Spacing = 2 };
            // Each key is the row's label, and its value goes through CardConverter.Cards to give
            // the card images.
            foreach (KeyValuePair<string, string> player in hand.PlayerCards)
                players.Children.Add(CardRow(player.Key, CardConverter.Cards(player.Value)));

            // Reads the stored stage at tap time, so each tap advances exactly one stage from
            // wherever the replay stands.
            btnNext.Clicked += (sender, e) => ShowStage(stage + 1);
            Content = new StackLayout
            {
                BackgroundColor = Color.FromHex("#1D1D1D"),
                Padding = new Thickness(10),
                Margin = new Thickness(20, 40),
                Children =
                {
                    new Grid { Children = { new Label { Text = "Hand " + hand.HandID, TextColor = Color.White, FontSize = App.DefaultFontSize19, HorizontalOptions = LayoutOptions.Center }, close } },
                    players, lblStage, board, actions, lblWinner, btnNext
                }
            };
            // Runs after Content is set, so the first stage and the Next/winner visibility are
            // right on first show.
            ShowStage(0);
        }

        static StackLayout CardRow(string name, IEnumerable<string> cards)
        {
            StackLayout row = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 2 };
            // The fixed 90-wide name label makes every row's cards start at the same x.
            row.Children.Add(new Label { Text = name, TextColor = Color.White, FontSize = App.DefaultFontSize12, WidthRequest = 90, VerticalTextAlignment = TextAlignment.Center });
            foreach (string card in cards)
                row.Children.Add(new Image { Source = CardConverter.CardImage(card), HeightRequest = AnimationCLS.CardHeight, WidthRequest = AnimationCLS.CardWidth });
            return row;
        }

        /// <summary>The stage's name, its board (or the winning hand's strength) and its actions; the last stage also the winner.</summary>
        void ShowStage(int index)
        {
            stage = index;
            board.Children.Clear();
            actions.Children.Clear();
            // With four stages, index 3 is last: Next hides and the winner shows. With zero
            // stages, index 0 is already last.
            bool last = stage >= hand.ObjGamestatus.Count - 1;
            btnNext.IsVisible = !last;
            lblWinner.IsVisible = last;
            // Set on every call, although shown only on the last stage; a pot of 12.50 reads
            // "12.5", and 10 reads "10".
            lblWinner.Text = "Winner: " + hand.WinnerName + " - " + hand.PotValue.ToString("0.##");
            // Keeps an empty stage list from indexing past its end. The winner still shows, and
            // the stage label keeps its old text.
            if (stage >= hand.ObjGamestatus.Count)
                return;
            HandHDetails details = hand.ObjGamestatus[stage];
            lblStage.Text = stageName.Convert(details.GameStatus, typeof(string), null, null) as string;
            List<string> cards = CardConverter.Cards(details.ActionValues);
            foreach (string card in cards)
                board.Children.Add(new Image { Source = CardConverter.CardImage(card), HeightRequest = AnimationCLS.CardHeight, WidthRequest = AnimationCLS.CardWidth });
            // Text that yields no cards is shown as it stands, in yellow, in the board's place.
            if (cards.Count == 0 && !string.IsNullOrEmpty(details.ActionValues))
                board.Children.Add(new Label { Text = details.ActionValues, TextColor = Color.FromRgb(240, 240, 30), FontSize = App.DefaultFontSize12 });
            // A stage without action entries (GHH null) just leaves the actions list empty.
            foreach (HandPlayerDetails action in details.GHH ?? Enumerable.Empty<HandPlayerDetails>())
                actions.Children.Add(new Label
                {
                    Text = action.Nickname + "  " + action.ActionType + (action.ActionAmount > 0 ? "  " + action.ActionAmount.ToString("0.##") : ""),
                    TextColor = Color.White,
                    FontSize = App.DefaultFontSize12
                });
        }
    }
}
