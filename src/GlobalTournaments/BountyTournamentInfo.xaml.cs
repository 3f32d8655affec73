/*
 * Shows bounty details for one tournament in a popup. The constructor binds a view model holding
 * the tournament ID. Each appearance fetches that tournament's registration status, copies its
 * bounty fields into the view model, and reveals either the pool or the player labels. The close
 * button and a completed touch both dismiss the topmost popup.
 */
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Tournament;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BountyTournamentInfo : PopupPage
    {
        TournamentViewModel tvm;
        TourRegData playerRegStatus = new TourRegData();
        public bool IsPageOpen = false;
        /// <summary>
        /// A null tourID converts to 0; a non-numeric value throws before the page is built.
        /// </summary>
        public BountyTournamentInfo(object tourID)
        {
            tvm = new TournamentViewModel(0) { TourID = Convert.ToInt32(tourID) };
            // The binding context is set before InitializeComponent, so the XAML bindings resolve
            // against this view model as soon as they are created.
            this.BindingContext = tvm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The call is async void, so OnAppearing returns before the status arrives; errors
                // after the await are logged inside GetTourRegStatus.
                GetTourRegStatus(tvm.TourID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BountyTournamentInfo-OnAppearing " + ex.Message.ToString());
            }
        }


        public async void GetTourRegStatus(long TourID)
        {
            try
            {
                playerRegStatus = await tvm.GetTournamentRegStatus(TourID);
                tvm.BountyType = playerRegStatus.BountyType;
                tvm.BountyFees = playerRegStatus.BountyFee;
                tvm.BountyPool = playerRegStatus.BountyPool;
                tvm.BountyDesc = playerRegStatus.BountyDesc;
                tvm.BountyPlayer = playerRegStatus.BountyPlayer;
                // The check is case-sensitive: "KNOCKOUT" shows the pool labels, while "knockout",
                // null or any other type shows the player labels.
                if (tvm.BountyType == "KNOCKOUT" || tvm.BountyType == "PROGRESSIVE")
                {
                    LblBountyPool.IsVisible = true;
                    LblBountyPoolTxt.IsVisible = true;
                }
                else
                {
                    LblBountyPlayer.IsVisible = true;
                    LblBountyPlayerTxt.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BountyTournamentInfo-GetTourRegStatus " + ex.Message.ToString());
            }
        }
        // ### Methods ###
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            // Popping only when the stack is non-empty keeps a repeated close from acting on an
            // empty stack.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }
        private void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language BountyTournamentInfo-Handle_TouchCompleted " + ex.Message.ToString());
            }
        }

        // ### Overrided Methods ###
        protected override bool OnBackButtonPressed()
        {
            // Returns false without calling the base method, reporting the back press as not
            // handled.
            return false;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}
