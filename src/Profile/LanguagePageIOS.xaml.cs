/*
 * Shows a popup where the user picks English or Hindi and applies that choice to the whole app. On
 * appearing, it reads the stored language and highlights the matching button. The language buttons
 * and reset change only the pending choice held in the view model. Confirm or a completed touch
 * saves the choice, switches the app culture, closes all popups and rebuilds the main page.
 * Handlers catch exceptions and write them to the trace log instead of rethrowing.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Profile;
using VelbeTo.Views.LOGIN;
using VelbeTo.Views.Lobby;
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace VelbeTo.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagePageIOS : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Serves as the binding context and holds the pending language, which is only persisted by
        /// SaveLanguageSetting.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        string callFrom;
        public bool IsPageOpen = false;
        public LanguagePageIOS(string CallFrom)
        {
            callFrom = CallFrom;
            // Set before InitializeComponent, so the XAML bindings resolve against vm as soon as
            // they are created.
            this.BindingContext = vm;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // If the stored value is neither "en" nor "hi", SetLangTab leaves the buttons as
                // they are, but vm keeps the stored value.
                vm.SelectedLang = SettingsImplementationChanges.Lang;
                SetLangTab(vm.SelectedLang);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnAppearing " + ex.Message);
            }
        }

        public void OnEnglishBtnClick(object sender, EventArgs args)
        {
            try
            {
                SetLangTab("en");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + ex.Message);
            }
        }

        public void OnHindiBtnClick(object sender, EventArgs args)
        {
            try
            {
                SetLangTab("hi");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + ex.Message);
            }
        }

        /// <summary>
        /// Each language has two stacked buttons, and swapping their opacity between 0 and 1 shows
        /// which one is selected. For "en", EnglishBtn1 and HindiBtn are visible, and "hi" reverses
        /// this. Any other value changes nothing.
        /// </summary>
        private void SetLangTab(string StrBtnName)
        {
            try
            {
                if (StrBtnName == "en")
                {
                    EnglishBtn.Opacity = 0.0;
                    EnglishBtn1.Opacity = 1.0;

                    HindiBtn.Opacity = 1.0;
                    HindiBtn1.Opacity = 0.0;

                    vm.SelectedLang = "en";
                }
                else if (StrBtnName == "hi")
                {
                    EnglishBtn.Opacity = 1.0;
                    EnglishBtn1.Opacity = 0.0;

                    HindiBtn.Opacity = 0.0;
                    HindiBtn1.Opacity = 1.0;

                    vm.SelectedLang = "hi";
                }
            }
            catch(Exception ex)
            {                
                ModCommon.TraceLog("Error Language Settings-SetLangTab " + ex.Message);
            }
        }

        public async void OnConfirm(object sender, EventArgs args)
        {
            try
            {

                // OnSaveClick is async void and is not awaited, so its failures are logged by its
                // own catch rather than this one.
                OnSaveClick();

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-OnConfirm " + ex.Message);
            }
        }

        private async void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Takes the same save path as the confirm button.
                OnSaveClick();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-Handle_TouchCompleted " + ex.Message);
            }
        }

        public async void OnSaveClick()
        {
            try
            {
                SaveLanguageSetting();

                // The settings popups go with the pages beneath them. The main page is replaced,
                // not pushed, so the new culture is used when every page is rebuilt. This only
                // works after SaveLanguageSetting has switched the culture. The old pages'
                // subscriptions go first, or each message would reach the old pages and the new.
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
                ModCommon.UnsubscribeMessage();
                Application.Current.MainPage = new LoginPage(new MainTabPage());

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-OnSaveClick " + ex.Message);
            }
        }

        public void SaveLanguageSetting()
        {
            try
            {
                // The setting is written before the culture is built, so a culture failure below
                // still leaves the new language stored.
                SettingsImplementationChanges.Lang = vm.SelectedLang;

                // Only an empty value is replaced, so any flag stored earlier is kept.
                if (SettingsImplementationChanges.ShowLangPopup == "")
                {
                    SettingsImplementationChanges.ShowLangPopup = "NO";
                }

                // A name that .NET does not recognise throws a CultureNotFoundException here,
                // which is logged, and the current culture stays as it was.
                System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo(vm.SelectedLang);
                Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo = cultureInfo;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-SaveLanguageSetting " + ex.Message);
            }
        }

        public void OnResetButton(object sender, EventArgs args)
        {
            try
            {
                // Selects English only as a pending choice; nothing is stored until the user
                // confirms.
                SetLangTab("en");

                CustomToast.ShortMessage("Language settings Reset successfully!!!");


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-OnResetButton " + ex.Message);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Cleared each time the popup leaves the screen.
            this.IsPageOpen = false;
        }
    }
}
