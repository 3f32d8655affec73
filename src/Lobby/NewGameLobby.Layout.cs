/*
 * Builds the lobby page in code as a four-row grid of tabs, filters, two table views and bound
 * overlays.
 */
using VelbeTo.NativeControls;
using VelbeTo.UtilityClasses;
using VelbeTo.Views.GameTables.SubViews;
using VelbeTo.Views.IPhone;
using VelbeTo.Views.Menu;
using DLToolkit.Forms.Controls;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// Later grid children draw over earlier ones sharing their cells.
        /// </summary>
        private void InitializeComponent()
        {
            var tableNameColorConverter = new GameLobbyColorConverter();
            var vipStarImgConverter = new VIPStarImgConverter();
            var dict2ImgConverter = new ConverterDict2Img();
            var dsfValueConverter = new DSFValueConverter();
            var profileImageConverter = new ProfileImageFromURL();
            var gameTypeIconConverter = new GameIDToGameTypeIconConverter();
            var gameBGImageConverter = new GameIDToGameBGImageConverter();
            var bigNumberConverter = new BigNumberToKMBConverter();

            ContentPageLobby = this;

            Resources = new ResourceDictionary
            {
                { "TableNameColor", tableNameColorConverter },
                { "AssignStarImage", vipStarImgConverter },
                { "ConverterDict2Img", dict2ImgConverter },
                { "DSFValueConvert", dsfValueConverter },
                { "SetProfileImage", profileImageConverter },
                { "GameIDToGameTypeIconConverter", gameTypeIconConverter },
                { "GameIDToGameBGImageConverter", gameBGImageConverter },
                { "BigNumberToKMBConverter", bigNumberConverter }
            };
            BackgroundColor = Color.Black;
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            ControlTemplate = (ControlTemplate)Application.Current.Resources["NavigationBarTemplate"];

            var rootLayout = new MR.Gestures.RelativeLayout();
            rootLayout.Rotated += Cell_Rotated;

            MainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            RelativeLayout.SetWidthConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Height));
            var backgroundTap = new TapGestureRecognizer();
            backgroundTap.Tapped += OnImageBGTap;
            MainGrid.GestureRecognizers.Add(backgroundTap);
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(13.385, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5.156, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4.6875, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(58.385, GridUnitType.Star) });

            BackgroungBG = new Image
            {
                Source = "GameLobbyBG.png",
                Aspect = Aspect.Fill
            };
            Grid.SetRow(BackgroungBG, 0);
            Grid.SetRowSpan(BackgroungBG, 4);
            Grid.SetColumn(BackgroungBG, 0);
            Grid.SetColumnSpan(BackgroungBG, 3);
            RelativeLayout.SetWidthConstraint(BackgroungBG, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(BackgroungBG, Constraint.RelativeToParent(parent => parent.Height));
            MainGrid.Children.Add(BackgroungBG);

            CV_TopAdvertiseBanner = new WebView
            {
                BackgroundColor = Color.FromRgb(16, 16, 16),
                IsEnabled = false,
                Margin = new Thickness(0, 6, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(CV_TopAdvertiseBanner, 0);
            Grid.SetColumn(CV_TopAdvertiseBanner, 0);
            Grid.SetColumnSpan(CV_TopAdvertiseBanner, 3);
            MainGrid.Children.Add(CV_TopAdvertiseBanner);

            GameMenuBG = new Image
            {
                Source = "Menubarbg",
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(GameMenuBG, 1);
            Grid.SetColumn(GameMenuBG, 0);
            Grid.SetColumnSpan(GameMenuBG, 3);
            GameMenuBG.Aspect = Aspect.Fill;
            MainGrid.Children.Add(GameMenuBG);

            var gameTypeScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(gameTypeScroll, 1);
            Grid.SetColumn(gameTypeScroll, 0);
            Grid.SetColumnSpan(gameTypeScroll, 3);

            var gameTypeStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(5, 0, 0, 0)
            };

            Image CreateGameTypeButton(string sourcePath, LayoutOptions verticalOptions, EventHandler tapped)
            {
                var button = new Image();
                button.SetBinding(Image.SourceProperty, sourcePath);
                button.VerticalOptions = verticalOptions;
                button.SetBinding(VisualElement.WidthRequestProperty, new Binding("GLobbyImgBtnsWidth", converter: dsfValueConverter, converterParameter: "W"));
                button.SetBinding(VisualElement.HeightRequestProperty, new Binding("GLobbyImgBtnsHeight", converter: dsfValueConverter, converterParameter: "H"));
                button.Aspect = Aspect.AspectFit;
                var tap = new TapGestureRecognizer();
                tap.Tapped += tapped;
                button.GestureRecognizers.Add(tap);
                gameTypeStack.Children.Add(button);
                return button;
            }

            BtnAllGames = CreateGameTypeButton("ImageAllSource", LayoutOptions.CenterAndExpand, OnTabAll_Tapped);
            BtnAllGames.HorizontalOptions = LayoutOptions.CenterAndExpand;
            BtnTexasGames = CreateGameTypeButton("ImageTexasSource", LayoutOptions.Center, OnTabTexas_Tapped);
            BtnPLOGames = CreateGameTypeButton("ImagePLOSource", LayoutOptions.Center, OnTabPLO_Tapped);
            BtnHILOGames = CreateGameTypeButton("ImageHILOSource", LayoutOptions.Center, OnTabHILO_Tapped);
            Btn5CardsGames = CreateGameTypeButton("Image5CardsSource", LayoutOptions.Center, OnTab5Card_Tapped);
            Btn6CardsGames = CreateGameTypeButton("Image6CardsSource", LayoutOptions.Center, OnTab6Card_Tapped);
            Btn7CardsGames = CreateGameTypeButton("Image7CardsSource", LayoutOptions.Center, OnTab7Card_Tapped);

            gameTypeScroll.Content = gameTypeStack;
            MainGrid.Children.Add(gameTypeScroll);

            var filterBar = new Grid
            {
                ColumnSpacing = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 15, 0, 0)
            };
            Grid.SetRow(filterBar, 2);
            Grid.SetColumn(filterBar, 0);
            Grid.SetColumnSpan(filterBar, 3);
            filterBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.93, GridUnitType.Star) });
            filterBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(88.14, GridUnitType.Star) });
            filterBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            filterBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.93, GridUnitType.Star) });

            var checkBoxStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(checkBoxStack, 0);
            Grid.SetColumn(checkBoxStack, 1);

            var hideFullTables = new CSTCheckBox();
            hideFullTables.SetValue(CSTCheckBox.CheckIDProperty, "HideFullTbl");
            hideFullTables.SetValue(CSTCheckBox.ChackedImageSourceProperty, "CheckLobbyFilter2");
            hideFullTables.SetValue(CSTCheckBox.UnCheckedImageSourceProperty, "CheckLobbyFilter1");
            hideFullTables.HorizontalOptions = LayoutOptions.Start;
            hideFullTables.VerticalOptions = LayoutOptions.Center;
            hideFullTables.SetValue(CSTCheckBox.CheckTextProperty, "Hide Full Tables");
            hideFullTables.OnCheckedChanged += CSTCheckBox_OnCheckedChanged;
            hideFullTables.SetValue(CSTCheckBox.IsCheckedProperty, false);
            checkBoxStack.Children.Add(hideFullTables);

            var hideEmptyTables = new CSTCheckBox();
            hideEmptyTables.SetValue(CSTCheckBox.CheckIDProperty, "HideEmptyTbl");
            hideEmptyTables.SetValue(CSTCheckBox.ChackedImageSourceProperty, "CheckLobbyFilter2");
            hideEmptyTables.SetValue(CSTCheckBox.UnCheckedImageSourceProperty, "CheckLobbyFilter1");
            hideEmptyTables.HorizontalOptions = LayoutOptions.Start;
            hideEmptyTables.VerticalOptions = LayoutOptions.Center;
            hideEmptyTables.SetValue(CSTCheckBox.CheckTextProperty, "Hide Empty Tables");
            hideEmptyTables.OnCheckedChanged += CSTCheckBox_OnCheckedChanged;
            hideEmptyTables.SetValue(CSTCheckBox.IsCheckedProperty, false);
            hideEmptyTables.Margin = new Thickness(20, 0, 0, 0);
            checkBoxStack.Children.Add(hideEmptyTables);

            // The info icon shows the legend of the lobby's icons; a tap beside it hides it.
            var legendInfo = new Image { StyleId = "ImgLegendInfo", Source = "icon_info", WidthRequest = 25, HeightRequest = 25, Margin = new Thickness(20, 0, 0, 0) };
            var legendTap = new TapGestureRecognizer();
            legendTap.Tapped += (sender, e) => vm.IsLegendinfoVisible = true;
            legendInfo.GestureRecognizers.Add(legendTap);
            checkBoxStack.Children.Add(legendInfo);

            filterBar.Children.Add(checkBoxStack);

            BtnFilterGames = new Image();
            BtnFilterGames.SetBinding(Image.SourceProperty, "ImageFilterSource");
            Grid.SetRow(BtnFilterGames, 0);
            Grid.SetColumn(BtnFilterGames, 2);
            BtnFilterGames.HorizontalOptions = LayoutOptions.EndAndExpand;
            BtnFilterGames.VerticalOptions = LayoutOptions.CenterAndExpand;
            BtnFilterGames.Aspect = Aspect.Fill;
            BtnFilterGames.SetBinding(VisualElement.WidthRequestProperty, new Binding("GLobbyFilterImgHW", converter: dsfValueConverter, converterParameter: "W"));
            BtnFilterGames.SetBinding(VisualElement.HeightRequestProperty, new Binding("GLobbyFilterImgHW", converter: dsfValueConverter, converterParameter: "H"));
            var filterTap = new TapGestureRecognizer();
            filterTap.Tapped += OnTabFilter_Tapped;
            BtnFilterGames.GestureRecognizers.Add(filterTap);
            filterBar.Children.Add(BtnFilterGames);

            MainGrid.Children.Add(filterBar);

            GameTableList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 10, 0, 0),
                IsVisible = true,
                SelectionMode = ListViewSelectionMode.None,
                IsPullToRefreshEnabled = true
            };
            Grid.SetRow(GameTableList, 3);
            Grid.SetColumn(GameTableList, 0);
            Grid.SetColumnSpan(GameTableList, 3);
            GameTableList.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            GameTableList.SetBinding(ListView.RefreshCommandProperty, "FlowListRefreshCommand");
            GameTableList.ItemTapped += Handle_ItemTapped;
            GameTableList.SeparatorVisibility = SeparatorVisibility.Default;
            GameTableList.SeparatorColor = Color.Transparent;
            GameTableList.HasUnevenRows = true;
            GameTableList.Header = CreateSortHeader();
            var gameTableListLoader = new GameTableListTemplate { root = this };
            var gameTableListTemplate = new DataTemplate(gameTableListLoader.LoadDataTemplate);
            gameTableListLoader.parentValues = new object[] { gameTableListTemplate, GameTableList, MainGrid, rootLayout, this };
            GameTableList.ItemTemplate = gameTableListTemplate;
            MainGrid.Children.Add(GameTableList);

            GameTableList2 = new FlowListView
            {
                BackgroundColor = Color.Transparent,
                IsVisible = false,
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                FlowColumnCount = 2,
                Header = CreateSortHeader()
            };
            Grid.SetRow(GameTableList2, 3);
            Grid.SetColumn(GameTableList2, 0);
            Grid.SetColumnSpan(GameTableList2, 3);
            GameTableList2.FlowItemTapped += Handle_ItemTapped;
            var gameTableGridLoader = new GameTableGridTemplate { root = this };
            var gameTableGridTemplate = new DataTemplate(gameTableGridLoader.LoadDataTemplate);
            gameTableGridLoader.parentValues = new object[] { gameTableGridTemplate, GameTableList2, MainGrid, rootLayout, this };
            GameTableList2.FlowColumnTemplate = gameTableGridTemplate;
            MainGrid.Children.Add(GameTableList2);

            FrameTest = new BoxView();
            FrameTest.SetBinding(VisualElement.IsVisibleProperty, "IsBGFrameVisible");
            Grid.SetRow(FrameTest, 0);
            Grid.SetColumn(FrameTest, 0);
            Grid.SetColumnSpan(FrameTest, 3);
            Grid.SetRowSpan(FrameTest, 4);
            FrameTest.BackgroundColor = Color.FromRgba(7, 8, 10, 153);
            MainGrid.Children.Add(FrameTest);

            lblGameLobbyNoDataFound = new Image();
            Grid.SetRow(lblGameLobbyNoDataFound, 3);
            Grid.SetColumn(lblGameLobbyNoDataFound, 0);
            Grid.SetColumnSpan(lblGameLobbyNoDataFound, 3);
            lblGameLobbyNoDataFound.Source = "NoDataFound";
            lblGameLobbyNoDataFound.SetBinding(VisualElement.IsVisibleProperty, "IsShowNoDataFoundIcon");
            lblGameLobbyNoDataFound.WidthRequest = 218;
            lblGameLobbyNoDataFound.HeightRequest = 100;
            lblGameLobbyNoDataFound.HorizontalOptions = LayoutOptions.Center;
            lblGameLobbyNoDataFound.VerticalOptions = LayoutOptions.Center;
            MainGrid.Children.Add(lblGameLobbyNoDataFound);

            FilterOption = new MainLobbyFilters();
            Grid.SetRow(FilterOption, 3);
            Grid.SetRowSpan(FilterOption, 2);
            FilterOption.HeightRequest = 500;
            Grid.SetColumn(FilterOption, 1);
            Grid.SetColumnSpan(FilterOption, 3);
            FilterOption.HorizontalOptions = LayoutOptions.End;
            FilterOption.VerticalOptions = LayoutOptions.StartAndExpand;
            FilterOption.SetBinding(VisualElement.IsVisibleProperty, "IsFilterVisible");
            FilterOption.ItemClicked_Reset += ItemClicked_Reset;
            FilterOption.Margin = new Thickness(0, 0, 0, 10);
            MainGrid.Children.Add(FilterOption);

            var legend = new LanmeRen.Views.Lobby.infoLegendicons { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start };
            Grid.SetRow(legend, 3);
            Grid.SetColumnSpan(legend, 3);
            legend.SetBinding(VisualElement.IsVisibleProperty, "IsLegendinfoVisible");
            MainGrid.Children.Add(legend);

            MenuOption = new MenuOption();
            Grid.SetRow(MenuOption, 0);
            Grid.SetRowSpan(MenuOption, 4);
            Grid.SetColumn(MenuOption, 0);
            Grid.SetColumnSpan(MenuOption, 2);
            MenuOption.HorizontalOptions = LayoutOptions.Start;
            MenuOption.VerticalOptions = LayoutOptions.Start;
            MenuOption.Margin = new Thickness(0, 0, 0, 50);
            MenuOption.SetBinding(VisualElement.IsVisibleProperty, "IsMenuVisible");
            MenuOption.OnMenuClicked += MenuOption_OnMenuClicked;
            MainGrid.Children.Add(MenuOption);

            IPhoneMenuOption = new IPhoneMenuOption();
            Grid.SetRow(IPhoneMenuOption, 0);
            Grid.SetRowSpan(IPhoneMenuOption, 4);
            Grid.SetColumn(IPhoneMenuOption, 0);
            Grid.SetColumnSpan(IPhoneMenuOption, 2);
            IPhoneMenuOption.HeightRequest = 100;
            IPhoneMenuOption.WidthRequest = 650;
            IPhoneMenuOption.HorizontalOptions = LayoutOptions.Start;
            IPhoneMenuOption.VerticalOptions = LayoutOptions.Start;
            IPhoneMenuOption.SetBinding(VisualElement.IsVisibleProperty, "IsIPhoneMenuVisible");
            IPhoneMenuOption.OnMenuClicked += MenuOption_OnMenuClicked;
            MainGrid.Children.Add(IPhoneMenuOption);

            ActPageLoder = new ActivityIndicator();
            Grid.SetRow(ActPageLoder, 3);
            Grid.SetColumn(ActPageLoder, 0);
            Grid.SetColumnSpan(ActPageLoder, 3);
            ActPageLoder.HorizontalOptions = LayoutOptions.Center;
            ActPageLoder.VerticalOptions = LayoutOptions.Center;
            ActPageLoder.Color = Color.White;
            ActPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            ActPageLoder.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            MainGrid.Children.Add(ActPageLoder);

            lblGeastureLable = new NativeLabel();
            Grid.SetRow(lblGeastureLable, 3);
            Grid.SetColumn(lblGeastureLable, 0);
            Grid.SetColumnSpan(lblGeastureLable, 3);
            lblGeastureLable.Text = "Drag down to change view";
            lblGeastureLable.TextColor = Color.White;
            lblGeastureLable.FontSize = 15;
            lblGeastureLable.Margin = new Thickness(0, -150, 0, 0);
            lblGeastureLable.HorizontalTextAlignment = TextAlignment.Center;
            lblGeastureLable.VerticalTextAlignment = TextAlignment.Center;
            lblGeastureLable.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleGestureAnimation");
            MainGrid.Children.Add(lblGeastureLable);

            IconSwipeDownGesture = new Image();
            Grid.SetRow(IconSwipeDownGesture, 3);
            Grid.SetColumn(IconSwipeDownGesture, 0);
            Grid.SetColumnSpan(IconSwipeDownGesture, 3);
            IconSwipeDownGesture.Source = "Navigator_DragDown.png";
            IconSwipeDownGesture.WidthRequest = 120;
            IconSwipeDownGesture.HeightRequest = 120;
            IconSwipeDownGesture.HorizontalOptions = LayoutOptions.Center;
            IconSwipeDownGesture.VerticalOptions = LayoutOptions.Center;
            IconSwipeDownGesture.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleGestureAnimation");
            MainGrid.Children.Add(IconSwipeDownGesture);

            ((Layout<View>)rootLayout).Children.Add(MainGrid);
            Content = rootLayout;
        }
    }
}
