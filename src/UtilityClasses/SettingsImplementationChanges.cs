/*
 * Keeps the player's preferences in the Plugin.Settings store returned by CrossSettings.Current.
 * Each property reads its value with a default for when nothing has been saved yet, and each
 * setter writes straight to the store. Every key is the property's own name taken with nameof, so
 * renaming a property changes its key and the value saved under the old name is no longer read.
 * Nothing is cached here, so every get goes to the store.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace VelbeTo.UtilityClasses
{
    /// <summary>The player's settings on this device, kept in the settings store between runs.</summary>
    public static class SettingsImplementationChanges
    {
        /// <summary>
        /// Because this is an expression body, CrossSettings.Current is fetched again on each
        /// access rather than held in a field.
        /// </summary>
        static ISettings AppSettings => CrossSettings.Current;

        // Chat: dealer, player and winning-text colours, the font and its size, the emoticons.
        public static string DColor
        {
            // The chat colours are stored as hex text; the dealer colour defaults to cyan and the
            // others to white.
            get => AppSettings.GetValueOrDefault(nameof(DColor), "#00ffff");
            set => AppSettings.AddOrUpdateValue(nameof(DColor), value);
        }

        public static string PColor
        {
            get => AppSettings.GetValueOrDefault(nameof(PColor), "#FFFFFF");
            set => AppSettings.AddOrUpdateValue(nameof(PColor), value);
        }

        public static string WColor
        {
            get => AppSettings.GetValueOrDefault(nameof(WColor), "#FFFFFF");
            set => AppSettings.AddOrUpdateValue(nameof(WColor), value);
        }

        public static string FColor
        {
            get => AppSettings.GetValueOrDefault(nameof(FColor), "#FFFFFF");
            set => AppSettings.AddOrUpdateValue(nameof(FColor), value);
        }

        public static string ChatFontSizeText
        {
            // The size's name and its number are kept under separate keys, defaulting to "Small"
            // and "12"; setting one leaves the other unchanged, so callers must write both
            // together.
            get => AppSettings.GetValueOrDefault(nameof(ChatFontSizeText), "Small");
            set => AppSettings.AddOrUpdateValue(nameof(ChatFontSizeText), value);
        }

        public static string ChatFontSize
        {
            get => AppSettings.GetValueOrDefault(nameof(ChatFontSize), "12");
            set => AppSettings.AddOrUpdateValue(nameof(ChatFontSize), value);
        }

        public static bool DisableEmoticons
        {
            get => AppSettings.GetValueOrDefault(nameof(DisableEmoticons), false);
            set => AppSettings.AddOrUpdateValue(nameof(DisableEmoticons), value);
        }

        // Theme: the table, the face-card deck and the card back.
        public static string TABLENAME
        {
            // Defaults to "GameTable1" until the player picks another table.
            get => AppSettings.GetValueOrDefault(nameof(TABLENAME), "GameTable1");
            set => AppSettings.AddOrUpdateValue(nameof(TABLENAME), value);
        }

        public static string CARDDECK
        {
            // ModCommon.SetFaceCard copies this and BACKCARDNAME into ModCommon, so a change saved
            // here reaches the game table only after SetFaceCard runs again.
            get => AppSettings.GetValueOrDefault(nameof(CARDDECK), "facecards1");
            set => AppSettings.AddOrUpdateValue(nameof(CARDDECK), value);
        }

        public static string BACKCARDNAME
        {
            get => AppSettings.GetValueOrDefault(nameof(BACKCARDNAME), "backcard3");
            set => AppSettings.AddOrUpdateValue(nameof(BACKCARDNAME), value);
        }

        // Language: "en" or "hi"; ShowLangPopup stays "" until a language is first saved.
        public static string Lang
        {
            // Defaults to "en" when no language has been saved.
            get => AppSettings.GetValueOrDefault(nameof(Lang), "en");
            set => AppSettings.AddOrUpdateValue(nameof(Lang), value);
        }

        public static string ShowLangPopup
        {
            get => AppSettings.GetValueOrDefault(nameof(ShowLangPopup), "");
            set => AppSettings.AddOrUpdateValue(nameof(ShowLangPopup), value);
        }

        // General: the four options of the general settings.
        public static bool LogoutOnExit
        {
            get => AppSettings.GetValueOrDefault(nameof(LogoutOnExit), false);
            set => AppSettings.AddOrUpdateValue(nameof(LogoutOnExit), value);
        }

        public static bool DisablePopups
        {
            get => AppSettings.GetValueOrDefault(nameof(DisablePopups), false);
            set => AppSettings.AddOrUpdateValue(nameof(DisablePopups), value);
        }

        public static bool EnableSponsorLink
        {
            get => AppSettings.GetValueOrDefault(nameof(EnableSponsorLink), false);
            set => AppSettings.AddOrUpdateValue(nameof(EnableSponsorLink), value);
        }

        public static bool BlockInvitations
        {
            get => AppSettings.GetValueOrDefault(nameof(BlockInvitations), false);
            set => AppSettings.AddOrUpdateValue(nameof(BlockInvitations), value);
        }

        // Sound and game settings.
        public static bool GameSound
        {
            // Sound is on by default; it is the only flag in this class that defaults to true.
            get => AppSettings.GetValueOrDefault(nameof(GameSound), true);
            set => AppSettings.AddOrUpdateValue(nameof(GameSound), value);
        }

        public static bool AutoMuck
        {
            get => AppSettings.GetValueOrDefault(nameof(AutoMuck), false);
            set => AppSettings.AddOrUpdateValue(nameof(AutoMuck), value);
        }

        /// <summary>The rewards version whose gift popup the player has seen.</summary>
        public static int GiftVersionCode
        {
            // Reads 0 when nothing has been stored, which means no rewards version has been
            // recorded yet.
            get => AppSettings.GetValueOrDefault(nameof(GiftVersionCode), 0);
            set => AppSettings.AddOrUpdateValue(nameof(GiftVersionCode), value);
        }
    }
}
