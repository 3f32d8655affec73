using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using VelbeTo.Views.CommanPages;
using VelbeTo.Views.GameTables;
using VelbeTo.Views.Lobby;
using Xamarin.Forms;

namespace VelbeTo.UtilityClasses
{
    /// <summary>App-wide values and helpers: the server address, the open-table state, logging.</summary>
    public static class ModCommon
    {
        public static string BaseURL;
        public static string SocketHost;
        public static int SocketPort;
        public static string UpdateURL;
        public static string IOSDownloadLink;
        public static string CurrentVersion = "1.0.0";
        public static bool IsIOSApproved = false;
        public static bool IsPlayMoneyUser;
        public static bool IsGameTableOpen;
        public static ObjInvokeGameTable ImplemultiTable { get; set; }
        /// <summary>The open game tables by table id ("12" for a cash table, "4-2" for table 2 of tournament 4).</summary>
        public static Dictionary<string, GameTable> ActiveGameList = new Dictionary<string, GameTable>();
        public static int MaxTableOpenCount = 4;

        /// <summary>The device's IPv4 address, which the server records with a request.</summary>
        public static string MyIPAddress => System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
            .SelectMany(i => i.GetIPProperties().UnicastAddresses).Select(a => a.Address)
            .FirstOrDefault(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && !System.Net.IPAddress.IsLoopback(a))?.ToString() ?? "127.0.0.1";

        /// <summary>The kind of device the app runs on, which the server records with a registration.</summary>
        public static string CurrentDevice => Device.RuntimePlatform;

        static readonly Random random = new Random();
        static LoadingPagePopup loadingPopup;

        /// <summary>The server's address is read from ServerSettings.json, which ships with the app.</summary>
        static ModCommon()
        {
            using (Stream stream = typeof(ModCommon).Assembly.GetManifestResourceStream("VelbeTo.ServerSettings.json"))
            using (StreamReader reader = new StreamReader(stream))
            {
                JObject settings = JObject.Parse(reader.ReadToEnd());
                BaseURL = (string)settings["BaseURL"];
                SocketHost = (string)settings["SocketHost"];
                SocketPort = (int)settings["SocketPort"];
                UpdateURL = (string)settings["UpdateURL"];
                IOSDownloadLink = (string)settings["IOSDownloadLink"];
            }
        }

        /// <summary>The face-card deck and card back the game table draws its cards with.</summary>
        public static string FaceCardDeck, BackCardName;

        /// <summary>Takes the deck and card back from the saved theme settings.</summary>
        public static void SetFaceCard()
        {
            FaceCardDeck = SettingsImplementationChanges.CARDDECK;
            BackCardName = SettingsImplementationChanges.BACKCARDNAME;
        }

        public static void TraceLog(string message)
        {
            System.Diagnostics.Debug.WriteLine(message);
        }

        public static string GetRandomString()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            lock (random)
            {
                return new string(Enumerable.Range(0, 8).Select(i => chars[random.Next(chars.Length)]).ToArray());
            }
        }

        /// <summary>The messages the pages subscribe with the App as subscriber, by argument type.</summary>
        static readonly string[] AppMessages = { "LoadValuesAfterLogin", "SetMenuOptionTabActive", "SETCASHGAMEPAGE", "SETTURNIESPAGE", "OpenCashierPage", "ActiveTableList", "ActiveTableListAndCount", "RemoveGameLoadingPage" };
        static readonly string[] AppBoolMessages = { "ShowTableGameTable" };
        static readonly string[] AppStringMessages = { "CloseTableFromActiveList", "RemoveTourneyWatcherTables", "UpdatePlayerNickName" };

        public static void UnsubscribeMessage()
        {
            App app = Application.Current as App;
            foreach (string message in AppMessages)
                MessagingCenter.Unsubscribe<App>(app, message);
            foreach (string message in AppBoolMessages)
                MessagingCenter.Unsubscribe<App, bool>(app, message);
            foreach (string message in AppStringMessages)
                MessagingCenter.Unsubscribe<App, string>(app, message);
            MessagingCenter.Unsubscribe<App, Models.TournamentInfo>(app, "AddTourneyWatcherTables");
            App.objMainUserViewModel?.ClearDisplayAdminMessages();
        }

        /// <summary>Shows the blocking loading popup unless it is showing already.</summary>
        public static async Task ShowGamePageLoading()
        {
            if (loadingPopup != null && loadingPopup.IsPageOpen)
                return;
            loadingPopup = new LoadingPagePopup { IsPageOpen = true };
            await PopupNavigation.Instance.PushAsync(loadingPopup);
        }

        /// <summary>Closes the loading popup if it is still on the popup stack.</summary>
        public static async Task ClosePopupPage()
        {
            LoadingPagePopup popup = loadingPopup;
            loadingPopup = null;
            if (popup != null && PopupNavigation.Instance.PopupStack.Contains(popup))
                await PopupNavigation.Instance.RemovePageAsync(popup);
        }
    }
}
