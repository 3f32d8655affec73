/*
 * Opens or closes a game table from the active-tables list. Both handlers reset their guard state
 * (IsTapped, or the list's enabled flag and the view model's busy flag) in the catch too, so a
 * failure doesn't leave the list locked.
 */
namespace VelbeTo.Views.Lobby
{
    using Xamarin.Forms;
    
    
    public partial class ActiveTablePage : global::Xamarin.Forms.ContentPage, global::System.IDisposable
    {
        private async void OpenTableFromActiveInner()
        {
            try
            {
                // Past the open-table limit nothing opens and the list stays on show.
                if (global::VelbeTo.Views.GameTables.MultiGameTable.MayOpen(((global::VelbeTo.ViewModels.Lobby.GameLobbyViewModel.ActiveTableTabModel)(this.TableData)).GameTableID))
                {
                    global::VelbeTo.UtilityClasses.ModCommon.ImplemultiTable.NotifyMultiGameTableControl(this.TableData);
                    // When a table view is already open, only the multi-table notification is made
                    // and no show message is sent.
                    if ((global::VelbeTo.UtilityClasses.ModCommon.IsGameTableOpen == false))
                    {
                        global::Xamarin.Forms.MessagingCenter.Send<global::VelbeTo.App, bool>(((global::VelbeTo.App)(global::Xamarin.Forms.Application.Current)), "ShowTableGameTable", true);
                    }
                }
                // The popup closes and IsTapped clears whether or not MayOpen allowed the table.
                global::VelbeTo.UtilityClasses.ModCommon.ClosePopupPage();
                this.IsTapped = false;
            }
            catch (global::System.Exception ex)
            {
                this.IsTapped = false;
                global::VelbeTo.UtilityClasses.ModCommon.TraceLog(("Error ActiveTables-OpenTableFromActive [INNER] " + (ex.Message + ex.StackTrace)));
            }
        }
        
        private async void OnCloseTable(object sender, global::System.EventArgs e)
        {
            try
            {
                this.ActiveTableList.IsEnabled = false;
                this.vm.IsBusy = true;
                // The sender must be a BoxView bound to an ActiveTableTabModel; anything else
                // makes the cast throw, and the catch re-enables the list.
                global::VelbeTo.ViewModels.Lobby.GameLobbyViewModel.ActiveTableTabModel mlobbytable = ((global::VelbeTo.ViewModels.Lobby.GameLobbyViewModel.ActiveTableTabModel)(((BoxView)(sender)).BindingContext));
                if ((mlobbytable.IsTable == true))
                {
                    // A cash table's key is its table id alone, e.g. "57".
                    this.TableID = mlobbytable.tableid.ToString();
                }
                else
                {
                    // A tournament table's key joins both ids: Tournamentid 12 and tableid 3 give
                    // "12-3".
                    this.TableID = (mlobbytable.Tournamentid.ToString() + ("-" + mlobbytable.tableid.ToString()));
                }
                global::Xamarin.Forms.MessagingCenter.Send<global::VelbeTo.App, string>(((global::VelbeTo.App)(global::Xamarin.Forms.Application.Current)), "CloseTableFromActiveList", this.TableID);
                this.ActiveTableList.IsEnabled = true;
                // If this throws, the catch still clears IsBusy.
                this.vm.RemoveWatcherTourney(mlobbytable);
                this.vm.IsBusy = false;
            }
            catch (global::System.Exception ex)
            {
                this.ActiveTableList.IsEnabled = true;
                this.vm.IsBusy = false;
                global::VelbeTo.UtilityClasses.ModCommon.TraceLog(("Error ActiveTab-OnCloseTable " + ex.Message));
            }
        }
    }
}
