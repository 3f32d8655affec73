using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using GameServer;
using Rg.Plugins.Popup.Services;
using VelbeTo.Views.Cashier;
using VelbeTo.Views.CommanPages;
using Xamarin.Forms;
using Xunit;

namespace VelbeTo.Tests
{
    /// <summary>The cashier: its sections, deposit, withdraw, pending requests and KYC.</summary>
    public class CashierTests : AppTest
    {
        /// <summary>
        /// Order matters: the first test pairs Sections[i] with the i-th action name it opens the
        /// cashier with.
        /// </summary>
        static readonly string[] Sections = { "DashboardSection", "DepositSection", "WithdrawSection", "KYCSection" };

        /// <summary>
        /// Pushes the page on the main thread and does not wait for it, so callers follow with a
        /// wait or a tap that finds its target.
        /// </summary>
        void Open(string action)
        {
            Login();
            Phone.Run(() => Phone.App.MainPage.Navigation.PushModalAsync(new CashierHomePage(action)));
        }

        /// <summary>
        /// Used for popups as well as pages, since Phone.Top is whatever is uppermost; the cast is
        /// safe only because the assertion has already passed.
        /// </summary>
        T WaitForTop<T>() where T : Page
        {
            Assert.True(Phone.WaitFor(() => Phone.Top is T), Phone.Screen());
            return (T)Phone.Top;
        }

        /// <summary>
        /// A plain substring match on the dump; callers wrap text in quotes to match a label's
        /// whole text, and append "(disabled)" to also require a locked field.
        /// </summary>
        void WaitForScreen(string text)
        {
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains(text)), Phone.Screen());
        }

        string[] ShownSections()
        {
            // Runs on the main thread because it reads live views; each of the four names must
            // exist on the top page, or FindByName gives null and the lambda throws.
            return Phone.Run(() => Sections.Where(name => ((Page)Phone.Top).FindByName<View>(name).IsVisible).ToArray());
        }

        /// <summary>A finger on a view that has no name or text on the screen.</summary>
        void TapView(Func<View> find)
        {
            // Raises every TapGestureRecognizer on the view directly, on the main thread; a view
            // with none is passed over without any error.
            Phone.Run(() =>
            {
                View view = find();
                foreach (TapGestureRecognizer tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                    tap.SendTapped(view);
            });
        }

        void TapCancelIcon(int row)
        {
            TapView(() =>
            {
                ListView list = Phone.Top.FindByName<ListView>("PendingTransList");
                // TemplatedItems gives the cell built for that row, whose view must be a Grid
                // holding exactly one Image, or Single throws.
                ViewCell cell = (ViewCell)((ITemplatedItemsView<Cell>)list).TemplatedItems[row];
                return ((Grid)cell.View).Children.OfType<Image>().Single();
            });
        }

        static string DeviceTime(string utc, string format)
        {
            // Expected text follows the test machine's time zone: with UTC+5:30, a 21:30 UTC time
            // is shown as 03:00 AM on the next day.
            return DateTime.Parse(utc, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal).ToLocalTime().ToString(format, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void TheCashierOpensOnTheSectionItsActionNamesTheTabsSwitchAndCloseLeaves()
        {
            Login();
            string[] actions = { "DASHBOARD", "DEPOSIT", "WITHDRAW", "KYCDocument" };
            for (int i = 0; i < actions.Length; i++)
            {
                // Each action name must show only its own section, and the close icon must empty
                // the modal stack before the next action is tried.
                Phone.Run(() => Phone.App.MainPage.Navigation.PushModalAsync(new CashierHomePage(actions[i])));
                Assert.Equal(new[] { Sections[i] }, ShownSections());
                Phone.Tap("ImgClosePopup");
                Assert.True(Phone.WaitFor(() => Phone.App.MainPage.Navigation.ModalStack.Count == 0));
            }
            Phone.Run(() => Phone.App.MainPage.Navigation.PushModalAsync(new CashierHomePage("DASHBOARD")));
            Phone.Tap("lblWithdrawTab");
            Assert.Equal(new[] { "WithdrawSection" }, ShownSections());
            Phone.Tap("lblKYCTab");
            Assert.Equal(new[] { "KYCSection" }, ShownSections());
        }

        [Fact]
        public void TheDashboardShowsThePlayersTransactionsWithAmountsAndDeviceDates()
        {
            Open("DASHBOARD");
            // A non-null ItemsSource marks the history as loaded, so the screen dump taken next
            // already holds the rows.
            Assert.True(Phone.WaitFor(() => Phone.Top.FindByName<ListView>("TransactionHistoryList").ItemsSource != null), Phone.Screen());
            string screen = Phone.Screen();
            // The quotes require the label's whole text, currency sign and thousands separator
            // included.
            Assert.Contains("\"₹ 2,000\"", screen);
            Assert.Contains("\"" + DeviceTime("2024-03-05T21:30:00Z", "MMM dd, yyyy - hh:mm tt") + "\"", screen);
            Assert.Contains("\"" + DeviceTime("2024-03-10T12:15:00Z", "dd MMM yyyy") + "\"", screen);
            Assert.Contains("WD1003", screen);
            Assert.DoesNotContain("DP2001", screen);
        }

        [Fact]
        public void DepositPicksABankShowsTheNotesAndReachesTheGatewayWhoseLeavingAsksFirst()
        {
            Open("DEPOSIT");
            Phone.Tap("lblDepositBank");
            WaitForTop<BankListPopup>();
            Phone.Tap("ICICI Bank");
            // Choosing a bank closes the popup by itself; an empty popup stack proves no tap on a
            // close icon was needed.
            Assert.True(Phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
            Assert.Contains("lblDepositBank \"ICICI Bank\"", Phone.Screen());

            Phone.Tap("lblDepositNotes");
            Assert.True(Phone.Run(() => WaitForTop<CashierDepositNotePopup>().FindByName<View>("NoteGrid").IsVisible));
            Phone.Tap("ImgClosePopup");

            Phone.Type("txtDepositAmount", "1500");
            Phone.Tap("BtnDeposit");
            WaitForTop<DepositWebView>();
            string gateway = "http://127.0.0.1:" + Server.HttpPort + "/gateway/pay?order=1";
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("url=" + gateway)), Phone.Screen());
            DepositOrder order = Server.Room.DepositOrders.Single();
            // Choosing ICICI Bank sends bank ID B2 with the order.
            Assert.Equal(("player1@velbeto.test", "B2", 1500d), (order.UserEmail, order.BankID, order.Amount));
            // The order alone credits nothing: the chips stay at 5,000 until the gateway is paid.
            Assert.Equal(5000, Server.Room.Players[0].PlayerChip);

            // Leaving the gateway asks first: No keeps the gateway open, the back key asks again,
            // and Yes returns to the cashier.
            Phone.Tap("ImgClosePopup");
            WaitForTop<ClosePaymentGatewayPopup>();
            Phone.Tap("BtnNo");
            WaitForTop<DepositWebView>();
            Phone.Back();
            WaitForTop<ClosePaymentGatewayPopup>();
            Phone.Tap("BtnYes");
            WaitForTop<CashierHomePage>();
        }

        [Fact]
        public void WithdrawFillsTheSavedBanksDetailsShowsTheBreakdownAndTheRequestBecomesPending()
        {
            Open("WITHDRAW");
            // The pending-requests label shows once the withdraw section has loaded, so the bank
            // tap that follows reaches a ready page.
            WaitForScreen("\"Pending requests\"");
            Phone.Tap("lblWithdrawBank");
            WaitForTop<BankListForWithdrawPopup>();
            Phone.Tap("Bank Name: HDFC Bank");
            WaitForTop<CashierHomePage>();
            // A saved account fills the account number and locks the field, while the IFSC is
            // filled as well.
            WaitForScreen("txtAccountNumber \"50100123456789\" (disabled)");
            Assert.Contains("txtIFSC \"HDFC0001234\"", Phone.Screen());

            Phone.Type("txtWithdrawAmount", "1500");
            Phone.Tap("BtnWithdraw");
            WaitForTop<WithdrawConfirmPopup>();
            string breakdown = Phone.Screen();
            // The confirmation shows 1425 eligible, which is the 1500 asked less the 75 wager
            // charge.
            Assert.Contains("\"Eligible Withdraw Amount: 1425\"", breakdown);
            Assert.Contains("\"Wager Charge : 75\"", breakdown);
            Assert.Contains("\"0 = 3000 - 3000 \"", breakdown);
            Phone.Tap("BtnYes");
            Assert.True(Phone.WaitFor(() => Phone.Toasts.Contains("Withdrawal request sent.")));
            // The balance on screen drops from 5,000 to 3,500, the 1500 withdrawn.
            WaitForScreen("lblBalance \"₹ 3,500\"");
            PendingWithdrawal request = Server.Room.PendingWithdrawals.Last();
            Assert.Equal((1500d, "Pending", "B1", "50100123456789"), (request.Amount, request.Status, request.BankID, request.AccountNumber));
            // Two requests: the one the server starts with and this new one.
            Assert.Equal(2, Server.Room.PendingWithdrawals.Count);
        }

        [Fact]
        public void ANothingEligibleWithdrawalIsRefusedWithTheToastAndNotSent()
        {
            Open("WITHDRAW");
            Phone.Tap("lblWithdrawBank");
            WaitForTop<BankListForWithdrawPopup>();
            Phone.Tap("Bank Name: HDFC Bank");
            WaitForScreen("txtAccountNumber \"50100123456789\"");
            // 6000 leaves nothing eligible, so Yes must be refused in the app.
            Phone.Type("txtWithdrawAmount", "6000");
            Phone.Tap("BtnWithdraw");
            WaitForTop<WithdrawConfirmPopup>();
            Assert.Contains("\"Eligible Withdraw Amount: 0\"", Phone.Screen());
            Phone.Tap("BtnYes");
            // The popup stays open, and the server keeps its single pending request and its 5,000
            // chips.
            Assert.Equal("Eligible withdraw amount must be greater than zero!!", Phone.Toasts.Last());
            WaitForTop<WithdrawConfirmPopup>();
            Assert.Single(Server.Room.PendingWithdrawals);
            Assert.Equal(5000, Server.Room.Players[0].PlayerChip);
        }

        [Fact]
        public void AccountDetailsFillInOnlyWhenTheServerKeepsThemForTheChosenBank()
        {
            Open("WITHDRAW");
            Phone.Tap("lblWithdrawBank");
            WaitForTop<BankListForWithdrawPopup>();
            Phone.Tap("Bank Name: ICICI Bank");
            WaitForScreen("lblWithdrawBank \"ICICI Bank\"");
            // With no details kept for ICICI Bank the field shows only its placeholder and stays
            // editable.
            Assert.Contains("txtAccountNumber (Account Number)", Phone.Screen());
            Assert.DoesNotContain("txtAccountNumber (Account Number) (disabled)", Phone.Screen());

            Phone.Tap("lblAddBank");
            WaitForTop<BankListPopup>();
            Phone.Tap("ICICI Bank");
            WaitForScreen("lblAddBank \"ICICI Bank\"");
            Phone.Type("txtNewAccountNumber", "777001");
            Phone.Type("txtNewIFSC", "ICIC0000002");
            Phone.Tap("BtnSaveBank");
            Assert.True(Phone.WaitFor(() => Phone.Toasts.Contains("Bank saved.")));

            Phone.Tap("lblWithdrawBank");
            WaitForTop<BankListForWithdrawPopup>();
            Phone.Tap("Bank Name: ICICI Bank");
            // After saving, the same choice fills the new number and locks the field, as it does
            // for HDFC.
            WaitForScreen("txtAccountNumber \"777001\" (disabled)");

            Phone.Tap("lblMyBanks");
            WaitForTop<BankListPopup>();
            Phone.Tap("ICICI Bank");
            WaitForScreen("lblSavedBankDetails \"ICICI Bank: 777001 / ICIC0000002\"");
        }

        [Fact]
        public void APendingRequestIsCancelledAfterTheConfirmationAndTheListRefreshes()
        {
            Open("WITHDRAW");
            Phone.Tap("lblPendingRequests");
            WaitForTop<CancelWithdrawRequest>();
            WaitForScreen("\"" + DeviceTime("2024-03-12T08:00:00Z", "dd MMM yyyy hh:mm tt") + "\"");
            // No and the confirmation's close icon only close it; Yes cancels the request.
            foreach (string button in new[] { "ImgNo", "ImgClosePopup" })
            {
                // Row 0 is the request the server starts with.
                TapCancelIcon(0);
                WaitForTop<ConfirmationPage>();
                Phone.Tap(button);
                WaitForTop<CancelWithdrawRequest>();
                // No activity indicator may be left running after the confirmation closes.
                Assert.DoesNotContain("(running)", Phone.Screen());
            }
            TapCancelIcon(0);
            WaitForTop<ConfirmationPage>();
            Phone.Tap("ImgYes");
            Assert.True(Phone.WaitFor(() => Phone.Toasts.Contains("Withdrawal Request cancelled.")));
            WaitForTop<CashierHomePage>();
            Assert.Empty(Server.Room.PendingWithdrawals);
            // Cancelling returns the request's amount, so the balance shows 5,500 and the pending
            // count label reads 0.
            WaitForScreen("lblBalance \"₹ 5,500\"");
            Assert.Matches("\"Pending requests\"\\s+Label \"0\"", Phone.Screen());
        }

        [Fact]
        public void ACancelTheServerCannotDoShowsItsToastAndTheListStays()
        {
            Open("WITHDRAW");
            Phone.Tap("lblPendingRequests");
            WaitForTop<CancelWithdrawRequest>();
            lock (Server.Lock)
            {
                // The row stays on screen, but the server no longer has the request, so the cancel
                // call fails there.
                Server.Room.PendingWithdrawals.Clear();
            }
            TapCancelIcon(0);
            WaitForTop<ConfirmationPage>();
            Phone.Tap("ImgYes");
            Assert.True(Phone.WaitFor(() => Phone.Toasts.Contains("Something went wrong, Please try again!!")));
            WaitForTop<CancelWithdrawRequest>();
            Assert.DoesNotContain("(running)", Phone.Screen());
            Assert.Equal(5000, Server.Room.Players[0].PlayerChip);

            // With the server out of reach the call fails: the loader stops and the toast says so.
            VelbeTo.UtilityClasses.ModCommon.BaseURL = "http://127.0.0.1:9";
            TapCancelIcon(0);
            WaitForTop<ConfirmationPage>();
            Phone.Tap("ImgYes");
            // Counting to two tells the second failure's toast apart from the first, which
            // Contains alone could not.
            Assert.True(Phone.WaitFor(() => Phone.Toasts.Count(t => t == "Something went wrong, Please try again!!") == 2), Phone.Screen());
            Assert.DoesNotContain("(running)", Phone.Screen());
        }

        [Fact]
        public void KycUploadsBothDocumentsAndTheDetailsWhileTheSpinnerShows()
        {
            Open("KYCDocument");
            Phone.Tap("BtnUploadKYC");
            UploadKYCDocument popup = WaitForTop<UploadKYCDocument>();
            string pan = Path.GetTempFileName(), aadhar = Path.GetTempFileName();
            File.WriteAllBytes(pan, new byte[] { 1, 2, 3 });
            File.WriteAllBytes(aadhar, new byte[] { 4, 5, 6, 7 });
            // The two document images have no name or text to tap, so they are read from the
            // popup's non-public fields.
            View Field(string name) => (View)typeof(UploadKYCDocument).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popup);
            // Each path is queued just before its tap, so the photo picker hands back that file.
            Phone.Photos.Enqueue(pan);
            TapView(() => Field("KYCDocument1"));
            Phone.Photos.Enqueue(aadhar);
            TapView(() => Field("KYCDocument2"));
            Phone.Type("PAN Card Number", "ABCDE1234F");
            Phone.Type("Aadhar Card Number", "1234 5678-9012");
            // Spaces and hyphens are stripped as the Aadhar number is typed, leaving the twelve
            // digits.
            Assert.Equal("123456789012", Phone.Run(() => ((Entry)Field("lblAdharNo")).Text));
            Phone.Type("First Name", "Asha");
            Phone.Type("Last Name", "Rao");

            // The test holds Server.Lock across the tap so the running spinner and the disabled
            // controls can be read before the upload is answered.
            lock (Server.Lock)
            {
                Phone.Tap("Submit");
                string busy = Phone.Screen();
                Assert.Contains("ActivityIndicator (running)", busy);
                Assert.Contains("(disabled)", busy);
            }
            Assert.True(Phone.WaitFor(() => Phone.Toasts.Contains("KYC documents uploaded.")));
            WaitForTop<CashierHomePage>();
            KYCUpload upload = Server.Room.KYCUploads.Single();
            Assert.Equal(("player1@velbeto.test", "ABCDE1234F", "123456789012", "Asha", "Rao"),
                (upload.UserEmail, upload.PANCardNumber, upload.AdharCardNumber, upload.PlayerFirstName, upload.PlayerLastName));
            // Both images arrive base64-encoded and must decode to exactly the bytes written to
            // the files.
            Assert.Equal(new byte[] { 1, 2, 3 }, Convert.FromBase64String(upload.PANCardImage));
            Assert.Equal(new byte[] { 4, 5, 6, 7 }, Convert.FromBase64String(upload.AdharCardImage));
        }
    }
}
