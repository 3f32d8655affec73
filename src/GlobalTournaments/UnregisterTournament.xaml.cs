/*
 * Popup that asks the user to confirm leaving a tournament. On confirm, if the shared socket
 * client's SendCommand exists, it sends an unregister command and a credit-info request, raises
 * TournyRegisterCommand, then closes itself. Back also raises the event.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;
using VelbeTo.ViewModels.Tournament;
using VelbeTo.UtilityClasses;
namespace VelbeTo.Views.GlobalTournaments
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnregisterTournament : Rg.Plugins.Popup.Pages.PopupPage
	{
		TournamentViewModel vm;
		public bool IsPageOpen;
		/// <summary>
		/// Popup confirming withdrawal from tournament tourID; its value becomes vm.TourID through
		/// a dynamic conversion, so a value that cannot convert fails at runtime, not at compile
		/// time.
		/// </summary>
		public UnregisterTournament (object tourID)
		{
			vm= new TournamentViewModel(0);
			vm.TourID = (dynamic)tourID;
			BindingContext = vm ;

			// Runs after BindingContext is set, so the XAML bindings resolve against vm.
			InitializeComponent ();
		}


		void OnBtnClosePopup (object sender, EventArgs args)
		{

			// Pops only when a popup is on the stack; the pop is not awaited.
			if (PopupNavigation.Instance.PopupStack.Count > 0) {
				PopupNavigation.Instance.PopAsync(true);
			}
		}

		async void OnConfirm (object sender, EventArgs args)
		{
			try 
			{
				if (App.objMainUserViewModel.objAsyncSocketClient.SendCommand != null) {
					// Tab-separated and newline-terminated, e.g. TourID 15 gives
					// "UNREGISTERPLAYER\t15\tM\n".
					var unregisterCommand = string.Format ("UNREGISTERPLAYER\t{0}\t{1}\n", vm.TourID,"M");
					App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute (unregisterCommand);
					App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute (string.Format ("CREDITINFO\n"));

					TournyRegisterCommand?.Invoke ();

					if (PopupNavigation.Instance.PopupStack.Count > 0) {
						 await PopupNavigation.Instance.PopAsync (true);
					}
				}
			} catch (System.Exception ex)
			{
				// Errors are only logged; an exception before PopAsync leaves the popup open.
				ModCommon.TraceLog("Error Tournament-OnConfirmButtonnClick " + ex.Message.ToString());
			}
		}
		public event RegisterCommandDelegate TournyRegisterCommand;
		protected override bool OnBackButtonPressed ()
		{
			TournyRegisterCommand?.Invoke ();
			// Returning false keeps the default back handling after listeners are notified.
			return false;
		}
		protected override void OnDisappearing()
		{
			base.OnDisappearing();

			IsPageOpen = false;
		}
	}
}
