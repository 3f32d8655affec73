/*
 * Builds tappable rows from Choices, with a heading before each group's ALL entry, and adds a
 * Reset row. A tap writes the choice into the Filter of a TourneyLobbyViewModel binding context
 * and repaints at once. Colours are repainted only by this view's own taps and by binding-context
 * changes, so a Filter changed elsewhere shows only after one of these.
 */
using System;
using System.Linq;
using VelbeTo.Models;
using VelbeTo.ViewModels.Lobby;
using Xamarin.Forms;

namespace VelbeTo.Views.Lobby
{
    /// <summary>
    /// The tourney lobby's filter panel: the kind of tournament and the buy-in to show (the lobby
    /// loads them when the panel is closed by a tap beside it), and Reset, which shows all again
    /// and asks the lobby to close the panel.
    /// </summary>
    public class TourneyFilters : ContentView
    {
        /// <summary>
        /// Each entry is a kind, a value and the text shown. StyleId is kind plus value, for
        /// example "BuyInTypeFREE".
        /// </summary>
        static readonly string[][] Choices =
        {
            new[] { "TourneyType", "ALL", "All Tournaments" }, new[] { "TourneyType", "SNG", "Sit & Go" }, new[] { "TourneyType", "MTT", "Scheduled" },
            new[] { "BuyInType", "ALL", "All Buy-Ins" }, new[] { "BuyInType", "FREE", "Freeroll" }, new[] { "BuyInType", "PAID", "Paid" }
        };

        public event EventHandler ItemClicked_Reset;

        readonly StackLayout rows = new StackLayout { Padding = 10, Spacing = 8, BackgroundColor = Color.FromHex("#191919") };

        public TourneyFilters()
        {
            foreach (string[] choice in Choices)
            {
                // The heading goes before the ALL entry, so each group needs its ALL entry first
                // for the heading to head it.
                if (choice[1] == "ALL")
                    rows.Children.Add(new Label { Text = choice[0] == "TourneyType" ? "Tournament" : "Buy-In", TextColor = Color.FromHex("#B9B9B9"), FontSize = App.DefaultFontSize16 });
                Label row = new Label { Text = choice[2], StyleId = choice[0] + choice[1], FontSize = App.DefaultFontSize14 };
                TapGestureRecognizer tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => Mark(choice[0], choice[1]);
                row.GestureRecognizers.Add(tap);
                rows.Children.Add(row);
            }
            Label reset = new Label { Text = "Reset", StyleId = "FilterReset", TextColor = Color.White, FontSize = App.DefaultFontSize16, HorizontalOptions = LayoutOptions.End };
            TapGestureRecognizer resetTap = new TapGestureRecognizer();
            resetTap.Tapped += (sender, e) =>
            {
                // Both kinds return to ALL through Mark, each repainting. With no Filter nothing
                // changes, but the event below is still raised.
                Mark("TourneyType", "ALL");
                Mark("BuyInType", "ALL");
                ItemClicked_Reset?.Invoke(this, EventArgs.Empty);
            };
            reset.GestureRecognizers.Add(resetTap);
            rows.Children.Add(reset);
            Content = rows;
        }

        /// <summary>
        /// The Filter is read anew on each use. It is null whenever the binding context is not a
        /// TourneyLobbyViewModel.
        /// </summary>
        TourneyLobbyFilter Filter => (BindingContext as TourneyLobbyViewModel)?.Filter;

        void Mark(string kind, string value)
        {
            // Without a Filter the tap is ignored and the colours stay as they are.
            if (Filter == null)
                return;
            if (kind == "TourneyType")
                Filter.TourneyType = value;
            else
                Filter.BuyInType = value;
            ShowMarks();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            ShowMarks();
        }

        /// <summary>The chosen kind and buy-in read yellow, the others white.</summary>
        void ShowMarks()
        {
            // Headings have no StyleId, so they are skipped. For example, with TourneyType "SNG"
            // and BuyInType "ALL", "Sit & Go" and "All Buy-Ins" read yellow. A null Filter matches
            // no row.
            foreach (Label label in rows.Children.OfType<Label>().Where(l => l.StyleId != null && l.StyleId != "FilterReset"))
                label.TextColor = label.StyleId == "TourneyType" + Filter?.TourneyType || label.StyleId == "BuyInType" + Filter?.BuyInType ? Color.Yellow : Color.White;
        }
    }
}
