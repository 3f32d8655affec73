/*
 * Holds the signed-in player's details and the one socket to the game server, and turns the
 * server's lines into state changes. The constructor hooks OnServerLine to the socket.
 * OnServerLine splits each line on tabs; it updates chips or nickname, completes a pending login,
 * raises events or opens the logout popup, and then passes the fields on to CommandReceived. Login
 * sends a LOGIN line and waits for the reply that OnServerLine hands over through the shared
 * loginReply, then fills the properties from its JSON.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using VelbeTo.UtilityClasses;
using VelbeTo.Views.CommanPages;
using VelbeTo.WebCall;
using Xamarin.Forms;

namespace VelbeTo.ViewModels
{
    /// <summary>
    /// The signed-in player and the socket to the game server: the login, the chips, the logout,
    /// and the server's pushes (signed in elsewhere, kicked, admin messages).
    /// </summary>
    public class MainUserViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event Action<string> DisplayAdminMessages;
        /// <summary>Every line from the server, split on tabs, for the pages that follow the game.</summary>
        public event Action<string[]> CommandReceived;

        public AsyncSocketClient objAsyncSocketClient { get; } = new AsyncSocketClient();

        /// <summary>
        /// Replaced by each Login before it sends; OnServerLine completes it with the fields of the
        /// first LOGIN line that arrives, and TrySetResult ignores later ones.
        /// </summary>
        TaskCompletionSource<string[]> loginReply;

        public MainUserViewModel()
        {
            objAsyncSocketClient.LineReceived += OnServerLine;
        }

        public int UserId { get; set; }
        public int SkinID { get; set; }
        public string UserEmail { get; set; }
        public string Password { get; set; }
        public bool IsNotification { get; set; }
        public bool IsDirectLogin { get; set; }
        public bool IsMaintenance { get; set; }
        public string ServerAppVersion { get; set; }

        string nickName;
        public string NickName
        {
            get => nickName;
            set { nickName = value; OnPropertyChanged(); }
        }

        bool _isBackBtnVisible;
        public bool isBackBtnVisible
        {
            get => _isBackBtnVisible;
            set { _isBackBtnVisible = value; OnPropertyChanged(); }
        }

        double playerChip;
        public double PlayerChip
        {
            get => playerChip;
            // Also notifies PlayerChipDisplay, which is derived from this value and has no setter
            // of its own.
            set { playerChip = value; OnPropertyChanged(); OnPropertyChanged(nameof(PlayerChipDisplay)); }
        }

        /// <summary>
        /// Two decimals with invariant group separators: 1234.5 gives "1,234.50".
        /// </summary>
        public string PlayerChipDisplay => PlayerChip.ToString("N2", CultureInfo.InvariantCulture);

        double playerTourneyChips;
        public double PlayerTourneyChips
        {
            get => playerTourneyChips;
            set { playerTourneyChips = value; OnPropertyChanged(); }
        }

        double vipChips;
        public double VIPChips
        {
            get => vipChips;
            set { vipChips = value; OnPropertyChanged(); }
        }

        string profileImageSource;
        public string ProfileImageSource
        {
            get => profileImageSource;
            set { profileImageSource = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Signs in over the socket. Gives null when the server accepts the player, else the
        /// reason to show.
        /// </summary>
        public async Task<string> Login(string email, string password)
        {
            try
            {
                // Connects only when needed, so a repeated login reuses the open socket.
                if (!objAsyncSocketClient.IsConnected)
                    await objAsyncSocketClient.ConnectAsync(ModCommon.SocketHost, ModCommon.SocketPort);
                loginReply = new TaskCompletionSource<string[]>();
                await objAsyncSocketClient.SendAsync(string.Join("\t", "LOGIN", email, password, ModCommon.CurrentVersion));
                // Waits at most 15 seconds for the LOGIN reply; on timeout the waiting task is
                // abandoned and the generic message is returned.
                Task finished = await Task.WhenAny(loginReply.Task, Task.Delay(TimeSpan.FromSeconds(15)));
                if (finished != loginReply.Task)
                    return "Could not connect to server!!";
                string[] reply = loginReply.Task.Result;
                // Reply fields are command, status and payload: LOGIN, OK and JSON goes on; LOGIN,
                // NO and "Bad password" returns "Bad password"; a reply with fewer than three
                // fields returns "Login failed".
                if (reply.Length < 3 || reply[1] != "OK")
                    return reply.Length > 2 ? reply[2] : "Login failed";

                // Each member is cast directly, so a missing or mistyped member throws and lands
                // in the catch below, which returns the same message as a failed connection.
                JObject player = JObject.Parse(reply[2]);
                UserEmail = (string)player["UserEmail"];
                Password = password;
                UserId = (int)player["UserId"];
                SkinID = (int)player["SkinID"];
                NickName = (string)player["NickName"];
                PlayerChip = (double)player["PlayerChip"];
                PlayerTourneyChips = (double)player["PlayerTourneyChips"];
                VIPChips = (double)player["VIPChips"];
                IsNotification = (bool)player["IsNotification"];
                ProfileImageSource = (string)player["ProfileImage"];
                ServerAppVersion = (string)player["AppVersion"];
                IsMaintenance = (bool)player["IsMaintenance"];
                ModCommon.IsPlayMoneyUser = (bool)player["IsPlayMoneyUser"];
                // Set only after every field above has been read, so a failed parse leaves it
                // unchanged.
                IsDirectLogin = true;
                return null;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainUserViewModel Login " + ex.Message);
                return "Could not connect to server!!";
            }
        }

        public async Task SendLogout()
        {
            if (objAsyncSocketClient.IsConnected)
                await objAsyncSocketClient.SendAsync("LOGOUT\n");
        }

        /// <summary>The pages that showed the admin messages are replaced: they stop hearing them.</summary>
        public void ClearDisplayAdminMessages() => DisplayAdminMessages = null;

        public void CloseSocketConnection()
        {
            objAsyncSocketClient.Close();
        }

        void OnServerLine(string line)
        {
            string[] fields = line.Split('\t');
            try
            {
                switch (fields[0])
                {
                    case "LOGIN":
                        // Null before the first Login, in which case the line is only passed on to
                        // CommandReceived.
                        loginReply?.TrySetResult(fields);
                        break;
                    case "CREDITINFO":
                        // Expects three invariant-culture numbers after the command, e.g.
                        // CREDITINFO, 1500.5, 200, 0 give cash, tourney and VIP chips; a short or
                        // malformed line throws, is logged, and skips CommandReceived.
                        PlayerChip = double.Parse(fields[1], CultureInfo.InvariantCulture);
                        PlayerTourneyChips = double.Parse(fields[2], CultureInfo.InvariantCulture);
                        VIPChips = double.Parse(fields[3], CultureInfo.InvariantCulture);
                        break;
                    case "LOGOUT":
                    case "KICKED":
                        // Passes the command word to the popup; the push is not awaited.
                        PopupNavigation.Instance.PushAsync(new LogoutPopup(fields[0]));
                        break;
                    case "ADMINMSG":
                        DisplayAdminMessages?.Invoke(fields[1]);
                        break;
                    case "NICKNAME":
                        NickName = fields[1];
                        // Broadcasts the new name through MessagingCenter, with the App as sender.
                        MessagingCenter.Send((App)Application.Current, "UpdatePlayerNickName", NickName);
                        break;
                }
                // Every parsed line, known or not, goes on to the pages after the switch, unless a
                // case above threw.
                CommandReceived?.Invoke(fields);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainUserViewModel OnServerLine " + line + " " + ex.Message);
            }
        }

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
