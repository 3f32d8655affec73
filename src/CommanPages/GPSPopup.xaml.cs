/*
 * Shows a GPS popup in one of two modes, chosen in the constructor: a permission mode or a
 * location-service mode. Allowing turns GPS on through a platform service, except on iOS, and
 * closes the popup. Declining in permission mode opens the app's system settings. Declining in
 * location mode, or closing the popup, shows a toast and raises OnGpsDisallowClicked with "SITOUT"
 * when the player is seated. Every button handler ends by popping the popup with animation.
 */
using System;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using VelbeTo.Models;
using VelbeTo.UtilityClasses;

namespace VelbeTo.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class GPSPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// True selects permission mode, in which declining opens settings instead of raising the
        /// disallow event.
        /// </summary>
        public bool iFromPermission = false;
        /// <summary>
        /// When true, declining or closing raises OnGpsDisallowClicked with "SITOUT" before the
        /// toast is shown.
        /// </summary>
        public bool isPlayerSited = false;

        public event GpsDisallowClickEvent OnGpsDisallowClicked;
        public GPSPopup(bool iFromPermission, bool isPlayerSited)
        {
            InitializeComponent();
            this.iFromPermission = iFromPermission;
            this.isPlayerSited = isPlayerSited;
            // Only one body and button pair is made visible, so the two prompts never show at the
            // same time.
            if (iFromPermission)
            {
                Permissionbutton.IsVisible = true;
                Permissonbody.IsVisible = true;

                Locationbody.IsVisible = false;
                Locationbutton.IsVisible = false;
            }
            else
            {
                Permissionbutton.IsVisible = false;
                Permissonbody.IsVisible = false;

                Locationbody.IsVisible = true;
                Locationbutton.IsVisible = true;
            }
        }

        void AllowedEvent(object sender, EventArgs args)
        {

            IGPSPermission gpsPermissionInstance = DependencyService.Get<IGPSPermission>();

            // On iOS the popup is only dismissed and EnableGPS is not called.
            if (Device.RuntimePlatform != Device.iOS)
            {
                gpsPermissionInstance.EnableGPS();
            }

            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }

        void DontAllowEvent(object sender, EventArgs args)
        {

            if (iFromPermission)
            {
                OpenAppSettings();
            }
            else
            {
                if (isPlayerSited)
                {
                    OnGpsDisallowClicked("SITOUT");
                }
                CustomToast.LongMessage("Need GPS Service To Play on this table");
            }
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }

        void OpenAppSettings()
        {


            // On platforms other than Android and iOS nothing happens.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    {

                        Xamarin.Essentials.AppInfo.ShowSettingsUI();
                        break;
                    }
                case Device.iOS:
                    {
                        Xamarin.Essentials.AppInfo.ShowSettingsUI();
                        break;
                    }
            }
        }

        /// <summary>
        /// Wired to a touch-effect view, this does the same as the location-mode branch of
        /// DontAllowEvent.
        /// </summary>
        private void OnBtnClosePopup(TouchEffect.TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            if (isPlayerSited)
            {
                OnGpsDisallowClicked("SITOUT");
            }
            CustomToast.LongMessage("Need GPS Service To Play on this table");
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }

        /// <summary>
        /// Overload for standard EventArgs senders that behaves the same as the touch version.
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (isPlayerSited)
            {
                OnGpsDisallowClicked("SITOUT");
            }
            CustomToast.LongMessage("Need GPS Service To Play on this table");
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }
    }
}
