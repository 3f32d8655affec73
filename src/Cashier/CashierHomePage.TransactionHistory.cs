/*
 * Builds each row of the cashier's transaction history list as a one-row grid with six
 * proportional columns. The row shows a date drawn over a background image, an amount formatted by
 * a currency converter, a type and a reference, each bound to a property of the row's data item.
 * Both converters come from FindTemplateResource, which searches the page's resources first and
 * then the application's.
 */
namespace VelbeTo.Views.Cashier
{
    using VelbeTo.UtilityClasses;
    using Xamarin.Forms;

    public partial class CashierHomePage
    {
        #region Methods

        #region Private Methods

        /// <summary>
        /// Builds one row of the transaction history list.
        /// </summary>
        private ViewCell CreateTransactionHistoryCell()
        {
            var rowGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0)
            };

            // The star weights 1, 20, 32, 15, 31 and 1 add up to 100, so each is a percentage of
            // the row width. The amount column therefore gets 32%, and the two outer columns of 1
            // act as thin side margins.
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(31, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.DHistoryListRowHeight });

            var dateBackground = new Image
            {
                Source = "date_bg",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = AnimationCLS.DashDateBGWidth,
                HeightRequest = AnimationCLS.DashDateBGHeight
            };
            // The image and the date label share column 1. The image is added first so that the
            // label, added later, is drawn on top of it.
            Grid.SetRow(dateBackground, 0);
            Grid.SetColumn(dateBackground, 1);
            rowGrid.Children.Add(dateBackground);

            var dateLabel = new Label
            {
                TextColor = Color.White,
                FontSize = App.DefaultFontSize10,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(dateLabel, 0);
            Grid.SetColumn(dateLabel, 1);
            // The "DATE" path is resolved against the cell's binding context, which is the list
            // item. If the converter key is missing, the cast of null yields no converter and the
            // raw value is shown.
            dateLabel.SetBinding(Label.TextProperty, new Binding("DATE", converter: (IValueConverter)FindTemplateResource("dateTimeToDateConverter")));
            rowGrid.Children.Add(dateLabel);

            var amountLabel = new Label
            {
                FontSize = App.DefaultFontSize12,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(amountLabel, 0);
            Grid.SetColumn(amountLabel, 2);
            // The literal string "CurrencySymbol" reaches the converter as its parameter. It is
            // not a value read from the item.
            amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", converter: (IValueConverter)FindTemplateResource("CurrencyConverter"), converterParameter: "CurrencySymbol"));
            rowGrid.Children.Add(amountLabel);

            var typeLabel = new Label
            {
                FontSize = App.DefaultFontSize12,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(typeLabel, 0);
            Grid.SetColumn(typeLabel, 3);
            typeLabel.SetBinding(Label.TextProperty, new Binding("TYPE"));
            rowGrid.Children.Add(typeLabel);

            var referenceLabel = new Label
            {
                FontSize = App.DefaultFontSize12,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(referenceLabel, 0);
            Grid.SetColumn(referenceLabel, 4);
            referenceLabel.SetBinding(Label.TextProperty, new Binding("REFERENCE"));
            rowGrid.Children.Add(referenceLabel);

            return new ViewCell { View = rowGrid };
        }

        /// <summary>
        /// Looks a resource up in the page resources, then in the application resources.
        /// </summary>
        private object FindTemplateResource(string key)
        {
            // The page is checked first, so a page-level entry overrides an application entry with
            // the same key.
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }

            // The null-conditional operator covers the case where no current Application exists.
            // The same out variable is reused for this second lookup.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            // The method returns null when neither dictionary has the key. A found value that is
            // not an IValueConverter makes the caller's cast throw InvalidCastException.
            return null;
        }

        #endregion Private Methods

        #endregion Methods
    }
}
