using System;
using Xamarin.Forms;
using VelbeTo.NativeControls;
using VelbeTo.UtilityClasses;

namespace VelbeTo.Views.Lobby
{
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// Once constructed, the view model's UpdateActiveTableLobby event reloads the lobby. The
        /// direct call fills it this first time, because the handler only runs on later raises of
        /// the event.
        /// </summary>
        public NewGameLobby()
        {
            InitializeComponent();
            BindingContext = vm;
            vm.UpdateActiveTableLobby += LoadLobbydata;
            LoadLobbydata();
        }

        /// <summary>The navigation bar's menu button opens or closes this page's side menu.</summary>
        public void Menuoption()
        {
            // Either menu being visible counts as open, so a tap closes it. The menu opens only
            // when both menus are hidden.
            MenuOption_OnMenuClicked(!(vm.IsMenuVisible || vm.IsIPhoneMenuVisible));
        }

        /// <summary>
        /// Builds one list row per call. Converters are found through the owning page first, then
        /// the application.
        /// </summary>
        private sealed class LobbyRowTemplate
        {
            private readonly NewGameLobby page;

            internal LobbyRowTemplate(NewGameLobby page)
            {
                this.page = page;
            }

            /// <summary>
            /// Returns a RippleViewCell around a five-column, two-row grid. The background, game
            /// type, blinds, min/max and players span both rows; the name and the icon strip each
            /// take one.
            /// </summary>
            internal object LoadDataTemplate()
            {
                RippleViewCell rowCell = new RippleViewCell();

                Grid rowGrid = new Grid
                {
                    RowSpacing = 1,
                    ColumnSpacing = 0,
                    BackgroundColor = Color.Transparent,
                    Margin = new Thickness(2, 4, 2, 4)
                };
                // Star widths 37/14/27/20/18 add up to 116. They give roughly 32%, 12%, 23%, 17%
                // and 16% of the row to name, game type, blinds, min/max and players.
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(37, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(14, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(27, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18, GridUnitType.Star) });

                RowDefinition firstRow = new RowDefinition();
                // The row heights come from the row's item (GLListR1Height, GLListR2Height)
                // through the size converter. A row's height can therefore change with its data.
                firstRow.SetBinding(RowDefinition.HeightProperty, SizeBinding("GLListR1Height", "H"));
                rowGrid.RowDefinitions.Add(firstRow);
                RowDefinition secondRow = new RowDefinition();
                secondRow.SetBinding(RowDefinition.HeightProperty, SizeBinding("GLListR2Height", "H"));
                rowGrid.RowDefinitions.Add(secondRow);

                Image rowBackground = new Image
                {
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // This binds to a fixed source, not the item, so every row shows the same
                // background. It is added first, so the views added after it draw over it.
                rowBackground.SetBinding(Image.SourceProperty, new Xamarin.Forms.Binding(".", source: AnimationCLS.newrowbg));
                Grid.SetColumn(rowBackground, 0);
                Grid.SetRow(rowBackground, 0);
                Grid.SetRowSpan(rowBackground, 2);
                Grid.SetColumnSpan(rowBackground, 5);
                rowGrid.Children.Add(rowBackground);

                Label tableNameLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = App.DefaultFontSize14,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(10, 5, 0, 0)
                };
                tableNameLabel.SetBinding(Label.TextProperty, "TableName");
                // If "TableNameColor" is in neither resource dictionary, the cast of null gives
                // null and the binding runs without a converter.
                tableNameLabel.SetBinding(Label.TextColorProperty, new Xamarin.Forms.Binding("ColorCode", converter: (IValueConverter)FindResource("TableNameColor")));
                Grid.SetRow(tableNameLabel, 0);
                Grid.SetColumn(tableNameLabel, 0);
                rowGrid.Children.Add(tableNameLabel);

                Image gameTypeImage = new Image
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                gameTypeImage.SetBinding(Image.SourceProperty, new Xamarin.Forms.Binding("GameID", converter: (IValueConverter)FindResource("GameIDToGameTypeIconConverter")));
                gameTypeImage.SetBinding(VisualElement.WidthRequestProperty, SizeBinding("GTypeImgWidth", "W"));
                gameTypeImage.SetBinding(VisualElement.HeightRequestProperty, SizeBinding("GTypeImgHeight", "H"));
                Grid.SetRow(gameTypeImage, 0);
                Grid.SetRowSpan(gameTypeImage, 2);
                Grid.SetColumn(gameTypeImage, 1);
                rowGrid.Children.Add(gameTypeImage);

                StackLayout tableInfoIcons = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    Margin = new Thickness(10, -5, 0, 5),
                    FlowDirection = FlowDirection.MatchParent
                };
                tableInfoIcons.Children.Add(CreateInfoIcon(AnimationCLS.Image_Badbeat, "IsBadBeatJackpot"));
                tableInfoIcons.Children.Add(CreateInfoIcon(AnimationCLS.Image_Private, "IsPassword"));
                tableInfoIcons.Children.Add(CreateInfoIcon(AnimationCLS.Image_Anonymous, "IsAnonymous"));
                tableInfoIcons.Children.Add(CreateInfoIcon(AnimationCLS.Image_Runittwice, "IsRITTable"));
                tableInfoIcons.Children.Add(CreateInfoIcon(AnimationCLS.Image_Fast, "IsFast"));
                tableInfoIcons.Children.Add(CreateInfoIcon(AnimationCLS.Image_Turbo, "IsTourbo"));
                // This icon has no visibility path, so it always shows. The waiting count added
                // next sits right after it in the strip.
                tableInfoIcons.Children.Add(CreateInfoIcon(AnimationCLS.Image_Waiting, null));

                Label waitingPlayersLabel = new Label
                {
                    TextColor = Color.FromHex("#9DB7D7"),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = App.DefaultFontSize13
                };
                waitingPlayersLabel.SetBinding(Label.TextProperty, "WaitingPlrs");
                tableInfoIcons.Children.Add(waitingPlayersLabel);

                tableInfoIcons.Children.Add(CreateInfoIcon(AnimationCLS.Image_BombPot, "IsBombPot"));
                Grid.SetRow(tableInfoIcons, 1);
                Grid.SetColumn(tableInfoIcons, 0);
                rowGrid.Children.Add(tableInfoIcons);

                Grid blindsGrid = new Grid
                {
                    ColumnSpacing = 5,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                blindsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                blindsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                Span blindsSpan = new Span
                {
                    FontFamily = "RobotoRegular",
                    FontSize = App.DefaultFontSize13,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.None
                };
                // The converter runs first and "{0:F2}" formats its result. Two decimals appear
                // only if that result is numeric, e.g. 1.5 shows as "1.50".
                blindsSpan.SetBinding(Span.TextProperty, new Xamarin.Forms.Binding("Blinds", converter: (IValueConverter)FindResource("BigNumberToKMBConverter"), stringFormat: "{0:F2}"));
                FormattedString blindsText = new FormattedString();
                blindsText.Spans.Add(blindsSpan);
                blindsGrid.Children.Add(new Label { FormattedText = blindsText });
                Grid.SetRow(blindsGrid, 0);
                Grid.SetRowSpan(blindsGrid, 2);
                Grid.SetColumn(blindsGrid, 2);
                rowGrid.Children.Add(blindsGrid);

                Grid minMaxGrid = new Grid
                {
                    ColumnSpacing = 5,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Span minMaxSpan = new Span
                {
                    FontFamily = "RobotoRegular",
                    FontAttributes = FontAttributes.None,
                    FontSize = App.DefaultFontSize13,
                    TextColor = Color.White
                };
                // The same converter as the blinds, but with no string format.
                minMaxSpan.SetBinding(Span.TextProperty, new Xamarin.Forms.Binding("MinMax", converter: (IValueConverter)FindResource("BigNumberToKMBConverter")));
                FormattedString minMaxText = new FormattedString();
                minMaxText.Spans.Add(minMaxSpan);
                minMaxGrid.Children.Add(new Label { FormattedText = minMaxText });
                Grid.SetRow(minMaxGrid, 0);
                Grid.SetRowSpan(minMaxGrid, 2);
                Grid.SetColumn(minMaxGrid, 3);
                rowGrid.Children.Add(minMaxGrid);

                // The bar and the total label below share column 4 over both rows. The label is
                // added later, so its text draws over the bar.
                NativeProgressbar playersProgress = new NativeProgressbar();
                Grid.SetRow(playersProgress, 0);
                Grid.SetRowSpan(playersProgress, 2);
                Grid.SetColumn(playersProgress, 4);
                playersProgress.SetBinding(NativeProgressbar.MaxValueProperty, "Maxplayers");
                playersProgress.SetBinding(NativeProgressbar.ProgressValueProperty, "AvlPlayers");
                rowGrid.Children.Add(playersProgress);

                Label totalPlayersLabel = new Label();
                Grid.SetRow(totalPlayersLabel, 0);
                Grid.SetRowSpan(totalPlayersLabel, 2);
                Grid.SetColumn(totalPlayersLabel, 4);
                // A dynamic resource, so the label picks up a replaced
                // "LobbyTableStatuslabelStyle" without the row being rebuilt.
                totalPlayersLabel.SetDynamicResource(VisualElement.StyleProperty, "LobbyTableStatuslabelStyle");
                Span totalPlayersSpan = new Span
                {
                    FontFamily = "RobotoRegular",
                    FontSize = App.DefaultFontSize12,
                    FontAttributes = FontAttributes.Bold
                };
                totalPlayersSpan.SetBinding(Span.TextProperty, "TotalPlayers");
                FormattedString totalPlayersText = new FormattedString();
                totalPlayersText.Spans.Add(totalPlayersSpan);
                totalPlayersLabel.FormattedText = totalPlayersText;
                rowGrid.Children.Add(totalPlayersLabel);

                rowCell.View = rowGrid;
                return rowCell;
            }

            /// <summary>
            /// A null visiblePath leaves IsVisible at its default, so that icon always shows. Any
            /// other path binds visibility to that boolean on the row's item.
            /// </summary>
            private Image CreateInfoIcon(ImageSource source, string visiblePath)
            {
                Image icon = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                icon.SetBinding(Image.SourceProperty, new Xamarin.Forms.Binding(".", source: source));
                icon.SetBinding(VisualElement.WidthRequestProperty, SizeBinding("GTInfoImgWidth", "W"));
                icon.SetBinding(VisualElement.HeightRequestProperty, SizeBinding("GTInfoImgHeight", "H"));
                if (visiblePath != null)
                    icon.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
                return icon;
            }

            /// <summary>
            /// The path is read from the row's item. The parameter "W" or "H" is passed to the size
            /// converter as it stands.
            /// </summary>
            private Xamarin.Forms.Binding SizeBinding(string path, string parameter)
            {
                return new Xamarin.Forms.Binding(path, converter: (IValueConverter)FindResource("DSFValueConvert"), converterParameter: parameter);
            }

            /// <summary>
            /// Page resources win over application resources. A key found in neither returns null
            /// instead of throwing.
            /// </summary>
            private object FindResource(string key)
            {
                if (page != null && page.Resources != null && page.Resources.TryGetValue(key, out object value))
                    return value;
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                return null;
            }
        }
    }
}
