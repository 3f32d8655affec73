/*
 * Shows one tournament's details in a popup, reloading them from a web API each time the page
 * appears. OnAppearing calls OnSetTourneyData, which awaits GetTourneyInfoData for the record
 * matching TourneyId and then fills a reused observable collection with header and value rows
 * bound to the list view. TourneyId and MyRank must be set before the page appears, since both are
 * read during loading. OnDisappearing clears IsPageOpen, and Dispose releases a SafeFileHandle
 * field once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.WebCall;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TourneyInfo : PopupPage, IDisposable
    {
        #region Class variable

        /// <summary>
        /// Reset to false in OnDisappearing.
        /// </summary>
        public bool IsPageOpen; // it is public variable
        public String TourneyId;
        public String MyRank;
        #endregion

        #region ObservableCollection

        /// <summary>
        /// The same collection serves every appearance of the page; OnSetTourneyData empties it
        /// before each load.
        /// </summary>
        private readonly ObservableCollection<TourneyListClass> TourneyDatalist = new ObservableCollection<TourneyListClass>();

        #endregion
        public TourneyInfo()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            OnSetTourneyData();
        }

        #region OnSet TourneyInfo List
        /// <summary>
        /// Because this is async void, callers cannot await it, so all failures are caught and
        /// logged here.
        /// </summary>
        public async void OnSetTourneyData()
        {
            try
            {
                // Clearing before the await keeps repeated appearances from stacking duplicate
                // rows; a failed or null load leaves the list empty.
                TourneyDatalist.Clear();
                var ObjData = await GetTourneyInfoData();

                // Null arrives only when deserialization yields null; a thrown error in
                // GetTourneyInfoData still returns a non-null default object, so the rows are
                // filled with its default values.
                if (ObjData != null)
                {
                    TourneyDatalist.Add(new TourneyListClass()
                    {
                        HeaderName = "Tournament ID : ",
                        Value = TourneyId
                    });
                    TourneyDatalist.Add(new TourneyListClass()
                    {
                        HeaderName = "Type : ",
                        Value = ObjData.Gametype
                    });
                    TourneyDatalist.Add(new TourneyListClass()
                    {
                        HeaderName = "Limit : ",
                        Value = ObjData.Limit
                    });
                    TourneyDatalist.Add(new TourneyListClass()
                    {
                        HeaderName = "Turn Time : ",
                        Value = ObjData.MoveTime
                    });
                    TourneyDatalist.Add(new TourneyListClass()
                    {
                        HeaderName = "Time Bank : ",
                        Value = ObjData.BonusTime
                    });
                    // Drops the first five characters of MyRank, so "ABCDE12" shows "12", while a
                    // null value or one of five characters or fewer shows "-".
                    TourneyDatalist.Add(new TourneyListClass()
                    {
                        HeaderName = "My Position : ",
                        Value = MyRank != null && MyRank.Length > 5 ? MyRank.Substring(5) : "-"
                    });
                    TourneyDatalist.Add(new TourneyListClass()
                    {
                        HeaderName = "Current Level : ",
                        Value = ObjData.CurrentLevel
                    });
                    TourneyDatalist.Add(new TourneyListClass()
                    {
                        HeaderName = "Next Level : ",
                        Value = ObjData.NextLevel
                    });
                    TourneyDatalist.Add(new TourneyListClass()
                    {
                        HeaderName = "Places Paid : ",
                        Value = ObjData.CurrentPlacesPaid
                    });
                    TourneyDatalist.Add(new TourneyListClass()
                    {
                        HeaderName = "Prize Pool : ",
                        Value = ObjData.TotalPrize
                    });
                    TourneyDatalist.Add(new TourneyListClass()
                    {
                        HeaderName = "Highest Stack : ",
                        Value = ObjData.LargestStack
                    });
                    TourneyDatalist.Add(new TourneyListClass()
                    {
                        HeaderName = "Average Stack : ",
                        Value = ObjData.AverageStack
                    });
                   // ItemsSource is set only after all twelve rows are added, pointing at the same
                   // collection on every load.
                   TourneyInfoList.ItemsSource = TourneyDatalist;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand TourneyInfo OnSetTourneyData() {ex.Message} {ex.StackTrace}");
            }
        }

        private async Task<GetTourneyData> GetTourneyInfoData()
        {
            // Created up front so that a failed call or parse still returns an object instead of
            // null.
            GetTourneyData ObjTourneyInfo = new GetTourneyData();
            try
            {
                TourneyLobbyFilter filter = new TourneyLobbyFilter()
                {
                    TourId = TourneyId
                };
                // Only TourId is set on the filter, so the API lookup depends entirely on
                // TourneyId.
                var ObjResponse = await WebServiceCall.GetDataFromAPI("GetTourneyInfoData", filter);
              // The raw response string is parsed straight into GetTourneyData; any parse
              // exception falls to the catch below.
              ObjTourneyInfo = JsonConvert.DeserializeObject<GetTourneyData>(ObjResponse);
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error TourneyInfo-GetTourneyInfoData " + ex.Message);
            }
            return ObjTourneyInfo;
        }
        #endregion
        #region OnButton Event

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            // Popping is skipped when the popup stack is already empty.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                // The pop is started but not awaited, so the handler returns before the close
                // animation ends.
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        #endregion
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
        /// <summary>
        /// Returns false, reporting the back press as not handled by this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
        #region Dispose Method

        private bool disposed = false;
        /// <summary>
        /// Wraps IntPtr.Zero with ownsHandle set to false, so disposing it releases no operating
        /// system handle.
        /// </summary>
        readonly System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        ~TourneyInfo()
        {
            // The finalizer takes the Dispose(false) path, which leaves the managed handle alone.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes later calls no-ops, so the handle is disposed at most once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }
        #endregion Dispose Method
    }
}
