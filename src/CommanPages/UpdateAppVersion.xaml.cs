/*
 * Shows a popup that either asks the user to update the app or says it is under maintenance,
 * picked by the string passed to the constructor. On Android the update button opens a download
 * link for the package, logs the user out, asks the platform to close the app and closes the
 * socket connection. On iOS it opens a store link and enables the button again. The maintenance
 * button runs the same logout and close steps without opening a link. Download progress and
 * completion handlers drive a progress bar, a percentage label and the enabled state of the update
 * image.
 */
using Rg.Plugins.Popup.Services;
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAppVersion : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Fetched only off iOS; it stays null on iOS, or when no platform implementation is
        /// registered.
        /// </summary>
        IDownloader downloader;
        bool IsDownloadComplete;
        int Percentage;
        /// <summary>
        /// Set only outside iOS, so on iOS it keeps the empty string whatever the caller passed.
        /// </summary>
        string FromCall = "";
        public UpdateAppVersion(string CallFrom)
        {
            if (Device.RuntimePlatform != Device.iOS)
            {
                downloader = DependencyService.Get<IDownloader>();
                FromCall = CallFrom;
            }
            InitializeComponent();
            // The comparisons are exact and case-sensitive; any other value leaves the message and
            // both images as the XAML defines them.
            if (CallFrom == "UPDATE")
            {
                if (Device.RuntimePlatform != Device.iOS)
                {
                    lblMessage.Text = "VelbeTo has a new version,Please update it!";
                    ImgUpdate.IsVisible = true;
                    DownloadProgressBar.IsVisible = true;
                    lblPercentage.IsVisible = true;
                }
                else
                {
                    // On iOS the update image appears only when ModCommon.IsIOSApproved is true,
                    // and the progress bar and percentage label are never shown.
                    if (ModCommon.IsIOSApproved)
                    {
                        lblMessage.Text = "VelbeTo has a new version,Please update it!";
                        ImgUpdate.IsVisible = true;
                    }
                }
            }
            else if (CallFrom == "MAINTANANCE")
            {
                lblMessage.Text = "VelbeTo is under maintanance!";
                ImgMaintanance.IsVisible = true;
            }
        }
        private async void OnBtnUpdatePopup(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                ShowActivityIndicator(true);
                // This blocks a second tap while the update is handled. On Android it is never
                // re-enabled here, because the app is closed; on iOS the store is opened and the
                // button is enabled again for a player who comes back without updating.
                ImgUpdate.IsEnabled = false;

                if (Device.RuntimePlatform == Device.Android)
                {
                    // The base URL gets "/VelbeTo.apk" appended. A base that already ends in "/"
                    // would produce a double slash.
                    var downloadUri = new System.Uri(VelbeTo.UtilityClasses.ModCommon.UpdateURL + "/VelbeTo.apk");
                    // openURL swallows its own exceptions, so a failed launch still goes on to the
                    // logout and close below.
                    openURL(downloadUri.ToString());
                    try
                    {
                        // A failed logout or unsubscribe is only logged; the app is still closed.
                        await App.objMainUserViewModel.SendLogout();
                        ModCommon.UnsubscribeMessage();
                    }
                    catch (System.Exception Ex)
                    {
                        ModCommon.TraceLog("ERROR UpdateAppVersion OnBtnYes MESSAGE : " + Ex.Message + " ,STACK TRACE : " + Ex.StackTrace);
                    }
                    // The close is only queued here, so CloseSocketConnection below is reached
                    // without waiting for it.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var closeApp = DependencyService.Get<ICloseApplication>();
                        // Null when no platform implementation is registered, in which case the
                        // app stays open.
                        if (closeApp != null)
                        {
                            closeApp.closeApplication();
                        }
                    });
                    App.objMainUserViewModel.CloseSocketConnection();
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    // A null or malformed link makes the Uri constructor throw; the outer catch
                    // logs it.
                    var downloadUri = new System.Uri(VelbeTo.UtilityClasses.ModCommon.IOSDownloadLink);
                    openURL(downloadUri.ToString());
                    ShowActivityIndicator(false);
                }
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnUpdatePopup" + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Same logout, unsubscribe, close and socket steps as the Android update path, with no
        /// link opened.
        /// </summary>
        private async void OnBtnMaintanance(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                try
                {
                    // The logout is awaited, so the close is only queued after it finishes.
                    await App.objMainUserViewModel.SendLogout();
                    ModCommon.UnsubscribeMessage();
                }
                catch (System.Exception Ex)
                {
                    ModCommon.TraceLog("ERROR UpdateAppVersion OnBtnYes MESSAGE : " + Ex.Message + " ,STACK TRACE : " + Ex.StackTrace);
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    var closeApp = DependencyService.Get<ICloseApplication>();
                    if (closeApp != null)
                    {
                        closeApp.closeApplication();
                    }
                });
                // Runs right after the close is queued, not after it completes.
                App.objMainUserViewModel.CloseSocketConnection();
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnUpdatePopup" + ex.Message.ToString());
            }
        }
        private void OnBtnCanclePopup(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Popping is skipped when the stack is empty. PopAsync is started without being
                // awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnCanclePopup" + ex.Message.ToString());
            }
        }
        private void openURL(string url)
        {
            try
            {
                // Any failure is discarded, so callers get no sign that the link did not open.
                Device.OpenUri(new System.Uri(url));
            }
            catch (System.Exception ex) { }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the hardware back button does not
            // dismiss the popup.
            return true;
        }

        void OnFileDownloaded(object sender, DownloadEventArgs e)
        {
            // Both outcomes only re-enable the update image through ShowActivityIndicator(false).
            if (e.FileSaved)
            {
                ShowActivityIndicator(false);
            }
            else
            {
                ShowActivityIndicator(false);
            }
        }
        void OnProgressValueChanged(object sender, ProgressEventArgs e)
        {
            try
            {
                DownloadProgressBar.Progress = e.ProgressP;

                // Convert.ToInt32 rounds, and an exact half goes to the even neighbour: 0.456
                // gives 46, while 0.125 gives 12.5 and then 12. A value of 1.004 gives 100, which
                // hides the image, marks the download complete and is clamped, so the label reads
                // "100 %".
                Percentage = System.Convert.ToInt32(e.ProgressP * 100);
                if (Percentage >= 100)
                {
                    ImgUpdate.IsVisible = false;
                    IsDownloadComplete = true;
                    Percentage = 100;
                }
                lblPercentage.Text = Percentage.ToString() + " %";
            }
            catch (System.Exception ex)
            {

            }


        }
        /// <summary>
        /// Only false has an effect, enabling ImgUpdate again; true leaves its state unchanged.
        /// </summary>
        public void ShowActivityIndicator(bool IsShow)
        {
            try
            {
                if (IsShow == false)
                {
                    ImgUpdate.IsEnabled = true;
                }
            }
            catch (System.Exception) { };
        }
    }
}
