using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Tournament;
using VelbeTo.Views.CocossharpGameTable.POPUPPAGES;
using Microsoft.Win32.SafeHandles;
using Rg.Plugins.Popup.Services;
using System;
using System.Runtime.InteropServices;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RunningTourneyInfo : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {

        public event PopupCommandDelegate PopupCommand;
        public event PopupCloseDelegate PopupClose;

        #region Private Members

        TournamentViewModel tvm;
        TourneyPlayersData playerDatas;
        public bool IsPageOpen = false;//flag for open page event
        public int TourID;
        // Instantiate a SafeHandle instance.
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        // Track whether Dispose has been called. 
        private bool disposed = false;

        #endregion

        #region Constructors

        public RunningTourneyInfo()
        {
            // The view model must exist before InitializeComponent so the XAML bindings (IsBusy,
            // IsRefreshing, EntryRefreshCommand) resolve against it on first layout.
            tvm = new TournamentViewModel(0);
            BindingContext = tvm;
            InitializeComponent();
            // Any change the view model reports reloads the whole list through the same path as
            // opening the page, so the spinner shows for each reload.
            tvm.UpdateEntryList += () =>
            {
                BindEntryData();
            };
        }

        #endregion

        #region Overrided Methods

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // TourID has to be assigned by the caller before the popup is pushed; it is copied
                // into the view model here, before the first load.
                tvm.TourID = TourID;
                BindEntryData();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RunningTourneyInfo OnAppearing " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// async void, so a caller cannot await the load; failures are caught and logged here and
        /// the spinner is always turned off.
        /// </summary>
        public async void BindEntryData()
        {
            try
            {
                tvm.IsBusy = true;
                playerDatas = await tvm.BindEntryData();
                // The list is replaced wholesale on each load rather than updated item by item.
                EntryListView.ItemsSource = playerDatas;
                tvm.IsBusy = false;
            }
            catch (Exception ex)
            {
                tvm.IsBusy = false;
                ModCommon.TraceLog("Error Tournament-RunningTourneyInfo-LoadData " + ex.Message);
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // PopupClose fires from OnDisappearing, once for every way the popup closes.
                // The stack count is checked so a tap that comes after the popup has already been
                // removed does not pop an empty stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0) { PopupNavigation.Instance.PopAsync(true); }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  RunningTourneyInfo OnBtnClosePopup " + ex.Message + ex.StackTrace);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // Clearing ItemsSource releases the recycled cells and their bindings while the
                // page is hidden; OnAppearing binds the data again.
                EntryListView.ItemsSource = null;
                IsPageOpen = false;
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  RunningTourneyInfo OnDisappearing " + ex.Message + ex.StackTrace);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back button to the popup library's default handling.
            return false;
        }

        #endregion

        #region Destructor

        ~RunningTourneyInfo()
        {
            Dispose(false);
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue 
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the 
        // runtime from inside the finalizer and you should not reference 
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // If disposing equals true, dispose all managed 
                // and unmanaged resources.
                if (disposing)
                {
                    // Dispose managed resources.
                    handle.Dispose();
                }

                // Note disposing has been done.
                disposed = true;
            }
        }

        #endregion

    }
}
