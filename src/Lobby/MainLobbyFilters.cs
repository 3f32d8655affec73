/*
 * Builds one tappable row per game type plus a Reset row. The panel binds to the LobbyFilters of a
 * GameLobbyViewModel binding context. A row tap calls MarkPanel with the row's code, and the
 * colours are repainted by the filters' PanelChanged event, so they follow the filter object
 * rather than the tap. Reset calls ResetFilters and raises ItemClicked_Reset.
 */
using System;
using VelbeTo.ViewModels.Lobby;
using Xamarin.Forms;

namespace VelbeTo.Views.Lobby
{
    /// <summary>
    /// The cash lobby's filter panel: a game type to mark (the lobby takes it when the panel is
    /// closed by a tap beside it) and Reset, which drops the mark and asks the lobby to close it.
    /// </summary>
    public class MainLobbyFilters : ContentView
    {
        /// <summary>
        /// Each entry is a code and the text shown. The code becomes the row's StyleId, for example
        /// "HILO" gives "FilterHILO", which ShowMark compares with PanelGameType.
        /// </summary>
        static readonly string[][] GameTypes =
        {
            new[] { "AT", "All Games" }, new[] { "TX", "Texas Hold'em" }, new[] { "OH", "Omaha" }, new[] { "HILO", "Omaha Hi-Lo" },
            new[] { "5CARD", "5 Card Omaha" }, new[] { "6CARD", "6 Card Omaha" }, new[] { "7CARD", "7 Card Omaha" }
        };

        public event EventHandler ItemClicked_Reset;

        readonly StackLayout rows = new StackLayout { Padding = 10, Spacing = 8, BackgroundColor = Color.FromHex("#191919") };
        LobbyFilters filters;

        public MainLobbyFilters()
        {
            rows.Children.Add(new Label { Text = "Game Type", TextColor = Color.FromHex("#B9B9B9"), FontSize = App.DefaultFontSize16 });
            foreach (string[] gameType in GameTypes)
            {
                Label row = new Label { Text = gameType[1], StyleId = "Filter" + gameType[0], FontSize = App.DefaultFontSize14 };
                TapGestureRecognizer tap = new TapGestureRecognizer();
                // The filters are read when the tap happens, so a tap before a suitable binding
                // context does nothing.
                tap.Tapped += (sender, e) => filters?.MarkPanel(gameType[0]);
                row.GestureRecognizers.Add(tap);
                rows.Children.Add(row);
            }
            Label reset = new Label { Text = "Reset", StyleId = "FilterReset", TextColor = Color.White, FontSize = App.DefaultFontSize16, HorizontalOptions = LayoutOptions.End };
            TapGestureRecognizer resetTap = new TapGestureRecognizer();
            resetTap.Tapped += (sender, e) =>
            {
                filters?.ResetFilters();
                // The event is raised even when there are no filters to reset.
                ItemClicked_Reset?.Invoke(this, EventArgs.Empty);
            };
            reset.GestureRecognizers.Add(resetTap);
            rows.Children.Add(reset);
            Content = rows;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Unhooking the old filters stops them from repainting this panel after the context
            // moves on.
            if (filters != null)
                filters.PanelChanged -= ShowMark;
            filters = (BindingContext as GameLobbyViewModel)?.LobbyFilters;
            if (filters != null)
                filters.PanelChanged += ShowMark;
            // Repainting at once makes the marks match the new filters, or turns all rows white
            // when there are none.
            ShowMark();
        }

        /// <summary>The marked game type reads yellow, the others white.</summary>
        void ShowMark()
        {
            foreach (View row in rows.Children)
            {
                // The heading has no StyleId and Reset is excluded, so only game rows are
                // coloured. With no filters the comparison is against "Filter", which no row
                // carries.
                if (row is Label label && label.StyleId != null && label.StyleId != "FilterReset")
                    label.TextColor = label.StyleId == "Filter" + filters?.PanelGameType ? Color.Yellow : Color.White;
            }
        }
    }
}
