/*
 * Builds, in code, the visual tree for one lobby game tile: a two-row, two-column Grid whose
 * children bind to properties of whatever object becomes their binding context. A background image
 * covers all four cells. The table name and blinds share the top row, and an info icon, the player
 * count and a game-type icon share the bottom row. Width and height values pass through
 * DSFValueConverter with a "W" or "H" parameter, and the game ID selects images through two
 * converters.
 */
using System.Collections.Generic;

using Xamarin.Forms;

using VelbeTo.UtilityClasses;

namespace VelbeTo.Views.Lobby
{
    public partial class NewGameLobby : ContentPage
    {
        /// <summary>
        /// Each call creates a fresh Grid and fresh children, so every tile gets its own elements.
        /// No binding source is set on the Grid itself, so every path-only binding below resolves
        /// against the BindingContext the Grid inherits or is given. The result is returned typed
        /// as object.
        /// </summary>
        private object LoadDataTemplate()
        {
            Grid gridMain = new Grid();

            RowDefinition firstRow = new RowDefinition();
            // Both rows bind the same value, so the two rows stay equal in height; the "H"
            // parameter is passed to DSFValueConverter with each height binding.
            firstRow.SetBinding(RowDefinition.HeightProperty, new Binding("GLTViewRHeight", BindingMode.Default, new DSFValueConverter(), "H"));
            gridMain.RowDefinitions.Add(firstRow);

            RowDefinition secondRow = new RowDefinition();
            secondRow.SetBinding(RowDefinition.HeightProperty, new Binding("GLTViewRHeight", BindingMode.Default, new DSFValueConverter(), "H"));
            gridMain.RowDefinitions.Add(secondRow);

            // Both columns use the same star weight ("25*"), so they split the available width
            // evenly. Only the ratio matters: a 300-unit-wide tile gives 150 units to each column.
            gridMain.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("25*") });
            gridMain.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("25*") });

            // This image is added first and spans rows 0–1 and columns 0–1. Grid draws later
            // children above earlier ones, so every element added after it sits on top of the
            // background.
            Image gameBGImage = new Image();
            Grid.SetRow(gameBGImage, 0);
            Grid.SetRowSpan(gameBGImage, 2);
            Grid.SetColumn(gameBGImage, 0);
            Grid.SetColumnSpan(gameBGImage, 2);
            gameBGImage.SetBinding(Image.SourceProperty, new Binding("GameID", BindingMode.Default, new GameIDToGameBGImageConverter(), null));
            gameBGImage.SetBinding(Image.WidthRequestProperty, new Binding("LTViewImgWidth", BindingMode.Default, new DSFValueConverter(), "W"));
            gameBGImage.SetBinding(Image.HeightRequestProperty, new Binding("LTViewImgHeight", BindingMode.Default, new DSFValueConverter(), "H"));
            gridMain.Children.Add(gameBGImage);

            Label tableNameLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new OnPlatform<Thickness>
                {
                    Platforms =
                    {
                        new On
                        {
                            // The iOS and Android entries hold the same values: side margins of 40
                            // and a top margin of 16 on phones or 28 on tablets. No other platform
                            // has an entry, so on UWP the label falls back to a default, zero
                            // Thickness.
                            Platform = new List<string> { Device.iOS },
                            Value = (Thickness)new OnIdiom<Thickness> { Tablet = new Thickness(40, 28, 40, 0), Phone = new Thickness(40, 16, 40, 0) }
                        },
                        new On
                        {
                            Platform = new List<string> { Device.Android },
                            Value = (Thickness)new OnIdiom<Thickness> { Tablet = new Thickness(40, 28, 40, 0), Phone = new Thickness(40, 16, 40, 0) }
                        }
                    }
                }
            };
            Grid.SetRow(tableNameLabel, 0);
            Grid.SetColumn(tableNameLabel, 0);
            Grid.SetColumnSpan(tableNameLabel, 2);
            // The font family, size and colour are set on the span, not the label, and only the
            // span's text is bound to TableName.
            Span tableNameSpan = new Span { FontFamily = "RobotoRegular", FontSize = App.DefaultFontSize16, TextColor = Color.White };
            tableNameSpan.SetBinding(Span.TextProperty, new Binding("TableName"));
            tableNameLabel.FormattedText = new FormattedString { Spans = { tableNameSpan } };
            gridMain.Children.Add(tableNameLabel);

            // This label is bottom-aligned in row 0 while the table name is top-aligned there. The
            // matching 6 and -6 margins push its text down by 6 units without changing the space
            // it takes.
            Label blindsLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 6, 0, -6),
                TextColor = Color.White,
                FontSize = App.DefaultFontSize13
            };
            Grid.SetRow(blindsLabel, 0);
            Grid.SetColumn(blindsLabel, 0);
            Grid.SetColumnSpan(blindsLabel, 2);
            // The string format is applied after BigNumberToKMBConverter, so the converted blinds
            // value fills the {0} slot in "Blinds : {0}".
            blindsLabel.SetBinding(Label.TextProperty, new Binding("Blinds", BindingMode.Default, new BigNumberToKMBConverter(), null, stringFormat: "Blinds : {0}"));
            gridMain.Children.Add(blindsLabel);

            Image gameTableInfoImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Margin = new OnPlatform<Thickness>
                {
                    Platforms =
                    {
                        new On { Platform = new List<string> { Device.iOS, Device.Android }, Value = new Thickness(0, 1, 0, 0) },
                        new On { Platform = new List<string> { Device.UWP }, Value = new Thickness(0, 5, 0, 0) }
                    }
                }
            };
            Grid.SetRow(gameTableInfoImage, 1);
            Grid.SetColumn(gameTableInfoImage, 0);
            // The "." path with an explicit source binds the source object itself. This image
            // therefore comes from AnimationCLS.Image_User1 for every tile and does not depend on
            // the tile's data.
            gameTableInfoImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_User1));
            gameTableInfoImage.SetBinding(Image.WidthRequestProperty, new Binding("GTInfoImgWidth", BindingMode.Default, new DSFValueConverter(), "W"));
            gameTableInfoImage.SetBinding(Image.HeightRequestProperty, new Binding("GTInfoImgHeight", BindingMode.Default, new DSFValueConverter(), "H"));
            gridMain.Children.Add(gameTableInfoImage);

            Label totalPlayersLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Start,
                TextColor = new Color(0.3803921639919281, 1, 0, 1),
                FontSize = App.DefaultFontSize10,
                Margin = new OnPlatform<Thickness>
                {
                    Platforms =
                    {
                        new On { Platform = new List<string> { Device.iOS, Device.Android }, Value = new Thickness(0, 2, 0, 0) },
                        new On { Platform = new List<string> { Device.UWP }, Value = new Thickness(-5, 6, 5, 0) }
                    }
                }
            };
            // This label sits in column 1 of the bottom row, next to the info icon, which is
            // end-aligned in column 0. On UWP, its -5 left margin pulls it 5 units toward that
            // icon.
            Grid.SetRow(totalPlayersLabel, 1);
            Grid.SetColumn(totalPlayersLabel, 1);
            totalPlayersLabel.SetBinding(Label.TextProperty, new Binding("TotalPlayers"));
            gridMain.Children.Add(totalPlayersLabel);

            Image gameTypeImage = new Image
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 3, 0, -3)
            };
            // This icon spans both bottom-row columns and is centred. It therefore overlaps the
            // info icon and the player count, and because it is added last, it draws above them.
            Grid.SetRow(gameTypeImage, 1);
            Grid.SetColumn(gameTypeImage, 0);
            Grid.SetColumnSpan(gameTypeImage, 2);
            gameTypeImage.SetBinding(Image.SourceProperty, new Binding("GameID", BindingMode.Default, new GameIDToGameTypeIconConverter(), null));
            gameTypeImage.SetBinding(Image.WidthRequestProperty, new Binding("GTypeImgWidth", BindingMode.Default, new DSFValueConverter(), "W"));
            gameTypeImage.SetBinding(Image.HeightRequestProperty, new Binding("GTypeImgHeight", BindingMode.Default, new DSFValueConverter(), "H"));
            gridMain.Children.Add(gameTypeImage);

            return gridMain;
        }
    }
}
