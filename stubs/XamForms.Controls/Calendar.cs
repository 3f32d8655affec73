// Stand-in for the XamForms.Controls.Calendar package (not served here): a month of day buttons
// under its title and arrows; a tap on a day selects it and raises DateClicked with its date.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace XamForms.Controls
{
    public class DateTimeEventArgs : EventArgs
    {
        public DateTime DateTime { get; set; }
    }

    public class Calendar : ContentView
    {
        DateTime month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        DateTime? selectedDate;

        public event EventHandler<DateTimeEventArgs> DateClicked;

        /// <summary>
        /// These plain properties are read only when a month is drawn, so a change shows after the
        /// next turn or selection; the package's are bindable and restyle at once.
        /// </summary>
        public Color DatesBackgroundColor { get; set; } = Color.White;
        public Color DatesTextColor { get; set; } = Color.Black;
        public double DatesFontSize { get; set; } = 14;
        /// <summary>
        /// The outside-month and disabled settings are never read: only the month's own days are
        /// drawn, while the package also shows neighbouring months' days.
        /// </summary>
        public Color DatesBackgroundColorOutsideMonth { get; set; }
        public Color DatesTextColorOutsideMonth { get; set; }
        public int BorderWidth { get; set; }
        public Color BorderColor { get; set; }
        public Color WeekdaysTextColor { get; set; } = Color.Black;
        public Color WeekdaysBackgroundColor { get; set; } = Color.White;
        public double WeekdaysFontSize { get; set; } = 12;
        public Color TitleLabelTextColor { get; set; } = Color.Black;
        public double TitleLabelFontSize { get; set; } = 14;
        public Color TitleLeftArrowTextColor { get; set; } = Color.Black;
        public Color TitleRightArrowTextColor { get; set; } = Color.Black;
        public double SelectedFontSize { get; set; } = 14;
        public int SelectedBorderWidth { get; set; }
        public Color SelectedBorderColor { get; set; }
        public Color SelectedTextColor { get; set; } = Color.Black;
        public bool DisableDatesLimitToMaxMinRange { get; set; }
        public Color DisabledBackgroundColor { get; set; }
        public int DisabledBorderWidth { get; set; }
        public Color DisabledBorderColor { get; set; }
        public double DisabledFontSize { get; set; }
        public Color DisabledTextColor { get; set; }

        /// <summary>The chosen day; setting it shows its month.</summary>
        public DateTime? SelectedDate
        {
            get => selectedDate;
            set
            {
                selectedDate = value?.Date;
                if (value != null)
                    month = new DateTime(value.Value.Year, value.Value.Month, 1);
                ShowMonth();
            }
        }

        public Calendar()
        {
            ShowMonth();
        }

        void ShowMonth()
        {
            Grid days = new Grid { RowSpacing = 1, ColumnSpacing = 1 };
            for (int column = 0; column < 7; column++)
            {
                days.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                string weekday = CultureInfo.InvariantCulture.DateTimeFormat.AbbreviatedDayNames[(column + 1) % 7];
                days.Children.Add(new Label { Text = weekday, TextColor = WeekdaysTextColor, BackgroundColor = WeekdaysBackgroundColor, FontSize = WeekdaysFontSize, HorizontalTextAlignment = TextAlignment.Center }, column, 0);
            }
            int offset = ((int)month.DayOfWeek + 6) % 7;
            for (int day = 1; day <= DateTime.DaysInMonth(month.Year, month.Month); day++)
            {
                DateTime date = month.AddDays(day - 1);
                bool selected = date == selectedDate;
                Button button = new Button
                {
                    Text = day.ToString(CultureInfo.InvariantCulture),
                    BackgroundColor = DatesBackgroundColor,
                    TextColor = selected ? SelectedTextColor : DatesTextColor,
                    FontSize = selected ? SelectedFontSize : DatesFontSize,
                    BorderColor = selected ? SelectedBorderColor : BorderColor,
                    BorderWidth = selected ? SelectedBorderWidth : BorderWidth
                };
                button.Clicked += (sender, e) =>
                {
                    SelectedDate = date;
                    DateClicked?.Invoke(this, new DateTimeEventArgs { DateTime = date });
                };
                days.Children.Add(button, (offset + day - 1) % 7, 1 + (offset + day - 1) / 7);
            }
            Button previous = new Button { Text = "<", TextColor = TitleLeftArrowTextColor, BackgroundColor = Color.Transparent };
            previous.Clicked += (sender, e) => Turn(-1);
            Button next = new Button { Text = ">", TextColor = TitleRightArrowTextColor, BackgroundColor = Color.Transparent };
            next.Clicked += (sender, e) => Turn(1);
            Label title = new Label
            {
                Text = month.ToString("MMMM yyyy", CultureInfo.InvariantCulture),
                TextColor = TitleLabelTextColor,
                FontSize = TitleLabelFontSize,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            Content = new StackLayout
            {
                Children = { new StackLayout { Orientation = StackOrientation.Horizontal, Children = { previous, title, next } }, days }
            };
        }

        void Turn(int months)
        {
            month = month.AddMonths(months);
            ShowMonth();
        }
    }
}
