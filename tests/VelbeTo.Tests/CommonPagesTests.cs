using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Rg.Plugins.Popup.Services;
using VelbeTo.UtilityClasses;
using VelbeTo.Views.CocossharpGameTable.POPUPPAGES;
using VelbeTo.Views.CommanPages;
using VelbeTo.Views.GameTables.SubViews;
using Xamarin.Forms;
using Xunit;

namespace VelbeTo.Tests
{
    /// <summary>The common popups and the game table's close and deal views.</summary>
    public class CommonPagesTests : AppTest
    {
        void Show(Rg.Plugins.Popup.Pages.PopupPage popup)
        {
            Phone.Run(() => PopupNavigation.Instance.PushAsync(popup));
        }

        string Url(string webViewName)
        {
            // Null when the top page has no such WebView or its source is not an address.
            return Phone.Run(() => ((Phone.Top.FindByName<WebView>(webViewName)?.Source) as UrlWebViewSource)?.Url);
        }

        string Html(string webViewName)
        {
            // Empty rather than null, so that Contains can be called inside WaitFor without a null
            // check.
            return Phone.Run(() => ((Phone.Top.FindByName<WebView>(webViewName)?.Source) as HtmlWebViewSource)?.Html) ?? "";
        }

        [Fact]
        public void GpsAllowEnablesTheServiceAndDontAllowSitsOutASeatedPlayer()
        {
            Login();
            // Allow turns GPS on and closes the popup.
            Show(Phone.Run(() => new GPSPopup(false, false)));
            Phone.Tap("ImgOK");
            Assert.True(Phone.GpsEnabled);
            Assert.Empty(PopupNavigation.Instance.PopupStack);

            List<string> commands = new List<string>();
            GPSPopup seated = Phone.Run(() => new GPSPopup(false, true));
            // The popup built with (false, true) is the seated case: Don't Allow hands SITOUT to
            // the handler, toasts and closes.
            seated.OnGpsDisallowClicked += commands.Add;
            Show(seated);
            Phone.Tap("ImgCancel");
            Assert.Equal(new[] { "SITOUT" }, commands);
            Assert.Equal("Need GPS Service To Play on this table", Phone.Toasts.Last());
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public void GpsOpenSettingsReachesTheAppSettings()
        {
            Login();
            Show(Phone.Run(() => new GPSPopup(true, true)));
            // In this case the popup offers the permission icon in place of OK.
            Assert.Contains("ImgPermissionCancel", Phone.Screen());
            Assert.DoesNotContain("ImgOK", Phone.Screen());
            // Xamarin.Essentials has no settings screen off the phone: reaching it throws there.
            Xamarin.Essentials.NotImplementedInReferenceAssemblyException reached =
                Assert.Throws<Xamarin.Essentials.NotImplementedInReferenceAssemblyException>(() => Phone.Tap("ImgPermissionCancel"));
            // The stack trace shows that the throw came from opening the settings screen and not
            // from somewhere else on the tap's path.
            Assert.Contains("AppInfo.ShowSettingsUI", reached.StackTrace);
        }

        [Fact]
        public void WebPagesLoadTheUrlTheirCallerSelectsAndCloseWithTheIcon()
        {
            Login();
            Show(Phone.Run(() => new ProfileWebView("MyAccount")));
            // The session, which holds the password, is posted and kept out of the address.
            Assert.True(Phone.WaitFor(() => Html("Browser").Contains("<form")));
            // BaseURL is escaped because its dots are regex characters; the sid is checked only
            // for a base64 shape of at least 20 characters, not for its value.
            Assert.Matches("<form method=\"post\" action=\"" + Regex.Escape(ModCommon.BaseURL) + "/myaccount/setSession2.asp\"><input type=\"hidden\" name=\"sid\" value=\"[A-Za-z0-9+/]{20,}=*\"", Html("Browser"));
            // The page loads markup, so no address is set.
            Assert.Null(Url("Browser"));
            Phone.Tap("ImgClosePopup");
            Assert.Empty(PopupNavigation.Instance.PopupStack);

            Show(Phone.Run(() => new ProfileWebView("FairGaming")));
            Assert.True(Phone.WaitFor(() => Url("Browser") == ModCommon.BaseURL + "/app/fair-gaming.asp"));
            Phone.Tap("ImgClosePopup");

            Show(Phone.Run(() => new DepositWebView("http://127.0.0.1/gateway")));
            Assert.True(Phone.WaitFor(() => Url("Browser") == "http://127.0.0.1/gateway"));
            Phone.Tap("ImgClosePopup");
            // Closing the deposit gateway asks first, so Yes is needed to leave.
            Phone.Tap("BtnYes");

            Show(Phone.Run(() => new GiftPopup("Rewards", ModCommon.BaseURL + "/app/rewards.asp")));
            Assert.True(Phone.WaitFor(() => Url("WV_AppGift") == ModCommon.BaseURL + "/app/rewards.asp"));
            Assert.Contains("Rewards", Phone.Screen());
            Phone.Tap("ImgClosePopup");

            Show(Phone.Run(() => new NotificationBaners()));
            Assert.True(Phone.WaitFor(() => Url("WV_AppNotifications") == ModCommon.BaseURL + "/app/AppNotification.asp"));
            Phone.Tap("ImgClosePopup");
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }

        ContentPage Host(View view)
        {
            ContentPage table = new ContentPage { Content = view };
            // The modal page lets Phone.Tap reach the view by its names.
            Phone.Run(() => Phone.App.MainPage.Navigation.PushModalAsync(table));
            return table;
        }

        [Fact]
        public void CloseGameTableOkAsksTheTableToCloseAndHides()
        {
            Login();
            List<string> commands = new List<string>();
            CloseGameTableView view = Phone.Run(() => new CloseGameTableView());
            // PopupCommand hands over a sequence of strings, so every item is added.
            view.PopupCommand += command => commands.AddRange(command);
            Host(view);
            Phone.Tap("ImgExit");
            Assert.Equal(new[] { "CLOSETABLE" }, commands);
            Assert.True(Phone.WaitFor(() => !view.IsVisible));
        }

        [Fact]
        public void DealViewListsThePayoutsCountsDownAndHides()
        {
            Login();
            TourneyDealDetailsView view = Phone.Run(() => new TourneyDealDetailsView());
            Host(view);
            // Rows are split at the bar and the payout is taken after the last hyphen, so
            // bob-smith keeps its hyphen.
            Phone.Run(() => view.LoadTourneyDealInfo("1]player1@velbeto.test-1500|2]bob-smith-900", 4, 2));
            Assert.True(Phone.WaitFor(() => view.TimerCount == "2 sec"));
            List<DealDataClass> rows = Phone.Run(() => view.FindByName<ListView>("TourneyDealPlayerList").ItemsSource.Cast<DealDataClass>().ToList());
            Assert.Equal(new[] { "player1@velbeto.test", "bob-smith" }, rows.Select(r => r.PlayerName));
            Assert.Equal(new[] { "1500", "900" }, rows.Select(r => r.PlayerPayout));
            // The first row is yellow and the second white.
            Assert.Equal(new[] { "#FFFF00", "#FFFFFF" }, rows.Select(r => r.PlayerColor));
            // The 1800 ms waits allow for the countdown's one-second steps.
            Assert.True(Phone.WaitFor(() => view.TimerCount == "00:01 sec", 1800));
            Assert.True(Phone.WaitFor(() => !view.IsVisible, 1800));
        }

        [Fact]
        public void ALoadAgainDoesNotSpeedTheCountdownUp()
        {
            Login();
            TourneyDealDetailsView view = Phone.Run(() => new TourneyDealDetailsView());
            List<string> shown = new List<string>();
            // Values are kept only while the view is visible, and only for the countdown property.
            view.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(view.TimerCount) && view.IsVisible)
                    shown.Add(view.TimerCount);
            };
            Host(view);
            Phone.Run(() => view.LoadTourneyDealInfo("1]bob-900", 3, 0));
            Phone.Run(() => view.LoadTourneyDealInfo("1]bob-900", 3, 0));
            Assert.True(Phone.WaitFor(() => !view.IsVisible));
            // One value per second with no skip or repeat shows that the second load did not start
            // a second timer.
            Assert.Equal(new[] { "3 sec", "00:02 sec", "00:01 sec", "00:00 sec" }, Phone.Run(() => shown.ToArray()));
        }

        [Fact]
        public void DealAcceptAndRejectTellTheTable()
        {
            Login();
            List<string> commands = new List<string>();
            TourneyDealDetailsView view = Phone.Run(() => new TourneyDealDetailsView());
            view.PopupCommand += command => commands.AddRange(command);
            Host(view);
            Phone.Run(() => view.LoadTourneyDealInfo("1]bob-900", 30, 0));
            Phone.Tap("ImgAccept");
            Assert.True(Phone.WaitFor(() => !view.IsVisible));
            // Accept hides the view, so it is shown again to reach Reject.
            Phone.Run(() => view.IsVisible = true);
            Phone.Tap("ImgReject");
            Assert.Equal(new[] { "ICMACCEPT", "ICMDECLINED" }, commands);
        }
    }
}
