/*
 * Builds a tournament lobby page in code, with game tabs, a filter, two tourney lists, a busy
 * spinner and menu overlays, all bound to properties of the page's binding context.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelbeTo.UtilityClasses;
using DLToolkit.Forms.Controls;
using VelbeTo.NativeControls;
using VelbeTo.Views.Menu;
using VelbeTo.Views.IPhone;

namespace VelbeTo.Views.Lobby
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewTourneyLobby : ContentPage, IDisposable
	{
		public NewTourneyLobby()
		{
			InitializeComponent();
			BindingContext = vm;
			// This must run after InitializeComponent, which creates TourneyList2.
			TourneyList2.SetBinding(FlowListView.FlowItemsSourceProperty, "Items");
		}

		/// <summary>The navigation bar's menu button opens or closes this page's side menu.</summary>
		public void Menuoption()
		{
			// Passes true only when neither menu is showing, so the call toggles the menu.
			MenuOption_OnMenuClicked(!(MenuOption.IsVisible || IPhoneMenuOption.IsVisible));
		}

		/// <summary>
		/// Each game tab is an Off/On image pair in one cell. Opacity picks the one that shows, and
		/// "All" starts selected.
		/// </summary>
		private void InitializeComponent()
		{
			var dsfValueConverter = new DSFValueConverter();
			var pageResources = new ResourceDictionary
			{
				{ "TourneyNameColor", new GameLobbyColorConverter() },
				{ "AssignStarImage", new VIPStarImgConverter() },
				{ "AssignRImage", new ConvertTourmentRImage() },
				{ "UTCTimeConverter", new UTCDateTimeToDeviceDateTimeConverterClubMTT() },
				{ "AssignLate", new ConvertTourmentLateImage() },
				{ "DSFValueConvert", dsfValueConverter },
				{ "SetTourneyHeaderImage", new TourneyListHeaderImageFromURL() },
				{ "InverseBoolConverter", new TournamentsStatusConverterTournament() },
				{ "StartTimeVisibility", new StartTimeVisibility() }
			};

			ContentPageLobby = this;
			Resources = pageResources;
			Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
			BackgroundColor = Color.FromHex("#0F0F0F");
			ControlTemplate = (ControlTemplate)Application.Current.Resources["NavigationBarTemplate"];

			var mainLayout = new MR.Gestures.RelativeLayout();
			mainLayout.Rotated += Cell_Rotated;

			MainGrid = new Grid
			{
				RowSpacing = 0,
				ColumnSpacing = 0
			};
			Xamarin.Forms.RelativeLayout.SetHeightConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Height));
			Xamarin.Forms.RelativeLayout.SetWidthConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Width));
			var backgroundTap = new TapGestureRecognizer();
			backgroundTap.Tapped += OnImageBGTap;
			MainGrid.GestureRecognizers.Add(backgroundTap);
			MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
			MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
			MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
			MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5.156, GridUnitType.Star) });
			MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(75.4575, GridUnitType.Star) });

			var backgroundImage = new Image
			{
				Source = "TourneyLobbyBG.png",
				Aspect = Aspect.Fill
			};
			Grid.SetRow(backgroundImage, 0);
			Grid.SetRowSpan(backgroundImage, 4);
			Grid.SetColumn(backgroundImage, 0);
			Grid.SetColumnSpan(backgroundImage, 3);
			Xamarin.Forms.RelativeLayout.SetWidthConstraint(backgroundImage, Constraint.RelativeToParent(parent => parent.Width));
			Xamarin.Forms.RelativeLayout.SetHeightConstraint(backgroundImage, Constraint.RelativeToParent(parent => parent.Height));
			MainGrid.Children.Add(backgroundImage);

			var gameMenuGrid = new Grid
			{
				ColumnSpacing = 0,
				RowSpacing = 0,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(gameMenuGrid, 1);
			Grid.SetColumn(gameMenuGrid, 0);
			Grid.SetColumnSpan(gameMenuGrid, 3);
			foreach (var width in new[] { 1.94, 16.67, 2, 16.67, 2, 16.67, 42.1, 1.94 })
			{
				gameMenuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
			}

			GameMenuBG = new Image
			{
				Source = "Menubarbg",
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Aspect = Aspect.Fill
			};
			Grid.SetColumn(GameMenuBG, 0);
			Grid.SetColumnSpan(GameMenuBG, 8);
			gameMenuGrid.Children.Add(GameMenuBG);

			Image CreateGameTab(string source, double opacity, int column, EventHandler tapped)
			{
				var tab = new Image
				{
					Source = source,
					Opacity = opacity,
					WidthRequest = AnimationCLS.GLobbyImgBtnsWidth,
					HeightRequest = AnimationCLS.GLobbyImgBtnsHeight,
					Aspect = Aspect.AspectFit,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				Grid.SetRow(tab, 0);
				Grid.SetColumn(tab, column);
				var tap = new TapGestureRecognizer();
				tap.Tapped += tapped;
				tab.GestureRecognizers.Add(tap);
				return tab;
			}

			BtnAllGames = CreateGameTab("GameLobbyBtnAllOff", 0, 1, OnAllTab_Tapped);
			gameMenuGrid.Children.Add(BtnAllGames);
			BtnAllGames_Over = CreateGameTab("GameLobbyBtnAllOn", 1, 1, OnAllTab_Tapped);
			gameMenuGrid.Children.Add(BtnAllGames_Over);
			BtnTexas = CreateGameTab("GameLobbyBtnNLHOff", 1, 3, OnBtnTexasTab_Tapped);
			gameMenuGrid.Children.Add(BtnTexas);
			BtnTexas_Over = CreateGameTab("GameLobbyBtnNLHOn", 0, 3, OnBtnTexasTab_Tapped);
			gameMenuGrid.Children.Add(BtnTexas_Over);
			BtnOmaha = CreateGameTab("GameLobbyBtnPLOOff", 1, 5, OnBtnOmahaTab_Tapped);
			gameMenuGrid.Children.Add(BtnOmaha);
			BtnOmaha_Over = CreateGameTab("GameLobbyBtnPLOOn", 0, 5, OnBtnOmahaTab_Tapped);
			gameMenuGrid.Children.Add(BtnOmaha_Over);

			BtnFilter = new Image
			{
				Source = "GameLobbyBtnFilter",
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Aspect = Aspect.Fill
			};
			Grid.SetRow(BtnFilter, 0);
			Grid.SetColumn(BtnFilter, 6);
			BtnFilter.SetBinding(VisualElement.WidthRequestProperty, new Binding(".", converter: dsfValueConverter, converterParameter: "W", source: AnimationCLS.GLobbyFilterImgHW));
			BtnFilter.SetBinding(VisualElement.HeightRequestProperty, new Binding(".", converter: dsfValueConverter, converterParameter: "H", source: AnimationCLS.GLobbyFilterImgHW));
			var filterTap = new TapGestureRecognizer();
			filterTap.Tapped += OnBtnTourneyFilter_Tapped;
			BtnFilter.GestureRecognizers.Add(filterTap);
			gameMenuGrid.Children.Add(BtnFilter);
			MainGrid.Children.Add(gameMenuGrid);

			TourneyList1 = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
			{
				BackgroundColor = Color.Transparent,
				IsVisible = true,
				IsPullToRefreshEnabled = true,
				SeparatorVisibility = SeparatorVisibility.Default,
				SeparatorColor = Color.Transparent,
				HasUnevenRows = true,
				Margin = new Thickness(2, 10, 2, 0)
			};
			Grid.SetRow(TourneyList1, 2);
			Grid.SetColumn(TourneyList1, 0);
			Grid.SetColumnSpan(TourneyList1, 3);
			TourneyList1.SetBinding(ListView.ItemsSourceProperty, "Items");
			TourneyList1.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
			TourneyList1.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
			TourneyList1.ItemTapped += Handle_ItemTapped;
			var tourneyListTemplate = new DataTemplate();
			var tourneyListLoader = new TourneyListTemplate
			{
				parentValues = new object[] { tourneyListTemplate, TourneyList1, MainGrid, mainLayout, this },
				root = this
			};
			((Xamarin.Forms.Internals.IDataTemplate)tourneyListTemplate).LoadTemplate = tourneyListLoader.LoadDataTemplate;
			TourneyList1.ItemTemplate = tourneyListTemplate;
			MainGrid.Children.Add(TourneyList1);

			TourneyList2 = new FlowListView
			{
				BackgroundColor = Color.Transparent,
				IsVisible = false,
				SeparatorVisibility = SeparatorVisibility.None,
				HasUnevenRows = true,
				FlowColumnCount = 2,
				IsPullToRefreshEnabled = true
			};
			Grid.SetRow(TourneyList2, 2);
			Grid.SetColumn(TourneyList2, 0);
			Grid.SetColumnSpan(TourneyList2, 3);
			TourneyList2.FlowItemTapped += Handle_ItemTapped;
			TourneyList2.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
			TourneyList2.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
			var tourneyFlowTemplate = new DataTemplate();
			var tourneyFlowLoader = new TourneyFlowTemplate
			{
				parentValues = new object[] { tourneyFlowTemplate, TourneyList2, MainGrid, mainLayout, this },
				root = this
			};
			((Xamarin.Forms.Internals.IDataTemplate)tourneyFlowTemplate).LoadTemplate = tourneyFlowLoader.LoadDataTemplate;
			TourneyList2.FlowColumnTemplate = tourneyFlowTemplate;
			MainGrid.Children.Add(TourneyList2);

			ActPageLoder = new ActivityIndicator
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Color = Color.White
			};
			Grid.SetRow(ActPageLoder, 0);
			Grid.SetRowSpan(ActPageLoder, 3);
			Grid.SetColumn(ActPageLoder, 0);
			Grid.SetColumnSpan(ActPageLoder, 3);
			ActPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
			ActPageLoder.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
			MainGrid.Children.Add(ActPageLoder);

			FrameTourn = new BoxView
			{
				IsVisible = false,
				BackgroundColor = Color.FromHex("#9907080A")
			};
			Grid.SetRow(FrameTourn, 0);
			Grid.SetColumn(FrameTourn, 0);
			Grid.SetColumnSpan(FrameTourn, 3);
			Grid.SetRowSpan(FrameTourn, 4);
			MainGrid.Children.Add(FrameTourn);

			ImgNoDataFound = new Image
			{
				Source = "NoDataFound",
				IsVisible = false,
				WidthRequest = 336,
				HeightRequest = 110,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(ImgNoDataFound, 2);
			Grid.SetColumn(ImgNoDataFound, 0);
			Grid.SetColumnSpan(ImgNoDataFound, 3);
			MainGrid.Children.Add(ImgNoDataFound);

			TourneyFilterOption = new TourneyFilters
			{
				HeightRequest = 700,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.StartAndExpand,
				IsVisible = false,
				Margin = new Thickness(0, -10, 0, 10)
			};
			Grid.SetRow(TourneyFilterOption, 2);
			Grid.SetColumn(TourneyFilterOption, 1);
			Grid.SetColumnSpan(TourneyFilterOption, 2);
			TourneyFilterOption.ItemClicked_Reset += ItemClicked_Reset;
			MainGrid.Children.Add(TourneyFilterOption);

			MenuOption = new MenuOption
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				Margin = new Thickness(0, 0, 0, 50),
				IsVisible = false
			};
			Grid.SetRow(MenuOption, 0);
			Grid.SetRowSpan(MenuOption, 3);
			Grid.SetColumn(MenuOption, 0);
			Grid.SetColumnSpan(MenuOption, 2);
			MenuOption.OnMenuClicked += MenuOption_OnMenuClicked;
			MainGrid.Children.Add(MenuOption);

			IPhoneMenuOption = new IPhoneMenuOption
			{
				HeightRequest = 100,
				WidthRequest = 650,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				IsVisible = false
			};
			Grid.SetRow(IPhoneMenuOption, 0);
			Grid.SetRowSpan(IPhoneMenuOption, 3);
			Grid.SetColumn(IPhoneMenuOption, 0);
			Grid.SetColumnSpan(IPhoneMenuOption, 2);
			IPhoneMenuOption.OnMenuClicked += MenuOption_OnMenuClicked;
			MainGrid.Children.Add(IPhoneMenuOption);

			lblGeastureLable = new NativeLabel
			{
				Text = "Drag down to change view",
				TextColor = Color.White,
				FontSize = 15,
				Margin = new Thickness(0, -150, 0, 0),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow(lblGeastureLable, 2);
			Grid.SetColumn(lblGeastureLable, 0);
			Grid.SetColumnSpan(lblGeastureLable, 3);
			lblGeastureLable.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleGestureAnimation");
			MainGrid.Children.Add(lblGeastureLable);

			IconSwipeDownGesture = new Image
			{
				Source = "Navigator_DragDown.png",
				WidthRequest = 120,
				HeightRequest = 120,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(IconSwipeDownGesture, 2);
			Grid.SetColumn(IconSwipeDownGesture, 0);
			Grid.SetColumnSpan(IconSwipeDownGesture, 3);
			IconSwipeDownGesture.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleGestureAnimation");
			MainGrid.Children.Add(IconSwipeDownGesture);

			((System.Collections.Generic.ICollection<View>)mainLayout.Children).Add(MainGrid);
			Content = mainLayout;
		}
	}
}
