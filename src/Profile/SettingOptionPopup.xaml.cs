/*
 * One popup layout serves each on/off setting. A subclass passes translation keys for the header
 * and the option, the toast text, and a getter and setter for the stored value. The value is read
 * each time the popup appears, toggled only in memory by taps, and written back by the save
 * button.
 */
using System;
using TouchEffect.EventArgs;
using VelbeTo.LanguageHelpers;
using VelbeTo.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Profile
{
    /// <summary>
    /// A settings popup with one on/off option kept in the settings store: the option shows the
    /// saved value each time the popup appears and is stored on save.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingOptionPopup : ProfilePopup
    {
        readonly Func<bool> load;
        readonly Action<bool> save;
        readonly string savedMessage;
        /// <summary>
        /// The state shown on screen, not yet stored; it is replaced from load each time the popup
        /// appears, so an unsaved toggle is lost.
        /// </summary>
        bool isOn;

        protected SettingOptionPopup(string headerKey, string optionKey, string savedMessage, Func<bool> load, Action<bool> save)
        {
            InitializeComponent();
            lblHeader.Text = Translate(headerKey);
            lblOption.Text = Translate(optionKey);
            this.savedMessage = savedMessage;
            this.load = load;
            this.save = save;
        }

        static string Translate(string key)
        {
            // The translation extension is called directly with no service provider, so each key
            // is looked up once, when the popup is built.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            isOn = load();
            ShowOption();
        }

        void OnOptionClick(object sender, EventArgs args)
        {
            isOn = !isOn;
            ShowOption();
        }

        void ShowOption()
        {
            // Two stacked images; opacity shows exactly one of them, with OptionBtn1 visible when
            // the option is on.
            OptionBtn.Opacity = isOn ? 0 : 1;
            OptionBtn1.Opacity = isOn ? 1 : 0;
        }

        void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // The value is stored before the toast and the close; if save throws, the popup
                // stays open and the toggle is not stored.
                save(isOn);
                CustomToast.ShortMessage(savedMessage);
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SettingOptionPopup-Handle_TouchCompleted " + ex.Message);
            }
        }
    }

    /// <summary>The game sounds on or off.</summary>
    public class SoundSettingPopupPage : SettingOptionPopup
    {
        /// <summary>
        /// Reads and writes the game sound flag in the settings store.
        /// </summary>
        public SoundSettingPopupPage()
            : base("lblSoundSettHdr", "lblGameSound", "Sound settings saved successfully!!!",
                  () => SettingsImplementationChanges.GameSound, value => SettingsImplementationChanges.GameSound = value)
        {
        }
    }

    /// <summary>Losing hands mucked without asking, or not.</summary>
    public class GameSettingPopupPage : SettingOptionPopup
    {
        public GameSettingPopupPage()
            : base("lblGameSettHdr", "lblAutoMuck", "Game settings saved successfully!!!",
                  () => SettingsImplementationChanges.AutoMuck, value => SettingsImplementationChanges.AutoMuck = value)
        {
        }
    }
}
