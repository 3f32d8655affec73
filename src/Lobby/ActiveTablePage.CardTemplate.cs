/*
 * Builds the item template for cards in this page's active-table list, where each card is a
 * two-by-two grid whose children bind to the item's properties. Table, tournament and watcher
 * pieces share the same cells, and their IsVisible bindings to IsTable, IsTourney or IsWatcher
 * decide which set shows. Size values pass through the "DSFValueConvert" resource, which
 * FindResource looks up in the page's resources and then in the application's. Place positions
 * each child and appends it, so children added later draw over earlier ones.
 */
using System;
using Xamarin.Forms;

namespace VelbeTo.Views.Lobby
{
    public partial class ActiveTablePage : ContentPage, IDisposable
    {
        /// <summary>
        /// The factory lambda runs each time the list needs a new card view, so every card gets its
        /// own grid, controls and tap recognizer, and the converter lookups are repeated on each
        /// run.
        /// </summary>
        private DataTemplate CreateActiveTableTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    RowDefinitions =
                    {
                        new RowDefinition(),
                        new RowDefinition()
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition {Width=new GridLength(50, GridUnitType.Star) },
                        new ColumnDefinition {Width= new GridLength(50, GridUnitType.Star) }
                    }
                };
                // Both rows bind to the same GLTViewRHeight value with the same converter and "H"
                // parameter. The two star columns split the width evenly, 50 to 50.
                grid.RowDefinitions[0].SetBinding(RowDefinition.HeightProperty, new Binding("GLTViewRHeight", converter: DSFValueConvert(), converterParameter: "H"));
                grid.RowDefinitions[1].SetBinding(RowDefinition.HeightProperty, new Binding("GLTViewRHeight", converter: DSFValueConvert(), converterParameter: "H"));

                var backgroundImage = new Image();
                backgroundImage.SetBinding(Image.SourceProperty, new Binding("ImageUrl"));
                backgroundImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("LTViewImgWidth", converter: DSFValueConvert(), converterParameter: "W"));
                backgroundImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("LTViewImgHeight", converter: DSFValueConvert(), converterParameter: "H"));
                // The background spans both rows and both columns, and it is added first, so every
                // later child lies over it.
                Place(grid, backgroundImage, 0, 0, 2, 2);

                var tableNameLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Start, TextColor = Color.White,
                    FontSize = App.DefaultFontSize13,
                    Margin = new Thickness(0, 20, 0, 0)
                };
                tableNameLabel.SetBinding(Label.TextProperty, new Binding("DisplayTableName"));
                // Table-only children bind IsVisible to IsTable and tournament-only children bind
                // it to IsTourney. The two sets overlap in the same cells, and these flags pick
                // which set is seen.
                tableNameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTable"));
                Place(grid, tableNameLabel, 0, 0, 1, 2);

                // A top margin of 4 with a bottom margin of -4 moves the label down 4 units
                // without changing its height. The same pattern recurs on several children below.
                var blindsLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.End,
                    Margin = new Thickness(0, 4, 0, -4), TextColor = Color.White,
                    FontSize = App.DefaultFontSize10
                };
                // BigNumberToKMBConverter runs first, and its result is then placed into "Blinds :
                // {0}". The cast throws if the resource is not an IValueConverter.
                blindsLabel.SetBinding(Label.TextProperty, new Binding("Blinds", converter: (IValueConverter)FindResource("BigNumberToKMBConverter"), stringFormat: "Blinds : {0}"));
                blindsLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTable"));
                Place(grid, blindsLabel, 0, 0, 1, 2);

                var userIcon = new Image
                {
                    Source = "IconUser", HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 5, 0, -5)
                };
                userIcon.SetBinding(VisualElement.WidthRequestProperty, new Binding("GTInfoImgWidth", converter: DSFValueConvert(), converterParameter: "W"));
                userIcon.SetBinding(VisualElement.HeightRequestProperty, new Binding("GTInfoImgHeight", converter: DSFValueConvert(), converterParameter: "H"));
                userIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTable"));
                // The icon sits at the right edge of the left column, and the player count starts
                // at the left edge of the right column, so the two meet at the card's centre line.
                Place(grid, userIcon, 1, 0, 1, 1);

                var playersLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Start, TextColor = Color.White,
                    FontSize = App.DefaultFontSize10,
                    Margin = new Thickness(-5, 5, 5, -5)
                };
                playersLabel.SetBinding(Label.TextProperty, new Binding("TotalPlayers"));
                playersLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTable"));
                Place(grid, playersLabel, 1, 1, 1, 1);

                var gameTypeImage = new Image
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 3, 0, -3.5)
                };
                gameTypeImage.SetBinding(Image.SourceProperty, new Binding("ShowGameType"));
                gameTypeImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("GTypeImgWidth", converter: DSFValueConvert(), converterParameter: "W"));
                gameTypeImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("GTypeImgHeight", converter: DSFValueConvert(), converterParameter: "H"));
                gameTypeImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTable"));
                // The game-type image spans both columns of the bottom row and is centred. It
                // therefore shares space with the user icon and player count added just before it.
                Place(grid, gameTypeImage, 1, 0, 1, 2);

                var tournamentNameLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Start, TextColor = Color.White,
                    FontSize = App.DefaultFontSize13,
                    Margin = new Thickness(0, 18, 0, 0)
                };
                tournamentNameLabel.SetBinding(Label.TextProperty, new Binding("DisplayTournamentName"));
                tournamentNameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTourney"));
                Place(grid, tournamentNameLabel, 0, 0, 1, 2);

                // This semi-transparent rounded pill, 100 by 15, is added before the clock and
                // level time, so it lies under them as their background.
                var levelBackground = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    BackgroundColor = new Color(0.11372549086809158, 0.11372549086809158, 0.11372549086809158),
                    Opacity = 0.3,
                    HeightRequest = 15,
                    WidthRequest = 100,
                    Margin = new Thickness(30, 5, 30, -5),
                    CornerRadius = 10
                };
                levelBackground.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTourney"));
                Place(grid, levelBackground, 1, 0, 1, 2);

                var clockIcon = new Image
                {
                    Source = "IconClock",
                    HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 14, WidthRequest = 14,
                    Margin = new Thickness(0, 5, 0, -5)
                };
                clockIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTourney"));
                // The clock is centred in the left column only. The level-time label below spans
                // both columns, and its uneven 10/15 side margins offset its text from the clock.
                Place(grid, clockIcon, 1, 0, 1, 1);

                var levelTimeLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Start, TextColor = Color.White,
                    FontSize = (App.DefaultFontSize10),
                    Margin = new Thickness(10, 5, 15, -5)
                };
                // For example, a LevelTime of 15 is displayed as "15 min".
                levelTimeLabel.SetBinding(Label.TextProperty, new Binding("LevelTime", stringFormat: "{0} min"));
                levelTimeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTourney"));
                Place(grid, levelTimeLabel, 1, 0, 1, 2);

                // The source is fixed rather than bound, so every tournament card shows the same
                // image.
                var tournamentTypeImage = new Image
                {
                    Source = "MTT.png",
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(2, 3, 2, -3), WidthRequest = 50, HeightRequest = 20
                };
                tournamentTypeImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTourney"));
                Place(grid, tournamentTypeImage, 1, 0, 1, 2);

                var startTimeLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.End, TextColor = Color.White,
                    FontSize = App.DefaultFontSize10
                };
                // LocalDateTimeConverter formats ShowStartDateTime first, and its output then
                // fills "Start time:{0}".
                startTimeLabel.SetBinding(Label.TextProperty, new Binding("ShowStartDateTime", converter: (IValueConverter)FindResource("LocalDateTimeConverter"), stringFormat: "Start time:{0}"));
                startTimeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTourney"));
                startTimeLabel.Margin = new Thickness(0, 4, 0, -4);
                Place(grid, startTimeLabel, 0, 0, 1, 2);

                var closeImage = new Image
                {
                    Source = "Close_watcher",
                    WidthRequest = 20, HeightRequest = 20
                };
                // The icon itself has no gesture. Taps are handled by the larger closeArea box
                // added after it in the same cell.
                closeImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsWatcher"));
                closeImage.HorizontalOptions = LayoutOptions.End;
                closeImage.VerticalOptions = LayoutOptions.Center;
                closeImage.Margin = new Thickness(-5, 0, 5, 0);
                Place(grid, closeImage, 0, 0, 1, 2);

                var closeTap = new TapGestureRecognizer();
                // Each card creates its own recognizer, and all of them raise the page's
                // OnCloseTable handler.
                closeTap.Tapped += OnCloseTable;
                // The 50x40 transparent box gives a bigger touch target than the 20x20 icon. It is
                // added last so it is on top and gets the tap; like the icon, it shows on watched
                // cards only.
                var closeArea = new BoxView
                {
                    StyleId = "closeArea",
                    WidthRequest = 50, HeightRequest = 40, BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(-5, 0, 5, 0),
                    GestureRecognizers = { closeTap }
                };
                closeArea.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsWatcher"));
                Place(grid, closeArea, 0, 0, 1, 2);

                return grid;
            });
        }

        /// <summary>
        /// Sets the attached row and column of the view, then appends it to the grid's children.
        /// The position in the children list decides stacking order, so callers add the bottom
        /// layers first.
        /// </summary>
        private static void Place(Grid grid, View view, int row, int column, int rowSpan, int columnSpan)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            // A span of 1 is already the attached-property default, so the span is only set when
            // it differs, such as the value 2 used for full-width or full-height children.
            if (rowSpan != 1)
                Grid.SetRowSpan(view, rowSpan);
            if (columnSpan != 1)
                Grid.SetColumnSpan(view, columnSpan);
            grid.Children.Add(view);
        }

        /// <summary>
        /// Looks up the converter by key on every call and keeps no cached copy.
        /// </summary>
        private IValueConverter DSFValueConvert()
        {
            return (IValueConverter)FindResource("DSFValueConvert");
        }

        /// <summary>
        /// Checks the page's own Resources first, guarding against a null dictionary, and otherwise
        /// falls back to the application-wide dictionary. If the key is missing from both, the
        /// ResourceDictionary indexer throws KeyNotFoundException.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
