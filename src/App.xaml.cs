using System;
using System.Globalization;
using System.Reflection;
using Plugin.Multilingual;
using Rg.Plugins.Popup.Services;
using VelbeTo.Splashpage.Classes;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels;
using VelbeTo.Views.CocossharpGameTable.POPUPPAGES;
using VelbeTo.Views.LOGIN;
using VelbeTo.Views.Lobby;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public static MainUserViewModel objMainUserViewModel;

        public static double DefaultFontSize8 = 8;
        public static double DefaultFontSize10 = 10;
        public static double DefaultFontSize11 = 11;
        public static double DefaultFontSize12 = 12;
        public static double DefaultFontSize13 = 13;
        public static double DefaultFontSize14 = 14;
        public static double DefaultFontSize15 = 15;
        public static double DefaultFontSize16 = 16;
        public static double DefaultFontSize17 = 17;
        public static double DefaultFontSize18 = 18;
        public static double DefaultFontSize19 = 19;
        public static double DefaultFontSize20 = 20;
        public static double DefaultFontSize22 = 22;
        public static double DefaultFontSize25 = 25;

        /// <summary>The screen's size, density, scale and status-bar height, as the phone head reports them.</summary>
        public static double DisplayScreenHeight = 640;
        public static double DisplayScreenWidth = 360;
        public static double DSF = 1;
        public static double DisplayScaleX = 1;
        public static double DisplayScaleY = 1;
        public static double BarHeight = 0;

        /// <summary>The size the hand replayer fills: the screen's.</summary>
        public static Size ScalingFactor => new Size(DisplayScreenWidth, DisplayScreenHeight);

        /// <summary>The hand replayer's filter while one is chosen.</summary>
        public static object SelectVisualizationFilter;

        /// <summary>The web call that lists the signed-in player's hands for the hand replayer.</summary>
        public static string UserWithHandsVisualizer => ModCommon.BaseURL + "/api/UserWithHandsVisualizer";

        /// <summary>The signed-in player as the replayer's calls name him: his id and his session's token.</summary>
        public static LoginDetails LoginDetail => new LoginDetails
        {
            UserUniqueId = objMainUserViewModel.UserId,
            UserTokan = new Encryption().Encrypt(objMainUserViewModel.UserEmail + "|" + objMainUserViewModel.Password + "|" + objMainUserViewModel.SkinID)
        };

        public static ImageSource GetImage(string name) => ImageSource.FromFile(name);

        public static void DisplayAlert(string message) => Current.MainPage.DisplayAlert("VelbeTo", message, "OK");

        /// <summary>The phone starts the app here: the login page, which then shows the main tabs.</summary>
        public App()
        {
            InitializeComponent();
            // The texts show in the language the player last saved.
            CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo(SettingsImplementationChanges.Lang);
            objMainUserViewModel = new MainUserViewModel();
            MainPage = new LoginPage(new MainTabPage());
            // The menu's hand replayer.
            MessagingCenter.Subscribe<App, string[]>(this, "OPENVISUALIZERFILTER", (sender, args) => PopupNavigation.Instance.PushAsync(new SelectHandForVisualizer()));
        }

        /// <summary>The navigation bar's menu button: only the page on show opens or closes its side menu.</summary>
        void OnMenuClick(object sender, EventArgs e)
        {
            Element page = PageOf(sender);
            page.GetType().GetMethod("Menuoption")?.Invoke(page, null);
        }

        /// <summary>The page whose navigation bar holds the tapped view.</summary>
        static Element PageOf(object view)
        {
            Element page = (Element)view;
            while (!(page is Page))
                page = page.Parent;
            return page;
        }

        /// <summary>
        /// The navigation bar's nickname, cashier, gift and bell: the page on show handles the tap
        /// with its handler of the name the bar gives.
        /// </summary>
        void OnNavigationBarTap(object sender, EventArgs e)
        {
            Element page = PageOf(sender);
            string handler = (string)((TappedEventArgs)e).Parameter;
            page.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(page, new object[] { sender, e });
        }

        /// <summary>The navigation bar's back button, shown on a page pushed over the app.</summary>
        async void OnBackClick(object sender, EventArgs e)
        {
            await MainPage.Navigation.PopModalAsync();
            objMainUserViewModel.isBackBtnVisible = MainPage.Navigation.ModalStack.Count > 0;
        }
    }
}
