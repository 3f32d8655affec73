/*
 * Runs the game lobby page's interaction logic. Tab taps pick a game type, update the view model's
 * button flags and images, set up LobbyFilters and reload the table list. Loaded tables are bound
 * to whichever of two list views is visible, and pinch or rotate gestures swap between them.
 * Header taps re-sort the ring-game tables by buy-in or big blind, switching between ascending and
 * descending. Menu, overlay and filter-panel state lives in the view model, table opening is
 * queued on the main thread and signalled through app-wide messages, and a dispose pattern
 * releases the held handle.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using VelbeTo.UtilityClasses;
using System.Threading.Tasks;

namespace VelbeTo.Views.Lobby
{
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        #region "PROTECTED TABLE ACCESS"


        /// <summary>
        /// Get command for protected table
        /// </summary>
        /// <param name="IsPasswordOK"></param>
        /// <returns></returns>
        private async Task GetProtectedCommand(bool IsPasswordOK)
        {
            // Handles the result of the password check for a protected table. A failed check ends
            // the attempt; a passed check opens the table that was tapped.
            try
            {
                // On a wrong password, IsTapped is cleared so another table tap can start, and the
                // password popup is closed. Nothing is opened.
                if (IsPasswordOK == false)
                {
                    IsTapped = false;
                    await ModCommon.ClosePopupPage();
                    return;
                }

                // IsTapped is left as it is on success. Opening the table is queued on the main
                // thread, so this method returns before OpenTappedGameTable runs. The try block
                // covers only the queuing, not that later call.
                vm.IsBusy = true;

                Device.BeginInvokeOnMainThread(() =>
                {
                    OpenTappedGameTable();
                });
            }
            catch (Exception ex)
            {
                // A failure here also clears IsTapped, so the lobby does not stay locked against
                // further taps.
                IsTapped = false;
                ModCommon.TraceLog("Error Lobby-GetProtectedCommand " + ex.Message.ToString());
            }
        }

        #endregion

        #region " SET TABLE LIMIT "
        /// <summary>
        /// Set Open Table Limit
        /// </summary>
        /// <param name="TableId"></param>
        /// <returns></returns>
        public bool SetOpenTableLimit(string TableId)
        {
            // Decides whether one more table may be opened. A table already in ActiveGameList is
            // always allowed, because reopening it adds no new entry. For example, with
            // MaxTableOpenCount 4 and four active tables, a fifth id gives false, but any of the
            // four active ids gives true.
            try
            {
                // This check must come before the count check, or an already open table would be
                // refused once the limit is reached.
                if (ModCommon.ActiveGameList.ContainsKey(TableId))
                    return true;

                if (ModCommon.ActiveGameList.Count >= ModCommon.MaxTableOpenCount)
                    return false;
                else
                    return true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("GameTable - SetTableLimit {0} {1}", ex.Message, ex.StackTrace));
            }

            // Reached only after an exception has been logged. The method then answers true and
            // does not block the table.
            return true;
        }
        #endregion

        #region " SET GAME TYPE"
        /// <summary>
        /// Set Game Type
        /// </summary>
        /// <param name="FilterType"></param>
        public void SetGameType(string FilterType)
        {
            // Each game-type case works the same way. It marks its own button selected, clears the
            // other button flags and the filter flag, switches its image to the On variant and the
            // rest to Off, then writes the filter's game type code and calls the matching
            // LobbyFilters setup method.
            try
            {
                switch (FilterType)
                {
                    case "ALL":

                        // The guard skips the whole block when this tab is already selected, so a
                        // repeated tap does not set up the filters again. The data reload at the
                        // end of the method still runs.
                        if (vm.BtnAllSelected == false)
                        {
                            vm.BtnAllSelected = true;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;

                            vm.ImageAllSource = "GameLobbyBtnAllOn";
                            vm.ImageTexasSource = "GameLobbyBtnNLHOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";

                            // The All tab is the only case that calls SetGameType on LobbyFilters.
                            // The other tabs call a tab-specific method.
                            LobbyFilters.GameType = "AT";
                            LobbyFilters.SetGameType();
                        }
                        break;
                    case "NLH":
                        if (vm.BtnTexasSelected == false)
                        {
                            vm.BtnTexasSelected = true;
                            vm.BtnAllSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;

                            vm.ImageTexasSource = "GameLobbyBtnNLHOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";

                            LobbyFilters.GameType = "TX";
                            LobbyFilters.SetTexasTab();
                        }
                        break;
                    case "PLO":
                        if (vm.BtnPLOSelected == false)
                        {
                            vm.BtnPLOSelected = true;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;

                            vm.ImagePLOSource = "GameLobbyBtnPLOOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnNLHOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";

                            LobbyFilters.GameType = "OH";
                            LobbyFilters.SetOmahaTab();
                        }
                        break;
                    case "HILO":
                        if (vm.BtnHiLoSelected == false)
                        {
                            vm.BtnHiLoSelected = true;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;

                            vm.ImageHILOSource = "GameLobbyBtnHILOOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnNLHOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";

                            LobbyFilters.GameType = "HILO";
                            LobbyFilters.SetOmahaHILOTab();
                        }
                        break;
                    case "5CARD":
                        if (vm.Btn5CardsSelected == false)
                        {
                            vm.Btn5CardsSelected = true;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;

                            vm.Image5CardsSource = "GameLobbyBtn5CardsOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnNLHOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";

                            LobbyFilters.GameType = "5CARD";
                            LobbyFilters.SetOmaha5CardTab();
                        }
                        break;
                    case "6CARD":
                        if (vm.Btn6CardsSelected == false)
                        {
                            vm.Btn6CardsSelected = true;
                            vm.Btn7CardsSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.BtnFilterSelected = false;

                            vm.Image6CardsSource = "GameLobbyBtn6CardsOn";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnNLHOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";

                            LobbyFilters.GameType = "6CARD";
                            LobbyFilters.SetOmaha6CardTab();
                        }
                        break;
                    case "7CARD":
                        if (vm.Btn7CardsSelected == false)
                        {
                            vm.Btn7CardsSelected = true;
                            vm.Btn6CardsSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.BtnFilterSelected = false;

                            vm.Image7CardsSource = "GameLobbyBtn7CardsOn";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnNLHOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";

                            LobbyFilters.GameType = "7CARD";
                            LobbyFilters.SetOmaha7CardTab();
                        }
                        break;
                    case "FILTER":
                        // Unlike the game-type cases, the filter tab leaves the current game-type
                        // selection alone. It opens the filter panel and the background frame and
                        // hides both menus so they cannot overlap.
                        if (vm.BtnFilterSelected == false)
                        {
                            vm.BtnFilterSelected = true;
                            vm.IsFilterVisible = true;
                            vm.IsBGFrameVisible = true;
                            vm.IsMenuVisible = false;
                            vm.IsIPhoneMenuVisible = false;
                        }
                        break;

                }

                // Every value except FILTER reloads the lobby, including a tab that was already
                // selected and a string that matches no case. Opening the filter panel does not
                // reload, because the filters are applied only when the panel is closed.
                if (FilterType != "FILTER")
                    LoadLobbydata();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("Lobby SetGameType() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Each tab handler passes a fixed key to SetGameType, and that key must match one of its
        /// switch cases. An unmatched key only triggers a reload.
        /// </summary>
        private void OnTabAll_Tapped(object sender, EventArgs e)
        {
            SetGameType("ALL");
        }

        private void OnTabTexas_Tapped(object sender, EventArgs e)
        {
            SetGameType("NLH");
        }

        private void OnTabPLO_Tapped(object sender, EventArgs e)
        {
            SetGameType("PLO");
        }

        private void OnTabHILO_Tapped(object sender, EventArgs e)
        {
            SetGameType("HILO");
        }

        private void OnTab5Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("5CARD");
        }

        private void OnTab6Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("6CARD");
        }

        private void OnTab7Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("7CARD");
        }

        private void OnTabFilter_Tapped(object sender, EventArgs e)
        {
            SetGameType("FILTER");
        }
        #endregion

        #region " DATA LOADING "
        /// <summary>
        /// Load Lobby Data
        /// </summary>
        public async void LoadLobbydata()
        {
            // Because this method is async void, callers such as SetGameType cannot await it. They
            // return while the tables are still loading, and vm.IsBusy is the only sign that the
            // load is still running.
            try
            {
                // The no-data icon is hidden before fetching, and SetDataToList shows it again if
                // no tables come back.
                vm.IsShowNoDataFoundIcon = false;
                vm.IsBusy = true;
                ObjLobbyTables = await vm.GetLobbyTables();
                SetDataToList();
                // IsBusy is cleared on both the success path and the failure path, so the busy
                // indicator cannot stay on after an error.
                vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                ModCommon.TraceLog("Error Lobby-LoadLobbydata " + ex.Message.ToString());
            }
        }
        #endregion

        #region "Custom Methods"

        /// <summary>
        /// Buy In Tap event on header
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnBuyInAscDescTap(object sender, EventArgs e)
        {
            // Clicking the buy-in header switches order each time. The first tap sorts by
            // Max_Limit ascending and the next tap sorts descending. For example, limits 200, 50
            // and 1000 become 50, 200, 1000 and then 1000, 200, 50.
            try
            {
                if (isBuyInAscDscClicked == false)
                {
                    isBuyInAscDscClicked = true;
                    // Max_Limit is converted to double so that values sort by number rather than
                    // by text. The flag is flipped before sorting, so if the sort throws, the next
                    // tap goes the other way anyway. The sorted list replaces RingGameTables and
                    // is then rebound.
                    ObjLobbyTables.RingGameTables = ObjLobbyTables.RingGameTables.OrderBy(x => Convert.ToDouble(x.Max_Limit)).ToList();
                    SetDataToList();
                }
                else
                {
                    isBuyInAscDscClicked = false;
                    ObjLobbyTables.RingGameTables = ObjLobbyTables.RingGameTables.OrderByDescending(x => Convert.ToDouble(x.Max_Limit)).ToList();
                    SetDataToList();
                }
            }
            catch (Exception e1)
            {
                ModCommon.TraceLog(string.Format("Lobby OnBuyInAscDescTap() {0} {1}", e1.Message, e1.StackTrace));
            }
        }

        /// <summary>
        /// Blinds Tap event on header
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnBlindAscDescTap(object sender, EventArgs e)
        {
            // Sorts by BigBlind the same way the buy-in header sorts by Max_Limit, switching
            // between ascending and descending on each tap.
            try
            {
                // This has its own toggle flag, independent of the buy-in header.
                if (isBlindsAscDscClicked == false)
                {
                    isBlindsAscDscClicked = true;
                    ObjLobbyTables.RingGameTables = ObjLobbyTables.RingGameTables.OrderBy(x => Convert.ToDouble(x.BigBlind)).ToList();
                    SetDataToList();
                }
                else
                {
                    isBlindsAscDscClicked = false;
                    ObjLobbyTables.RingGameTables = ObjLobbyTables.RingGameTables.OrderByDescending(x => Convert.ToDouble(x.BigBlind)).ToList();
                    SetDataToList();
                }
            }
            catch (Exception e1)
            {
                ModCommon.TraceLog(string.Format("Lobby OnBlindAscDescTap() {0} {1}", e1.Message, e1.StackTrace));
            }
        }

        /// <summary>
        /// Current Lobby Data To Set
        /// </summary>
        public void SetDataToList()
        {
            // Binds the loaded ring-game tables to the visible list view and clears the hidden
            // one, so only one view holds data at a time. Callers must set visibility first,
            // because the target is chosen here by GameTableList.IsVisible.
            try
            {
                if (ObjLobbyTables != null)
                {
                    if (ObjLobbyTables.RingGameTables != null)
                    {
                        if (GameTableList.IsVisible)
                        {
                            // The source is set to null before the list is assigned again, so the
                            // view rebinds even when a re-sort keeps the same list object
                            // reference.
                            GameTableList.ItemsSource = null;
                            GameTableList.ItemsSource = ObjLobbyTables.RingGameTables;
                            GameTableList2.FlowItemsSource = null;
                        }                            
                        else
                        {
                            GameTableList2.FlowItemsSource = null;
                            GameTableList2.FlowItemsSource = ObjLobbyTables.RingGameTables;
                            GameTableList.ItemsSource = null;
                        }
                       
                        // A non-null list with zero tables still hides the no-data icon. Only a
                        // missing result object or a missing table list shows the icon.
                        vm.IsShowNoDataFoundIcon = false;
                    }
                    else
                    {
                        // When no tables were returned, both views are emptied and the no-data
                        // icon is shown.
                        GameTableList.ItemsSource = null;
                        GameTableList2.FlowItemsSource = null;
                        vm.IsShowNoDataFoundIcon = true;
                    }
                }
                else
                {
                    GameTableList.ItemsSource = null;
                    GameTableList2.FlowItemsSource = null;
                    vm.IsShowNoDataFoundIcon = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Lobby-SetDataToList " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// A rotate gesture on a cell and a completed pinch both lead to the same layout switch.
        /// </summary>
        private void Cell_Rotated(object sender, MR.Gestures.RotateEventArgs e)
        {
            ChangeGameTableStyle();
        }

        private void ChangeGameTable_PinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {

            // Only the completed state acts. A pinch sends many update events, and reacting to
            // each one would flip the layout back and forth.
            if (e.Status == GestureStatus.Completed)
            {
                ChangeGameTableStyle();
            }
        }

        public void ChangeGameTableStyle()
        {
            // The layout does not change while the filter panel is open. Otherwise the two list
            // views take turns being visible.
            try
            {
                if (vm.IsFilterVisible == false)
                {
                    if (GameTableList.IsVisible)
                    {
                        GameTableList.IsVisible = false;
                        GameTableList2.IsVisible = true;
                    }
                    else if (GameTableList2.IsVisible)
                    {
                        GameTableList2.IsVisible = false;
                        GameTableList.IsVisible = true;
                    }
                        
                        // Runs after the visibility change, so the data moves into the view that
                        // has just become visible. If neither view was visible, nothing is
                        // swapped, and the data still binds to GameTableList2 because
                        // GameTableList is hidden.
                        SetDataToList();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChangeGameTableStyle " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// A tap on the background overlay closes whatever is showing. Play-money users have the
        /// iPhone-style menu and other users have the standard menu, which matches the split in
        /// MenuOption_OnMenuClicked.
        /// </summary>
        private void OnImageBGTap(Object sender, EventArgs args)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (vm.IsIPhoneMenuVisible)
                    {
                        vm.IsIPhoneMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }
                else
                {
                    if (vm.IsMenuVisible)
                    {
                        vm.IsMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }

                if (vm.IsLegendinfoVisible)
                    vm.IsLegendinfoVisible = false;

                // Closing the filter panel applies the filters. It then maps the filter's game
                // type code back to a tab key through TabOfGameType, so SetGameType syncs the tab
                // buttons and reloads. If that tab is already selected, only the reload runs.
                if (vm.IsFilterVisible)
                {
                    vm.BtnFilterSelected = false;
                    vm.IsFilterVisible = false;
                    vm.IsBGFrameVisible = false;
                    LobbyFilters.ApplyFilters();
                    SetGameType(TabOfGameType[LobbyFilters.GameType]);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnImageBGTap " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Toggles the filter panel. Closing it reloads the lobby and shows a confirmation toast.
        /// Unlike closing it through the background tap, this path does not call
        /// LobbyFilters.ApplyFilters.
        /// </summary>
        public void ItemClicked_Reset(object sender, EventArgs e)
        {
            try
            {
                if (vm.IsFilterVisible)
                {
                    vm.BtnFilterSelected = false;
                    vm.IsFilterVisible = false;
                    vm.IsBGFrameVisible = false;
                    LoadLobbydata();
                    CustomToast.ShortMessage("Game lobby settings set successfully!!!");
                }
                else
                {
                    // Opening the panel here hides both menus and shows the background frame, the
                    // same way the filter tab does.
                    vm.IsFilterVisible = true;
                    vm.IsBGFrameVisible = true;
                    vm.IsMenuVisible = false;
                    vm.IsIPhoneMenuVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ItemClicked_Reset" + ex.Message.ToString());
            }
        }

        public void OnMainLobbyItemClicked(string SomeData)
        {

        }
        #endregion

        #region " OPEN TABLE FROM ACTIVE"
        /// <summary>
        /// Open Table From Active
        /// </summary>
        /// <param name="TableInfo"></param>
        public void OpenTableFromActive(object TableInfo)
        {
            // The work is queued on the main thread because it changes navigation and UI state.
            // The outer try covers only the queuing. Errors raised inside the queued action are
            // caught by the inner try.
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // The cast to dynamic makes the overload of NotifyMultiGameTableControl be
                        // chosen at run time from the actual type of TableInfo.
                        ModCommon.ImplemultiTable.NotifyMultiGameTableControl((dynamic)TableInfo);

                        // When no game table is on screen yet, the app is asked to show one. On
                        // iOS, the top modal page is popped first.
                        if (ModCommon.IsGameTableOpen == false)
                        {
                            if (Device.RuntimePlatform == Device.iOS)
                            {
                                if (Navigation.ModalStack.Count > 0)
                                {
                                    await Navigation.PopModalAsync();
                                }
                            }
                            MessagingCenter.Send((App)Application.Current, "ShowTableGameTable", true);
                        }

                        // RemoveGameLoadingPage is sent on both the success path and the error
                        // path, so the loading page is dismissed even when opening fails.
                        MessagingCenter.Send((App)Application.Current, "RemoveGameLoadingPage");
                    }
                    catch (Exception ex)
                    {
                        MessagingCenter.Send((App)Application.Current, "RemoveGameLoadingPage");
                        ModCommon.TraceLog("Error Lobby-OpenTableFromActive [INNER] " + ex.Message.ToString() + ex.StackTrace.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Lobby-OpenTableFromActive " + ex.Message.ToString());
            }
        }
        #endregion

        #region " MENU OPTION CLICKED"
        /// <summary>
        /// Menu Option Clicked
        /// </summary>
        /// <param name="IsClick"></param>
        private void MenuOption_OnMenuClicked(bool IsClick)
        {
            // Shows or hides the menu that fits the account type, together with the background
            // frame. That frame is what lets OnImageBGTap close the menu again.
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IsClick)
                    {
                        vm.IsIPhoneMenuVisible = true;
                        vm.IsBGFrameVisible = true;
                    }
                    else
                    {
                        vm.IsIPhoneMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }
                else
                {
                    if (IsClick)
                    {
                        vm.IsMenuVisible = true;
                        vm.IsBGFrameVisible = true;
                    }
                    else
                    {
                        vm.IsMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobby-MenuOption_OnMenuClicked " + ex.Message.ToString());
            }
        }
        #endregion

        #region " SETTING HEADER EVENT"
        /// <summary>
        /// Setting Header Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                // A profile page is pushed only when the modal stack is empty or its top page is
                // not already a ProfilePage, so repeated taps do not stack copies. The push is not
                // awaited.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(VelbeTo.Views.Profile.ProfilePage))
                    {
                        App.objMainUserViewModel.isBackBtnVisible = true;
                        Navigation.PushModalAsync(new VelbeTo.Views.Profile.ProfilePage());
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobby-OnNickname_Tapped " + ex.Message.ToString());
            }
        }
        #endregion

        #region "Dispose Methods"

        /// <summary>
        /// Dispose object
        /// </summary>
        ~NewGameLobby()
        {
            // Called by the finalizer, which passes false so that the handle object is left alone
            // during finalization.
            Dispose(false);
        }

        /// <summary>
        /// Releases the handle, then suppresses the finalizer because cleanup is already done.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated calls do nothing, so Dispose can be called more
            // than once without disposing the handle twice.
            if (disposed)
                return;

            // The handle is disposed only on an explicit Dispose call, not when the method is
            // called from the finalizer.
            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
        #endregion

    }
}
