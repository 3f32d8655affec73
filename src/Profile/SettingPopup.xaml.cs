/*
 * A settings menu popup: it loads a list of menu entries from a ProfilePageViewModel and shows
 * them in the SettingsMenu list. Tapping an entry is routed by its SMenuName to one child popup,
 * which is pushed onto the Rg.Plugins.Popup navigation stack. Most child pages are built once,
 * when this popup is built, and reused for every tap. Change-password and bind-mail pages are
 * built fresh on each open. Each child carries an IsPageOpen flag that is set before the push, so
 * a second tap cannot push the same page twice.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using VelbeTo.UtilityClasses;
using Xamarin.Forms.PlatformConfiguration;
using VelbeTo.ViewModels;
using VelbeTo.NativeControls;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using VelbeTo.ViewModels.Profile;
using VelbeTo.Views.Profile;

namespace VelbeTo.Views.Profile
{
    public partial class SettingPopup : PopupPage
    {
        #region OBJECT
        /// <summary>
        /// Shared view model: it is the BindingContext, and it supplies the menu entries through
        /// ShowSettingList and SettingsMenuList.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        GeneralSettingPopupPage ObjGeneralSettingPopupPage = new GeneralSettingPopupPage();
        SoundSettingPopupPage ObjSoundSettingPopupPage = new SoundSettingPopupPage();
        ThemeSettingPopupPage ObjThemeSettingPopupPage = new ThemeSettingPopupPage();
        GameSettingPopupPage ObjGameSettingPopupPage = new GameSettingPopupPage();
        LanguagePageIOS ObjLanguagePopup = new LanguagePageIOS("Settings");
        SwitchAccountPopup ObjSwitchAccountPopup = new SwitchAccountPopup("SETTINGS");
        ChatSettingPopup ObjChatSettingPopup = new ChatSettingPopup();

        /// <summary>
        /// These two start null and are created only when their entry is tapped, with a new
        /// instance on each open.
        /// </summary>
        Changepassword ObjChangepassword;
        BindMailBox ObjBindMailBox;

        #endregion

        #region CONSTRUCTOR

        public SettingPopup()
        {
            // BindingContext is set before InitializeComponent, so XAML bindings resolve against
            // vm as soon as they are created.
            BindingContext = vm;
            InitializeComponent();

            // The constructor does not wait for this async void call, so the list fills in once
            // ShowSettingList finishes.
            BindDataToSettingsListView();
        }

        #endregion

        #region CLOSE POPUP

        //EVENT FOR CLOSE POPUP
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                //********** CLOSE POPUP PAGE
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    // The call pops whichever popup is on top of the stack. The count check skips
                    // it when the stack is empty. The returned task is not awaited, so the handler
                    // returns before the close animation ends.
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {

            }
        }




        #endregion

        #region FUNCTION BIND SETTINGS LIST

        public async void BindDataToSettingsListView()
        {
            try
            {
                // The list is only available once this call completes, so ItemsSource is assigned
                // after the await rather than before.
                await vm.ShowSettingList();

                SettingsMenu.ItemsSource = vm.SettingsMenuList;
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, which leaves the menu empty instead of
                // crashing the page.
                ModCommon.TraceLog("Error Settings-BindDataToSettingsListView " + ex.Message.ToString());
            }
        }

        #endregion



        #region EVENT WITH LIST VIEW

        //EVENT FOR ITEM TAPPED
        private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A null item is ignored, so no lookup of SMenuName is attempted on it.
                if (e.Item == null) return;

                OnSetttingTap(e.Item);


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Settings-Handle_ItemTapped " + ex.Message.ToString());
            }
        }

        #endregion





        #region FUNCTION FOR OPEN PROFILE POPUPS

        /// <summary>
        /// ObjSettings is dynamic, so SMenuName is resolved at run time. An item without that
        /// member throws, and the outer catch logs it. Names match exactly and are case-sensitive:
        /// "Sound" opens the sound page, while "sound" or an unknown name does nothing.
        /// </summary>
        public async void OnSetttingTap(dynamic ObjSettings)
        {
            try
            {
                //OPEN GENERAL PAGE
                if (ObjSettings.SMenuName == "General")
                {
                    if (ObjGeneralSettingPopupPage.IsPageOpen == false)
                    {
                        // The flag is set before the awaited push, so a second tap during the open
                        // animation sees true and is skipped.
                        ObjGeneralSettingPopupPage.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjGeneralSettingPopupPage, true);
                    }
                }


                //OPEN SOUND PAGE
                else if (ObjSettings.SMenuName == "Sound")
                {
                    if (ObjSoundSettingPopupPage.IsPageOpen == false)
                    {
                        ObjSoundSettingPopupPage.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjSoundSettingPopupPage, true);
                    }
                }

                //OPEN THEME SETTING PAGE
                else if (ObjSettings.SMenuName == "Theme")
                {
                    if (ObjThemeSettingPopupPage.IsPageOpen == false)
                    {
                        ObjThemeSettingPopupPage.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjThemeSettingPopupPage, true);
                    }
                }


                //OPEN PASSWORD PAGE                

                else if (ObjSettings.SMenuName == "Password")
                {
                    try
                    {
                        // This returns only while the previous instance is still flagged open.
                        // Otherwise a new page replaces the old reference.
                        if (ObjChangepassword != null && ObjChangepassword.IsPageOpen == true)
                            return;

                        ObjChangepassword = new Changepassword();
                        ObjChangepassword.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjChangepassword, true);
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error Settings-OnSetttingTap[OPEN CHANNGE PASSWORD] " + ex.Message.ToString());
                    }
                }

                //OPEN GAME PAGE


                else if (ObjSettings.SMenuName == "Game")
                {
                    if (ObjGameSettingPopupPage.IsPageOpen == false)
                    {
                        ObjGameSettingPopupPage.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjGameSettingPopupPage, true);
                    }
                }

                //OPEN LANGUAGE PAGE
                else if (ObjSettings.SMenuName == "Language")
                {
                    if (ObjLanguagePopup.IsPageOpen == false)
                    {
                        ObjLanguagePopup.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjLanguagePopup, true);
                    }
                }

                //OPEN SWITCH ACCOUNT PAGE
                else if (ObjSettings.SMenuName == "SwitchAccount")
                {
                    // The guard reads the flag of the previous instance before the field is
                    // replaced with a new one.
                    if (ObjSwitchAccountPopup.IsPageOpen == false)
                    {
                        // A new one each time: the popup drops its content when it closes.
                        ObjSwitchAccountPopup = new SwitchAccountPopup("SETTINGS");
                        ObjSwitchAccountPopup.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjSwitchAccountPopup, true);
                    }
                }

                //CHAT SETTING PAGE
                else if (ObjSettings.SMenuName == "Chat")
                {
                    if (ObjChatSettingPopup.IsPageOpen == false)
                    {
                        ObjChatSettingPopup.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjChatSettingPopup, true);
                    }
                }


                //OPEN BINDEMAIL PAGE                
                else if (ObjSettings.SMenuName == "BINDEMAIL")
                {
                    try
                    {
                        if (ObjBindMailBox != null && ObjBindMailBox.IsPageOpen == true)
                            return;

                        // This follows the same pattern as the password page: a new page is built
                        // only when there is none or the last one is no longer flagged open.
                        ObjBindMailBox = new BindMailBox();
                        ObjBindMailBox.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjBindMailBox, true);
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error Settings-OnSetttingTap[OPEN BINDEMAIL POPUP] " + ex.Message.ToString());
                    }
                }



            }

            catch (Exception ex)
            {
                // Exceptions from the dynamic lookup and from most pushes end up here. The
                // password and bind-mail branches log through their own inner catches.
                ModCommon.TraceLog("Error Settings-OnSetttingTap " + ex.Message.ToString());
            }
        }



        #endregion



        #region FOR BACK BUTTON

        protected override bool OnBackButtonPressed()
        {
            // Returning false marks the back press as not handled by this page.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // After the page disappears its view tree is released, so this instance would show no
            // content if it were pushed again.
            Content = null;
        }

        #endregion

    }
}
