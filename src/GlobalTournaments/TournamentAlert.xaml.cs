/*
 * Shows a popup for joining one tournament, loads whether the current user may register, and on
 * confirm sends the registration over the app's socket client. OnAppearing shows the name and
 * loads the status into playerRegStatus, which the confirm handler then reads. TourID and TourName
 * must be set before the popup appears, because they are read only at that point. Every exit path
 * except the "already registered" toast raises TournyRegisterCommand. The close button, cancel and
 * confirm paths then pop the popup stack.
 */
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.WebCall;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace VelbeTo.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TournamentAlert : Rg.Plugins.Popup.Pages.PopupPage
    {
        #region ---------Declaration---------

        /// <summary>
        /// Raised with no arguments when the popup is left by close, cancel, back or a successful
        /// confirm, so the page that opened it can react.
        /// </summary>
        public event RegisterCommandDelegate TournyRegisterCommand;
        /// <summary>
        /// Holds the reply from GetRegAllowedStatus for the current showing. It is null until the
        /// first reply arrives and after a failed fetch.
        /// </summary>
        TourRegData playerRegStatus;
        /// <summary>
        /// Sent to the service as a string and written into the register command, so it must hold
        /// the real tournament before the popup appears.
        /// </summary>
        public int TourID = 0;
        public string RegistrationStatus;
        public string TourName;
        /// <summary>
        /// Cleared when the popup leaves the screen, so code holding this instance can tell that it
        /// is no longer shown.
        /// </summary>
        public bool IsPageOpen;
        #endregion

        #region ---------Constructor---------

        public TournamentAlert()
        {
            InitializeComponent();
        }

        #endregion

        #region ---------OnAppearing---------

        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                lblTourneyName.Text = TourName;
                // The status is fetched each time the popup appears, so a confirm tap before the
                // reply arrives finds playerRegStatus null or left from an earlier showing; a
                // failed fetch clears it.
                await GetTournamentRegStatus(TourID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentAlert-OnAppearing " + ex.Message);
            }
        }


        #endregion

        #region ---------GetTournamentRegStatus---------

        /// <summary>
        /// Builds the request filter from the tournament id and the signed-in user's id, then
        /// stores the parsed reply in playerRegStatus.
        /// </summary>
        private async Task GetTournamentRegStatus(int tourid)
        {
            try
            {
                TourneyLobbyFilter objFilter = new TourneyLobbyFilter
                {
                    TourId = tourid.ToString(),
                    UserId = App.objMainUserViewModel.UserId
                };

                // A failed call or bad JSON clears the status, so confirm acts on no old one, and
                // says so.
                string jsonForData = await WebServiceCall.GetDataFromAPI("GetRegAllowedStatus", objFilter);
                playerRegStatus = JsonConvert.DeserializeObject<TourRegData>(jsonForData);
            }
            catch (Exception ex)
            {
                playerRegStatus = null;
                CustomToast.ShortMessage("Something went wrong, Please try again!!");
                ModCommon.TraceLog("Error TournamentAlert-GetTournamentRegStatus " + ex.Message);
            }
        }

        #endregion

        #region ---------OnBtnClosePopup---------

        /// <summary>
        /// Raises the event before it starts closing. ClosePopup is not awaited, so the handler
        /// returns while the pop is still running; its errors are logged inside ClosePopup.
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                TournyRegisterCommand?.Invoke();
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentAlert-OnBtnClosePopup " + ex.Message);
            }
        }
        #endregion
       
        #region ---------OnConfirmButtonnClick---------

        private async void OnConfirmButtonClick(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // A status that has not arrived yet, or that failed to load (a toast said so),
                // makes the tap do nothing.
                if (playerRegStatus != null)
                {
                    // Only "Y" allows registering. Any other value, including null, is treated as
                    // already registered.
                    if (playerRegStatus.REGALWD == "Y")
                    {
                        string strRegisterPlayer = string.Empty;
                        if (Convert.ToDouble(playerRegStatus.MinLimit) == 0.0)
                        {
                            strRegisterPlayer = string.Format("REGISTERPLAYER\t{0}\t{1}\tFREEROLLTICKET\tR\tOS-AM-AN-TR-PC\tO\n", TourID, App.objMainUserViewModel.UserEmail);
                        }
                        else if (Convert.ToDouble(playerRegStatus.MinLimit) >= 0.0)
                        {
                            strRegisterPlayer = string.Format("REGISTERPLAYER\t{0}\t{1}\tFREEROLLTICKET\tR\tOS-AM-AN-TR-PC\tRM\n", TourID, App.objMainUserViewModel.UserEmail);
                        }
                        // With no SendCommand, nothing is sent and the popup stays open without
                        // any message.
                        if (!string.IsNullOrWhiteSpace(strRegisterPlayer) && App.objMainUserViewModel.objAsyncSocketClient.SendCommand != null)
                        {
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(strRegisterPlayer);
                            // Asks for credit info right after the register command, in that order
                            // on the same socket.
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO\n"));
                            TournyRegisterCommand?.Invoke();
                            await ClosePopup();
                        }
                    }
                    else
                    {
                        CustomToast.ShortMessage("You are already Registered for this tournament");
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentAlert-OnConfirmButtonnClick " + ex.Message + ex.StackTrace);
            }
        }
        #endregion
        
        #region ---------OnCancelButtonnClick---------
        /// <summary>
        /// Does the same as the close button: it raises the event first, then starts the close
        /// without awaiting it.
        /// </summary>
        private void OnCancelButtonnClick()
        {
            try
            {
                TournyRegisterCommand?.Invoke();
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentAlert-OnCancelButtonnClick " + ex.Message + ex.StackTrace);
            }
        }
        #endregion
        
        #region ---------ClosePopup---------

        public async Task ClosePopup()
        {
            try
            {
                // Pops only when the stack holds a popup. PopAsync removes the topmost popup,
                // which is this one only if nothing was pushed above it.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentAlert-ClosePopup " + ex.Message + ex.StackTrace);
            }
        }

        #endregion

        #region ---------OnBackButtonPressed---------

        protected override bool OnBackButtonPressed()
        {
            TournyRegisterCommand?.Invoke();
            // Returning false leaves the back press to the default handling, after the event has
            // been raised.
            return false;
        }

        #endregion

        #region ---------OnDisappearing---------

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        #endregion
    }
}
