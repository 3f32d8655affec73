/*
 * Shows a popup listing one tournament's blind structure, which it loads through a
 * TournamentViewModel. The list is fetched each time the popup appears and again whenever the view
 * model raises UpdateBStructList, and each load replaces the ListView's ItemsSource. Load errors
 * are only logged.
 */
using Xamarin.Forms.Xaml;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Tournament;
using Rg.Plugins.Popup.Services;
using VelbeTo.Models;
using System;

namespace VelbeTo.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TournamentBStructure : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Popup for one tournament's blind structure. tourID is assigned straight to TourID, so
        /// it must be convertible to that property's type at run time or the dynamic assignment
        /// throws.
        /// </summary>
        public TournamentBStructure(dynamic tourID)
        {
            // The view model is built with 0 and then given the tournament id, which must be in
            // place before OnAppearing triggers the first load.
            tvm = new TournamentViewModel(0);
            tvm.TourID = tourID;
            BindingContext = tvm;
            InitializeComponent();

            tvm.UpdateBStructList += () =>
            {
                BindDataToBlindListView();
            };
        }

        TournamentViewModel tvm;
        protected override void OnAppearing()
        {
            base.OnAppearing();
            BindDataToBlindListView();
        }
        TourneyTablesBlindStructure blindStructure;
        /// <summary>
        /// This is async void so that event handlers can call it, and because no caller can observe
        /// its exceptions, they are caught here.
        /// </summary>
        public async void BindDataToBlindListView()
        {
            try
            {
                blindStructure = await tvm.BindDataToBlindListView();
                BlindstructListView.ItemsSource = blindStructure;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Shop-BindDataToListView " + ex.Message.ToString());
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            // The pop runs only if the popup stack is not empty, and PopAsync is not awaited.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
        }

        public bool IsPageOpen;
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
