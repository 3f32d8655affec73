/*
 * Code-behind for the player's profile screen: it binds a ProfilePageViewModel, fills the name, id
 * and avatar from the shared App.objMainUserViewModel, and shows or hides controls according to
 * whether the player uses play money. MessagingCenter messages from App rename the player, reload
 * the values after a login or toggle the menu, until the page leaves the modal stack. Taps open
 * contact, settings, avatar and web-view popups through Rg.Plugins.Popup, mostly guarded by the
 * shared IsClicked flag, or push the Career page modally. There are two menu containers,
 * IPhoneMenuOption for play-money players and MenuOption otherwise, and each menu method picks one
 * by ModCommon.IsPlayMoneyUser and shows or hides FrameTourn together with it.
 */
using System;
using System.Linq;
using VelbeTo.Views.CocossharpGameTable.POPUPPAGES;
using VelbeTo.Views.CommanPages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using System.Runtime.InteropServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Settings;
using VelbeTo.ViewModels.Profile;
using VelbeTo.UtilityClasses;
using VelbeTo.Views.Career;
using System.Net.Http;

namespace VelbeTo.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage, IDisposable
    {
        /// <summary>
        /// Guards the popup and web-view taps against re-entry. It is reset right after the awaited
        /// PushAsync, so it blocks taps that arrive while a push is still running.
        /// </summary>
        bool IsClicked = false;
        /// <summary>
        /// Set by the first Dispose(bool) call, so later calls from Dispose() or the finalizer
        /// return at once.
        /// </summary>
        bool disposed = false;

        /// <summary>
        /// Created with the page, before the constructor body runs, so BindingContext and all the
        /// message handlers share this one instance.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        public ProfilePage()
        {
          
            // Set before InitializeComponent, so the controls it creates inherit vm as their
            // binding context when they are added.
            BindingContext = vm;
           
            // Must run before SetLoadValues and the message handlers, which use named controls
            // such as ImgPrivacyPolicy and MenuOption that this call creates.
            InitializeComponent();

            // The page itself is the subscriber, so it can leave these messages when it is closed
            // (OnDisappearing) without touching other pages' subscriptions.
            MessagingCenter.Subscribe<App, string>(this, "UpdatePlayerNickName", (App sender, string NickName) =>
            {
                // Only the page model changes and App.objMainUserViewModel keeps the email, so a
                // later SetLoadValues puts the email back into lblUserName.
                vm.lblUserName = NickName;
            });

            // SetLoadValues is async void, so this handler returns before the profile image has
            // been fetched.
            MessagingCenter.Subscribe<App>(this, "LoadValuesAfterLogin", (App sender) =>
            {
                SetLoadValues();
            });

            // Each message flips the menu: a visible menu is hidden and a hidden one is shown.
            MessagingCenter.Subscribe<App>(this, "SetMenuOptionTabActive", (App sender) =>
            {
                Menuoption();
            });

            // A page opened after the login shows the player at once.
            SetLoadValues();

        }
        /// <summary>
        /// Handle around IntPtr.Zero that the page does not own, so releasing it closes no file
        /// (descriptor 0 is the process's standard input); its only use is being released in
        /// Dispose(bool).
        /// </summary>
        SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Passing false hides the active menu and FrameTourn, so the page appears with its
                // menu closed whatever state it was left in.
                MenuOption_OnMenuClicked(false);
            }
            catch (Exception Ex)
            {
                // Errors are only traced; the page still appears.
                ModCommon.TraceLog("Error Profile-OnAppearing " + Ex.Message.ToString()); 
            }
        }

        /// <summary>
        /// A page taken off the modal stack, not one that another page covers, stops hearing the
        /// app's messages.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (!Navigation.ModalStack.Contains(this))
            {
                MessagingCenter.Unsubscribe<App, string>(this, "UpdatePlayerNickName");
                MessagingCenter.Unsubscribe<App>(this, "LoadValuesAfterLogin");
                MessagingCenter.Unsubscribe<App>(this, "SetMenuOptionTabActive");
            }
        }

        /// <summary>
        /// A background tap only closes an open menu and never opens one, and FrameTourn is hidden
        /// only when the active menu was visible.
        /// </summary>
        private void OnImageBGTap(object sender, EventArgs args)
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
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error OnImageBGTap " + Ex.Message.ToString());
            }
        }
        #region Set views

        /// <summary>
        /// Toggles the menu that matches the player type; FrameTourn follows that menu, so the two
        /// are always shown or hidden together.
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
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies the identity from App.objMainUserViewModel into the page model, then sets the
        /// avatar and the link visibility by player type. Callers such as the constructor and the
        /// LoadValuesAfterLogin handler cannot await it, and errors from GetProfileImage reach the
        /// catch below and are traced.
        /// </summary>
        public async void SetLoadValues()
        {
            try
            {
                    // The email, not a nickname, fills lblUserName; an UpdatePlayerNickName
                    // message replaces it later.
                    vm.lblUserName = App.objMainUserViewModel.UserEmail;
                    // lblUserId holds text, so the numeric id is converted, for example 42 becomes
                    // "42".
                    vm.lblUserId = App.objMainUserViewModel.UserId.ToString(); 

                // Play-money players get a fixed avatar, written to both the page model and the
                // shared user model because the avatar Image binds to App.objMainUserViewModel.
                // Their privacy, terms and fair-gaming tiles and labels are hidden; a real-money
                // login shows them again.
                if (ModCommon.IsPlayMoneyUser)
                {
                    vm.ProfileImageSource = "DefaultAvatar25";
                    App.objMainUserViewModel.ProfileImageSource = "DefaultAvatar25";
                    ImgPrivacyPolicy.IsVisible = false;
                    PrivacyPolicy.IsVisible = false;
                    ImgTermsofService.IsVisible = false;
                    lblTermsServ.IsVisible = false;
                    ImgFairGame.IsVisible = false;
                    lblFairGame.IsVisible = false;
                }
                else
                {
                    ImgPrivacyPolicy.IsVisible = true;
                    PrivacyPolicy.IsVisible = true;
                    ImgTermsofService.IsVisible = true;
                    lblTermsServ.IsVisible = true;
                    ImgFairGame.IsVisible = true;
                    lblFairGame.IsVisible = true;
                    // Only real-money players fetch their image; the visibility changes above are
                    // already made, so the links still show if this call throws.
                    await vm.GetProfileImage();
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Profile-SetLoadValues " + Ex.Message.ToString());
            }
        }

        #endregion

        private async void OnSendOutContactClick(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    await PopupNavigation.Instance.PushAsync(new ContactPopup());
                    // If PushAsync throws, the catch clears IsClicked, so the tiles stay usable.
                    IsClicked = false;
                }
            }
            catch (Exception Ex)
            {
                IsClicked = false;
                ModCommon.TraceLog("Error Profile-OnSendOutContactClick " + Ex.Message.ToString());
            }
        }
        private async void OnProfileSettingsClick(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    // The guard is shared, so a tap on any guarded tile while this push runs is
                    // ignored.
                    await PopupNavigation.Instance.PushAsync(new SettingPopup());
                    IsClicked = false;
                }
            }
            catch (Exception Ex)
            {
                IsClicked = false;
                ModCommon.TraceLog("Error Profile-OnProfileSettingsClick " + Ex.Message.ToString());
            }
        }
        private void OnStatClick(object sender, EventArgs args)
        {
            try
            {
                #region Fixbug #943631

                // Career is pushed only when the top modal page is not already a Career, so a
                // repeated tap does not stack a second copy. The empty check comes first because
                // Last() throws on an empty stack.
                if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(Career.Career))
                {
                    // Set on the shared user model before the push, so the value is in place when
                    // the Career page is built.
                    App.objMainUserViewModel.isBackBtnVisible = true;
                    // Not awaited, so the handler returns before the page is on the stack.
                    Navigation.PushModalAsync(new Career.Career());
                }
                #endregion
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Profile-OnStatClick " + Ex.Message.ToString());
            }
        }

        private async void OnFairGamingClick(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    // The push is awaited, so a quick second tap finds the guard still set.
                    await PopupNavigation.Instance.PushAsync(new ProfileWebView("FairGaming"), true);
                    IsClicked = false;
                }
            }
            catch (Exception Ex)
            {
                IsClicked = false;
                ModCommon.TraceLog("Error Profile-OnFairGamingClick " + Ex.Message.ToString());
            }
        }

        private async void OnPrivacyPolicyImgClick(object sender, EventArgs args)
        {
            try
            {
                // A key handed to ProfileWebView, like the FairGaming and TermsOfServices keys in
                // the neighbouring handlers.
                string url = "PrivacyPolicy";

                if (!IsClicked)
                {
                    IsClicked = true;
                    await PopupNavigation.Instance.PushAsync(new ProfileWebView(url), true);
                    IsClicked = false;
                }
            }
            catch (Exception Ex)
            {
                IsClicked = false;
                ModCommon.TraceLog("Error Profile-OnPrivacyPolicyImgClick " + Ex.Message.ToString());
            }
        }
        private async void OnTermsofServiceClick(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    await PopupNavigation.Instance.PushAsync(new ProfileWebView("TermsOfServices"), true);
                    IsClicked = false;
                }

            }
            catch (Exception Ex)
            {
                IsClicked = false;
                ModCommon.TraceLog("Error Profile-OnPrivacyPolicyImgClick " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// Only real-money players can change their avatar; for play-money players, who get the
        /// fixed avatar in SetLoadValues, the tap does nothing. This handler does not check or set
        /// IsClicked.
        /// </summary>
        public async void OnNativeProfileImage(object sender, EventArgs args)
        {
            try
            {
                if (!ModCommon.IsPlayMoneyUser)
                {
                    await PopupNavigation.Instance.PushAsync(new SetPlayerAvatarPopup(), true);
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error EditClub-changeProfile " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sets the menu to a fixed state instead of toggling it: true shows the active menu and
        /// FrameTourn, false hides them both. OnAppearing calls it with false.
        /// </summary>
        private void MenuOption_OnMenuClicked(bool IsClick)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IsClick)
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
                    if (IsClick)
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
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Profile-MenuOption_OnMenuClicked " + Ex.Message.ToString());
            }
        }
        #region Dispose
        /// <summary>
        /// The finalizer takes the Dispose(false) path, which leaves the managed handle alone.
        /// </summary>
        ~ProfilePage()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            // Releases the handle, then keeps the finalizer from running Dispose(false)
            // afterwards.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // A repeated call returns here, so Dispose may be called more than once.
            if (disposed)
                return;
            if (disposing)
                handle.Dispose();
            disposed = true;
        }
        #endregion


    }
}
