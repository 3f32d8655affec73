/*
 * Backs two popups of the game table. The hand-history part is a set of notifying strings that the
 * caller fills. For another player's profile, the caller sets TableID and Player, then
 * LoadPlayerProfile fetches his stats into bindable strings. The note, mute and report calls send
 * the signed-in player's UserId with Player, while SendEmoji goes over the game socket rather than
 * the web service.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using VelbeTo.Models;
using VelbeTo.WebCall;
using Xamarin.Forms;

namespace VelbeTo.ViewModels.GameTables
{
    /// <summary>
    /// The game table's popups: the hand shown in the hand history, and another player's profile
    /// (Player is his seat's name at TableID) with the player's note on him, the mute, the report
    /// and the emojis thrown at him.
    /// </summary>
    public class GameTablePopupViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        #region Hand history

        string hhCurentHandNo, hhCurentHandStartDate, hhCurentHandBlinds, hhTourId;

        public string HHCurentHandNo
        {
            get => hhCurentHandNo;
            set { hhCurentHandNo = value; OnPropertyChanged(); }
        }

        public string HHCurentHandStartDate
        {
            get => hhCurentHandStartDate;
            set { hhCurentHandStartDate = value; OnPropertyChanged(); }
        }

        public string HHCurentHandBlinds
        {
            get => hhCurentHandBlinds;
            set { hhCurentHandBlinds = value; OnPropertyChanged(); }
        }

        public string HHTourId
        {
            get => hhTourId;
            set { hhTourId = value; OnPropertyChanged(); }
        }

        #endregion

        #region Other player's profile

        /// <summary>
        /// Both are set before any profile call: every request here sends Player, and SendEmoji
        /// also sends TableID.
        /// </summary>
        public string TableID { get; set; }
        public string Player { get; set; }

        string playerImageURL, userName, userId, tagText, vipi, totalHands, totalGames;

        public string PlayerImageURL
        {
            get => playerImageURL;
            set { playerImageURL = value; OnPropertyChanged(); }
        }

        public string lblUserName
        {
            get => userName;
            set { userName = value; OnPropertyChanged(); }
        }

        public string lblUserId
        {
            get => userId;
            set { userId = value; OnPropertyChanged(); }
        }

        public string TagText
        {
            get => tagText;
            set { tagText = value; OnPropertyChanged(); }
        }

        public string Career_VIPI
        {
            get => vipi;
            set { vipi = value; OnPropertyChanged(); }
        }

        public string Career_TotalHands
        {
            get => totalHands;
            set { totalHands = value; OnPropertyChanged(); }
        }

        public string Career_TotalGames
        {
            get => totalGames;
            set { totalGames = value; OnPropertyChanged(); }
        }

        /// <summary>The note's colour: 1 to 6 for the six boxes, 0 for none.</summary>
        public int NoteColor { get; set; }
        /// <summary>
        /// Neither this nor NoteColor raises PropertyChanged when set.
        /// </summary>
        public bool IsMute { get; set; }

        public Color FNoteColor { get; } = Color.FromHex("#E53935");
        public Color SNoteColor { get; } = Color.FromHex("#FB8C00");
        public Color TNoteColor { get; } = Color.FromHex("#FDD835");
        public Color FourNoteColor { get; } = Color.FromHex("#43A047");
        public Color FifthNoteColor { get; } = Color.FromHex("#1E88E5");
        public Color SixNoteColor { get; } = Color.FromHex("#8E24AA");

        public async Task LoadPlayerProfile()
        {
            // Errors from the call or the JSON are not caught here and reach the caller.
            OtherPlayerProfile profile = JsonConvert.DeserializeObject<OtherPlayerProfile>(
                await WebServiceCall.GetDataFromAPI("GetOtherPlayerProfile", new { App.objMainUserViewModel.UserId, Player }));
            PlayerImageURL = profile.ProfileImage;
            lblUserName = profile.NickName;
            lblUserId = profile.UserId.ToString();
            // Formats VPIP with at most one decimal in the current culture: 23.46 gives "23.5",
            // 20.0 gives "20".
            Career_VIPI = profile.VPIP.ToString("0.#");
            Career_TotalHands = profile.TotalHands.ToString();
            Career_TotalGames = profile.TotalGames.ToString();
            TagText = profile.TagText;
            NoteColor = profile.NoteColor;
            IsMute = profile.IsMute;
        }

        /// <summary>
        /// Sends TagText and NoteColor as they stand at the call, so both are set before calling;
        /// the reply is ignored.
        /// </summary>
        public Task SavePlayerNote() =>
            WebServiceCall.GetDataFromAPI("SavePlayerNote", new { App.objMainUserViewModel.UserId, Player, TagText, NoteColor });

        public async Task MutePlayer(bool isMute)
        {
            await WebServiceCall.GetDataFromAPI("MutePlayerChat", new { App.objMainUserViewModel.UserId, Player, IsMute = isMute });
            // IsMute changes only after the server call completes; if the call throws, the old
            // value stays.
            IsMute = isMute;
        }

        /// <summary>Reports the player; gives the server's answer to show.</summary>
        public async Task<string> ReportPlayer() =>
            JsonConvert.DeserializeObject<string>(await WebServiceCall.GetDataFromAPI("ReportPlayer", new { App.objMainUserViewModel.UserId, Player }));

        /// <summary>
        /// Sends an empty object as the request, so nothing about the player or table goes with it.
        /// </summary>
        public async Task<List<Emoji>> GetEmojiList() =>
            JsonConvert.DeserializeObject<List<Emoji>>(await WebServiceCall.GetDataFromAPI("GetEmojiList", new { }));

        /// <summary>Throws the emoji at the player: the table shows it on his seat to everyone there.</summary>
        public void SendEmoji(Emoji emoji)
        {
            // Sends one tab-separated line over the game socket: SENDEMOJI, TableID, Player and
            // the emoji's name. Nothing is awaited and no reply is handled here.
            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Join("\t", "SENDEMOJI", TableID, Player, emoji.EmojiName));
        }

        #endregion

        void OnPropertyChanged([CallerMemberName] string name = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
