/*
 * Holds the state behind the profile page and its popups. The header, the settings menu, feedback
 * and the avatar, password and e-mail changes go to the web API through
 * WebServiceCall.GetDataFromAPI, and each request carries the signed-in player's UserId from
 * App.objMainUserViewModel. Most calls go through Call, which reads the reply as a ProfileReply.
 * The table, deck, card-back and chat-colour lists are built locally, with no request, and each
 * marks the saved choice from SettingsImplementationChanges by setting ImageOpacity2 to 1 and
 * every other item to 0. Lists are replaced whole and raise no PropertyChanged, so a page reads
 * them after awaiting the matching Show call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.WebCall;
using Xamarin.Forms;

namespace VelbeTo.ViewModels.Profile
{
    /// <summary>
    /// The profile page and its popups: the player's header, the settings lists (menu, theme, chat
    /// colours), feedback, avatar, password and e-mail, with the server calls behind them.
    /// </summary>
    public class ProfilePageViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The position in this palette gives the ColorID, which is one-based: "#FF0000" at index 2
        /// becomes ColorID "3".
        /// </summary>
        static readonly string[] ChatColors = { "#00ffff", "#FFFFFF", "#FF0000", "#00FF00", "#FFFF00", "#FF8C00", "#FF69B4", "#1E90FF", "#C0C0C0" };
        /// <summary>
        /// Each theme list holds this many numbered images, so Range(1, 4) makes the names ending
        /// in 1 to 4.
        /// </summary>
        const int ThemeChoices = 4;

        #region Profile header

        string _lblUserName;
        public string lblUserName
        {
            get => _lblUserName;
            set { _lblUserName = value; OnPropertyChanged(); }
        }

        string _lblUserId;
        public string lblUserId
        {
            get => _lblUserId;
            set { _lblUserId = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// This raises no PropertyChanged. ShowProfileImage sets it together with the shared player
        /// model's copy.
        /// </summary>
        public string ProfileImageSource { get; set; }

        public double AvatarBGHeight { get; } = 130;
        public double AvatarBGWidth { get; } = 130;
        public double AvatarHeight { get; } = 100;
        public double AvatarWidth { get; } = 100;
        public double ProfileMenuHeight { get; } = 60;
        public double ProfileMenuWidth { get; } = 60;

        /// <summary>The player's avatar from the server, shown through the signed-in player's model.</summary>
        public async Task GetProfileImage()
        {
            // The anonymous object is serialized as JSON with a single UserId field.
            ProfileReply reply = await Call("GetProfileImage", new { App.objMainUserViewModel.UserId });
            ShowProfileImage(reply);
        }

        void ShowProfileImage(ProfileReply reply)
        {
            // A reply without an image leaves both this page's image and the shared model's image
            // as they were. The chained assignment stores the same value in both.
            if (reply.ProfileImage != null)
                ProfileImageSource = App.objMainUserViewModel.ProfileImageSource = reply.ProfileImage;
        }

        #endregion

        #region Settings menu

        public List<SettingsMenuItem> SettingsMenuList { get; set; }

        public async Task ShowSettingList()
        {
            string json = await WebServiceCall.GetDataFromAPI("GetSettingsList", new { App.objMainUserViewModel.UserId });
            // Each call replaces the list instead of adding to it. The property does not notify,
            // so the page reads it after the await.
            SettingsMenuList = JsonConvert.DeserializeObject<List<SettingsMenuItem>>(json);
        }

        public bool LogoutOnExit { get; set; }
        public bool DisablePopups { get; set; }
        public bool EnableSponsorLink { get; set; }
        public bool BlockInvitations { get; set; }

        #endregion

        #region Theme

        public List<TableItem> TableList { get; set; }
        public List<FaceCardItem> CardList { get; set; }
        public List<BackCardItem> BackCardList { get; set; }
        public string SelectedTable { get; set; }
        public string SelectedFaceCard { get; set; }
        public string SelectedBackCard { get; set; }

        /// <summary>The tables the app has, the saved one chosen.</summary>
        public Task ShowTableList()
        {
            // The same string is the image file name and the key compared with the saved
            // TABLENAME. If TABLENAME is "GameTable3", the third item gets opacity 1 and the
            // others 0. A saved name that matches none leaves every item at 0. The == test is
            // case-sensitive, unlike the colour lists.
            TableList = Enumerable.Range(1, ThemeChoices).Select(i => new TableItem
            {
                TableName = "GameTable" + i,
                TableImage = ImageSource.FromFile("GameTable" + i),
                TableDisplayName = "Table " + i,
                ImageOpacity2 = "GameTable" + i == SettingsImplementationChanges.TABLENAME ? 1 : 0
            }).ToList();
            // The work is synchronous; a completed task is returned so callers await it like the
            // server-backed loads.
            return Task.CompletedTask;
        }

        public Task ShowFaceCardList()
        {
            // Works like ShowTableList, keyed on CARDDECK with names "facecards1" to "facecards4".
            CardList = Enumerable.Range(1, ThemeChoices).Select(i => new FaceCardItem
            {
                CardName = "facecards" + i,
                FaceCardImage = ImageSource.FromFile("facecards" + i),
                FaceCardDisplayName = "Deck " + i,
                ImageOpacity2 = "facecards" + i == SettingsImplementationChanges.CARDDECK ? 1 : 0
            }).ToList();
            return Task.CompletedTask;
        }

        public Task ShowBackCardList()
        {
            // Works like ShowTableList, keyed on BACKCARDNAME with names "backcard1" to
            // "backcard4".
            BackCardList = Enumerable.Range(1, ThemeChoices).Select(i => new BackCardItem
            {
                BackCardName = "backcard" + i,
                BackCardImage = ImageSource.FromFile("backcard" + i),
                BackCardDisplayName = "Back " + i,
                ImageOpacity2 = "backcard" + i == SettingsImplementationChanges.BACKCARDNAME ? 1 : 0
            }).ToList();
            return Task.CompletedTask;
        }

        #endregion

        #region Chat

        string _SelectedDealerColor;
        public string SelectedDealerColor
        {
            get => _SelectedDealerColor;
            set { _SelectedDealerColor = value; OnPropertyChanged(); }
        }

        string _SelectedPlayerColor;
        public string SelectedPlayerColor
        {
            get => _SelectedPlayerColor;
            set { _SelectedPlayerColor = value; OnPropertyChanged(); }
        }

        string _SelectedWinningTextColor;
        public string SelectedWinningTextColor
        {
            get => _SelectedWinningTextColor;
            set { _SelectedWinningTextColor = value; OnPropertyChanged(); }
        }

        public string SelectedFontColor { get; set; }

        string _ChatFontSizeText;
        public string ChatFontSizeText
        {
            get => _ChatFontSizeText;
            set { _ChatFontSizeText = value; OnPropertyChanged(); }
        }

        public string ChatFontSize { get; set; }
        public bool DisableEmo { get; set; }

        /// <summary>
        /// These are set only by the three Show…ColorList methods and raise no PropertyChanged when
        /// replaced.
        /// </summary>
        public List<ColorItem> _ChooseDealerColor { get; set; }
        public List<ColorItem> _ChoosePlayerColor { get; set; }
        public List<ColorItem> _ChooseWinningTextColor { get; set; }

        /// <summary>The chat colours, the saved one ticked.</summary>
        static List<ColorItem> ColorList(string saved)
        {
            // The match ignores case, so a saved "#ffffff" ticks the "#FFFFFF" swatch. A null or
            // unknown saved colour ticks none, because string.Equals accepts null.
            return ChatColors.Select((color, i) => new ColorItem
            {
                ColorID = (i + 1).ToString(),
                BackColor = color,
                ImageOpacity2 = string.Equals(color, saved, StringComparison.OrdinalIgnoreCase) ? 1 : 0
            }).ToList();
        }

        public Task ShowDealerColorList()
        {
            // The dealer, player and winning-text lists each use the same palette and differ only
            // in which saved colour they mark.
            _ChooseDealerColor = ColorList(SettingsImplementationChanges.DColor);
            return Task.CompletedTask;
        }

        public Task ShowPlayerColorList()
        {
            _ChoosePlayerColor = ColorList(SettingsImplementationChanges.PColor);
            return Task.CompletedTask;
        }

        public Task ShowWinningTextColorList()
        {
            _ChooseWinningTextColor = ColorList(SettingsImplementationChanges.WColor);
            return Task.CompletedTask;
        }

        #endregion

        #region Language

        public string SelectedLang { get; set; }

        #endregion

        #region Feedback

        string _FeedbackType;
        public string FeedbackType
        {
            get => _FeedbackType;
            set { _FeedbackType = value; OnPropertyChanged(); }
        }

        string _FeedbackMessage;
        public string FeedbackMessage
        {
            get => _FeedbackMessage;
            set { _FeedbackMessage = value; OnPropertyChanged(); }
        }

        /// <summary>The player's feedback messages from the server.</summary>
        public async Task<FeedBackData> BindFeedBackList()
        {
            string json = await WebServiceCall.GetDataFromAPI("GetFeedbackList", new { App.objMainUserViewModel.UserId });
            // The result goes back to the caller and is not stored on this view model.
            return JsonConvert.DeserializeObject<FeedBackData>(json);
        }

        /// <summary>Sends FeedbackType and FeedbackMessage to the server.</summary>
        public Task<ProfileReply> SendFeedback()
        {
            // FeedbackMessage is sent under the JSON name Message. Both values are read when the
            // call starts.
            return Call("SendFeedback", new { App.objMainUserViewModel.UserId, FeedbackType, Message = FeedbackMessage });
        }

        #endregion

        #region Avatar, password and e-mail

        public string AvatarName { get; set; }
        public byte[] ImageArray { get; set; }

        /// <summary>Makes the default avatar AvatarName the player's avatar.</summary>
        public async Task SavePlayerAvatar()
        {
            // A reply that carries an image updates the header. The toast shows the server's
            // Message whether the change worked or not.
            ProfileReply reply = await Call("SavePlayerAvatar", new { App.objMainUserViewModel.UserId, AvatarName });
            ShowProfileImage(reply);
            CustomToast.ShortMessage(reply.Message);
        }

        /// <summary>Uploads the image in ImageArray as the player's avatar.</summary>
        public async Task UploadProfileImage()
        {
            // ImageArray must be set before this call; Convert.ToBase64String throws on null
            // before any request is sent.
            ProfileReply reply = await Call("UploadProfileImage", new { App.objMainUserViewModel.UserId, ImageData = Convert.ToBase64String(ImageArray) });
            ShowProfileImage(reply);
            CustomToast.ShortMessage(reply.Message);
        }

        /// <summary>The server checks the old password before it takes the new one.</summary>
        public async Task<ProfileReply> ChangePassword(string oldPassword, string newPassword)
        {
            ProfileReply reply = await Call("ChangePassword", new { App.objMainUserViewModel.UserId, OldPassword = oldPassword, NewPassword = newPassword });
            // The shared model keeps its old password unless the server reports success, so a
            // rejected change leaves it as it was.
            if (reply.IsSuccess)
                App.objMainUserViewModel.Password = newPassword;
            return reply;
        }

        public Task<ProfileReply> BindEmail(string email)
        {
            return Call("BindEmail", new { App.objMainUserViewModel.UserId, Email = email });
        }

        #endregion

        static async Task<ProfileReply> Call(string method, object filter)
        {
            // A non-success HTTP status throws from GetDataFromAPI. It is not caught here, so the
            // exception reaches whoever awaited the public method.
            return JsonConvert.DeserializeObject<ProfileReply>(await WebServiceCall.GetDataFromAPI(method, filter));
        }

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills in the calling property's name, so each setter notifies under
            // its own name.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
