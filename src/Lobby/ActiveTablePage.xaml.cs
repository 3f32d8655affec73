/*
 * Shows a lobby list of the player's tables under two tabs, "Active" and "Watcher", fed by one
 * GameLobbyViewModel. The constructor wires the view model's update event and several app-wide
 * MessagingCenter messages to refresh methods, so other parts of the app can trigger a reload or a
 * count update. BindDataToListView fetches tables through the view model, then SetTab points the
 * flow list at vm.Items or vm.WatcherItems according to the remembered ActiveTab and shows the
 * empty-list label when that collection is empty. A menu overlay and tournament frame are shown or
 * hidden per user type, and a tapped table is opened only once per appearance through the IsTapped
 * flag.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Lobby;
using Microsoft.Win32.SafeHandles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActiveTablePage : ContentPage, IDisposable
    {
        /// <summary>
        /// Single view model used both as binding context and as the source of both tab collections
        /// and the busy flag.
        /// </summary>
        private readonly GameLobbyViewModel vm = new GameLobbyViewModel();
        /// <summary>
        /// Remembered so a reload through BindDataToListView restores whichever tab was shown;
        /// SetTab acts only on "Active" and "Watcher".
        /// </summary>
        private string ActiveTab = "Active";
        readonly SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        private string TableID;
        private object TableData;
        /// <summary>
        /// Lets only the first tap open a table; cleared in OnAppearing and in the tap handler's
        /// catch so a later tap can proceed.
        /// </summary>
        private bool IsTapped;
        /// <summary>
        /// Set once Dispose(bool) has run, so repeated calls do nothing.
        /// </summary>
        private bool disposed;

        public ActiveTablePage()
        {
            // Set before InitializeComponent so XAML bindings resolve against vm as they are
            // created.
            BindingContext = vm;
            InitializeComponent();
            // Assigned after InitializeComponent because ActiveTableList is created there.
            ActiveTableList.FlowColumnTemplate = CreateActiveTableTemplate();
            // Raised by the view model to ask for a full reload of the list.
            vm.UpdateActiveTableLobby += () =>
            {
                BindDataToListView();
            };
            // Each subscription is keyed by a message name and App as sender type; the handlers
            // only forward to methods on this page or on the view model.
            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current as
                App, "SetMenuOptionTabActive", (sender) =>
                {
                    Menuoption();
                });

            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current as App,
                "ActiveTableList", (sender) =>
                {
                    GetActiveTablesCount();
                });

            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current as App,
                "LoadValuesAfterLogin", (sender) =>
                {
                    GetActiveTablesCount();
                });

            MessagingCenter.Subscribe<App, TournamentInfo>(Xamarin.Forms.Application.Current as App,
                "AddTourneyWatcherTables", (sender, ObjData) =>
                {
                    vm.AddWatcherTourney(ObjData);
                });

            MessagingCenter.Subscribe<App, string>(Xamarin.Forms.Application.Current as
                App, "RemoveTourneyWatcherTables", (sender, TableId) =>
                {
                    vm.CloseWatcherFromTable(TableId);
                });
            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current as App,
                "ActiveTableListAndCount", (sender) =>
                {
                    // The message handler may run off the UI thread, so the update is posted to
                    // the main thread, and any exception there is swallowed.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            UpdateActivePlayerList();
                        }
                        catch (Exception)
                        {

                        }
                    });
                });
        }

        public async void UpdateActivePlayerList()
        {
            try
            {
                // Refresh runs after a fixed 4000 ms delay, then reloads the count and the list
                // for the current tab.
                await Task.Delay(4000);
                GetActiveTablesCount();
                BindDataToListView();
            }
            catch (Exception)
            {
            }
        }

        public async void GetActiveTablesCount()
        {
            // The count is loaded and kept by the view model; the page itself does not display it
            // here.
            await vm.GetActiveTablesCount();
            Device.BeginInvokeOnMainThread(() =>
            {
            });
        }

        /// <summary>
        /// Flips the menu for the current user type (IPhoneMenuOption for play-money users,
        /// MenuOption otherwise) and sets FrameTourn to the same new state.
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
                else if (MenuOption.IsVisible)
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
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A background tap only closes an open menu; when it is already hidden nothing changes.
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
            catch (Exception e)
            {
                ModCommon.TraceLog("Error OnImageBGTap " + e.Message.ToString());
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Cleared here so a table can be tapped again after returning to this page.
                IsTapped = false;
                BindDataToListView();
                GetActiveTablesCount();
                // The page always appears with the menu and tournament frame hidden.
                MenuOption_OnMenuClicked(false);
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ActiveTab-OnAppearing " + e.Message.ToString());
            }
        }

        public async void BindDataToListView()
        {
            try
            {
                // The busy flag and the disabled list block taps while tables are fetched.
                vm.IsBusy = true;
                ActiveTableList.IsEnabled = false;
                await vm.GetActiveTables();
                // The source is cleared and then reassigned by SetTab, so the list receives the
                // collection again after the fetch.
                ActiveTableList.FlowItemsSource = null;
                SetTab(ActiveTab);
                ActiveTableList.IsEnabled = true;
                vm.IsBusy = false;
            }
            catch (Exception e)
            {
                // On failure the list is re-enabled and the busy flag cleared so the page is not
                // left locked.
                ActiveTableList.IsEnabled = true;
                vm.IsBusy = false;
                ModCommon.TraceLog("Error ActiveTab-BindDataToListView " + e.Message.ToString());
            }
        }

        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }

                // The latest tapped item is stored even when a table is already opening.
                TableData = e.Item;
                // Only the first tap after OnAppearing proceeds, for example a quick double tap
                // shows the loading screen and opens a table once.
                if (!IsTapped)
                {
                    IsTapped = true;
                    await ModCommon.ShowGamePageLoading();
                    OnTableTap();
                }
            }
            catch (Exception ex)
            {
                IsTapped = false;
                ModCommon.TraceLog("Error ActiveTables-Handle_ItemTapped " + ex.Message.ToString());
            }
        }

        public async Task OnTableTap()
        {
            // Opening is posted to the main thread; the returned task finishes once the work is
            // queued, not when the table has opened.
            Device.BeginInvokeOnMainThread(() =>
            {
                OpenTableFromActiveInner();
            });
        }

        private void Active_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetTab("Active");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTables-Active_Clicked " + ex.Message.ToString());
            }
        }

        private void Watcher_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetTab("Watcher");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTables-Watcher_Clicked " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Any other header changes nothing, and when the chosen collection is null the label keeps
        /// its previous state; for example, "Watcher" with zero WatcherItems shows lblActiveTable.
        /// </summary>
        private void SetTab(string Header)
        {
            try
            {
                if (Header == "Active")
                {
                    ImgActiveTabBG.Opacity = 1;
                    ImgWatcherTabBG.Opacity = 0;
                    ActiveTab = "Active";
                    ActiveTableList.FlowItemsSource = vm.Items;
                    if (vm.Items != null)
                    {
                        if (vm.Items.Count > 0)
                        {
                            lblActiveTable.IsVisible = false;
                        }
                        else
                        {
                            lblActiveTable.IsVisible = true;
                        }
                    }
                }
                else if (Header == "Watcher")
                {
                    ImgWatcherTabBG.Opacity = 1;
                    ImgActiveTabBG.Opacity = 0;
                    ActiveTab = "Watcher";
                    ActiveTableList.FlowItemsSource = vm.WatcherItems;
                    if (vm.WatcherItems != null)
                    {
                        if (vm.WatcherItems.Count > 0)
                        {
                            lblActiveTable.IsVisible = false;
                        }
                        else
                        {
                            lblActiveTable.IsVisible = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ActiveTab-SetTab " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Unlike Menuoption, this sets both the menu and the frame directly to IsClick instead of
        /// flipping them.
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
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ActiveTab-MenuOption_OnMenuClicked " + e.Message.ToString());
            }
        }

        /// <summary>
        /// The finalizer passes false so the managed handle is left alone during finalization.
        /// </summary>
        ~ActiveTablePage()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes managed state and removes this object from the finalizer queue.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The handle is disposed only on the explicit Dispose path, never from the finalizer.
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
    }
}
