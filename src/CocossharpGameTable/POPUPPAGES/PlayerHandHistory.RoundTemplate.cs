/*
 * Builds, in code, the cell for one round of a hand history: a two-row grid. The top row shows the
 * round's status, five card images, a hand-strength text and an amount. The bottom row repeats one
 * action cell per item of the round's GHH collection. Every value converter is fetched by key
 * through GetConverter, and CreateCardImage places each card in its own header column.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Services;

using VelbeTo.CustomControls;
using VelbeTo.NativeControls;
using VelbeTo.UtilityClasses;

namespace VelbeTo.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        private IValueConverter GetConverter(string key)
        {
            // Page resources are searched first. If the page has none, or lacks the key, the
            // application dictionary is used, and its indexer throws when the key is absent there
            // too. Either cast throws if the stored object is not an IValueConverter.
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return (IValueConverter)value;
            return (IValueConverter)Application.Current.Resources[key];
        }

        /// <summary>
        /// All five cards bind the same ActionValues property. Only the converter parameter
        /// differs, so the HHFaceCards converter picks the card from cardIndex: "0" is the first
        /// card, "4" the last.
        /// </summary>
        private Image CreateCardImage(int column, string cardIndex, LayoutOptions horizontalOptions)
        {
            var image = new Image
            {
                HeightRequest = AnimationCLS.CardHeight,
                WidthRequest = AnimationCLS.CardWidth,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = horizontalOptions
            };
            Grid.SetRow(image, 0);
            Grid.SetColumn(image, column);
            image.SetBinding(Image.SourceProperty, new Binding("ActionValues", converter: GetConverter("HHFaceCards"), converterParameter: cardIndex));
            return image;
        }

        private object CreateRoundHistoryCell()
        {
            var grid = new Grid
            {
                Padding = new Thickness(0),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Star widths add up to 100, so each value is a percentage of the row width; column 1,
            // for example, gets 24%. Columns 0 and 11 are 1% side margins, and columns 5 and 7 are
            // 1% gaps between the cards in columns 4, 6 and 8.
            foreach (var width in new double[] { 1, 24, 10, 10, 10, 1, 10, 1, 10, 12, 10, 1 })
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });

            // The action list sits in row 1 and spans columns 1 to 11, lining up with the header's
            // coloured band above it.
            var actionsRepeater = new RepeaterView();
            Grid.SetRow(actionsRepeater, 1);
            Grid.SetColumn(actionsRepeater, 1);
            Grid.SetColumnSpan(actionsRepeater, 11);
            actionsRepeater.SetBinding(RepeaterView.ItemsSourceProperty, new Binding("GHH"));
            actionsRepeater.SetValue(RepeaterView.NoOfColumnsProperty, "1");
            actionsRepeater.IsVisible = true;
            // The template is built from a factory method, so each GHH item gets a freshly created
            // action cell.
            actionsRepeater.SetValue(RepeaterView.ItemTemplateProperty, new DataTemplate(CreateGameActionCell));
            grid.Children.Add(actionsRepeater);

            // This is added after the repeater but before the labels and cards in row 0. Later
            // children draw over earlier ones in the same cell, so the header content appears on
            // top of this band.
            var headerBackground = new BoxView
            {
                BackgroundColor = Color.FromRgb(38, 38, 50)
            };
            Grid.SetRow(headerBackground, 0);
            Grid.SetColumn(headerBackground, 1);
            Grid.SetColumnSpan(headerBackground, 11);
            // This uses the same converter, parameter and source as the amount label's visibility,
            // so the band and the amount are shown or hidden together.
            headerBackground.SetBinding(VisualElement.IsVisibleProperty, new Binding("GameStatus", converter: GetConverter("HHHidePreflop"), converterParameter: "0"));
            grid.Children.Add(headerBackground);

            var gameStatusLabel = new Label
            {
                IsVisible = true,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                FontSize = App.DefaultFontSize13,
                Margin = new Thickness(5, 0, 0, 0)
            };
            Grid.SetRow(gameStatusLabel, 0);
            Grid.SetColumn(gameStatusLabel, 1);
            Grid.SetColumnSpan(gameStatusLabel, 3);
            gameStatusLabel.SetBinding(Label.TextProperty, new Binding("GameStatus", converter: GetConverter("HHGameStatus")));
            grid.Children.Add(gameStatusLabel);

            grid.Children.Add(CreateCardImage(2, "0", LayoutOptions.Center));
            grid.Children.Add(CreateCardImage(3, "1", LayoutOptions.Center));
            grid.Children.Add(CreateCardImage(4, "2", LayoutOptions.Center));
            grid.Children.Add(CreateCardImage(6, "3", LayoutOptions.Start));
            grid.Children.Add(CreateCardImage(8, "4", LayoutOptions.Start));

            var handStrengthLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.FromRgb(240, 240, 30),
                FontSize = App.DefaultFontSize10,
                Margin = new Thickness(5, 0, 0, 0),
                LineBreakMode = LineBreakMode.CharacterWrap
            };
            Grid.SetRow(handStrengthLabel, 0);
            // The span over columns 3 to 8 overlaps the card columns. Its visibility comes from
            // the HHHandStrength converter on ActionValues, while its text is the raw ActionValues
            // string.
            Grid.SetColumn(handStrengthLabel, 3);
            Grid.SetColumnSpan(handStrengthLabel, 6);
            handStrengthLabel.SetBinding(Label.TextProperty, new Binding("ActionValues"));
            handStrengthLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ActionValues", converter: GetConverter("HHHandStrength")));
            grid.Children.Add(handStrengthLabel);

            var actionAmountLabel = new Label
            {
                Margin = new Thickness(0, 0, 5, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = Color.White,
                FontSize = App.DefaultFontSize12
            };
            Grid.SetRow(actionAmountLabel, 0);
            Grid.SetColumn(actionAmountLabel, 9);
            Grid.SetColumnSpan(actionAmountLabel, 2);
            // "0.##" keeps at most two decimals and drops trailing zeros: 12.5 shows "12.5", 3.456
            // shows "3.46" and 7 shows "7".
            actionAmountLabel.SetBinding(Label.TextProperty, new Binding("ActionAmount", stringFormat: "{0:0.##}"));
            actionAmountLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("GameStatus", converter: GetConverter("HHHidePreflop"), converterParameter: "0"));
            grid.Children.Add(actionAmountLabel);

            var cell = new NativeViewCell();
            cell.View = grid;
            return cell;
        }
    }
}
