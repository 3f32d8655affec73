/*
 * Fills the hand-history popup from objHandHistoryList. When entries exist, it shows the hand
 * labels, passes blinds and tourney id to the view model, binds the list and opens the first hand
 * through OnHandTap; otherwise it shows only the no-hands label.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelbeTo.UtilityClasses;
using MR.Gestures;
using Newtonsoft.Json;
using System.Linq.Expressions;
using Color = Xamarin.Forms.Color;

namespace VelbeTo.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        private async Task LoadHandHistory()
        {
            try
            {
                if (objHandHistoryList.Count > 0)
                {
                    lblNoHandsPlayed.IsVisible = false;
                    lblHandNumber.IsVisible = true;
                    lblHandBlinds.IsVisible = true;
                    // Nothing here hides lblTourId for non-tourney play, so it keeps whatever
                    // visibility it already had.
                    if (IsTourney)
                    {
                        lblTourId.IsVisible = true;
                    }
                    vm.HHCurentHandBlinds = Blinds;
                    vm.HHTourId = TourneyId;
                    HandHistoryListview.ItemsSource = objHandHistoryList;
                    // The first entry is read late-bound, so its runtime type must expose
                    // HandNumber; if it doesn't, the exception is logged below.
                    int handNumber = Convert.ToInt32(((dynamic)objHandHistoryList[0]).HandNumber);
                    OnHandTap(handNumber);
                }
                else
                {
                    LastHandDetails.IsVisible = false;
                    HandHistoryListGrid.IsVisible = false;
                    lblNoHandsPlayed.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are only traced, so the popup stays in whatever visibility state it
                // reached before the throw.
                ModCommon.TraceLog(string.Format("Hand History LoadHandHistory() {0} {1}", ex.Message, ex.StackTrace));
            }
        }
    }
}
