/*
 * Builds the row template for a hand-history list. Each row is a two-row grid: a stretched
 * background image, seven overlapping player-card images, five community-card images and text
 * labels, all in the first row. A factory lambda creates a fresh grid and fresh controls for every
 * list item, and each row's bindings resolve against that row's own data item. The player cards
 * share one cell and are spread sideways by a converter. The community cards each sit in their own
 * column and get their image through a card converter.
 */
using VelbeTo.NativeControls;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static VelbeTo.UtilityClasses.AnimationCLS;

namespace VelbeTo.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {

        /// <summary>
        /// Returns a new DataTemplate on each call. Nothing inside the lambda runs until the list
        /// creates a cell, so CardHeight, CardWidth and the application resources are read at that
        /// point, not when this method returns. A missing resource therefore fails when the first
        /// row is shown.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            // Building controls inside the factory gives every item its own grid. A single
            // prebuilt grid could not be reused, because a view can have only one parent.
            var newTemplate = new DataTemplate(() =>
            {
                // The ten star widths add up to exactly 100, so each one acts as a percentage of
                // the row width. For example, each community-card column gets 11.12%, and the two
                // 18.2* columns together give the player cards 36.4%. No child is placed in row 1,
                // so that row only adds an empty gap of RowHeight12PX below each hand.
                var HandRowGrid = new Grid()
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    Padding = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("2*")},
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("18.2*")},
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("18.2*")},
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("4*")},
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("11.12*")},
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("11.12*")},
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("11.12*")},
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("11.12*")},
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("11.12*")},
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("2*")},
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = RowHeight300PX },
                        new RowDefinition { Height = RowHeight12PX },
                    },
                };

                // Aspect.Fill stretches the image to fill the whole cell without keeping its
                // proportions. The image is added to the grid before every other child, so it is
                // drawn underneath all of them; adding it later would hide the cards and labels.
                Image PlayerHandHistoryBackGround = new Image()
                {
                    Aspect = Aspect.Fill,
                    Source = ImageSource.FromFile("HandCardsBG"),
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                };
                // Row 0, starting at column 0 and spanning all 10 columns, makes the background
                // cover the entire visible hand row.
                Grid.SetRow(PlayerHandHistoryBackGround, 0);
                Grid.SetColumn(PlayerHandHistoryBackGround, 0);
                Grid.SetColumnSpan(PlayerHandHistoryBackGround, 10);
                HandRowGrid.Children.Add(PlayerHandHistoryBackGround);
                // All seven player cards are placed in columns 1–2 with Start alignment, so layout
                // alone would stack them at the same left edge. Only the TranslationX binding
                // moves each one to its own horizontal offset.
                Image PlayerCard1 = new Image();
                Grid.SetRow(PlayerCard1, 0);
                Grid.SetColumn(PlayerCard1, 1);
                Grid.SetColumnSpan(PlayerCard1, 2);
                // No converter is used here, so MyCard1 must already supply a value that
                // Image.Source accepts.
                PlayerCard1.SetBinding(Image.SourceProperty, new Binding("MyCard1"));
                PlayerCard1.VerticalOptions = LayoutOptions.Center;
                PlayerCard1.HorizontalOptions = LayoutOptions.Start;
                PlayerCard1.HeightRequest = CardHeight;
                PlayerCard1.WidthRequest = CardWidth;
                // The source path is the same HHCurentHandGameID for all seven cards; only the
                // string parameter "1" to "7" tells the HHCardPOSX converter which card it is
                // positioning. TranslationX is applied after layout, so the shift never changes
                // the grid's measured size. The `as` cast yields null if the resource is not a
                // converter, and the value is then bound unconverted.
                PlayerCard1.SetBinding(VisualElement.TranslationXProperty, new Binding("HHCurentHandGameID", converter: App.Current.Resources["HHCardPOSX"] as IValueConverter, converterParameter: "1"));
                HandRowGrid.Children.Add(PlayerCard1);
                // Cards are added in the order 1, 4, 2, 3, 5, 6, 7, and later children draw on top
                // where images overlap. With this order, card 4 sits beneath cards 2 and 3, so
                // reordering these blocks changes which card is visible.
                Image PlayerCard4 = new Image();
                Grid.SetRow(PlayerCard4, 0);
                Grid.SetColumn(PlayerCard4, 1);
                Grid.SetColumnSpan(PlayerCard4, 2);
                PlayerCard4.SetBinding(Image.SourceProperty, new Binding("MyCard4"));
                PlayerCard4.VerticalOptions = LayoutOptions.Center;
                PlayerCard4.HorizontalOptions = LayoutOptions.Start;
                PlayerCard4.HeightRequest = CardHeight;
                PlayerCard4.WidthRequest = CardWidth;
                PlayerCard4.SetBinding(VisualElement.TranslationXProperty, new Binding("HHCurentHandGameID", converter: App.Current.Resources["HHCardPOSX"] as IValueConverter, converterParameter: "4"));
                HandRowGrid.Children.Add(PlayerCard4);
                Image PlayerCard2 = new Image();
                Grid.SetRow(PlayerCard2, 0);
                Grid.SetColumn(PlayerCard2, 1);
                Grid.SetColumnSpan(PlayerCard2, 2);
                PlayerCard2.SetBinding(Image.SourceProperty, new Binding("MyCard2"));
                PlayerCard2.VerticalOptions = LayoutOptions.Center;
                PlayerCard2.HorizontalOptions = LayoutOptions.Start;
                PlayerCard2.HeightRequest = CardHeight;
                PlayerCard2.WidthRequest = CardWidth;
                PlayerCard2.SetBinding(VisualElement.TranslationXProperty, new Binding("HHCurentHandGameID", converter: App.Current.Resources["HHCardPOSX"] as IValueConverter, converterParameter: "2"));
                HandRowGrid.Children.Add(PlayerCard2);
                Image PlayerCard3 = new Image();
                Grid.SetRow(PlayerCard3, 0);
                Grid.SetColumn(PlayerCard3, 1);
                Grid.SetColumnSpan(PlayerCard3, 2);
                PlayerCard3.SetBinding(Image.SourceProperty, new Binding("MyCard3"));
                PlayerCard3.VerticalOptions = LayoutOptions.Center;
                PlayerCard3.HorizontalOptions = LayoutOptions.Start;
                PlayerCard3.HeightRequest = CardHeight;
                PlayerCard3.WidthRequest = CardWidth;
                PlayerCard3.SetBinding(VisualElement.TranslationXProperty, new Binding("HHCurentHandGameID", converter: App.Current.Resources["HHCardPOSX"] as IValueConverter, converterParameter: "3"));
                HandRowGrid.Children.Add(PlayerCard3);
                Image PlayerCard5 = new Image();
                Grid.SetRow(PlayerCard5, 0);
                Grid.SetColumn(PlayerCard5, 1);
                Grid.SetColumnSpan(PlayerCard5, 2);
                PlayerCard5.SetBinding(Image.SourceProperty, new Binding("MyCard5"));
                PlayerCard5.VerticalOptions = LayoutOptions.Center;
                PlayerCard5.HorizontalOptions = LayoutOptions.Start;
                PlayerCard5.HeightRequest = CardHeight;
                PlayerCard5.WidthRequest = CardWidth;
                PlayerCard5.SetBinding(VisualElement.TranslationXProperty, new Binding("HHCurentHandGameID", converter: App.Current.Resources["HHCardPOSX"] as IValueConverter, converterParameter: "5"));
                HandRowGrid.Children.Add(PlayerCard5);
                Image PlayerCard6 = new Image();
                Grid.SetRow(PlayerCard6, 0);
                Grid.SetColumn(PlayerCard6, 1);
                Grid.SetColumnSpan(PlayerCard6, 2);
                PlayerCard6.SetBinding(Image.SourceProperty, new Binding("MyCard6"));
                PlayerCard6.VerticalOptions = LayoutOptions.Center;
                PlayerCard6.HorizontalOptions = LayoutOptions.Start;
                PlayerCard6.HeightRequest = CardHeight;
                PlayerCard6.WidthRequest = CardWidth;
                PlayerCard6.SetBinding(VisualElement.TranslationXProperty, new Binding("HHCurentHandGameID", converter: App.Current.Resources["HHCardPOSX"] as IValueConverter, converterParameter: "6"));
                HandRowGrid.Children.Add(PlayerCard6);
                Image PlayerCard7 = new Image();
                Grid.SetRow(PlayerCard7, 0);
                Grid.SetColumn(PlayerCard7, 1);
                Grid.SetColumnSpan(PlayerCard7, 2);
                PlayerCard7.SetBinding(Image.SourceProperty, new Binding("MyCard7"));
                PlayerCard7.VerticalOptions = LayoutOptions.Center;
                PlayerCard7.HorizontalOptions = LayoutOptions.Start;
                PlayerCard7.HeightRequest = CardHeight;
                PlayerCard7.WidthRequest = CardWidth;
                PlayerCard7.SetBinding(VisualElement.TranslationXProperty, new Binding("HHCurentHandGameID", converter: App.Current.Resources["HHCardPOSX"] as IValueConverter, converterParameter: "7"));
                HandRowGrid.Children.Add(PlayerCard7);
                // Each community card gets its own column, 4 through 8, centred in it, so unlike
                // the player cards they need no translation. Together the five fill columns 4–8,
                // which is 55.6% of the row.
                Image CardHH1 = new Image();
                Grid.SetRow(CardHH1, 0);
                Grid.SetColumn(CardHH1, 4);
                // This is a direct cast, unlike the `as` used for HHCardPOSX. It throws if the
                // cardConverter resource exists but is not an IValueConverter.
                CardHH1.SetBinding(Image.SourceProperty, new Binding("OpenCard1", converter: (IValueConverter)(App.Current.Resources["cardConverter"])));
                CardHH1.VerticalOptions = LayoutOptions.Center;
                CardHH1.HorizontalOptions = LayoutOptions.Center;
                CardHH1.HeightRequest = CardHeight;
                CardHH1.WidthRequest = CardWidth;
                HandRowGrid.Children.Add(CardHH1);
                Image CardHH2 = new Image();
                Grid.SetRow(CardHH2, 0);
                Grid.SetColumn(CardHH2, 5);
                CardHH2.SetBinding(Image.SourceProperty, new Binding("OpenCard2", converter: (IValueConverter)(App.Current.Resources["cardConverter"])));
                CardHH2.VerticalOptions = LayoutOptions.Center;
                CardHH2.HorizontalOptions = LayoutOptions.Center;
                CardHH2.HeightRequest = CardHeight;
                CardHH2.WidthRequest = CardWidth;
                HandRowGrid.Children.Add(CardHH2);
                Image CardHH3 = new Image();
                Grid.SetRow(CardHH3, 0);
                Grid.SetColumn(CardHH3, 6);
                CardHH3.SetBinding(Image.SourceProperty, new Binding("OpenCard3", converter: (IValueConverter)(App.Current.Resources["cardConverter"])));
                CardHH3.VerticalOptions = LayoutOptions.Center;
                CardHH3.HorizontalOptions = LayoutOptions.Center;
                CardHH3.HeightRequest = CardHeight;
                CardHH3.WidthRequest = CardWidth;
                HandRowGrid.Children.Add(CardHH3);
                Image CardHH4 = new Image();
                Grid.SetRow(CardHH4, 0);
                Grid.SetColumn(CardHH4, 7);
                CardHH4.SetBinding(Image.SourceProperty, new Binding("OpenCard4", converter: (IValueConverter)(App.Current.Resources["cardConverter"])));
                CardHH4.VerticalOptions = LayoutOptions.Center;
                CardHH4.HorizontalOptions = LayoutOptions.Center;
                CardHH4.HeightRequest = CardHeight;
                CardHH4.WidthRequest = CardWidth;
                HandRowGrid.Children.Add(CardHH4);
                Image CardHH5 = new Image();
                Grid.SetRow(CardHH5, 0);
                Grid.SetColumn(CardHH5, 8);
                CardHH5.SetBinding(Image.SourceProperty, new Binding("OpenCard5", converter: (IValueConverter)(App.Current.Resources["cardConverter"])));
                CardHH5.VerticalOptions = LayoutOptions.Center;
                CardHH5.HorizontalOptions = LayoutOptions.Center;
                CardHH5.HeightRequest = CardHeight;
                CardHH5.WidthRequest = CardWidth;
                HandRowGrid.Children.Add(CardHH5);
                // The label spans all ten columns with Start alignment and a margin of 10 left and
                // 5 top. It therefore sits in the top-left corner over the background and may
                // overlap card images.
                Label HandNumberlbl = new Label
                {
                    TextColor = Color.White,
                    FontSize = App.DefaultFontSize8,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(10, 5, 0, 0),
                };
                Grid.SetRow(HandNumberlbl, 0);
                Grid.SetColumn(HandNumberlbl, 0);
                Grid.SetColumnSpan(HandNumberlbl, 10);
                // The string format puts the bound value after a fixed prefix. For example, a
                // HandNumber of 1024 renders as "Hands ID: 1024".
                HandNumberlbl.SetBinding(Label.TextProperty, "HandNumber", stringFormat: "Hands ID: {0}");
                HandRowGrid.Children.Add(HandNumberlbl);
                // The label is aligned to the bottom-left with a 6-unit bottom margin, so it
                // shares the row with the cards but sits below their centred position.
                Label PlayerName = new Label
                {
                    TextColor = Color.White,
                    FontSize = App.DefaultFontSize8,

                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(10, 0, 0, 6),
                };
                Grid.SetRow(PlayerName, 0);
                Grid.SetColumn(PlayerName, 0);
                // Spanning columns 0–5 limits the name to 2 + 18.2 + 18.2 + 4 + 11.12 + 11.12 =
                // 64.64% of the row. This keeps the name clear of the right-hand label area.
                Grid.SetColumnSpan(PlayerName, 6);
                PlayerName.SetBinding(Label.TextProperty, "PlayerName");
                HandRowGrid.Children.Add(PlayerName);
                // Text is set to an empty string and this label has no binding. It sits centred at
                // the bottom across all ten columns, with a 5-unit bottom margin.
                Label CommunityCardTabLbl = new Label
                {
                    Text = "",
                    TextColor = Color.White,
                    FontSize = App.DefaultFontSize8,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 0, 5),
                };
                Grid.SetRow(CommunityCardTabLbl, 0);
                Grid.SetColumn(CommunityCardTabLbl, 0);
                Grid.SetColumnSpan(CommunityCardTabLbl, 10);
                HandRowGrid.Children.Add(CommunityCardTabLbl);
                // This label is pinned bottom-right with a 10-unit right margin, in a fixed colour
                // of RGB 245, 99, 96. Like the label above, its text starts empty and this method
                // gives it no binding.
                Label handsLbl = new Label
                {
                    Text = "",
                    TextColor = Color.FromRgb(245, 99, 96),
                    FontSize = App.DefaultFontSize8,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.End,
                    Margin = new Thickness(0, 0, 10, 5),
                };
                Grid.SetRow(handsLbl, 0);
                Grid.SetColumn(handsLbl, 0);
                Grid.SetColumnSpan(handsLbl, 10);
                HandRowGrid.Children.Add(handsLbl);
                // The grid is wrapped in a NativeViewCell, so the template produces cells rather
                // than bare views, as cell-based list controls expect. Every item gets its own
                // cell wrapping its own grid.
                return new NativeViewCell
                {
                    View = HandRowGrid
                };
            });
            // The returned template holds only the factory. Callers that need the same row layout
            // again can call this method again, because each call is independent.
            return newTemplate;
        }
    }
}
