/*
 * Side-menu view whose tap handlers each open a destination and then raise OnMenuClicked with
 * false. Cashier actions push a CashierHomePage modal carrying a mode string, feedback, settings,
 * account and logout open popups through PopupNavigation, and the visualizer entry sends a
 * MessagingCenter message. Most handlers queue their work with Device.BeginInvokeOnMainThread, so
 * navigation and the event run on the UI thread after the handler returns. The modal handlers
 * first inspect Navigation.ModalStack so the same page type is not stacked twice.
 */
using System;
using System.Linq;
using ModCommon = VelbeTo.UtilityClasses.ModCommon;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using VelbeTo.Views.Cashier;
using VelbeTo.Views.Profile;
using Plugin.Share;

namespace VelbeTo.Views.Menu
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MenuOption : ContentView
	{
		  /// <summary>
		  /// Raised with false by every menu action once its navigation is started. The invite
		  /// action raises it only when sharing is supported.
		  /// </summary>
		  public event GlobalMenunDelegate OnMenuClicked;
 
		public MenuOption ()
		{
			InitializeComponent ();
		}

        void OnDashboardClick(object sender, EventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // A new page is pushed only when no modal is open or the top modal is not a
                    // CashierHomePage. If a CashierHomePage is already on top, no page is created,
                    // and the event still fires.
                    if (this.Navigation.ModalStack.Count == 0 || this.Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                    {
                        App.objMainUserViewModel.isBackBtnVisible = true;
                        // PushModalAsync is not awaited, so OnMenuClicked runs before the page has
                        // finished appearing.
                        Navigation.PushModalAsync(new CashierHomePage("DASHBOARD"));
                    }
                    OnMenuClicked(false);
                });
                
            }
            catch (Exception ex) { ModCommon.TraceLog("Error MenuOption OnDashboardClick" + ex.Message.ToString()); }
        }


        void OnDepositeClick(object sender, EventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // This inner catch logs errors raised when the queued action runs on the main
                    // thread. The outer catch covers only the scheduling call.
                    try
                    {
                        if (this.Navigation.ModalStack.Count == 0 || this.Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                        {
                            App.objMainUserViewModel.isBackBtnVisible = true;
                            // The string is handed only to a newly created page. An existing
                            // CashierHomePage on top, for example one opened with "DASHBOARD", is
                            // left as it is.
                            Navigation.PushModalAsync(new CashierHomePage("DEPOSIT"));
                        }
                        OnMenuClicked(false);
                    }
                    catch (Exception ex) { ModCommon.TraceLog("Error OnDepositeClick_Tapped " + ex.Message.ToString()); }
                });
                
            }
            catch (Exception ex) { ModCommon.TraceLog("Error OnDepositeClick_Tapped " + ex.Message.ToString()); }
        }

        public async void OnInviteClickClick(object sender, EventArgs args)
        {
            try
            {

                // When the share plugin reports no support, nothing opens and OnMenuClicked is not
                // raised.
                if (CrossShare.IsSupported)
                {
                                        Device.BeginInvokeOnMainThread(() =>
                    {
                        OpenProfilePage();
                    });
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error OnInviteClickClick " + ex.Message.ToString()); }
        }

        void OnWithdrawClick(object sender, EventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Same duplicate-page guard as the dashboard, but isBackBtnVisible is left
                    // unchanged here.
                    if (this.Navigation.ModalStack.Count == 0 || this.Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                    {
                        Navigation.PushModalAsync(new CashierHomePage("WITHDRAW"));
                    }
                    OnMenuClicked(false);
                });
                
            }
            catch (Exception ex) { ModCommon.TraceLog("Error OnDepositeClick_Tapped " + ex.Message.ToString()); }
        }

        void OnFeedBackClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    SendFeedback objSendFeedback = new SendFeedback();
                    PopupNavigation.Instance.PushAsync(objSendFeedback, true);
                    OnMenuClicked(false);
                }
                catch (Exception ex) { ModCommon.TraceLog("Error OnFeedBackClick_Tapped " + ex.Message.ToString()); }
            });
        }

        void OnSettingsClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // Awaited, so the event fires only after the popup push completes. A failing
                    // push skips the event and goes to the log.
                    await PopupNavigation.Instance.PushAsync(new SettingPopup(), true);
                    OnMenuClicked(false);

                }
                catch (Exception ex) { ModCommon.TraceLog("Error OnSettingsClick_Tapped " + ex.Message.ToString()); }
            });
        }

        void OnKYCDocumentClick(object sender, EventArgs args)
        {
            PerformAction("KYCDocument");
        }


        void OnMyAccountClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {

                    CommanPages.ProfileWebView myAccountView = new CommanPages.ProfileWebView("MyAccount");
                    // Not awaited, unlike the settings and logout popups, so the event fires as
                    // soon as the push starts.
                    PopupNavigation.Instance.PushAsync(myAccountView, true);
                    OnMenuClicked(false);
                }
                catch (Exception ex) { ModCommon.TraceLog("Error OnMyAccountClick " + ex.Message.ToString()); }
            });
        }

        void OnLogoutClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {

                    await PopupNavigation.Instance.PushAsync(new SwitchAccountPopup("LOGOUT"), true);
                    OnMenuClicked(false);
                }
                catch (Exception ex) { ModCommon.TraceLog("Error OnLogoutClick " + ex.Message.ToString()); }
            });
        }


        void OnVisualizerClick(object sender, EventArgs args)
        {
            // Runs on the calling thread without BeginInvokeOnMainThread and outside any try
            // block. The current Application is cast to App to act as sender.
            MessagingCenter.Send<App, string[]>((App)Application.Current, "OPENVISUALIZERFILTER", new string[] { "0" });
            OnMenuClicked(false);
        }


        /// <summary>
        /// Only "KYCDocument" leads to navigation. Any other name, including null, skips straight
        /// to raising OnMenuClicked.
        /// </summary>
        public void PerformAction(string ActionName)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (ActionName == "KYCDocument")
                    {
                        if (this.Navigation.ModalStack.Count == 0 || this.Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                        {
                            Navigation.PushModalAsync(new CashierHomePage(ActionName));
                        }
                    }
                    OnMenuClicked(false);
                }
                catch (Exception ex) { ModCommon.TraceLog("Error PerformAction Action= " + ActionName + ex.Message.ToString()); }
            });
        }

        /// <summary>
        /// Called from the invite handler on the main thread. It applies the same duplicate guard
        /// as the cashier pages, but checks for ProfilePage.
        /// </summary>
        private void OpenProfilePage()
        {
            if (this.Navigation.ModalStack.Count == 0 || this.Navigation.ModalStack.Last().GetType() != typeof(ProfilePage))
            {
                App.objMainUserViewModel.isBackBtnVisible = true;
                Navigation.PushModalAsync(new ProfilePage());
            }
            OnMenuClicked(false);
        }

    }
}
