/*
 * Code-behind for the home lobby page. It binds the page to a GameLobbyViewModel and, on the app's
 * "LoadValuesAfterLogin" message, points the top banner web view at a URL chosen by user type,
 * fetches reward details for non-play-money users and routes admin messages to toasts. The
 * cashier, bell and gift handlers share one IsClicked guard, so only one of their pushes runs at a
 * time. The menu panel and the FrameTourn overlay are shown and hidden together, using
 * IPhoneMenuOption for play-money users and MenuOption otherwise, while the bottom buttons play a
 * press animation and then send a MessagingCenter message to App.
 */
using System;
using System.Linq;
using Microsoft.Win32.SafeHandles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelbeTo.ViewModels.Lobby;
using Rg.Plugins.Popup.Services;
using VelbeTo.Views.GlobalTournaments;
using VelbeTo.Models;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using VelbeTo.UtilityClasses;

namespace VelbeTo.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// View model that serves as the page's BindingContext and supplies reward details to
        /// GetRewardsDetails.
        /// </summary>
        readonly GameLobbyViewModel vm = new GameLobbyViewModel();
        /// <summary>
        /// Shared re-entrancy guard for the cashier, bell and gift taps. It is set before an await
        /// and cleared after it or in the catch, so a second tap during a push is ignored.
        /// </summary>
        bool IsClicked = false;

        /// <summary>
        /// Version of the rewards page last fetched. It stays 0 until GetRewardsDetails succeeds,
        /// and OnGiftTap stores it in settings once the gift popup has been pushed.
        /// </summary>
        int RewardsVersion = 0;
        Animation RequestAnimation = new Animation();
        /// <summary>
        /// Default gift popup target, built from ModCommon.BaseURL when the page is created.
        /// GetRewardsDetails replaces it with the server's PageLink when a result arrives.
        /// </summary>
        string RewardsURL = ModCommon.BaseURL + "/app/rewards.asp";
        string RewardsTitle = "Rewards";
        RewardDetails ObjRewardsData;
        /// <summary>
        /// Web view sources created once in the constructor; SetLeaderBoardPage only changes their
        /// Url values each time it runs.
        /// </summary>
        UrlWebViewSource TopBannerSource;
        UrlWebViewSource BottomBannerSource;
        /// <summary>
        /// Blank dark HTML page that SetLeaderBoardPage assigns to the top banner before it picks a
        /// URL source.
        /// </summary>
        HtmlWebViewSource htmlSource;

        // Flag: Has Dispose already been called?
        bool disposed = false;
        // Instantiate a SafeHandle instance.
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        public HomeLobby()
        {
            TopBannerSource = new UrlWebViewSource();
            BottomBannerSource = new UrlWebViewSource();
            htmlSource = new HtmlWebViewSource();
            htmlSource.Html = @"
                <!DOCTYPE html>
                <html>
                    <head>
                        <style>
                            body {
                                         margin:0;padding:0;font-size:20; text-align:justify;
                                         background-color: #0A0A0A;
                            }
                        </style>
                    </head>
                    <body>
                    </body>
                </html>"
            ;
            // The binding context is set before InitializeComponent, so bindings declared in the
            // XAML resolve against vm as soon as the page loads.
            BindingContext = vm;
            InitializeComponent();
            // Runs each time the app sends "LoadValuesAfterLogin", so every step below repeats on
            // each such message; the DisplayAdminMessages handler is replaced, not added again.
            MessagingCenter.Subscribe<App>(Application.Current, "LoadValuesAfterLogin", (sender) => {
                try
                {
                    SetLeaderBoardPage();
                    // Reward details and the notification popup are only loaded for users who are
                    // not play-money users.
                    if (!ModCommon.IsPlayMoneyUser)
                    {
                        GetRewardsDetails();
                        if (App.objMainUserViewModel.IsNotification)
                        {
                            ShowNotifications();
                        }
                    }
                    if (App.objMainUserViewModel != null)
                    {
                        App.objMainUserViewModel.DisplayAdminMessages -= DisplayAdminMSG;
                        App.objMainUserViewModel.DisplayAdminMessages += DisplayAdminMSG;
                    }

                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error HomePage MessagingCenter LoadValuesAfterLogin " + ex.Message.ToString());
                }
            });
            // A "SetMenuOptionTabActive" message flips the menu's visibility through Menuoption,
            // the same toggle the menu button uses.
            MessagingCenter.Subscribe<App>(Application.Current, "SetMenuOptionTabActive", (sender) => {
                Menuoption();
            });            
        }
        /// <summary>
        /// Queues the notification banner popup on the main thread. Because the push runs later,
        /// its errors are caught and logged inside the lambda instead of reaching the caller.
        /// </summary>
        private void ShowNotifications()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await PopupNavigation.Instance.PushAsync(new CommanPages.NotificationBaners());
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error HomePage-ShowNotifications " + ex.Message.ToString());
                }
            });
        }

        /// <summary>
        /// Every time the page appears, the menu and overlay are forced hidden by passing false,
        /// whatever state they were left in.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                MenuOption_OnMenuClicked(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage-OnAppearing " + ex.Message.ToString());
            }
        }

        async void OnOpenCashierTapped(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    // The Count check short-circuits before Last(), which would throw on an empty
                    // stack. The type check skips the push when a CashierHomePage is already the
                    // top modal, so repeated taps do not stack copies.
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(Views.Cashier.CashierHomePage))
                    {
                        await Navigation.PushModalAsync(new Views.Cashier.CashierHomePage("DEPOSIT"));
                    }
                    // Reset after the await completes, and also when the push was skipped, so the
                    // next tap is accepted.
                    IsClicked = false;
                }
            }
            catch (Exception ex)
            {
                IsClicked = false;
                ModCommon.TraceLog("Error HomePage OnOpenCashierTapped " + ex.Message.ToString());
            }
        }
        async void OnBellTap(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    await PopupNavigation.Instance.PushAsync(new CommanPages.NotificationBaners());
                    IsClicked = false;
                }
            }
            catch (Exception ex)
            {
                IsClicked = false;
                ModCommon.TraceLog("Error HomePage OnBellTap " + ex.Message.ToString());
            }
        }
        async void OnGiftTap(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    await PopupNavigation.Instance.PushAsync(new CommanPages.GiftPopup(RewardsTitle, RewardsURL));
                    IsClicked = false;
                    // Recorded only after the popup push completes without throwing. If
                    // GetRewardsDetails has not finished yet, this stores the default 0.
                    SettingsImplementationChanges.GiftVersionCode = RewardsVersion;

                }
            }
            catch (Exception ex)
            {
                IsClicked = false;
                ModCommon.TraceLog("Error HomePage OnBellTap " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Tapping the background can only hide the menu and overlay, never show them. Which panel
        /// it hides depends on IsPlayMoneyUser, matching Menuoption.
        /// </summary>
        void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IPhoneMenuOption.IsVisible)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage OnImageBGTap " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Toggles the menu and overlay together. It is called when the navigation bar's menu
        /// button is tapped on this page.
        /// </summary>
        public void Menuoption()
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {

                    if (IPhoneMenuOption.IsVisible)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage Menuoption " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// The tapped item is passed as dynamic, so TourID and Password on it are resolved at run
        /// time inside OpenTourneyLobby.
        /// </summary>
        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item != null)
                {
                    OpenTourneyLobby((dynamic)e.Item);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-Handle_ItemTapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Schedules the tournament details push on the main thread and returns without waiting for
        /// it. The outer catch only covers the scheduling; run-time binding errors on
        /// TournamentData and push failures surface in the inner catch.
        /// </summary>
        public async Task OpenTourneyLobby(dynamic TournamentData)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // The same top-of-stack check as the cashier tap: nothing is pushed when a
                        // TournamentGameDetails page is already the top modal.
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(TournamentGameDetails))
                        {
                            // The second argument is passed as true for every push from this page.
                            await Navigation.PushModalAsync(new TournamentGameDetails(TournamentData.TourID, true, TournamentData.Password));
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error HomeLobby-OpenTourneyLobby[INNER] " + ex.Message.ToString());
                    }
                });

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby OpenTourneyLobby" + ex.Message.ToString() + ex.StackTrace.ToString());
            }
        }


        /// <summary>
        /// Handler for the view model's DisplayAdminMessages event. It marshals the toast to the
        /// main thread, whichever thread raised the event.
        /// </summary>
        private void DisplayAdminMSG(string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    CustomToast.ShortMessage(message);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error HomeLobby DisplayAdminMSG" + ex.Message.ToString() + ex.StackTrace.ToString());
                }
            });

        }

        /// <summary>
        /// Sets the menu and overlay to an explicit state instead of toggling: true shows both and
        /// false hides both, on the panel that matches the user type.
        /// </summary>
        void MenuOption_OnMenuClicked(bool IsClick)
        {
            try
            {

                if (ModCommon.IsPlayMoneyUser)
                {

                    if (IsClick == true)
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (IsClick == true)
                    {
                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                    else
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-MenuOption_OnMenuClicked " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Chooses banner URLs by user type: play-money users get the iOS top-banner page for both
        /// sources, and other users get the Android top and bottom pages. In both cases only
        /// TopBannerSource is assigned to the top banner web view.
        /// </summary>
        public async void  SetLeaderBoardPage()
        {
         
            try
            {
                Encryption objEncryption = new Encryption();
                var inputtxt = "name=" + App.objMainUserViewModel.UserEmail + "&id=" + App.objMainUserViewModel.SkinID;
                var encryptedInput = objEncryption.Encrypt(inputtxt);
                // The blank dark page is assigned first; whichever branch below runs then replaces
                // it with TopBannerSource.
                CV_TopAdvertiseBanner.Source = htmlSource;
                if (ModCommon.IsPlayMoneyUser)
                {
                    TopBannerSource.Url = ModCommon.BaseURL + "/APP/mobile/topbanner-ios.asp";
                    BottomBannerSource.Url = ModCommon.BaseURL + "/APP/mobile/topbanner-ios.asp";
                    CV_TopAdvertiseBanner.Source = TopBannerSource;
                }
                else
                {
                    TopBannerSource.Url = ModCommon.BaseURL + "/APP/mobile/topbanner-android.asp";
                    BottomBannerSource.Url = ModCommon.BaseURL + "/APP/mobile/bottombanner-android.asp";
                    CV_TopAdvertiseBanner.Source = TopBannerSource;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage SetLeaderBoardPage " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fetches reward details and, when a result comes back, replaces the default title, URL
        /// and version that OnGiftTap uses. A null result keeps the defaults, for example
        /// "Rewards", the rewards.asp URL and version 0.
        /// </summary>
        public async void GetRewardsDetails()
        {
            try
            {
                ObjRewardsData = await vm.GetRewardDetails();
                if (ObjRewardsData != null)
                {
                    RewardsTitle = ObjRewardsData.Title;
                    RewardsURL = ObjRewardsData.PageLink;
                    // A null Version converts to 0. A value that cannot be converted throws, and
                    // the catch logs it after Title and PageLink have already been applied, so the
                    // version keeps its earlier value.
                    RewardsVersion = Convert.ToInt32(ObjRewardsData.Version);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-GetRewardsDetails " + ex.Message.ToString());
            }

        }

        public void PlayNewGiftAnimation()
        {
        }

        internal Animation GiftAnimation()
        {
            return new Animation();
        }
        /// <summary>
        /// The back-button flag is set on the shared user view model before the profile page is
        /// pushed modally.
        /// </summary>
        private void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                App.objMainUserViewModel.isBackBtnVisible = true;
                Navigation.PushModalAsync(new Profile.ProfilePage());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-OnNickname_Tapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Each bottom button shrinks to 60% over 100 ms and grows back over another 100 ms, a
        /// press effect of about 200 ms, before it sends its message.
        /// </summary>
        private async void Onbtn_cashgamesClick(object sender, EventArgs e)
        {
            try
            {
                await btncashgames.ScaleTo(0.6, 100, Easing.Linear);
                await btncashgames.ScaleTo(1, 100, Easing.Linear);
                MessagingCenter.Send<App>((App)Application.Current, "SETCASHGAMEPAGE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }
        }
        /// <summary>
        /// Sends the same "SETTURNIESPAGE" message as Onbtn_TourniesClick, so both buttons lead to
        /// the same handling in App.
        /// </summary>
        private async void Onbtn_freerollsClick(object sender, EventArgs e)
        {
            try
            {
                await btnfreerolls.ScaleTo(0.6, 100, Easing.Linear);
                await btnfreerolls.ScaleTo(1, 100, Easing.Linear);
                MessagingCenter.Send<App>((App)Application.Current, "SETTURNIESPAGE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }
        }
        private async void Onbtn_cashierClick(object sender, EventArgs e)
        {
            try
            {
                await btnCashier.ScaleTo(0.6, 100, Easing.Linear);
                await btnCashier.ScaleTo(1, 100, Easing.Linear);
                // Play-money users only get a toast here. Other users have the back-button flag
                // set before App is asked to open the cashier page.
                if (ModCommon.IsPlayMoneyUser)
                {
                    CustomToast.LongMessage("Coming Soon ...!");
                }
                else
                {
                    App.objMainUserViewModel.isBackBtnVisible = true;
                    MessagingCenter.Send<App>((App)Application.Current, "OpenCashierPage");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }
        }
        private async void Onbtn_TourniesClick(object sender, EventArgs e)
        {
            try
            {
                await btnTournies.ScaleTo(0.6, 100, Easing.Linear);
                await btnTournies.ScaleTo(1, 100, Easing.Linear);
                MessagingCenter.Send<App>((App)Application.Current, "SETTURNIESPAGE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }
        }
        /// <summary>
        /// The finalizer passes false, so only the disposed flag changes and the handle is left for
        /// its own finalization.
        /// </summary>
        ~HomeLobby()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes the handle, then suppresses the finalizer, so the cleanup does not run a second
        /// time.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here after the first, so the handle is disposed at
            // most once.
            if (disposed)
                return;

            if (disposing)
            {
                // The handle was created with IntPtr.Zero and ownsHandle set to false, so
                // disposing it does not close any underlying operating-system handle.
                handle.Dispose();
            }
            disposed = true;
        }

    }
}
