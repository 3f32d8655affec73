/*
 * Shows a popup with two switchable views: a list of past hands and the action log of one chosen
 * hand. Tapping a list item, or calling OnHandTap directly, fetches that hand's details from a web
 * API. It uses the tournament endpoint when IsTourney is set. It then binds the actions to the
 * details list and writes the hand number and start time into the shared view model. The two
 * toggle images swap which view is visible, and closing the popup clears both lists and raises
 * PopupClose for the caller.
 */
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.GameTables;
using VelbeTo.WebCall;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        /// <summary>
        /// OnAppearing reads this to pick the opening view: if it has any entries, the page opens
        /// on the last-hand details instead of the list.
        /// </summary>
        public ObservableCollection<object> objHandHistoryList;
        /// <summary>
        /// Set back to false in OnDisappearing.
        /// </summary>
        public bool IsPageOpen = false;
        public delegate void PopupCloseDelegate();
        public event PopupCloseDelegate PopupClose;
        public delegate void PopupCommandDelegate(string CommandString, string ObjectParameter);
        public event PopupCommandDelegate PopupCommand;

        public string Blinds = "";
        /// <summary>
        /// HandGameId and TourneyId are parsed with Convert.ToInt32 on each fetch, so they must
        /// hold whole numbers. The tournament id is read only when IsTourney is true.
        /// </summary>
        public string HandGameId = "";
        public string TourneyId = "";
        /// <summary>
        /// Chooses which endpoint OnHandTap calls.
        /// </summary>
        public bool IsTourney = false;

        /// <summary>
        /// View model used as the BindingContext; OnHandTap writes the shown hand number and start
        /// time into it.
        /// </summary>
        GameTablePopupViewModel vm = new GameTablePopupViewModel();

        public PlayerHandHistory()
        {
            // Set before BindingContext and InitializeComponent, so the hand number shows "0" from
            // the first binding pass until a hand is loaded.
            vm.HHCurentHandNo = "0";
            BindingContext = vm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The hand number, blinds and tournament labels are hidden again on every
                // appearance.
                lblHandNumber.IsVisible = false;
                lblHandBlinds.IsVisible = false;
                lblTourId.IsVisible = false;

                LoadHandHistory();

                // When the list is empty, the views keep whatever visibility they already had.
                if (objHandHistoryList.Count > 0)
                {
                    OnClickReturnImage.IsVisible = false;
                    HandHistoryListGrid.IsVisible = false;
                    LastHandDetails.IsVisible = true;
                    OnClickHandHistoryImage.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(String.Format("Hand History OnAppearing() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Shows or hides the loading overlay. OnHandTap calls it with true before the fetch and
        /// with false on both its success and error paths.
        /// </summary>
        public void ShowLoder(bool IsShow)
        {
            try
            {
                if (IsShow)
                {
                    PageLoader.IsVisible = true;
                }
                else
                {
                    PageLoader.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Hand History-ShowLoder " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Switches from the single-hand details to the hand list and swaps the toggle image for
        /// the return image; OnClickReturn does the exact reverse.
        /// </summary>
        private void OnClickHandHistory(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                LastHandDetails.IsVisible = false;
                HandHistoryListGrid.IsVisible = true;

                OnClickHandHistoryImage.IsVisible = false;
                OnClickReturnImage.IsVisible = true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(String.Format("Hand History OnClickHandHistory() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        private void OnClickReturn(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                LastHandDetails.IsVisible = true;
                OnClickHandHistoryImage.IsVisible = true;

                HandHistoryListGrid.IsVisible = false;
                OnClickReturnImage.IsVisible = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(String.Format("Hand History OnClickReturn() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Pops the top popup only when the stack holds one, and the call is not awaited. The close
        /// then runs OnDisappearing, which raises PopupClose.
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {                
                ModCommon.TraceLog(String.Format("Hand History OnBtnClosePopup() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        private void HandHistoryListview_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // The item is read through dynamic, so any type with a HandNumber convertible to
                // int works; for example, HandNumber "42" opens hand 42. An item without that
                // property throws at run time and the error is only logged.
                dynamic TappedHand = e.Item;
                int HandNo = Convert.ToInt32(TappedHand.HandNumber);
                OnHandTap(HandNo);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(String.Format("Hand History HandHistoryListview_ItemTapped() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Holds the last fetched hand; it is overwritten on every tap, even when the fetch fails.
        /// </summary>
        private HandHistoryDetails HandData;
        /// <summary>
        /// This is async void, so callers cannot await it and every error must be caught here.
        /// The loader is hidden on the error path too.
        /// </summary>
        public async void OnHandTap(int CurrentHandNo)
        {
            try
            {
                ShowLoder(true);

                if (IsTourney == false)
                {
                    HandData = await GetHandData(CurrentHandNo);
                }
                else
                {
                    HandData = await GetTourneyHandData(CurrentHandNo);
                }

                // A failed fetch returns a new HandHistoryDetails, and an empty reply parses to
                // null, so this check alone decides whether anything is listed.
                if (HandData?.ObjGamestatus != null)
                {
                    // ToList gives the ListView a new list, so later additions to or removals from
                    // ObjGamestatus do not appear in it.
                    LastHandDetailsListView.ItemsSource = HandData.ObjGamestatus.ToList();

                    if (HandData.ObjGamestatus.Count > 0)
                    {
                        // The start time is taken from the first action whose ActionValues is
                        // empty; with no such action the date is left blank, not the last hand's.
                        List<string> objHandTime = HandData.ObjGamestatus.Where(x => x.ActionValues == "").Select(x => x.TransDate).ToList();
                        // The hand number and date change only when the hand has at least one
                        // action, so an empty hand keeps the previous header.
                        vm.HHCurentHandNo = CurrentHandNo.ToString();
                        vm.HHCurentHandStartDate = objHandTime.FirstOrDefault() ?? "";
                    }
                }

                // The details view is shown even when nothing was loaded, and the list is left
                // hidden.
                LastHandDetails.IsVisible = true;
                HandHistoryListGrid.IsVisible = false;

                OnClickHandHistoryImage.IsVisible = true;
                OnClickReturnImage.IsVisible = false;

                ShowLoder(false);
            }
            catch (Exception e)
            {
                ShowLoder(false);
                ModCommon.TraceLog(String.Format("Hand History OnHandTap() {0} {1}", e.Message.ToString(), e.StackTrace.ToString()));
            }
        }

        /// <summary>
        /// Fetches one cash-game hand. A non-numeric HandGameId, a failed web call or bad JSON is
        /// logged here rather than thrown, so the caller sees no exception. A reply that parses to
        /// null is passed back as null.
        /// </summary>
        private async Task<HandHistoryDetails> GetHandData(int HandNumber)
        {
            HandHistoryDetails ObjHandData = new HandHistoryDetails();
            try
            {
                HandHistoryFilter ObjFilter = new HandHistoryFilter();
                ObjFilter.HandId = HandNumber;
                ObjFilter.GameId = Convert.ToInt32(HandGameId);

                string result = await WebServiceCall.GetDataFromAPI("GetHandDetailsData", ObjFilter);
                ObjHandData = JsonConvert.DeserializeObject<HandHistoryDetails>(result);
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error HandHistory-GetHandData " + e.Message.ToString());
            }
            return ObjHandData;
        }

        /// <summary>
        /// Works like GetHandData but calls the tournament endpoint and also sends TourneyId, which
        /// must parse as an int or the empty object is returned.
        /// </summary>
        private async Task<HandHistoryDetails> GetTourneyHandData(int HandNumber)
        {
            HandHistoryDetails ObjHandData = new HandHistoryDetails();
            try
            {
                HandHistoryFilter ObjFilter = new HandHistoryFilter();
                ObjFilter.HandId = HandNumber;
                ObjFilter.GameId = Convert.ToInt32(HandGameId);
                ObjFilter.TournamentId = Convert.ToInt32(TourneyId);

                string result = await WebServiceCall.GetDataFromAPI("GetTourneyHandDetailsData", ObjFilter);
                ObjHandData = JsonConvert.DeserializeObject<HandHistoryDetails>(result);
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error HandHistory-GetTourneyHandData " + e.Message.ToString());
            }
            return ObjHandData;
        }

        /// <summary>
        /// Both ItemsSource values are cleared so the page drops its bound lists. PopupClose is
        /// raised last, after the page state has been reset.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();

                IsPageOpen = false;

                LastHandDetailsListView.ItemsSource = null;
                HandHistoryListview.ItemsSource = null;

                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(String.Format("Hand History OnDisappearing() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Returning false leaves the back button to its default handling instead of consuming it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
        #region IDisposable Support
        /// <summary>
        /// Wraps a zero handle with ownsHandle set to false, so disposing it never closes an
        /// operating-system handle.
        /// </summary>
        private SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        ~PlayerHandHistory()
        {
            // The finalizer leaves the managed handle alone, and the disposed flag makes repeat
            // calls do nothing.
            Dispose(false);
        }
        private bool disposed=false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// When called from Dispose (disposing true), the handle is disposed; when called from the
        /// finalizer, only the flag is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;
            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }
        #endregion
    }
}
