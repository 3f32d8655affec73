/*
 * Covers the profile page and what it opens: web tiles, settings popups, contact, feedback, the
 * avatar picker and the side menu, plus the language change that restarts at the login page. Tests
 * reach controls by name or text with Phone.Tap. A code-built page keeps some views only in
 * private fields, and those are read by reflection through Field and tapped by raising their
 * recognizers through Tap. Saved options are checked in SettingsImplementationChanges, and
 * server-side data in the room under Server.Lock. OpenSetting is the usual way in: the profile,
 * then the settings tile, then the named row, with a wait at each step.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using GameServer;
using Plugin.Multilingual;
using Rg.Plugins.Popup.Services;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Profile;
using VelbeTo.Views.CocossharpGameTable.POPUPPAGES;
using VelbeTo.Views.CommanPages;
using VelbeTo.Views.LOGIN;
using VelbeTo.Views.Profile;
using Xamarin.Forms;
using Xunit;

namespace VelbeTo.Tests
{
    /// <summary>The profile page, its settings popups, contact, feedback and avatar.</summary>
    public class ProfileTests : AppTest
    {
        ProfilePage OpenProfile(string email = "player1@velbeto.test", string password = "secret1")
        {
            Login(email, password);
            // Unlike the career tests' OpenProfile, this sets no back-button flag; the page is
            // built inside Phone.Run and then pushed modally.
            ProfilePage profile = Phone.Run(() => new ProfilePage());
            Phone.Run(() => Phone.App.MainPage.Navigation.PushModalAsync(profile));
            return profile;
        }

        /// <summary>
        /// The same image opens the side menu and closes it again.
        /// </summary>
        void ToggleSideMenu() => Phone.Tap("ImgMenu");

        T Shows<T>() where T : Page
        {
            Assert.True(Phone.WaitFor(() => Phone.Top is T), Phone.Screen());
            return (T)Phone.Top;
        }

        T OpenSetting<T>(string row) where T : Page
        {
            OpenProfile();
            Phone.Tap("ProfileSettings.png");
            // Waits for the row's label, since the settings list fills in after the popup shows.
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("Label \"" + row + "\"")), Phone.Screen());
            Phone.Tap(row);
            return Shows<T>();
        }

        /// <summary>A view that a page built in code keeps in a field; it has no name or text on screen.</summary>
        View Field(string field)
        {
            // GetField returns null for an unknown field name, which then fails with a
            // NullReferenceException rather than a plain assert.
            return Phone.Run(() => (View)Phone.Top.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Phone.Top));
        }

        void Tap(View view)
        {
            // Raises SendTapped on every tap recognizer of the view, so no name or text lookup is
            // needed. ToList copies the recognizers before any tap runs.
            Phone.Run(() => view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList().ForEach(tap => tap.SendTapped(view)));
        }

        void TapField(string field) => Tap(Field(field));

        /// <summary>The swatch of a colour in a chat colour picker.</summary>
        void TapSwatch(string picker, string color)
        {
            ITemplatedItemsList<Cell> rows = Phone.Run(() => ((ITemplatedItemsView<Cell>)Field(picker).FindByName<ListView>("ColorItemList")).TemplatedItems);
            // Flattens every row's grid into its swatches and taps the first one whose ColorItem
            // BackColor equals the string exactly, so letter case matters. If no swatch matches,
            // First throws.
            Tap(Phone.Run(() => Enumerable.Range(0, rows.Count).SelectMany(i => ((Grid)((ViewCell)rows[i]).View).Children)
                .First(swatch => ((ColorItem)swatch.BindingContext).BackColor == color)));
        }

        /// <summary>
        /// Player1 is the room's player with UserId 101, the one the default sign-in uses.
        /// </summary>
        Player Player1 => Server.Room.Players.First(p => p.UserId == 101);

        [Fact]
        public void ProfileShowsThePlayerAndOpensItsTilesAndSideMenu()
        {
            // The image is set on the server before the profile opens, so the page loads it on its
            // first fetch.
            lock (Server.Lock)
                Player1.ProfileImage = "DefaultAvatar5";
            ProfilePage profile = OpenProfile();
            Assert.True(Phone.WaitFor(() => App.objMainUserViewModel.ProfileImageSource == "DefaultAvatar5"));
            Assert.Contains("Label lblPlayerName \"player1@velbeto.test\"", Phone.Screen());
            Assert.Contains("\"User ID : 101\"", Phone.Screen());
            Assert.Contains("ImgPlayerAvatar img=DefaultAvatar5", Phone.Screen());

            // A nickname change on the server reaches the open page's label without reopening it.
            Server.SetNickName("player1@velbeto.test", "Ace");
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("lblPlayerName \"Ace\"")));

            foreach (var (tile, url) in new[] { ("ImgPrivacyPolicy", "/APP/privacy-policy.asp"), ("ImgTermsofService", "/app/terms.asp"), ("ImgFairGame", "/app/fair-gaming.asp") })
            {
                Phone.Tap(tile);
                // Each web tile opens ModCommon.BaseURL followed by its path, with 3000 passed as
                // WaitFor's second argument.
                Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("url=" + ModCommon.BaseURL + url), 3000), tile);
                Phone.Tap("ImgClosePopup");
            }
            foreach (var (tile, page) in new[] { ("ProfileSettings.png", typeof(SettingPopup)), ("ProfileContact.png", typeof(ContactPopup)), ("ImgPlayerAvatar", typeof(SetPlayerAvatarPopup)) })
            {
                Phone.Tap(tile);
                // The top page must be exactly the tile's type, and Back closes it before the next
                // tile.
                Assert.True(Phone.WaitFor(() => Phone.Top.GetType() == page), tile);
                Phone.Back();
            }
            Phone.Tap("ProfileStats");
            Assert.True(Phone.WaitFor(() => Phone.Top is Views.Career.Career));
            Phone.Back();

            ToggleSideMenu();
            // MenuOption and FrameTourn show together, and hide together on the second tap.
            Assert.True(Phone.Run(() => profile.FindByName<View>("MenuOption").IsVisible && profile.FindByName<View>("FrameTourn").IsVisible));
            ToggleSideMenu();
            Assert.False(Phone.Run(() => profile.FindByName<View>("MenuOption").IsVisible || profile.FindByName<View>("FrameTourn").IsVisible));
        }

        [Fact]
        public void PlayMoneyProfileHidesTheWebTilesAndKeepsTheDefaultAvatarAndItsOwnMenu()
        {
            ProfilePage profile = OpenProfile("play@velbeto.test", "play1");
            // The play-money account keeps a default avatar and gets no web tiles.
            Assert.Contains("ImgPlayerAvatar img=DefaultAvatar25", Phone.Screen());
            Assert.DoesNotContain("ImgPrivacyPolicy", Phone.Screen());
            Phone.Tap("ImgPlayerAvatar");
            // Tapping its avatar opens no picker popup.
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            ToggleSideMenu();
            // This account's side menu is IPhoneMenuOption, not MenuOption.
            Assert.True(Phone.Run(() => profile.FindByName<View>("IPhoneMenuOption").IsVisible && !profile.FindByName<View>("MenuOption").IsVisible));
        }

        [Fact]
        public void GeneralOptionsAreSavedShownAgainAndResetToOff()
        {
            OpenSetting<GeneralSettingPopupPage>("General");
            Phone.Tap("Disable popups");
            Phone.Tap("Block invitations");
            // Tapping Block invitations twice leaves it off.
            Phone.Tap("Block invitations");
            Phone.Tap("Enable sponsor link");
            Phone.Tap("Save");
            Assert.Equal("General settings saved successfully!!!", Phone.Toasts.Last());
            Assert.True(SettingsImplementationChanges.DisablePopups && SettingsImplementationChanges.EnableSponsorLink);
            Assert.False(SettingsImplementationChanges.BlockInvitations || SettingsImplementationChanges.LogoutOnExit);

            Phone.Tap("General");
            // The reopened popup shows saved states by opacity: 1 for on, 0 for off.
            Assert.Equal(1, Phone.Run(() => GeneralSettingPopupPage.DisableBtn1.Opacity));
            Assert.Equal(0, Phone.Run(() => GeneralSettingPopupPage.BinvitationBtn1.Opacity));
            // Reset turns every option off at once and also updates the shown buttons.
            Phone.Tap("IconReset");
            Assert.False(SettingsImplementationChanges.DisablePopups || SettingsImplementationChanges.EnableSponsorLink);
            Assert.Equal(0, Phone.Run(() => GeneralSettingPopupPage.DisableBtn1.Opacity));
        }

        [Fact]
        public void SoundAndGameOptionsAreSavedAndBackLeavesThemAsTheyWere()
        {
            OpenSetting<SoundSettingPopupPage>("Sound");
            Phone.Tap("lblOption");
            Phone.Tap("lblSaveButton");
            // lblOption toggles the option, and Save turns GameSound off.
            Assert.False(SettingsImplementationChanges.GameSound);
            Phone.Tap("Game");
            Phone.Tap("lblOption");
            Phone.Tap("LblBack");
            // Back without saving leaves AutoMuck at false.
            Assert.False(SettingsImplementationChanges.AutoMuck);
            Phone.Tap("Game");
            Phone.Tap("lblOption");
            Phone.Tap("lblSaveButton");
            // The same toggle followed by Save stores AutoMuck as true.
            Assert.True(SettingsImplementationChanges.AutoMuck);
            Assert.Equal("Game settings saved successfully!!!", Phone.Toasts.Last());
        }

        [Fact]
        public void ThemePicksAreSavedWithTheTableMessageAndResetOneListOrAll()
        {
            int themeMessages = 0;
            OpenSetting<ThemeSettingPopupPage>("Theme");
            // Counts the ChangeTableTheme messages sent from App from here on.
            Phone.Run(() => MessagingCenter.Subscribe<App>(this, "ChangeTableTheme", app => themeMessages++));
            Phone.Tap("Table 3");
            Phone.Tap("Back 1");
            Phone.Tap("Save");
            // One Save sends one message.
            Assert.Equal(1, themeMessages);
            Assert.Equal(("GameTable3", "facecards1", "backcard1"), (SettingsImplementationChanges.TABLENAME, SettingsImplementationChanges.CARDDECK, SettingsImplementationChanges.BACKCARDNAME));
            // The back card is also copied into ModCommon.BackCardName.
            Assert.Equal("backcard1", ModCommon.BackCardName);

            Phone.Tap("Theme");
            // In the screen dump, the selected marker follows the GameTable3 image.
            Assert.Matches(@"img=GameTable3\s+Image img=SelectedTableTheme", Phone.Screen());
            Phone.Tap("Deck 2");
            Phone.Tap("Save");
            Assert.Equal(("GameTable3", "facecards2"), (SettingsImplementationChanges.TABLENAME, SettingsImplementationChanges.CARDDECK));

            Phone.Tap("Theme");
            Phone.Tap("IconReset"); // the card back's, the last of the three
            // Resetting one list only puts the back card at backcard3; the table and deck stay.
            Assert.Equal(("GameTable3", "facecards2", "backcard3"), (SettingsImplementationChanges.TABLENAME, SettingsImplementationChanges.CARDDECK, SettingsImplementationChanges.BACKCARDNAME));
            Assert.Equal("Backcard settings Reset successfully!!!", Phone.Toasts.Last());
            Phone.Tap("IconResetAll");
            // Reset All restores the table and the deck and keeps backcard3. The message count
            // then reaches 4 after two saves and two resets.
            Assert.Equal(("GameTable1", "facecards1", "backcard3"), (SettingsImplementationChanges.TABLENAME, SettingsImplementationChanges.CARDDECK, SettingsImplementationChanges.BACKCARDNAME));
            Assert.Equal(4, themeMessages);
        }

        [Fact]
        public void ChatColoursFontAndEmoticonsAreSavedKeptAndReset()
        {
            OpenSetting<ChatSettingPopup>("Chat");
            // The dealer picker is opened once, and its red swatch is chosen in the first slide.
            TapField("DealerChatPicker");
            TapSwatch("ColorPickerSlide1", "#FF0000");
            TapField("PlayerChatPicker");
            TapField("PlayerChatPicker");
            // The player picker is tapped three times before its yellow swatch is chosen in the
            // second slide.
            TapField("PlayerChatPicker");
            TapSwatch("ColorPickerSlide2", "#FFFF00");
            Phone.Tap("Small");
            // Small and then Large leaves the last pick, stored with size "18".
            Phone.Tap("Large");
            Phone.Tap("Disable emoticons");
            Phone.Tap("Save");
            Assert.Equal("Chat settings saved successfully!!!", Phone.Toasts.Last());
            // The third colour was never picked, so it stays white.
            Assert.Equal(("#FF0000", "#FFFF00", "#FFFFFF"), (SettingsImplementationChanges.DColor, SettingsImplementationChanges.PColor, SettingsImplementationChanges.WColor));
            Assert.Equal(("Large", "18", true), (SettingsImplementationChanges.ChatFontSizeText, SettingsImplementationChanges.ChatFontSize, SettingsImplementationChanges.DisableEmoticons));

            Phone.Back();
            Phone.Tap("ProfileSettings.png"); // a new settings popup, so a new chat popup
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("Label \"Chat\"")));
            Phone.Tap("Chat");
            Assert.Contains("Label \"Large\" [tap]", Phone.Screen());
            Phone.Tap("Save");
            // The new chat popup shows the stored Large pick, and Save writes back the same stored
            // values.
            Assert.Equal(("#FF0000", "Large", "18", true), (SettingsImplementationChanges.DColor, SettingsImplementationChanges.ChatFontSizeText, SettingsImplementationChanges.ChatFontSize, SettingsImplementationChanges.DisableEmoticons));

            Phone.Tap("Chat");
            Phone.Tap("IconReset");
            Assert.Equal("Chat settings Reset successfully!!!", Phone.Toasts.Last());
            Assert.Equal(("#00ffff", "#FFFFFF", "#FFFFFF"), (SettingsImplementationChanges.DColor, SettingsImplementationChanges.PColor, SettingsImplementationChanges.WColor));
            // Reset restores the defaults: cyan dealer text, white for the other two, Small at
            // "12", and emoticons on.
            Assert.Equal(("Small", "12", false), (SettingsImplementationChanges.ChatFontSizeText, SettingsImplementationChanges.ChatFontSize, SettingsImplementationChanges.DisableEmoticons));
        }

        /// <summary>Opens the location table from the home's cash games and refuses the location.</summary>
        void RefuseTheLocationTable()
        {
            Phone.Tap("btncashgames");
            Shows<Views.Lobby.NewGameLobby>();
            Phone.Tap("Seven Card Local");
            Shows<GPSPopup>();
            // The pause gives a second popup time to arrive before the assertion checks that only
            // one is on the stack.
            System.Threading.Thread.Sleep(300);
            Assert.Single(PopupNavigation.Instance.PopupStack);
            Phone.Tap("ImgCancel");
            // After the refusal, Back leaves the table, and the lobby shows again.
            Phone.Back();
            Shows<Views.Lobby.NewGameLobby>();
        }

        [Fact]
        public void LanguageSavedRestartsAtTheLoginInThatCultureWhereOnlyTheNewPagesListen()
        {
            Login();
            // The first visit builds the home-side pages that exist before the change.
            RefuseTheLocationTable();
            Phone.Tap("lblNickName");
            Shows<ProfilePage>();
            Phone.Tap("ProfileSettings.png");
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("Label \"Language\"")), Phone.Screen());
            Phone.Tap("Language");
            Shows<LanguagePageIOS>();
            Phone.Tap("lblHinLang");
            // Confirming the Hindi label restarts at the login page with no popups left.
            Phone.Tap("lblConfirm");
            Shows<LoginPage>();
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.Equal("hi", CrossMultilingual.Current.CurrentCultureInfo.Name);
            // The language is saved as "hi", and the language prompt is set not to show again.
            Assert.Equal(("hi", "NO"), (SettingsImplementationChanges.Lang, SettingsImplementationChanges.ShowLangPopup));
            // The app needs a new sign-in after the restart.
            Login();

            // The pages before the change no longer toast the admin messages or follow the tables.
            Server.SendAdminMessage("Table races tonight");
            Assert.True(Phone.WaitFor(() => Phone.Toasts.Contains("Table races tonight")));
            RefuseTheLocationTable();
            // The admin message is toasted once even though the lobby was visited again, so the
            // pages from before the change do not toast it as well.
            Assert.Single(Phone.Toasts, t => t == "Table races tonight");
        }

        [Fact]
        public void PasswordChangeIsRefusedWithAWrongOldPasswordAndTakenWithTheRightOne()
        {
            OpenSetting<Changepassword>("Change Password");
            Phone.Type("txtOldPassword", "wrong");
            Phone.Type("txtNewPassword", "secret9");
            Phone.Type("txtConfirmPassword", "secret9");
            Phone.Tap("lblSubmit");
            Assert.True(Phone.WaitFor(() => Phone.Toasts.Contains("The old password is wrong")));
            // A wrong old password leaves the page open with a toast.
            Assert.IsType<Changepassword>(Phone.Top);
            // The new and confirm fields keep their earlier text, so only the old password is
            // typed again.
            Phone.Type("txtOldPassword", "secret1");
            Phone.Tap("lblSubmit");
            Shows<SettingPopup>();
            Assert.Equal("Password changed successfully", Phone.Toasts.Last());
            // The server now holds the new password.
            lock (Server.Lock)
                Assert.Equal("secret9", Player1.Password);
        }

        [Fact]
        public void EmailIsBoundUnlessAnotherAccountHasIt()
        {
            OpenSetting<BindMailBox>("Bind E-mail");
            Phone.Type("txtEmail", "player2@velbeto.test");
            Phone.Tap("lblSubmit");
            // An address that another account already has is refused with a toast.
            Assert.True(Phone.WaitFor(() => Phone.Toasts.Contains("This e-mail belongs to another account")));
            Phone.Type("txtEmail", "me@mail.test");
            Phone.Tap("lblSubmit");
            // A free address returns to the settings popup, and the address is stored as the
            // player's bound e-mail.
            Shows<SettingPopup>();
            lock (Server.Lock)
                Assert.Equal("me@mail.test", Player1.BoundEmail);
        }

        [Fact]
        public void SwitchAccountAsksAgainAfterNoAndYesLogsOutAndEndsTheApp()
        {
            OpenSetting<SwitchAccountPopup>("Switch Account");
            Phone.Tap("ImgNo");
            // After No, the row opens the question again.
            Phone.Tap("Switch Account");
            Assert.Contains("\"Do you really want to switch user?\"", Phone.Screen());
            Phone.Tap("ImgYes");
            // Yes closes the app and signs the player out on the server.
            Assert.True(Phone.WaitFor(() => Phone.IsClosed));
            Assert.True(Phone.WaitFor(() => !Server.IsSignedIn("player1@velbeto.test")));
        }

        [Fact]
        public void ContactShowsVersionAndAddressAndOpensMailFacebookAndTwitter()
        {
            OpenProfile();
            Phone.Tap("ProfileContact.png");
            // The version label joins "V " and ModCommon.CurrentVersion.
            Assert.Contains("\"V " + ModCommon.CurrentVersion + "\"", Phone.Screen());
            Assert.Contains("\"care@company.example\"", Phone.Screen());
            Phone.Tap("lblPokerEmail");
            Phone.Tap("lblFacebook");
            Phone.Tap("lblTwitter");
            // Phone.OpenedUris records each URI in the order it was opened: mail first, then the
            // two social pages.
            Assert.Equal(new[] { "mailto:care@company.example", "https://www.facebook.com/ExampleCardroom/", "https://twitter.com/ExampleCardroom" },
                Phone.OpenedUris.Select(u => u.ToString()));
        }

        [Fact]
        public void FeedbackIsSentListedAndOpened()
        {
            OpenProfile();
            ToggleSideMenu();
            Phone.Tap("Feedback");
            Phone.Type("txtFeedbackMessage", "Chips missing after the last hand");
            Phone.Tap("lblSend");
            // A message without a type is refused with a toast.
            Assert.Equal("Please choose a type and write your feedback", Phone.Toasts.Last());
            Phone.Tap("Problem");
            Phone.Tap("lblSend");
            // With a type chosen, sending closes every popup and shows the thanks toast.
            Assert.True(Phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
            Assert.Equal("Thank you for your feedback", Phone.Toasts.Last());

            ToggleSideMenu();
            Phone.Tap("Feedback");
            Phone.Tap("lblMyFeedback");
            Shows<FeedbackRecordList>();
            // The list page shows the sent feedback as a row labelled with its type.
            Assert.True(Phone.WaitFor(() => Phone.Screen().Contains("Label \"Problem\"")));
            Phone.Tap("Problem");
            Shows<DetailedFeedbackMessage>();
            // Tapping that row opens the detail page with the message text.
            Assert.Contains("\"Chips missing after the last hand\"", Phone.Screen());
        }

        [Fact]
        public void AvatarPickedFromTheDefaultsIsSavedAndAPhotoIsUploaded()
        {
            OpenProfile();
            Phone.Tap("ImgPlayerAvatar");
            Phone.Tap("DefaultAvatar2");
            Assert.True(Phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
            Assert.Contains("ImgPlayerAvatar img=DefaultAvatar2", Phone.Screen());
            // Picking a default avatar closes the popup, updates the page and stores the name on
            // the server.
            lock (Server.Lock)
                Assert.Equal("DefaultAvatar2", Player1.ProfileImage);

            string photo = Path.GetTempFileName();
            File.WriteAllBytes(photo, new byte[] { 1, 2, 3, 4 });
            // A four-byte temporary file is queued in Phone.Photos for the camera icon's pick.
            Phone.Photos.Enqueue(photo);
            Phone.Tap("ImgPlayerAvatar");
            Phone.Tap("CameraIcon");
            // After the upload, the image source is an HTTP address on the local server.
            Assert.True(Phone.WaitFor(() => App.objMainUserViewModel.ProfileImageSource.StartsWith("http://127.0.0.1:")));
            lock (Server.Lock)
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, Server.Room.UploadedAvatars[101]);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.Equal("Profile image uploaded successfully", Phone.Toasts.Last());
            Phone.Back();
            Phone.Tap("lblNickName");
            Shows<ProfilePage>();
            // Reopening the profile through the home's nickname label shows the uploaded image
            // source.
            Assert.Contains("ImgPlayerAvatar img=" + App.objMainUserViewModel.ProfileImageSource, Phone.Screen());
            // The temporary file is removed at the end.
            File.Delete(photo);
        }
    }
}
