/*
 * A cashier page that shows one of four sections (dashboard, deposit, withdraw, KYC) at a time,
 * picked by an action string at construction and by tabs afterwards. Showing the dashboard fetches
 * the player's transactions from the view model and feeds both a short recent list and the full
 * history list, while showing withdraw asks that section to refresh itself. A deposit needs a bank
 * chosen through a popup, which stores it in a field, and a parsable amount before the view model
 * is asked for a payment URL that opens in a web view popup. Transaction rows are built in code,
 * with value converters looked up in page resources first and then application resources. The
 * async handlers catch and trace their errors instead of letting them escape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelbeTo.Models;
using VelbeTo.Views.CommanPages;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Cashier;

namespace VelbeTo.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashierHomePage : ContentPage
    {
        /// <summary>
        /// One view model instance per page, shared by every handler that loads or submits data.
        /// </summary>
        readonly CashierViewModel vm = new CashierViewModel();
        /// <summary>
        /// Stays null until the bank popup's callback sets it, and while null the deposit button
        /// only shows a toast.
        /// </summary>
        CashierViewModel.AllBanks depositBank;

        /// <summary>
        /// Opens on the section the action names: "DASHBOARD", "DEPOSIT", "WITHDRAW" or
        /// "KYCDocument"; the tabs lead to the others.
        /// </summary>
        public CashierHomePage (string action)
		{
			InitializeComponent ();
            // Both item templates are assigned before ShowSection, which may start loading
            // transactions straight away.
            BindableLayout.SetItemTemplate(RecentTransactionList, TransactionItemTemplate);
            TransactionHistoryList.ItemTemplate = new DataTemplate(CreateTransactionHistoryCell);
            ShowSection(action);
		}

        void ShowSection(string action)
        {
            // For the four known values exactly one section is visible; any other string, null
            // included, hides all four and loads nothing.
            DashboardSection.IsVisible = action == "DASHBOARD";
            DepositSection.IsVisible = action == "DEPOSIT";
            WithdrawSection.IsVisible = action == "WITHDRAW";
            KYCSection.IsVisible = action == "KYCDocument";
            // The dashboard refetches every time it is shown, so switching tabs reloads the
            // transactions.
            if (DashboardSection.IsVisible)
                LoadTransactions();
            else if (WithdrawSection.IsVisible)
                WithdrawSection.RefreshWithdrawTab();
        }

        void OnTabClick(object sender, EventArgs e)
        {
            // The cast throws unless the tab's tap parameter is a string, and that exception is
            // not caught here.
            ShowSection((string)((TappedEventArgs)e).Parameter);
        }

        async void OnBtnClosePopup(object sender, EventArgs e)
        {
            try
            {
                // Failures are logged rather than rethrown, because nothing can await an async
                // void handler to catch them.
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierHomePage OnBtnClosePopup " + ex.Message);
            }
        }

        /// <summary>The latest transactions in short, then the whole history.</summary>
        async void LoadTransactions()
        {
            try
            {
                List<PlayerTransaction> transactions = await vm.GetPlayerTransactions();
                // The recent list gets the first three items in the view model's order, or fewer
                // if fewer exist, and the history list gets the whole list.
                BindableLayout.SetItemsSource(RecentTransactionList, transactions.Take(3).ToList());
                TransactionHistoryList.ItemsSource = transactions;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierHomePage LoadTransactions " + ex.Message);
            }
        }

        async void OnSelectDepositBank(object sender, EventArgs e)
        {
            try
            {
                // The bank list is fetched again each time the picker is opened.
                BankListPopup popup = new BankListPopup(await vm.GetBankList(), "CallFromSelectDepositBank");
                // The handler is attached to a fresh popup on every tap, so handlers never pile up
                // on one instance.
                popup.SelectDepositBankMenuCommand += bank =>
                {
                    depositBank = bank;
                    lblDepositBank.Text = bank.MyBankName;
                };
                await PopupNavigation.Instance.PushAsync(popup);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierHomePage OnSelectDepositBank " + ex.Message);
            }
        }

        void OnDepositNotes(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PushAsync(new CashierDepositNotePopup("CallFromDepositeNote"));
        }

        /// <summary>Opens the deposit order and shows the payment gateway's page, where it is paid.</summary>
        async void OnBtnDeposit(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Both checks run before any network call, and the amount parsing rules belong to
                // the view model.
                if (depositBank == null || !CashierViewModel.TryGetAmount(txtDepositAmount.Text, out double amount))
                {
                    CustomToast.ShortMessage("Please select a bank and enter the amount");
                    return;
                }
                string paymentUrl = await vm.GetDepositPaymentURL(depositBank.BankID, amount);
                await PopupNavigation.Instance.PushAsync(new DepositWebView("DepositMoney", paymentUrl) { IsPageOpen = true });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierHomePage OnBtnDeposit " + ex.Message);
            }
        }

        void OnBtnUploadKYC(VisualElement sender, TouchCompletedEventArgs args)
        {
            PopupNavigation.Instance.PushAsync(new UploadKYCDocument());
        }

        /// <summary>
        /// Each access builds a new DataTemplate, and the constructor reads it only once.
        /// </summary>
        private DataTemplate TransactionItemTemplate => new DataTemplate(CreateTransactionItem);

        private View CreateTransactionItem()
        {
            // The star columns split whatever width is left after the fixed 60 in a 20:20:35
            // ratio. At a width of 435, the remaining 375 becomes 100, 100, 60 and 175.
            var grid = new Grid
            {
                Margin = new Thickness(2),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(60, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(35, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(55, GridUnitType.Star) }
                }
            };

            var typeLabel = new Label
            {
                FontSize = 11,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(typeLabel, 0);
            // Binding paths are matched by exact name, so a mismatch leaves the label blank
            // instead of throwing.
            typeLabel.SetBinding(Label.TextProperty, new Binding("TYPE"));
            grid.Children.Add(typeLabel);

            var amountLabel = new Label
            {
                TextColor = Color.White,
                FontSize = 11,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(amountLabel, 0);
            Grid.SetColumn(amountLabel, 1);
            // If the converter resource is not found, the cast yields null and the raw amount is
            // shown without conversion.
            amountLabel.SetBinding(Label.TextProperty, new Binding("Amount",
                converter: FindStaticResource("CurrencyConverter") as IValueConverter,
                converterParameter: "CurrencySymbol"));
            grid.Children.Add(amountLabel);

            var dateLabel = new Label
            {
                FontSize = 10,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(dateLabel, 2);
            // The converter runs before the string format, and the backslash makes the colon
            // literal rather than a culture-specific time separator.
            dateLabel.SetBinding(Label.TextProperty, new Binding("DATE",
                converter: FindStaticResource("utcdateTimeToDateConverter") as IValueConverter,
                stringFormat: "{0:MMM dd, yyyy - hh\\:mm tt}"));
            grid.Children.Add(dateLabel);

            var referenceLabel = new Label
            {
                FontSize = 10,
                TextColor = Color.White,
                MaxLines = 3,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(referenceLabel, 3);
            referenceLabel.SetBinding(Label.TextProperty, new Binding("REFERENCE"));
            grid.Children.Add(referenceLabel);

            // The divider spans all four columns and sits at the bottom of the single row,
            // underlining each transaction.
            var divider = new BoxView
            {
                HeightRequest = 1,
                Opacity = 0.7,
                BackgroundColor = Color.DarkSlateGray,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumnSpan(divider, 4);
            grid.Children.Add(divider);

            return grid;
        }

        /// <summary>
        /// Page resources take precedence over application resources, and a key found in neither
        /// returns null.
        /// </summary>
        private object FindStaticResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
	}
}
