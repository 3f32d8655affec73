namespace VelbeTo.Views.IPhone
{
    using VelbeTo.UtilityClasses;
    using VelbeTo.Views.Menu;

    using Rg.Plugins.Popup.Services;

    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Defines the <see cref="IPhoneMenuOption" />.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IPhoneMenuOption : ContentView
    {
        #region Events

        /// <summary>
        /// Defines the OnMenuClicked.
        /// </summary>
        public event GlobalMenunDelegate OnMenuClicked;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IPhoneMenuOption"/> class.
        /// </summary>
        public IPhoneMenuOption()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The OnReloadChipsClick.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="args">The args<see cref="EventArgs"/>.</param>
        private void OnReloadChipsClick(object sender, EventArgs args)
        {
            // The try sits inside the lambda, as in OnLogoutClick, so a failure while it runs on
            // the main thread is caught and logged.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // The refill command is tab-separated fields (command, user email, skin ID),
                    // ended by a newline that marks the end of the command.
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute("REFILLPLAYMONEY" + "\t" + App.objMainUserViewModel.UserEmail + "\t" + App.objMainUserViewModel.SkinID.ToString() + "\n");
                    // Sent after the refill on the same socket so the credit query follows the
                    // top-up request.
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO" + "\n"));
                    // The notice appears as soon as both commands are sent; it does not wait for
                    // any server reply.
                    CustomToast.ShortMessage("Chips reload successfully");

                    // Passing false closes the menu.
                    OnMenuClicked(false);
                }
                catch(Exception ex)
                {
                    ModCommon.TraceLog("Error IPhoneMenuOption OnDashboardClick" + ex.Message.ToString());
                }
            });
        }

        /// <summary>
        /// The OnLogoutClick.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="args">The args<see cref="EventArgs"/>.</param>
        private void OnLogoutClick(object sender, EventArgs args)
        {
            // The try sits inside the async lambda so failures from the awaited popup push are
            // caught and logged.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                     // Awaited so the menu closes only after the popup is pushed; if the push
                     // throws, the menu stays open.
                     await PopupNavigation.Instance.PushAsync(new Views.Profile.SwitchAccountPopup("LOGOUT"), true);
                     OnMenuClicked(false);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error IPhoneMenuOption OnLogoutClick " + ex.Message.ToString());
                }
            });
        }

        #endregion
    }
}
