/*
 * Shows one tournament by building a TournamentViewModel for its ID, binding the page to it and
 * filling the player and table lists in LoadTournament. LoadTournament runs each time the page
 * appears, when the view model raises UpdateEntryList, and when a registration or unregistration
 * popup fires TournyRegisterCommand. The touch handlers push popups from the shared
 * PopupNavigation stack, each with IsPageOpen set. Every way out of the page calls Dispose, which
 * unhooks the view model event and empties both lists; the close and table handlers pop the page
 * first and dispose after. The player rows are built in code by CreatePlayerCell.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using VelbeTo.Models;
using VelbeTo.NativeControls;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Lobby;
using VelbeTo.ViewModels.Tournament;
using VelbeTo.Views.GameTables;
using VelbeTo.Views.Lobby;
using Xamarin.Forms;

namespace VelbeTo.Views.GlobalTournaments
{
	/// <summary>
	/// A tournament's own page: its details, its players and running tables, and the actions that
	/// open the registration, blind structure, bounty and live result popups. It loads again when a
	/// registration popup is done and when the server tells of a change to the tournament.
	/// </summary>
	public partial class TournamentGameDetails : ContentPage, IDisposable
	{
		/// <summary>
		/// Shared by every handler: TourInfo, TourID and IsBusy are all read or set through this
		/// view model.
		/// </summary>
		readonly TournamentViewModel tvm;
		/// <summary>
		/// A null or empty password means OnRegister opens the registration directly with no
		/// password panel.
		/// </summary>
		readonly string Password;

		/// <summary>The lobbies open the page with IsFromLobby true, and the tournament's password (none for an open one).</summary>
		public TournamentGameDetails (int TourID, bool IsFromLobby, string Password)
		{
			tvm = new TournamentViewModel (TourID);
			this.Password = Password;
			// Set before InitializeComponent, so the bindings the XAML creates resolve against the
			// view model at once.
			BindingContext = tvm;
			InitializeComponent ();
			// The list views exist only after InitializeComponent, so their templates must be
			// assigned after it.
			PlayerListView.ItemTemplate = new DataTemplate (CreatePlayerCell);
			TableListView.ItemTemplate = new DataTemplate (() => new TableCellTemplate ().LoadDataTemplate ());
			// The matching unsubscribe is in Dispose; until it runs, every change the view model
			// reports reloads this page's lists.
			tvm.UpdateEntryList += LoadTournament;
		}

		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			// Fetches again on every appearance rather than once, so returning to the page shows
			// current data.
			LoadTournament ();
		}

		/// <summary>
		/// Async void so it can be handed directly to parameterless events. The three calls run in
		/// order. If one throws, the lists it did not reach keep their previous sources, and the
		/// error is only traced.
		/// </summary>
		async void LoadTournament ()
		{
			try {
				tvm.IsBusy = true;
				await tvm.GetTournamentDetails ();
				PlayerListView.ItemsSource = await tvm.BindEntryData ();
				TableListView.ItemsSource = await tvm.GetTourneyTables ();
			} catch (Exception ex) {
				ModCommon.TraceLog ("Error TournamentGameDetails-LoadTournament " + ex.Message);
			}
			// Outside the try, so the busy flag clears after both success and a caught failure.
			tvm.IsBusy = false;
		}

		/// <summary>A private tournament asks for its password before the registration.</summary>
		async void OnRegister (VisualElement sender, TouchCompletedEventArgs args)
		{
			// TourInfo stays null until GetTournamentDetails succeeds, so a tap before the first
			// load does nothing.
			if (tvm.TourInfo == null)
				return;
			if (string.IsNullOrEmpty (Password)) {
				await OpenRegistration (tvm.TourInfo);
				return;
			}
			// The panel gets the password as an anonymous object with a Password property and
			// reports through ProtectedTableCommand; registration opens only on a true result.
			var panel = new PasswordProtectedPanel (new { Password });
			panel.ProtectedTableCommand += async IsPasswordOK => {
				if (IsPasswordOK)
					await OpenRegistration (tvm.TourInfo);
			};
			await PopupNavigation.Instance.PushAsync (panel);
		}

		/// <summary>
		/// A free roll that takes no ticket, tourney chips or VIP points offers no way to pay, so
		/// it asks only for a confirmation; any other tournament offers its ways to pay.
		/// </summary>
		async Task OpenRegistration (TournamentInfo info)
		{
			// The flags are "Y" strings or booleans. For example, IsFreeRoll "Y", AcceptTicket "N"
			// and both allow flags false picks TournamentAlert. Any one of those differing picks
			// TournamentRegistration.
			if (info.IsFreeRoll == "Y" && info.AcceptTicket != "Y" && !info.IsAllowRegWithTournyChip && !info.IsAllowRegWithVIPPoints) {
				var alert = new TournamentAlert { TourID = tvm.TourID, TourName = info.TournamentName, IsPageOpen = true };
				// Both popups call back into LoadTournament, so the entry list shows the new
				// registration.
				alert.TournyRegisterCommand += LoadTournament;
				await PopupNavigation.Instance.PushAsync (alert);
			} else {
				var registration = new TournamentRegistration { tournamentInfo = info, IsPageOpen = true };
				registration.TournyRegisterCommand += LoadTournament;
				await PopupNavigation.Instance.PushAsync (registration);
			}
		}

		async void OnUnregister (VisualElement sender, TouchCompletedEventArgs args)
		{
			// Hooked to LoadTournament like the registration popups, so the player list drops the
			// entry after unregistering.
			var unregister = new UnregisterTournament (tvm.TourID) { IsPageOpen = true };
			unregister.TournyRegisterCommand += LoadTournament;
			await PopupNavigation.Instance.PushAsync (unregister);
		}

		async void OnBlindStructure (VisualElement sender, TouchCompletedEventArgs args)
		{
			// This and the next two popups only show information and attach no reload callback.
			await PopupNavigation.Instance.PushAsync (new TournamentBStructure (tvm.TourID) { IsPageOpen = true });
		}

		async void OnBountyInfo (VisualElement sender, TouchCompletedEventArgs args)
		{
			await PopupNavigation.Instance.PushAsync (new BountyTournamentInfo (tvm.TourID) { IsPageOpen = true });
		}

		async void OnLiveResult (VisualElement sender, TouchCompletedEventArgs args)
		{
			await PopupNavigation.Instance.PushAsync (new RunningTourneyInfo { TourID = tvm.TourID, IsPageOpen = true });
		}

		/// <summary>
		/// Watching a running table: the page closes and the table's game table opens, at the
		/// player's own seat or as a watcher, whom the active tables page then lists.
		/// </summary>
		async void OnTableTapped (object sender, ItemTappedEventArgs e)
		{
			TournamentInfo info = tvm.TourInfo;
			// Table key is the tournament ID and table ID joined by a dash, e.g. tournament 42,
			// table 7 gives "42-7". When MayOpen refuses it, the tap is ignored.
			if (info == null || !(e.Item is TourneyTableData table) || !MultiGameTable.MayOpen (info.Tournamentid + "-" + table.TableID))
				return;
			// The page is popped and disposed before the game table control is told, so it stops
			// reloading once it is gone.
			await Navigation.PopModalAsync ();
			Dispose ();
			ModCommon.ImplemultiTable.NotifyMultiGameTableControl (new GameLobbyViewModel.ActiveTableTabModel {
				Tournamentid = info.Tournamentid,
				tableid = table.TableID,
				DisplayTournamentName = info.TournamentName
			});
			// The message that shows the game table is sent only when none is open yet; otherwise
			// the notification alone adds the table.
			if (!ModCommon.IsGameTableOpen)
				MessagingCenter.Send ((App)Application.Current, "ShowTableGameTable", true);
		}

		async void OnBtnClosePage (object sender, EventArgs e)
		{
			await Navigation.PopModalAsync ();
			Dispose ();
		}

		protected override bool OnBackButtonPressed ()
		{
			// The hardware back button bypasses OnBtnClosePage, so it must dispose here too.
			Dispose ();
			return base.OnBackButtonPressed ();
		}

		public void Dispose ()
		{
			// Removing a handler that is not attached has no effect in C#, so calling Dispose
			// twice is harmless.
			tvm.UpdateEntryList -= LoadTournament;
			PlayerListView.ItemsSource = null;
			TableListView.ItemsSource = null;
		}

		/// <summary>
		/// Static so all player cells share the same two colors.
		/// </summary>
		private static readonly Color RowBackgroundColor = Color.FromHex("#212121");
		private static readonly Color DetailTextColor = Color.FromHex("#ADAFAE");

		/// <summary>
		/// Builds one player row as a five-column grid. The star weights 2, 15, 38, 44 and 1 add to
		/// 100, so the name/ranking/chips column gets 38 percent and the payout/table/bounty column
		/// 44 percent. The avatar spans all four rows of column 1.
		/// </summary>
		private NativeViewCell CreatePlayerCell ()
		{
			var cell = new NativeViewCell ();

			var grid = new Grid {
				ColumnSpacing = 0,
				RowSpacing = 0,
				BackgroundColor = RowBackgroundColor,
				Margin = new Thickness (0, 4, 0, 4),
				Padding = new Thickness (0)
			};
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (2, GridUnitType.Star) });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (15, GridUnitType.Star) });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (38, GridUnitType.Star) });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (44, GridUnitType.Star) });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
			grid.RowDefinitions.Add (new RowDefinition { Height = AnimationCLS.RowHeight70PX });
			grid.RowDefinitions.Add (new RowDefinition { Height = AnimationCLS.RowHeight40PX });
			grid.RowDefinitions.Add (new RowDefinition { Height = AnimationCLS.RowHeight40PX });
			grid.RowDefinitions.Add (new RowDefinition { Height = AnimationCLS.RowHeight12PX });

			// Added before the profile image in the same cell, so the profile image is drawn on
			// top of this background.
			var playerAvatarBackground = new Image {
				StyleId = "BG_PlayerAvatar",
				Source = "AvatarBg",
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow (playerAvatarBackground, 0);
			Grid.SetRowSpan (playerAvatarBackground, 4);
			Grid.SetColumn (playerAvatarBackground, 1);
			grid.Children.Add (playerAvatarBackground);

			var profileImage = new NativeProfileImage ();
			Grid.SetRow (profileImage, 0);
			Grid.SetRowSpan (profileImage, 4);
			Grid.SetColumn (profileImage, 1);
			// The converter is looked up by key through FindStaticResource, since no XAML markup
			// extension is available in code.
			profileImage.SetBinding (Image.SourceProperty, new Binding ("ProfileImageURL", converter: (IValueConverter)FindStaticResource ("SetProfileImage")));
			grid.Children.Add (profileImage);

			var playerLabel = new Label {
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.End,
				FontSize = App.DefaultFontSize15,
				Margin = new Thickness (5, 0, 0, 0),
				LineBreakMode = LineBreakMode.NoWrap
			};
			Grid.SetRow (playerLabel, 0);
			Grid.SetColumn (playerLabel, 2);
			// The name keeps to its own column, as the payout sits beside it in column 3; NoWrap
			// keeps the name on one line.
			Grid.SetColumnSpan (playerLabel, 1);
			playerLabel.SetBinding (Label.TextProperty, new Binding ("Players"));
			// The name color comes from the Chips value through the WinnerTextColor converter, not
			// from a fixed color.
			playerLabel.SetBinding (Label.TextColorProperty, new Binding ("Chips", converter: (IValueConverter)FindStaticResource ("WinnerTextColor")));
			grid.Children.Add (playerLabel);

			var payoutLabel = new Label {
				TextColor = DetailTextColor,
				FontSize = App.DefaultFontSize11,
				VerticalTextAlignment = TextAlignment.End,
				Margin = new Thickness (5, 0, 0, 0),
				HorizontalTextAlignment = TextAlignment.Start
			};
			Grid.SetRow (payoutLabel, 0);
			Grid.SetColumn (payoutLabel, 3);
			payoutLabel.SetBinding (Label.TextProperty, new Binding ("TicketPayout", stringFormat: "Payout : {0}"));
			grid.Children.Add (payoutLabel);

			var rankingLabel = new Label {
				TextColor = DetailTextColor,
				FontSize = App.DefaultFontSize11,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness (5, 0, 0, 0)
			};
			Grid.SetRow (rankingLabel, 1);
			Grid.SetColumn (rankingLabel, 2);
			rankingLabel.SetBinding (Label.TextProperty, new Binding ("Sr", stringFormat: "Ranking: {0}"));
			grid.Children.Add (rankingLabel);

			var tableIdLabel = new Label {
				TextColor = DetailTextColor,
				FontSize = App.DefaultFontSize11,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness (5, 0, 0, 0)
			};
			Grid.SetRow (tableIdLabel, 1);
			Grid.SetColumn (tableIdLabel, 3);
			tableIdLabel.SetBinding (Label.TextProperty, new Binding ("ShowTableId", stringFormat: "Table ID : {0}"));
			grid.Children.Add (tableIdLabel);

			var chipsLabel = new Label {
				TextColor = DetailTextColor,
				FontSize = App.DefaultFontSize11,
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness (5, 0, 0, 0)
			};
			Grid.SetRow (chipsLabel, 2);
			Grid.SetColumn (chipsLabel, 2);
			chipsLabel.SetBinding (Label.TextProperty, new Binding ("Chips", stringFormat: "Chips: {0}"));
			grid.Children.Add (chipsLabel);

			var bountyLabel = new Label {
				TextColor = DetailTextColor,
				FontSize = App.DefaultFontSize11,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness (5, 0, 0, 0)
			};
			Grid.SetRow (bountyLabel, 2);
			Grid.SetColumn (bountyLabel, 3);
			bountyLabel.SetBinding (Label.TextProperty, new Binding ("Bounty", stringFormat: "Bounty: {0}"));
			// The bounty line is visible only when the row's IsBounty value is true.
			bountyLabel.SetBinding (VisualElement.IsVisibleProperty, new Binding ("IsBounty"));
			grid.Children.Add (bountyLabel);

			cell.View = grid;
			return cell;
		}

		/// <summary>
		/// Looks in the page's own resources first and falls back to the application's dictionary,
		/// whose indexer fails when the key is absent there as well.
		/// </summary>
		private object FindStaticResource (string key)
		{
			if (Resources != null && Resources.TryGetValue (key, out var value))
				return value;
			return Application.Current.Resources [key];
		}
	}
}
