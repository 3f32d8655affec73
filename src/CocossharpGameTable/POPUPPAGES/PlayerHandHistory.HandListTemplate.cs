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
        /// Returns a template whose factory runs once per realized row, so every row gets its own
        /// grid and child views; nothing here is shared between rows.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            // Converter resources are looked up inside the factory, so "HHCardPOSX" and
            // "cardConverter" must already be in the application resources whenever a row is
            // created.
            var newTemplate = new DataTemplate(() =>
            {
                // The star widths add up to 100 (2 + 18.2 + 18.2 + 4 + 5 × 11.12 + 2), so each
                // value is that column's percentage of the row width. For example, on a
                // 400-unit-wide row the 18.2* columns are 72.8 units wide and the 11.12* columns
                // are about 44.5.
                var ClubGrid = new Grid()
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

                // This is added to the grid first, so it is drawn behind every card and label.
                // Spanning all 10 columns makes it stretch under the whole row.
                Image PlayerHandHistoryBackGround = new Image()
                {
                    Aspect = Aspect.Fill,
                    Source = ImageSource.FromFile("HandCardsBG"),
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                };
                Grid.SetRow(PlayerHandHistoryBackGround, 0);
                Grid.SetColumn(PlayerHandHistoryBackGround, 0);
                Grid.SetColumnSpan(PlayerHandHistoryBackGround, 10);
                ClubGrid.Children.Add(PlayerHandHistoryBackGround);
                // All seven MyCard images start at the same spot: the left edge of columns 1–2,
                // vertically centered. Only the TranslationX binding spreads them out. Each one
                // passes its own index as the converter parameter and binds to HHCurentHandGameID,
                // so the offsets depend on the row's game ID and not on the grid layout.
                Image CommunityCard1 = new Image();
                Grid.SetRow(CommunityCard1, 0);
                Grid.SetColumn(CommunityCard1, 1);
                Grid.SetColumnSpan(CommunityCard1, 2);
                CommunityCard1.SetBinding(Image.SourceProperty, new Binding("MyCard1"));
                CommunityCard1.VerticalOptions = LayoutOptions.Center;
                CommunityCard1.HorizontalOptions = LayoutOptions.Start;
                CommunityCard1.HeightRequest = CardHeight;
                CommunityCard1.WidthRequest = CardWidth;
                // The "as" cast gives a null converter, with no exception, if the resource isn't
                // an IValueConverter. In that case the raw HHCurentHandGameID is bound to
                // TranslationX unchanged.
                CommunityCard1.SetBinding(VisualElement.TranslationXProperty, new Binding("HHCurentHandGameID", converter: App.Current.Resources["HHCardPOSX"] as IValueConverter, converterParameter: "1"));
                ClubGrid.Children.Add(CommunityCard1);
                // The cards are added in the order 1, 4, 2, 3, 5, 6, 7, and later children draw
                // over earlier ones. If two translated cards overlap, this order decides which one
                // stays visible, so keep it when you edit the sequence.
                Image CommunityCard4 = new Image();
                Grid.SetRow(CommunityCard4, 0);
                Grid.SetColumn(CommunityCard4, 1);
                Grid.SetColumnSpan(CommunityCard4, 2);
                CommunityCard4.SetBinding(Image.SourceProperty, new Binding("MyCard4"));
                CommunityCard4.VerticalOptions = LayoutOptions.Center;
                CommunityCard4.HorizontalOptions = LayoutOptions.Start;
                CommunityCard4.HeightRequest = CardHeight;
                CommunityCard4.WidthRequest = CardWidth;
                CommunityCard4.SetBinding(VisualElement.TranslationXProperty, new Binding("HHCurentHandGameID", converter: App.Current.Resources["HHCardPOSX"] as IValueConverter, converterParameter: "4"));
                ClubGrid.Children.Add(CommunityCard4);
                Image CommunityCard2 = new Image();
                Grid.SetRow(CommunityCard2, 0);
                Grid.SetColumn(CommunityCard2, 1);
                Grid.SetColumnSpan(CommunityCard2, 2);
                CommunityCard2.SetBinding(Image.SourceProperty, new Binding("MyCard2"));
                CommunityCard2.VerticalOptions = LayoutOptions.Center;
                CommunityCard2.HorizontalOptions = LayoutOptions.Start;
                CommunityCard2.HeightRequest = CardHeight;
                CommunityCard2.WidthRequest = CardWidth;
                CommunityCard2.SetBinding(VisualElement.TranslationXProperty, new Binding("HHCurentHandGameID", converter: App.Current.Resources["HHCardPOSX"] as IValueConverter, converterParameter: "2"));
                ClubGrid.Children.Add(CommunityCard2);
                Image CommunityCard3 = new Image();
                Grid.SetRow(CommunityCard3, 0);
                Grid.SetColumn(CommunityCard3, 1);
                Grid.SetColumnSpan(CommunityCard3, 2);
                CommunityCard3.SetBinding(Image.SourceProperty, new Binding("MyCard3"));
                CommunityCard3.VerticalOptions = LayoutOptions.Center;
                CommunityCard3.HorizontalOptions = LayoutOptions.Start;
                CommunityCard3.HeightRequest = CardHeight;
                CommunityCard3.WidthRequest = CardWidth;
                CommunityCard3.SetBinding(VisualElement.TranslationXProperty, new Binding("HHCurentHandGameID", converter: App.Current.Resources["HHCardPOSX"] as IValueConverter, converterParameter: "3"));
                ClubGrid.Children.Add(CommunityCard3);
                Image CommunityCard5 = new Image();
                Grid.SetRow(CommunityCard5, 0);
                Grid.SetColumn(CommunityCard5, 1);
                Grid.SetColumnSpan(CommunityCard5, 2);
                CommunityCard5.SetBinding(Image.SourceProperty, new Binding("MyCard5"));
                CommunityCard5.VerticalOptions = LayoutOptions.Center;
                CommunityCard5.HorizontalOptions = LayoutOptions.Start;
                CommunityCard5.HeightRequest = CardHeight;
                CommunityCard5.WidthRequest = CardWidth;
                CommunityCard5.SetBinding(VisualElement.TranslationXProperty, new Binding("HHCurentHandGameID", converter: App.Current.Resources["HHCardPOSX"] as IValueConverter, converterParameter: "5"));
                ClubGrid.Children.Add(CommunityCard5);
                Image CommunityCard6 = new Image();
                Grid.SetRow(CommunityCard6, 0);
                Grid.SetColumn(CommunityCard6, 1);
                Grid.SetColumnSpan(CommunityCard6, 2);
                CommunityCard6.SetBinding(Image.SourceProperty, new Binding("MyCard6"));
                CommunityCard6.VerticalOptions = LayoutOptions.Center;
                CommunityCard6.HorizontalOptions = LayoutOptions.Start;
                CommunityCard6.HeightRequest = CardHeight;
                CommunityCard6.WidthRequest = CardWidth;
                CommunityCard6.SetBinding(VisualElement.TranslationXProperty, new Binding("HHCurentHandGameID", converter: App.Current.Resources["HHCardPOSX"] as IValueConverter, converterParameter: "6"));
                ClubGrid.Children.Add(CommunityCard6);
                Image CommunityCard7 = new Image();
                Grid.SetRow(CommunityCard7, 0);
                Grid.SetColumn(CommunityCard7, 1);
                Grid.SetColumnSpan(CommunityCard7, 2);
                CommunityCard7.SetBinding(Image.SourceProperty, new Binding("MyCard7"));
                CommunityCard7.VerticalOptions = LayoutOptions.Center;
                CommunityCard7.HorizontalOptions = LayoutOptions.Start;
                CommunityCard7.HeightRequest = CardHeight;
                CommunityCard7.WidthRequest = CardWidth;
                CommunityCard7.SetBinding(VisualElement.TranslationXProperty, new Binding("HHCurentHandGameID", converter: App.Current.Resources["HHCardPOSX"] as IValueConverter, converterParameter: "7"));
                ClubGrid.Children.Add(CommunityCard7);
                // Unlike the MyCard images, these five cards each sit in their own fixed column (4
                // through 8), centered, with no translation. Their positions come only from the
                // 11.12* columns.
                Image CardHH1 = new Image();
                Grid.SetRow(CardHH1, 0);
                Grid.SetColumn(CardHH1, 4);
                // This cast throws InvalidCastException when a row is created if "cardConverter"
                // is not an IValueConverter. The MyCard bindings use "as" instead and do not
                // throw.
                CardHH1.SetBinding(Image.SourceProperty, new Binding("OpenCard1", converter: (IValueConverter)(App.Current.Resources["cardConverter"])));
                CardHH1.VerticalOptions = LayoutOptions.Center;
                CardHH1.HorizontalOptions = LayoutOptions.Center;
                CardHH1.HeightRequest = CardHeight;
                CardHH1.WidthRequest = CardWidth;
                ClubGrid.Children.Add(CardHH1);
                Image CardHH2 = new Image();
                Grid.SetRow(CardHH2, 0);
                Grid.SetColumn(CardHH2, 5);
                CardHH2.SetBinding(Image.SourceProperty, new Binding("OpenCard2", converter: (IValueConverter)(App.Current.Resources["cardConverter"])));
                CardHH2.VerticalOptions = LayoutOptions.Center;
                CardHH2.HorizontalOptions = LayoutOptions.Center;
                CardHH2.HeightRequest = CardHeight;
                CardHH2.WidthRequest = CardWidth;
                ClubGrid.Children.Add(CardHH2);
                Image CardHH3 = new Image();
                Grid.SetRow(CardHH3, 0);
                Grid.SetColumn(CardHH3, 6);
                CardHH3.SetBinding(Image.SourceProperty, new Binding("OpenCard3", converter: (IValueConverter)(App.Current.Resources["cardConverter"])));
                CardHH3.VerticalOptions = LayoutOptions.Center;
                CardHH3.HorizontalOptions = LayoutOptions.Center;
                CardHH3.HeightRequest = CardHeight;
                CardHH3.WidthRequest = CardWidth;
                ClubGrid.Children.Add(CardHH3);
                Image CardHH4 = new Image();
                Grid.SetRow(CardHH4, 0);
                Grid.SetColumn(CardHH4, 7);
                CardHH4.SetBinding(Image.SourceProperty, new Binding("OpenCard4", converter: (IValueConverter)(App.Current.Resources["cardConverter"])));
                CardHH4.VerticalOptions = LayoutOptions.Center;
                CardHH4.HorizontalOptions = LayoutOptions.Center;
                CardHH4.HeightRequest = CardHeight;
                CardHH4.WidthRequest = CardWidth;
                ClubGrid.Children.Add(CardHH4);
                Image CardHH5 = new Image();
                Grid.SetRow(CardHH5, 0);
                Grid.SetColumn(CardHH5, 8);
                CardHH5.SetBinding(Image.SourceProperty, new Binding("OpenCard5", converter: (IValueConverter)(App.Current.Resources["cardConverter"])));
                CardHH5.VerticalOptions = LayoutOptions.Center;
                CardHH5.HorizontalOptions = LayoutOptions.Center;
                CardHH5.HeightRequest = CardHeight;
                CardHH5.WidthRequest = CardWidth;
                ClubGrid.Children.Add(CardHH5);
                // Added after the card images, so the text draws on top of any card it overlaps.
                // It is pinned to the top-left corner with a 10/5 margin.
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
                // The stringFormat puts the bound HandNumber value into the "Hands ID: {0}"
                // pattern.
                HandNumberlbl.SetBinding(Label.TextProperty, "HandNumber", stringFormat: "Hands ID: {0}");
                ClubGrid.Children.Add(HandNumberlbl);
                // Anchored to the bottom-left so it sits under the hand-number label and doesn't
                // collide with it. The 6-column span keeps long names inside the first six
                // columns.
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
                Grid.SetColumnSpan(PlayerName, 6);
                PlayerName.SetBinding(Label.TextProperty, "PlayerName");
                ClubGrid.Children.Add(PlayerName);
                // Spans the full row and is centered at the bottom, so it lines up with the whole
                // card area rather than any single column.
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
                ClubGrid.Children.Add(CommunityCardTabLbl);
                // Right-aligned across the full row with a 10-unit right margin, mirroring the
                // left margin used by the name and hand-number labels.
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
                ClubGrid.Children.Add(handsLbl);
                // NativeViewCell wraps the grid as the cell's view, so each list row is this one
                // grid.
                return new NativeViewCell
                {
                    View = ClubGrid
                };
            });
            // The template is built but not assigned here; the caller decides which list gets it
            // as its ItemTemplate.
            return newTemplate;
        }
    }
}
