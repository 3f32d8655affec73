/*
 * Code-built tournament lobby page. Each appearance, tab tap or closing of the filter panel sets
 * the shared view model's filter and calls LoadTourneyData, which awaits the view model's load and
 * shows the empty-state image when nothing comes back. The side menu and the filter panel share
 * one dim overlay, FrameTourn: opening either one shows it, and closing either one hides it again.
 * The tournaments can show as a list or as a grid, and a rotate gesture swaps between the two.
 * List rows are built in code by CreateTourneyRowTemplate, which binds each row's labels and icons
 * to the fields of a tournament.
 */
using VelbeTo.NativeControls;
using VelbeTo.UtilityClasses;
using System;
using System.Linq;
using DLToolkit.Forms.Controls;
using VelbeTo.Models;
using VelbeTo.ViewModels.Lobby;
using VelbeTo.Views.GlobalTournaments;
using VelbeTo.Views.IPhone;
using VelbeTo.Views.Menu;
using Xamarin.Forms;

namespace VelbeTo.Views.Lobby
{
	public partial class NewTourneyLobby : ContentPage, IDisposable
    {
		private ContentPage ContentPageLobby;
		private Grid MainGrid;
		private Image GameMenuBG;
		/// <summary>
		/// Each tab has a plain image and an _Over image, and SetGameTab shows exactly one of each
		/// pair by opacity.
		/// </summary>
		private Image BtnAllGames, BtnAllGames_Over, BtnTexas, BtnTexas_Over, BtnOmaha, BtnOmaha_Over, BtnFilter;
		/// <summary>
		/// TourneyList1 is the list and TourneyList2 the grid view of the same tournaments;
		/// Cell_Rotated keeps one of them visible.
		/// </summary>
		private ListView TourneyList1;
		private FlowListView TourneyList2;
		private ActivityIndicator ActPageLoder;
		/// <summary>
		/// Dim overlay behind the side menu and the filter panel; both MenuOption_OnMenuClicked and
		/// the filter handlers toggle it.
		/// </summary>
		private BoxView FrameTourn;
		private Image ImgNoDataFound;
		private TourneyFilters TourneyFilterOption;
		private MenuOption MenuOption;
		private IPhoneMenuOption IPhoneMenuOption;
		private NativeLabel lblGeastureLable;
		private Image IconSwipeDownGesture;

		/// <summary>
		/// One view model per page; its Filter and Items are shared by every tab, the filter panel
		/// and both list views.
		/// </summary>
		private readonly TourneyLobbyViewModel vm = new TourneyLobbyViewModel();

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Reloads every time the page appears, so returning from a details page refreshes the
			// list.
			LoadTourneyData();
		}

		/// <summary>Loads the tournaments that pass the lobby's filter.</summary>
		private async void LoadTourneyData()
		{
			// async void, so any exception must be caught here or it would go unobserved.
			try
			{
				// Hidden first so a stale empty-state image isn't shown while the new load runs;
				// after a failed load it stays hidden.
				ImgNoDataFound.IsVisible = false;
				vm.IsBusy = true;
				await vm.LoadTournaments();
				ImgNoDataFound.IsVisible = vm.Items == null || vm.Items.Count == 0;
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error TourneyLobby-LoadTourneyData " + ex.Message);
			}
			// Outside the try so the busy state is cleared after success and failure alike.
			vm.IsBusy = false;
		}

		/// <summary>Shows the tab of the game type chosen (AT, TX or OH) and loads its tournaments.</summary>
		private void SetGameTab(string gameType)
		{
			vm.Filter.GameType = gameType;
			// Example "TX": the Texas _Over image gets opacity 1 and the plain Texas image 0,
			// while All and Omaha show their plain images; an unknown code highlights no tab.
			BtnAllGames_Over.Opacity = gameType == "AT" ? 1 : 0;
			BtnAllGames.Opacity = 1 - BtnAllGames_Over.Opacity;
			BtnTexas_Over.Opacity = gameType == "TX" ? 1 : 0;
			BtnTexas.Opacity = 1 - BtnTexas_Over.Opacity;
			BtnOmaha_Over.Opacity = gameType == "OH" ? 1 : 0;
			BtnOmaha.Opacity = 1 - BtnOmaha_Over.Opacity;
			LoadTourneyData();
		}

		private void OnAllTab_Tapped(object sender, EventArgs e)
		{
			SetGameTab("AT");
		}

		private void OnBtnTexasTab_Tapped(object sender, EventArgs e)
		{
			SetGameTab("TX");
		}

		private void OnBtnOmahaTab_Tapped(object sender, EventArgs e)
		{
			SetGameTab("OH");
		}

		/// <summary>Opens the filter panel, or closes it and loads what it chose.</summary>
		private void OnBtnTourneyFilter_Tapped(object sender, EventArgs e)
		{
			// The button toggles: a second tap closes the panel and reloads with whatever the
			// panel now holds.
			if (TourneyFilterOption.IsVisible)
			{
				ItemClicked_Reset(sender, e);
				return;
			}
			// Closing the menu first also hides FrameTourn, so the overlay has to be shown again
			// after it, on the next lines.
			MenuOption_OnMenuClicked(false);
			TourneyFilterOption.IsVisible = true;
			FrameTourn.IsVisible = true;
		}

		/// <summary>The panel's Reset (and a tap beside the panel): the panel closes and the lobby loads what it chose.</summary>
		private void ItemClicked_Reset(object sender, EventArgs e)
		{
			TourneyFilterOption.IsVisible = false;
			FrameTourn.IsVisible = false;
			LoadTourneyData();
		}

		/// <summary>A tap beside the side menu or the filter panel closes it.</summary>
		private void OnImageBGTap(object sender, EventArgs e)
		{
			// This already hides FrameTourn; the reload runs only if the filter panel was the one
			// open.
			MenuOption_OnMenuClicked(false);
			if (TourneyFilterOption.IsVisible)
				ItemClicked_Reset(sender, e);
		}

		/// <summary>Play-money players have the iPhone menu, the others the regular one; the dim frame shows with either.</summary>
		private void MenuOption_OnMenuClicked(bool IsClick)
		{
			// Only one of the two menus is touched, chosen by the player's money type, but the
			// overlay follows IsClick either way.
			if (ModCommon.IsPlayMoneyUser)
				IPhoneMenuOption.IsVisible = IsClick;
			else
				MenuOption.IsVisible = IsClick;
			FrameTourn.IsVisible = IsClick;
		}

		/// <summary>A rotation swaps the list and the grid, unless the filter panel is open.</summary>
		private void Cell_Rotated(object sender, MR.Gestures.RotateEventArgs e)
		{
			if (TourneyFilterOption.IsVisible)
				return;
			// Example: list visible and grid hidden, so the grid becomes visible and the list
			// hidden. If both start hidden, the list ends up visible.
			TourneyList2.IsVisible = TourneyList1.IsVisible;
			TourneyList1.IsVisible = !TourneyList2.IsVisible;
		}

		/// <summary>Opens the tapped tournament's page, as the home lobby does.</summary>
		private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			try
			{
				// Items that aren't TourneyLobbyData are ignored, and a second tap is dropped
				// while a details page is already the top modal, so the page isn't pushed twice.
				if (e.Item is TourneyLobbyData tournament && (Navigation.ModalStack.Count == 0 || !(Navigation.ModalStack.Last() is TournamentGameDetails)))
					await Navigation.PushModalAsync(new TournamentGameDetails(tournament.TourID, true, tournament.Password));
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error TourneyLobby-Handle_ItemTapped " + ex.Message);
			}
		}

		public void Dispose()
		{
			// Detaches the grid and the page from the view model's data so they no longer hold on
			// to it.
			TourneyList2.FlowItemsSource = null;
			BindingContext = null;
		}

		/// <summary>The list row loader.</summary>
		private sealed class TourneyListTemplate
		{
			internal object[] parentValues;
			internal NewTourneyLobby root;

			/// <summary>
			/// Each call builds a new row from the page's row template, so rows share no view
			/// objects.
			/// </summary>
			internal object LoadDataTemplate() => root.CreateTourneyRowTemplate().CreateContent();
		}

		/// <summary>The grid tile loader.</summary>
		private sealed class TourneyFlowTemplate
		{
			internal object[] parentValues;
			internal NewTourneyLobby root;

			/// <summary>
			/// The grid builds a new TourneyFlowTile per item without going through root.
			/// </summary>
			internal object LoadDataTemplate() => new TourneyFlowTile();
		}

		private IValueConverter FindConverter(string key)
		{
			// Page resources win over application resources with the same key; the casts throw if
			// the entry found isn't an IValueConverter.
			if (Resources != null && Resources.TryGetValue(key, out object value))
				return (IValueConverter)value;
			return (IValueConverter)Application.Current.Resources[key];
		}

		private DataTemplate CreateTourneyRowTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					RowSpacing = 0,
					ColumnSpacing = 0,
					Margin = new Thickness(2, 4, 2, 4)
				};
				// Star widths 45/25/15/15 split the row's width: at 400 units that gives 180, 100,
				// 60 and 60.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
				// Row 0 has zero height, so all content goes in rows 1 and 2.
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
				grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.GLListRow1Height });
				grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.GLListRow2Height });

				// Row background
				var background = new Image
				{
					Aspect = Aspect.Fill,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				// A "." binding with an explicit source binds to that shared object itself, not to
				// the row's tournament.
				background.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.newrowbg));
				Grid.SetColumn(background, 0);
				Grid.SetRow(background, 1);
				Grid.SetRowSpan(background, 2);
				Grid.SetColumnSpan(background, 4);
				// Added first so the later children are drawn on top of it.
				grid.Children.Add(background);

				// Tournament name
				var nameLabel = new Label
				{
					FontSize = App.DefaultFontSize14,
					LineBreakMode = LineBreakMode.TailTruncation,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(10, 5, 0, 0)
				};
				nameLabel.SetBinding(Label.TextProperty, "TourName");
				nameLabel.SetBinding(Label.TextColorProperty, new Binding("ColorCode", converter: FindConverter("TourneyNameColor")));
				Grid.SetRow(nameLabel, 1);
				Grid.SetColumn(nameLabel, 0);
				grid.Children.Add(nameLabel);

				// Game type and status icons
				var icons = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Margin = new Thickness(10, 0, 0, 0)
				};
				Grid.SetRow(icons, 2);
				Grid.SetColumn(icons, 0);

				// The icon image is fixed, and only its visibility follows the tournament flag
				// named by visibilityPath; hidden icons take no room in the horizontal stack.
				Image CreateIcon(ImageSource source, double width, double height, Thickness margin, string visibilityPath)
				{
					var icon = new Image
					{
						HorizontalOptions = LayoutOptions.Start,
						VerticalOptions = LayoutOptions.Center,
						WidthRequest = width,
						HeightRequest = height,
						Margin = margin
					};
					icon.SetBinding(Image.SourceProperty, new Binding(".", source: source));
					icon.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
					return icon;
				}

				icons.Children.Add(CreateIcon(AnimationCLS.Image_SNG, AnimationCLS.GameTypeIconWidth, AnimationCLS.GameTypeIconHeight, new Thickness(0, -5, 0, 5), "IsSTT"));

				var gameTypeIcon = new Image
				{
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center,
					WidthRequest = AnimationCLS.GameTypeIconWidth,
					HeightRequest = AnimationCLS.GameTypeIconHeight,
					Margin = new Thickness(-5, -5, 0, 5)
				};
				// The source here comes from the tournament itself, which is why this icon isn't
				// built with CreateIcon.
				gameTypeIcon.SetBinding(Image.SourceProperty, "ShowGameType");
				icons.Children.Add(gameTypeIcon);

				icons.Children.Add(CreateIcon(AnimationCLS.Image_LateReg, AnimationCLS.GameStatusImageWidth, AnimationCLS.GameStatusImageHeight, new Thickness(-5, -5, 0, 5), "IsLateReg"));
				icons.Children.Add(CreateIcon(AnimationCLS.Image_Private, AnimationCLS.GameStatusImageWidth, AnimationCLS.GameStatusImageHeight, new Thickness(0, -5, 0, 5), "IsPassword"));
				icons.Children.Add(CreateIcon(AnimationCLS.Image_Turbo, AnimationCLS.GameStatusImageWidth, AnimationCLS.GameStatusImageHeight, new Thickness(0, -5, 0, 5), "IsTourbo"));
				icons.Children.Add(CreateIcon(AnimationCLS.Image_Fast, AnimationCLS.GameStatusImageWidth, AnimationCLS.GameStatusImageHeight, new Thickness(0, -5, 0, 5), "IsFast"));
				icons.Children.Add(CreateIcon(AnimationCLS.Image_Reentry, AnimationCLS.GameStatusImageWidth, AnimationCLS.GameStatusImageHeight, new Thickness(0, -5, 0, 5), "IsReEntry"));
				icons.Children.Add(CreateIcon(AnimationCLS.Image_Bounty, AnimationCLS.GameStatusImageWidth, AnimationCLS.GameStatusImageHeight, new Thickness(0, -5, 0, 5), "IsBounty"));
				icons.Children.Add(CreateIcon(AnimationCLS.Image_DoubleUp, AnimationCLS.GameStatusImageWidth, AnimationCLS.GameStatusImageHeight, new Thickness(0, -5, 0, 5), "IsDoubleUp"));
				grid.Children.Add(icons);

				// Start time
				var startTimeLabel = new Label
				{
					FontSize = App.DefaultFontSize11,
					TextColor = Color.White,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					LineBreakMode = LineBreakMode.NoWrap,
					Margin = new Thickness(0, 5, 0, -5)
				};
				// Start time and status share the same cell; both visibilities depend on IsSTT,
				// the start time's through the converter.
				Grid.SetColumn(startTimeLabel, 2);
				Grid.SetColumnSpan(startTimeLabel, 2);
				Grid.SetRow(startTimeLabel, 1);
				startTimeLabel.SetBinding(Label.TextProperty, new Binding("StartAndTime", converter: FindConverter("UTCTimeConverter")));
				startTimeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT", converter: FindConverter("StartTimeVisibility")));
				grid.Children.Add(startTimeLabel);

				// Status
				var statusLabel = new Label
				{
					FontSize = App.DefaultFontSize11,
					TextColor = Color.White,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					LineBreakMode = LineBreakMode.NoWrap,
					Margin = new Thickness(0, 5, 0, -5)
				};
				Grid.SetColumn(statusLabel, 2);
				Grid.SetColumnSpan(statusLabel, 2);
				Grid.SetRow(statusLabel, 1);
				statusLabel.SetBinding(Label.TextProperty, "Status");
				statusLabel.SetBinding(VisualElement.IsVisibleProperty, "IsSTT");
				grid.Children.Add(statusLabel);

				// Prize cup
				var sizeConverter = FindConverter("DSFValueConvert");
				var cupImage = new Image
				{
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center,
					Margin = Device.Idiom == TargetIdiom.Tablet ? new Thickness(2, 5, 0, -5) : new Thickness(10, 5, 0, -5)
				};
				Grid.SetColumn(cupImage, 1);
				Grid.SetRow(cupImage, 1);
				cupImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_Cup));
				// The same converter turns one shared size value into a width with "W" and a
				// height with "H".
				cupImage.SetBinding(VisualElement.WidthRequestProperty, new Binding(".", converter: sizeConverter, converterParameter: "W", source: AnimationCLS.TCupImageHW));
				cupImage.SetBinding(VisualElement.HeightRequestProperty, new Binding(".", converter: sizeConverter, converterParameter: "H", source: AnimationCLS.TCupImageHW));
				grid.Children.Add(cupImage);

				// Winnings
				Thickness winningsMargin = new Thickness(29, 5, -16, -5);
				// Phone 29; tablet 35 on iOS and 37 elsewhere. The -16 right margin lets the text
				// run past column 1.
				if (Device.Idiom == TargetIdiom.Tablet)
					winningsMargin = Device.RuntimePlatform == Device.iOS ? new Thickness(35, 5, -16, -5) : new Thickness(37, 5, -16, -5);
				var winningsLabel = new Label
				{
					FontSize = App.DefaultFontSize11,
					TextColor = Color.White,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					Margin = winningsMargin
				};
				Grid.SetColumn(winningsLabel, 1);
				Grid.SetRow(winningsLabel, 1);
				winningsLabel.SetBinding(Label.TextProperty, new Binding("WinningAmt", converter: FindConverter("CurrencyConverter"), converterParameter: "CurrencySymbol"));
				grid.Children.Add(winningsLabel);

				// Buy-in
				var buyInLabel = new Label
				{
					FontSize = App.DefaultFontSize11,
					TextColor = Color.White,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					Margin = new Thickness(11, -5, -16, 5)
				};
				Grid.SetColumn(buyInLabel, 1);
				Grid.SetRow(buyInLabel, 2);
				buyInLabel.SetBinding(Label.TextProperty, new Binding("BuyInPts", converterParameter: "CurrencySymbol"));
				grid.Children.Add(buyInLabel);

				// Players
				var userIcon = new Image
				{
					WidthRequest = AnimationCLS.TUserIconWidth,
					HeightRequest = AnimationCLS.TUserIconHeight,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(0, -5, 0, 5)
				};
				Grid.SetColumn(userIcon, 2);
				Grid.SetRow(userIcon, 2);
				userIcon.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_User));
				grid.Children.Add(userIcon);

				// Shares the cell with the user icon; the left margin of 16 moves the count to the
				// right of the icon.
				var playersLabel = new Label
				{
					FontSize = App.DefaultFontSize11,
					TextColor = Color.White,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					Margin = new Thickness(16, -5, -16, 5)
				};
				Grid.SetColumn(playersLabel, 2);
				Grid.SetRow(playersLabel, 2);
				playersLabel.SetBinding(Label.TextProperty, "Players");
				grid.Children.Add(playersLabel);

				// Status image
				var statusImage = new Image
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.End,
					Margin = new Thickness(5, -10, 5, 10)
				};
				Grid.SetColumn(statusImage, 3);
				Grid.SetRow(statusImage, 1);
				// Spans both content rows in the last column.
				Grid.SetRowSpan(statusImage, 2);
				statusImage.SetBinding(Image.SourceProperty, new Binding("Status", converter: FindConverter("InverseBoolConverter")));
				statusImage.SetBinding(VisualElement.WidthRequestProperty, new Binding(".", converter: sizeConverter, converterParameter: "W", source: AnimationCLS.TStatusImageHW));
				statusImage.SetBinding(VisualElement.HeightRequestProperty, new Binding(".", converter: sizeConverter, converterParameter: "H", source: AnimationCLS.TStatusImageHW));
				grid.Children.Add(statusImage);

				// The grid becomes the cell's view, so each list row is one of these cells.
				return new RippleViewCell { View = grid };
			});
		}
    }
}
