/*
 * Builds, in code, the visual template for one tournament table row: a dark two-row, ten-column
 * grid with a table icon, a seated badge, the table ID, a player count, a chip total, the current
 * level and a right arrow. It hands the grid back wrapped in a RippleViewCell. The five text and
 * visibility values come from bindings to IsPlayerSeated, TableID, Cnt, TTChips and CurrentLevel,
 * which resolve against the cell's binding context. The icons and labels carry no data of their
 * own, so one template serves every row.
 */
#pragma warning disable RECS0108 // Warns about static fields in generic types
#pragma warning disable CA1300 // Specify MessageBoxOptions
using System;
using VelbeTo.NativeControls;
using VelbeTo.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TournamentGameDetails : ContentPage, IDisposable
    {
        private sealed partial class TableCellTemplate
        {
            /// <summary>
            /// Returns object rather than a cell type, so it can serve as a template loader. A new
            /// grid and cell are created on every call, so no rows share visual state.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The zero spacing and padding mean that the star columns below alone set where
                // each element sits horizontally. The 4-unit top and bottom margins separate
                // adjacent rows.
                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    BackgroundColor = Color.FromRgb(33, 33, 33),
                    Margin = new Thickness(0, 4, 0, 4),
                    Padding = new Thickness(0)
                };

                // The star weights total 105 (2+25+5+8+8+5+25+20+5+2). Each column gets weight/105
                // of the width; at 420 wide, column 1 gets 100 and column 2 gets 20. Columns 0 and
                // 9 receive no children and act only as edge gutters.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

                // Both rows share one height, so the cell is twice that tall. Most children span
                // both rows to centre vertically, while the chip line and level line each take one
                // row.
                grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.RowHeight70PX });
                grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.RowHeight70PX });

                var tableImage = new Image
                {
                    Source = "Tournamenttable",
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // Three children share column 1 across both rows and draw in the order added: the
                // table image sits at the bottom, the seated badge above it, and the ID label on
                // top.
                Grid.SetRow(tableImage, 0);
                Grid.SetRowSpan(tableImage, 2);
                Grid.SetColumn(tableImage, 1);
                grid.Children.Add(tableImage);

                var seatedImage = new Image
                {
                    Source = "RunningTurney",
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = AnimationCLS.Radiobtn1Width,
                    HeightRequest = AnimationCLS.Radiobtn1Height
                };
                // The badge is hidden unless IsPlayerSeated is true. Its End/Start options pin it
                // to the top-right of column 1.
                seatedImage.SetBinding(VisualElement.IsVisibleProperty, "IsPlayerSeated");
                Grid.SetRow(seatedImage, 0);
                Grid.SetRowSpan(seatedImage, 2);
                Grid.SetColumn(seatedImage, 1);
                grid.Children.Add(seatedImage);

                var tableIdLabel = new Label
                {
                    FontSize = App.DefaultFontSize10,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(3, 0, 0, 5)
                };
                tableIdLabel.SetBinding(Label.TextProperty, "TableID");
                Grid.SetRow(tableIdLabel, 0);
                Grid.SetRowSpan(tableIdLabel, 2);
                Grid.SetColumn(tableIdLabel, 1);
                grid.Children.Add(tableIdLabel);

                var profileImage = new Image
                {
                    Source = "ProfileTourney",
                    HeightRequest = AnimationCLS.TUserIconHeight,
                    WidthRequest = AnimationCLS.TUserIconWidth,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(profileImage, 0);
                Grid.SetRowSpan(profileImage, 2);
                Grid.SetColumn(profileImage, 2);
                grid.Children.Add(profileImage);

                var countLabel = new Label
                {
                    FontSize = App.DefaultFontSize14,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(4, 0, 0, 0)
                };
                // The count spans columns 3 and 4, giving it 16/105 of the width.
                countLabel.SetBinding(Label.TextProperty, "Cnt");
                Grid.SetRow(countLabel, 0);
                Grid.SetRowSpan(countLabel, 2);
                Grid.SetColumn(countLabel, 3);
                Grid.SetColumnSpan(countLabel, 2);
                grid.Children.Add(countLabel);

                var chipImage = new Image
                {
                    Source = "chip",
                    HeightRequest = AnimationCLS.CommonIconHeight,
                    WidthRequest = AnimationCLS.CommonIconWidth,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 2, 0, -2)
                };
                // The chip icon sits in row 0 only, so the level label in row 1 below it can start
                // in the same column 5.
                Grid.SetRow(chipImage, 0);
                Grid.SetColumn(chipImage, 5);
                grid.Children.Add(chipImage);

                var chipsLabel = new Label
                {
                    FontSize = App.DefaultFontSize14,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(4, 2, 0, -2),
                    LineBreakMode = LineBreakMode.NoWrap
                };
                // NoWrap keeps a long chip value on one line rather than growing past the fixed
                // row height. The top margin of 2 and bottom margin of -2 shift this label 2 units
                // down, toward row 1.
                chipsLabel.SetBinding(Label.TextProperty, "TTChips");
                Grid.SetRow(chipsLabel, 0);
                Grid.SetColumn(chipsLabel, 6);
                Grid.SetColumnSpan(chipsLabel, 2);
                grid.Children.Add(chipsLabel);

                var levelLabel = new Label
                {
                    FontSize = App.DefaultFontSize14,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(4, -2, 0, 2),
                    LineBreakMode = LineBreakMode.NoWrap
                };
                // The level label spans columns 5 to 7 because row 1 has no icon. Its -2 top and
                // +2 bottom margins shift it 2 units up, so together with the chip line the two
                // text lines sit 4 units closer than the row boundary alone would place them.
                levelLabel.SetBinding(Label.TextProperty, "CurrentLevel");
                Grid.SetRow(levelLabel, 1);
                Grid.SetColumn(levelLabel, 5);
                Grid.SetColumnSpan(levelLabel, 3);
                grid.Children.Add(levelLabel);

                var arrowImage = new Image
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Source = "IconrightArrow",
                    HeightRequest = AnimationCLS.RArrowHeight,
                    WidthRequest = AnimationCLS.RArrowWidth
                };
                // The arrow spans both rows, so it stays vertically centred in column 8, the last
                // column before the right gutter.
                Grid.SetRow(arrowImage, 0);
                Grid.SetRowSpan(arrowImage, 2);
                Grid.SetColumn(arrowImage, 8);
                grid.Children.Add(arrowImage);

                return new RippleViewCell { View = grid };
            }
        }
    }
}
