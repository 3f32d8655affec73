/*
 * Holds the filter state and builds the list rows for a popup that picks a hand for the
 * visualizer. The date range starts at today through tomorrow, the game filter starts at "All
 * Games", and the all-hands icon starts selected. EndDateCliked checks a picked to-date against
 * the from-date before storing it. HandDetailTemplateLoader builds one cell per day, then fills it
 * with rows made by CreateHandTemplate and sends each row's tap to Handle_ItemTapped. The
 * converters a row needs are looked up through FindResource.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.NativeControls;
using VelbeTo.Splashpage.Classes;
using System.Resources;
using Plugin.Settings;
using Plugin.Multilingual;

namespace VelbeTo.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class SelectHandForVisualizer : PopupPage
    {
        private Image myWonHand, myLostHand, allHands;

        /// <summary>Whether the calendar is open for the to-date (else the from-date).</summary>
        private bool IsEndDateCalendar;

        /// <summary>
        /// Dates are kept as strings from ToShortDateString, so they use the current culture's
        /// short format; EndDateCliked reads them back with Convert.ToDateTime, which also uses the
        /// current culture.
        /// </summary>
        private string vStartDate = DateTime.Now.Date.ToShortDateString();
        /// <summary>
        /// The end date is one day after the start, so the default range covers all of today.
        /// </summary>
        private string vEndDate = DateTime.Now.Date.AddDays(1).ToShortDateString();

        /// <summary>The dates searched until others are picked: today's hands.</summary>
        public string V_StartDate
        {
            get => vStartDate;
            // OnPropertyChanged takes the caller's member name, so bindings to V_StartDate refresh
            // on each set.
            set { vStartDate = value; OnPropertyChanged(); }
        }

        public string V_EndDate
        {
            get => vEndDate;
            set { vEndDate = value; OnPropertyChanged(); }
        }

        /// <summary>Every game until one is picked.</summary>
        public string V_SelectedGameName { get; } = "All Games";
        public int V_GameTypeId { get; } = 0;
        public int V_GameCategoryTypeId { get; } = 0;

        public bool EnableVisualizerFilters { get; } = true;
        public bool IsShowLoader { get; } = false;
        /// <summary>
        /// Won-hand and lost-hand icons start unselected while the all-hands icon starts selected,
        /// which matches the default of showing every hand.
        /// </summary>
        public ImageSource MyWonHandImageSource { get; } = App.GetImage("VisualizerWHIconUnSelected.png");
        public ImageSource MyLostHandImageSource { get; } = App.GetImage("VisualizerLHIconUnSelected.png");
        public ImageSource AllHandsImageSource { get; } = App.GetImage("VisualizerAHIconSelected.png");

        /// <summary>
        /// Keeps only the date part of the pick. The from-date is FromDate, or V_StartDate when
        /// FromDate is null. For example, with a from-date of 10 May, picking 9 May shows the alert
        /// and changes nothing. Picking 10 May passes, because only a strictly later from-date is
        /// refused.
        /// </summary>
        public void EndDateCliked(DateTime dateTime)
        {
            string strEndDate = dateTime.Date.ToShortDateString();
            if (System.Convert.ToDateTime(FromDate ?? V_StartDate) > System.Convert.ToDateTime(strEndDate))
            {
                App.DisplayAlert("From date can't be greater than to date");
                return;
            }
            // A valid date is written to ToDate, the bound V_EndDate and the visible label, so all
            // three agree.
            ToDate = strEndDate;
            V_EndDate = strEndDate;
            lblToDate.Text = strEndDate;
        }

        /// <summary>A day of the list: its date over its hands, each shown by CreateHandTemplate and opened by a tap.</summary>
        private sealed class HandDetailTemplateLoader
        {
            internal object[] parentValues;
            /// <summary>
            /// The page whose CreateHandTemplate, HandDetailList and Handle_ItemTapped the rows
            /// use.
            /// </summary>
            internal SelectHandForVisualizer root;

            /// <summary>
            /// Returns one cell per day whose rows are rebuilt each time its binding context
            /// changes, so a cell given a new day shows that day's hands.
            /// </summary>
            internal object LoadDataTemplate()
            {
                StackLayout rows = new StackLayout { Spacing = 1 };
                NativeViewCell cell = new NativeViewCell { View = rows };
                cell.BindingContextChanged += (sender, e) =>
                {
                    // Clearing first removes the previous day's rows. A context that is not a
                    // VisualizerHandDetail, such as null, leaves the cell empty.
                    rows.Children.Clear();
                    if (!(cell.BindingContext is VisualizerHandDetail day))
                        return;
                    rows.Children.Add(new Label { Text = day.HandDate.ToString("dd MMM yyyy"), TextColor = Color.White, FontSize = App.DefaultFontSize14, Margin = new Thickness(4, 4, 0, 2) });
                    // One template serves the whole day. CreateContent gives a new ViewCell for
                    // each hand, and only that cell's View is added to the stack.
                    DataTemplate handTemplate = root.CreateHandTemplate();
                    foreach (PlayerHandDetailVisualizer hand in day.FilteredList)
                    {
                        View row = ((ViewCell)handTemplate.CreateContent()).View;
                        row.BindingContext = hand;
                        TapGestureRecognizer tap = new TapGestureRecognizer();
                        // The tap passes the day as the group and the hand as the item, as a list
                        // tap would. Each closure captures its own hand, because the foreach
                        // variable is scoped to each iteration.
                        tap.Tapped += (s, a) => root.Handle_ItemTapped(root.HandDetailList, new ItemTappedEventArgs(day, hand));
                        row.GestureRecognizers.Add(tap);
                        rows.Children.Add(row);
                    }
                };
                return cell;
            }
        }

        /// <summary>
        /// Sets the dark background and top alignment on a template cell when it appears, skipping
        /// cells with no view.
        /// </summary>
        private void Cell_OnAppearing(object sender, EventArgs e)
        {
            var viewCell = (ViewCell)sender;
            if (viewCell.View != null)
            {
                viewCell.View.BackgroundColor = Color.FromHex("#273a4c");
                viewCell.View.VerticalOptions = LayoutOptions.Start;

            }
        }

        /// <summary>
        /// Builds one 40-unit row with star columns of 20:25:20:42, so the total is 107 parts. The
        /// cards column therefore gets about 39 percent of the width and the hand id about 19
        /// percent.
        /// </summary>
        private DataTemplate CreateHandTemplate()
        {
            return new DataTemplate(() =>
            {
                var cell = new ViewCell();
                cell.Appearing += Cell_OnAppearing;

                var grid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

                var handIdLabel = new Label
                {
                    TextColor = Color.White,
                    FontSize = App.DefaultFontSize12,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(4, 0, 2, 0),
                    LineBreakMode = LineBreakMode.NoWrap
                };
                handIdLabel.SetBinding(Label.TextProperty, "HandID");
                grid.Children.Add(handIdLabel, 0, 0);

                var winnerLabel = new Label
                {
                    TextColor = Color.White,
                    FontSize = App.DefaultFontSize12,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(0, 0, 2, 0),
                    LineBreakMode = LineBreakMode.NoWrap
                };
                winnerLabel.SetBinding(Label.TextProperty, "WinnerName");
                grid.Children.Add(winnerLabel, 1, 0);

                var potLabel = new Label
                {
                    TextColor = Color.White,
                    FontSize = App.DefaultFontSize12,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(0, 0, 2, 0),
                    LineBreakMode = LineBreakMode.NoWrap
                };
                // The pot goes through the BigNumberToKMBConverter resource, and the format keeps
                // at most two decimals.
                potLabel.SetBinding(Label.TextProperty, new Binding("PotValue",
                    converter: FindResource("BigNumberToKMBConverter") as IValueConverter,
                    stringFormat: "{0:0.##}"));
                grid.Children.Add(potLabel, 2, 0);

                var cardsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 1,
                    FlowDirection = FlowDirection.MatchParent,
                    HorizontalOptions = LayoutOptions.Center
                };

                // Both converters are looked up once per created row and shared by all seven card
                // images.
                var faceCardsConverter = FindResource("HHFaceCards") as IValueConverter;
                var faceCardsVisibilityConverter = FindResource("HHFaceCardsVisibility") as IValueConverter;

                // Seven card slots. Each slot passes its index as a string parameter, so the
                // converter can choose that card from WinnerCards.
                for (int cardIndex = 0; cardIndex < 7; cardIndex++)
                {
                    string cardParameter = cardIndex.ToString();
                    var cardImage = new Image
                    {
                        HeightRequest = 28,
                        WidthRequest = 13,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center
                    };
                    cardImage.SetBinding(Image.SourceProperty, new Binding("WinnerCards",
                        converter: faceCardsConverter,
                        converterParameter: cardParameter));

                    // The first two cards are always shown; the rest depend on the hand's card count.
                    if (cardIndex >= 2)
                    {
                        cardImage.SetBinding(IsVisibleProperty, new Binding("WinnerCards",
                            converter: faceCardsVisibilityConverter,
                            converterParameter: cardParameter));
                    }

                    cardsLayout.Children.Add(cardImage);
                }

                grid.Children.Add(cardsLayout, 3, 0);

                cell.View = grid;
                return cell;
            });
        }

        /// <summary>
        /// Looks in the page's own resources first, then in the application's, and returns null if
        /// neither has the key. That is why the converters above may be null when a key is missing.
        /// </summary>
        private object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
