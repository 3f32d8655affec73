using System;
using System.Net;
using System.Timers;
using System.Diagnostics;
using System.Collections.Generic;
using System.Net.NetworkInformation;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Plugin.Settings;
using System.Threading.Tasks;

using VelbeTo.Models;
using VelbeTo.Database;
using VelbeTo.Services;
using VelbeTo.ViewModels;
using VelbeTo.NativeControls;
using VelbeTo.UtilityClasses;

using static VelbeTo.UtilityClasses.AppVariables;
using static VelbeTo.Resx.AppResources;
using VelbeTo.Views.GameTables;

#if MONOANDROID
using ManageTS = VelbeTo.Droid.ManageTS;
using Plugin.CurrentActivity;
#endif

namespace VelbeTo.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        private int SlotPos;
        private string IsFilterClick, FilterViewClick;

        public NewGameLobby()
        {
            InitializeComponent();

            DebugLog.saveLogToFile("Entering New Game Lobby");
            ShowHandStrenth.IsVisible = false;
            CloseHandStrenth.IsVisible = false;
            IsFilterClick = FilterViewClick = "0";
            Random rnd = new Random();
            int ImgNo = rnd.Next(1, 4);
#if MONOANDROID
            switch (TSAI_CurrSkin)
            {
                case "skinCD":
                    BackgroundGrid.BackgroundColor = Color.FromHex("#6B0A17");
                    TitleLbl.TextColor = Color.FromHex("#F3F4F3");
                    LobbyListLBView.BackgroundColor = Color.FromHex("#F7E090");
                    TableRestore.TextColor = Color.FromHex("#F8F9DE");
                    PlaceFilter.TextColor = Color.FromHex("#F8F9DE");
                    Handstrength.TextColor = Color.FromHex("#F8F9DE");
                    CardGuide.TextColor = Color.FromHex("#F8F9DE");
                    break;
                case "skin12":
                    var gradientBrush = new LinearGradientBrush
                    {
                        StartPoint = new Point(0.3, 1),
                        EndPoint = new Point(1, 0.3),
                        GradientStops = new GradientStopCollection
                {
                    new GradientStop { Color = Color.FromHex("#1eb9e3"), Offset = 0.2f },
                    new GradientStop { Color = Color.FromHex("#7741ad"), Offset = 1.0f }
                }
                    };
                    BackgroundGrid.SetBinding(Grid.BackgroundProperty, new Xamarin.Forms.Binding { Source = gradientBrush });
                    TitleLbl.TextColor = Color.FromHex("#FBFAFA");
                    LobbyListLBView.BackgroundColor = Color.FromHex("#FBFAFA");
                    TableRestore.TextColor = Color.FromHex("#363535");
                    PlaceFilter.TextColor = Color.FromHex("#363535");
                    Handstrength.TextColor = Color.FromHex("#363535");
                    CardGuide.TextColor = Color.FromHex("#363535");
                    break;
                default:
                    BackgroundGrid.BackgroundColor = Color.FromHex("#2F3336");
                    TitleLbl.TextColor = Color.White;

                    if (ImgNo == 1)
                        ManageTS.OpenTSWebFilter = "Lobbytable=1";
                    else if (ImgNo == 2)
                        ManageTS.OpenTSWebFilter = "Lobbytable=2";
                    else
                        ManageTS.OpenTSWebFilter = "Lobbytable=3";

                    CrossCurrentActivity.Current.Activity.RequestedOrientation = global::Android.Content.PM.ScreenOrientation.Portrait;
                    break;
            }
#else
            BackgroundGrid.BackgroundColor = Color.FromHex("#2F3336");
            TitleLbl.TextColor = Color.White;

            if (TSAI_CurrSkin == "skinCD")
            {
                BackgroundGrid.BackgroundColor = Color.FromHex("#6B0A17");
                TitleLbl.TextColor = Color.FromHex("#F3F4F3");
                LobbyListLBView.BackgroundColor = Color.FromHex("#F7E090");
                TableRestore.TextColor = Color.FromHex("#F8F9DE");
                PlaceFilter.TextColor = Color.FromHex("#F8F9DE");
                Handstrength.TextColor = Color.FromHex("#F8F9DE");
                CardGuide.TextColor = Color.FromHex("#F8F9DE");
            }
            else if (TSAI_CurrSkin == "skin12")
            {
                var gradientBrush = new LinearGradientBrush
                {
                    StartPoint = new Point(0.3, 1),
                    EndPoint = new Point(1, 0.3),
                    GradientStops = new GradientStopCollection
                {
                    new GradientStop { Color = Color.FromHex("#1eb9e3"), Offset = 0.2f },
                    new GradientStop { Color = Color.FromHex("#7741ad"), Offset = 1.0f }
                }
                };
                BackgroundGrid.SetBinding(Grid.BackgroundProperty, new Xamarin.Forms.Binding { Source = gradientBrush });
                TitleLbl.TextColor = Color.FromHex("#FBFAFA");
                LobbyListLBView.BackgroundColor = Color.FromHex("#FBFAFA");
                TableRestore.TextColor = Color.FromHex("#363535");
                PlaceFilter.TextColor = Color.FromHex("#363535");
                Handstrength.TextColor = Color.FromHex("#363535");
                CardGuide.TextColor = Color.FromHex("#363535");
            }
            else
            {
                MainLobbyScrollView.SetValue(ScrollView.BackgroundImageSourceProperty, AnimationCLS.LobbyBG);

                if (ImgNo == 1)
                    TSWebFilter.SetValue(CachedWebView.SourceProperty, "https://cardroom.example/leadership/mobile-lobby-parameter-background1.html");
                else if (ImgNo == 2)
                    TSWebFilter.SetValue(CachedWebView.SourceProperty, "https://cardroom.example/leadership/mobile-lobby-parameter-background2.html");
                else
                    TSWebFilter.SetValue(CachedWebView.SourceProperty, "https://cardroom.example/leadership/mobile-lobby-parameter-background3.html");
            }
#endif
        }
        protected override bool OnBackButtonPressed()
        {
            if (TSAI_CurrSkin.Contains("skinCD") == false)
            {
                MainPage.IsFilterClick = 0;
                DebugLog.saveLogToFile("Back from New Game Lobby - Public");
                MessagingCenter.Unsubscribe<LobbyService, List<All_Lobby_List_CLS>>(this, AppConstants.MC_LOBBY_TABLELOADING);
                MessagingCenter.Unsubscribe<LobbyService, List<All_Lobby_List_CLS>>(this, AppConstants.MC_LOBBY_TABLEREFRESH);

                ((MainPage)this.Parent).FromGameTable = "Lobby";
                ((MainPage)this.Parent).Detail = new NavigationPage(new LobbyMenu());
                App.IsMenuIsPresented = !App.IsMenuIsPresented;
            }
            return true;
        }
        void On_BackClicked(System.Object sender, System.EventArgs e)
        {
            MainPage.IsFilterClick = 0;
            MainPage.GameIDNav = null;

            MessagingCenter.Unsubscribe<LobbyService, List<All_Lobby_List_CLS>>(this, AppConstants.MC_LOBBY_TABLELOADING);
            MessagingCenter.Unsubscribe<LobbyService, List<All_Lobby_List_CLS>>(this, AppConstants.MC_LOBBY_TABLEREFRESH);

#if MONOANDROID
            if (TSAI_CurrSkin.Contains("skinCD") == false)
            {
                ((MainPage)this.Parent).FromGameTable = "Lobby";
                ((MainPage)this.Parent).Detail = new NavigationPage(new LobbyMenu());
            }
            else
                ManageTS.GameTable_App = GameTable_App;
#else
            if (TSAI_CurrSkin.Contains("skinCD") == false)
            {
                DebugLog.saveLogToFile("On Back from Lobby Menu - Public");
                ((MainPage)this.Parent).FromGameTable = "Lobby";
                ((MainPage)this.Parent).Detail = new NavigationPage(new LobbyMenu());
            }
            else
                MessagingCenter.Send<String>(App.Settings.GameTable_App, AppConstants.MC_FROMWEBFILTER);
#endif
        }

        void TableName_Tapped(System.Object sender, System.EventArgs e)
        {
#if MONOANDROID
            ManageTS.TableName_Tapped((Grid)sender, GameType);
#else
            SelectedTable.HeightRequest = 300;
            TablePopupBody.HeightRequest = 280;
            TapGestureRecognizer tapGestureRecognizer = (TapGestureRecognizer)sender;
            if (ShowHideTableInfo.IsVisible)
            {
                ShowHideTableInfo.IsVisible = false;
                TableName_Execute(tapGestureRecognizer);
            }
            else
            {
                ShowHideTableInfo.IsVisible = true;
                SelectedTable_IsVisible_Execute(tapGestureRecognizer);
            }
            SetLobbySelectedTable();
#endif
        }
        private void SetLobbySelectedTable()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    {
                        if (DeviceDisplay.MainDisplayInfo.Width == 640)
                        {
                            MainPage.LobbyWidthVal = 546.65;
                        }
                        else
                        {
                            if (MainPage.LobbyWidthVal != "X")
                            {
                                MainPage.LobbyWidthVal = "X";
                            }
                        }
                    }
                    break;
                default:
                    if (DeviceDisplay.MainDisplayInfo.Width > 600)
                    {
                        if (AppSettingsManager.GetUserMobileSettings().PNSettings.ShowDetailTable == true)
                        { MainPage.LobbyWidthVal = 546.65; }
                        else
                        { MainPage.LobbyWidthVal = "X"; }
                    }
                    else
                    {
                        MainPage.LobbyWidthVal = "X";
                    }
                    break;
            }
        }
#if MONOANDROID
        public void RefreshBtn_Clicked(object sender, EventArgs e)
        {
            ManageTS.newLobbyStatus = TSConstants.TSESSION_LOBBYSTATUS_MENUREFRESH;
            TSJSONFormat.TSProcessCmdSend(AppConstants.MC_TABLE_SESSION_LOBBYSTATUS, new Dictionary<string, dynamic>(), "Menu Refresh");
            ManageTS.OnImgRefreshClick();
        }

        public void GoBackFromWebLobby_Clicked(object sender, EventArgs e)
        {
            On_BackClicked(sender, e);
        }
#else
        private void TableName_Execute(TapGestureRecognizer tapGestureRecognizer)
        {
            ((VisualElement)tapGestureRecognizer.Parent).HeightRequest = 48.0;
        }
        private async void SelectedTable_IsVisible_Execute(TapGestureRecognizer tapGestureRecognizer)
        {
            if (AppVariables.TSLobbyV2ClassAction == null)
                MessagingCenter.Send(this, "loadingcustomplaces_start", (Layout)tapGestureRecognizer.Parent);
            else
                AppVariables.TSLobbyV2ClassAction.LoadingTBLStart((Layout)tapGestureRecognizer.Parent);
        }
#endif

        private void PlaceFilter_Tapped(object sender, System.EventArgs e)
        {
            if (PlacesLayout.IsVisible == false)
            {
                PlacesLayout.IsVisible = true;
                if (FilterView1.IsVisible == true)
                { LobbyListLBView.HeightRequest = 255; }
                else
                { LobbyListLBView.HeightRequest = 215; }
            }
            else
            {
                PlacesLayout.IsVisible = false;
                if (FilterView1.IsVisible == true)
                { LobbyListLBView.HeightRequest = 450; }
                else
                { LobbyListLBView.HeightRequest = 410; }
            }
        }

        private void Places_Tapped(object sender, EventArgs e)
        {
            if (LobbyListLBView.HasUnevenRows == true)
                LobbyListLBView.HasUnevenRows = false;

            while (LobbyListLBView.SelectedIndex != -1)
            { LobbyListLBView.SelectedIndex = -1; }

            ViewModels.NewGameLobbyViewModel newGameLobbyViewModel = (ViewModels.NewGameLobbyViewModel)BindingContext;
            switch (((RadioButton)sender).ClassId)
            {
                case "1":
                    {
                        SortMethod = TSLobbyV2Class.SortMethodIndex.ELO;
                        TSCommon.RefreshLobbySortPlaces(PlaceFilter, SortMethod);
                    }
                    break;
                case "2":
                    {
                        SortMethod = TSLobbyV2Class.SortMethodIndex.CustomPlaces;
                        SortBanner = "Custom Places";
                    }
                    break;
                case "3":
                    {
                        SortMethod = TSLobbyV2Class.SortMethodIndex.LastPlace;
                        TSCommon.RefreshLobbySortPlaces(PlaceFilter, SortMethod);
                    }
                    break;
                default:
                    {
                        SortMethod = TSLobbyV2Class.SortMethodIndex.Players;
                        TSCommon.RefreshLobbySortPlaces(PlaceFilter, SortMethod);
                    }
                    break;
            }

            switch (SortMethod)
            {
                case TSLobbyV2Class.SortMethodIndex.CustomPlaces:
                    {
                        BindingContext = newGameLobbyViewModel.Orderby_CustomPlaces;
                        this.PlaceFilter.Text = SortBanner;
                        sortbyCustomPlacesList(SettingGameType.Public.ToString(), "");
                    }
                    break;
                case TSLobbyV2Class.SortMethodIndex.AnonymousQ:
                case TSLobbyV2Class.SortMethodIndex.IDQ:
                case TSLobbyV2Class.SortMethodIndex.FastQ:
                case TSLobbyV2Class.SortMethodIndex.TurboQ:
                    {
                        TSLobbyV2Class.SortColumn = "GameID";
                        TSLobbyV2Class.SortDirection = "ASC";
                        BindingContext = AppVariables.TSLobbyV2ClassAction.tslobbylist;
                        TSLobbyV2Class.IsFilterApplied = false;
                    }
                    break;
                case TSLobbyV2Class.SortMethodIndex.AnonymousPw:
                case TSLobbyV2Class.SortMethodIndex.PasswordPw:
                case TSLobbyV2Class.SortMethodIndex.FastPw:
                case TSLobbyV2Class.SortMethodIndex.TurboPw:
                    {
                        TSLobbyV2Class.SortColumn = "GameID";
                        TSLobbyV2Class.SortDirection = "DESC";
                        BindingContext = AppVariables.TSLobbyV2ClassAction.tslobbylist;
                        TSLobbyV2Class.IsFilterApplied = false;
                    }
                    break;
                default:
                    {
                        BindingContext = newGameLobbyViewModel.NewGameServerTable;
                        IsFilterClick = "4";
                    }
                    break;
            }

            PlacesLayout.IsVisible = false;

            LobbyListLBView.ScrollTo(LobbyListLBView.LayoutManager.ItemSize);
            LobbyListLBView.InvalidateMeasure();
        }
        private async void HandStrength_Clicked(object sender, EventArgs e)
        {
            if (AppVariables.PopUpOpen == 0)
            {
                AppVariables.PopUpOpen = 1;

                if (SelectedTable.IsVisible == true)
                    SelectedTable.IsVisible = false;

                if (PlacesLayout.IsVisible == true)
                    PlacesLayout.IsVisible = false;

                if (ShowHandStrenth.IsVisible == true)
                {
                    AppVariables.PopUpOpen = 2;

                    await Task.WhenAll(
                            ShowHandStrenthTablet.RotateYTo(90, easing: Easing.Linear),
                            HandStrengthGrid.RotateXTo(90, easing: Easing.Linear)
                        );

                    ShowHandStrenth.IsVisible = false;
                    CloseHandStrenth.IsVisible = false;
                }
                else
                {
                    await Task.WhenAll(
                            CloseHandStrenth.RotateXTo(0),
                            HandStrengthGrid.RotateXTo(0)
                        );

                    CloseHandStrenth.IsVisible = true;

                    await Task.WhenAll(
                            ShowHandStrenthTablet.RotateYTo(0),
                            HandStrengthGrid.RotateYTo(0)
                        );

                    ShowHandStrenth.IsVisible = true;
                }
            }

            AppVariables.PopUpOpen = 0;
        }

        private void CardGuide_Clicked(object sender, EventArgs e)
        {
            LoggedUsersInfoHeight = CardGuideHeight = 50;

            ShowHideTableInfo.IsVisible = false;
            SelectedTable.IsVisible = false;
            PlacesLayout.IsVisible = false;

            if (LoggedUsersInfo.IsVisible == true)
            {
                CardGuide.IsVisible = true;
                LoggedUsersInfo.IsVisible = false;

                CardGuideHeight = 400;
            }
            else
                CardGuide.IsVisible = !CardGuide.IsVisible;
        }
        private void ViewUsers_Clicked(object sender, EventArgs e)
        {
            LoggedUsersInfoHeight = CardGuideHeight = 50;

            ShowHideTableInfo.IsVisible = false;
            SelectedTable.IsVisible = false;
            PlacesLayout.IsVisible = false;

            if (CardGuide.IsVisible == true)
            {
                CardGuide.IsVisible = false;
                LoggedUsersInfo.IsVisible = true;

                LoggedUsersInfoHeight = 400;
            }
            else
                LoggedUsersInfo.IsVisible = !LoggedUsersInfo.IsVisible;
        }

        private sealed class LobbyRowTemplate
        {
            private readonly NewGameLobby page;

            internal LobbyRowTemplate(NewGameLobby page)
            {
                this.page = page;
            }

            internal object LoadDataTemplate()
            {
                RippleViewCell rowCell = new RippleViewCell();

                Grid rowGrid = new Grid
                {
                    RowSpacing = 1,
                    ColumnSpacing = 0,
                    BackgroundColor = Color.Transparent,
                    Margin = new Thickness(2, 4, 2, 4)
                };
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(37, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(14, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(27, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18, GridUnitType.Star) });

                RowDefinition firstRow = new RowDefinition();
                firstRow.SetBinding(RowDefinition.HeightProperty, SizeBinding("GLListR1Height", "H"));
                rowGrid.RowDefinitions.Add(firstRow);
                RowDefinition secondRow = new RowDefinition();
                secondRow.SetBinding(RowDefinition.HeightProperty, SizeBinding("GLListR2Height", "H"));
                rowGrid.RowDefinitions.Add(secondRow);

                Image rowBackground = new Image
                {
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                rowBackground.SetBinding(Image.SourceProperty, new Xamarin.Forms.Binding(".", source: AnimationCLS.newrowbg));
                Grid.SetColumn(rowBackground, 0);
                Grid.SetRow(rowBackground, 0);
                Grid.SetRowSpan(rowBackground, 2);
                Grid.SetColumnSpan(rowBackground, 5);
                rowGrid.Children.Add(rowBackground);

                Label tableNameLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = App.DefaultFontSize14,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(10, 5, 0, 0)
                };
                tableNameLabel.SetBinding(Label.TextProperty, "TableName");
                tableNameLabel.SetBinding(Label.TextColorProperty, new Xamarin.Forms.Binding("ColorCode", converter: (IValueConverter)FindResource("TableNameColor")));
                Grid.SetRow(tableNameLabel, 0);
                Grid.SetColumn(tableNameLabel, 0);
                rowGrid.Children.Add(tableNameLabel);

                Image gameTypeImage = new Image
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                gameTypeImage.SetBinding(Image.SourceProperty, new Xamarin.Forms.Binding("GameID", converter: (IValueConverter)FindResource("GameIDToGameTypeIconConverter")));
                gameTypeImage.SetBinding(VisualElement.WidthRequestProperty, SizeBinding("GTypeImgWidth", "W"));
                gameTypeImage.SetBinding(VisualElement.HeightRequestProperty, SizeBinding("GTypeImgHeight", "H"));
                Grid.SetRow(gameTypeImage, 0);
                Grid.SetRowSpan(gameTypeImage, 2);
                Grid.SetColumn(gameTypeImage, 1);
                rowGrid.Children.Add(gameTypeImage);

                StackLayout tableInfoIcons = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    Margin = new Thickness(10, -5, 0, 5),
                    FlowDirection = FlowDirection.MatchParent
                };
                tableInfoIcons.Children.Add(CreateInfoIcon(AnimationCLS.Image_Badbeat, "IsBadBeatJackpot"));
                tableInfoIcons.Children.Add(CreateInfoIcon(AnimationCLS.Image_Private, "IsPassword"));
                tableInfoIcons.Children.Add(CreateInfoIcon(AnimationCLS.Image_Anonymous, "IsAnonymous"));
                tableInfoIcons.Children.Add(CreateInfoIcon(AnimationCLS.Image_Runittwice, "IsRITTable"));
                tableInfoIcons.Children.Add(CreateInfoIcon(AnimationCLS.Image_Fast, "IsFast"));
                tableInfoIcons.Children.Add(CreateInfoIcon(AnimationCLS.Image_Turbo, "IsTourbo"));
                tableInfoIcons.Children.Add(CreateInfoIcon(AnimationCLS.Image_Waiting, null));

                Label waitingPlayersLabel = new Label
                {
                    TextColor = Color.FromHex("#9DB7D7"),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = App.DefaultFontSize13
                };
                waitingPlayersLabel.SetBinding(Label.TextProperty, "WaitingPlrs");
                tableInfoIcons.Children.Add(waitingPlayersLabel);

                tableInfoIcons.Children.Add(CreateInfoIcon(AnimationCLS.Image_BombPot, "IsBombPot"));
                Grid.SetRow(tableInfoIcons, 1);
                Grid.SetColumn(tableInfoIcons, 0);
                rowGrid.Children.Add(tableInfoIcons);

                Grid blindsGrid = new Grid
                {
                    ColumnSpacing = 5,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                blindsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                blindsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                Span blindsSpan = new Span
                {
                    FontFamily = "RobotoRegular",
                    FontSize = App.DefaultFontSize13,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.None
                };
                blindsSpan.SetBinding(Span.TextProperty, new Xamarin.Forms.Binding("Blinds", converter: (IValueConverter)FindResource("BigNumberToKMBConverter"), stringFormat: "{0:F2}"));
                FormattedString blindsText = new FormattedString();
                blindsText.Spans.Add(blindsSpan);
                blindsGrid.Children.Add(new Label { FormattedText = blindsText });
                Grid.SetRow(blindsGrid, 0);
                Grid.SetRowSpan(blindsGrid, 2);
                Grid.SetColumn(blindsGrid, 2);
                rowGrid.Children.Add(blindsGrid);

                Grid minMaxGrid = new Grid
                {
                    ColumnSpacing = 5,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Span minMaxSpan = new Span
                {
                    FontFamily = "RobotoRegular",
                    FontAttributes = FontAttributes.None,
                    FontSize = App.DefaultFontSize13,
                    TextColor = Color.White
                };
                minMaxSpan.SetBinding(Span.TextProperty, new Xamarin.Forms.Binding("MinMax", converter: (IValueConverter)FindResource("BigNumberToKMBConverter")));
                FormattedString minMaxText = new FormattedString();
                minMaxText.Spans.Add(minMaxSpan);
                minMaxGrid.Children.Add(new Label { FormattedText = minMaxText });
                Grid.SetRow(minMaxGrid, 0);
                Grid.SetRowSpan(minMaxGrid, 2);
                Grid.SetColumn(minMaxGrid, 3);
                rowGrid.Children.Add(minMaxGrid);

                NativeProgressbar playersProgress = new NativeProgressbar();
                Grid.SetRow(playersProgress, 0);
                Grid.SetRowSpan(playersProgress, 2);
                Grid.SetColumn(playersProgress, 4);
                playersProgress.SetBinding(NativeProgressbar.MaxValueProperty, "Maxplayers");
                playersProgress.SetBinding(NativeProgressbar.ProgressValueProperty, "AvlPlayers");
                rowGrid.Children.Add(playersProgress);

                Label totalPlayersLabel = new Label();
                Grid.SetRow(totalPlayersLabel, 0);
                Grid.SetRowSpan(totalPlayersLabel, 2);
                Grid.SetColumn(totalPlayersLabel, 4);
                totalPlayersLabel.SetDynamicResource(VisualElement.StyleProperty, "LobbyTableStatuslabelStyle");
                Span totalPlayersSpan = new Span
                {
                    FontFamily = "RobotoRegular",
                    FontSize = App.DefaultFontSize12,
                    FontAttributes = FontAttributes.Bold
                };
                totalPlayersSpan.SetBinding(Span.TextProperty, "TotalPlayers");
                FormattedString totalPlayersText = new FormattedString();
                totalPlayersText.Spans.Add(totalPlayersSpan);
                totalPlayersLabel.FormattedText = totalPlayersText;
                rowGrid.Children.Add(totalPlayersLabel);

                rowCell.View = rowGrid;
                return rowCell;
            }

            private Image CreateInfoIcon(ImageSource source, string visiblePath)
            {
                Image icon = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                icon.SetBinding(Image.SourceProperty, new Xamarin.Forms.Binding(".", source: source));
                icon.SetBinding(VisualElement.WidthRequestProperty, SizeBinding("GTInfoImgWidth", "W"));
                icon.SetBinding(VisualElement.HeightRequestProperty, SizeBinding("GTInfoImgHeight", "H"));
                if (visiblePath != null)
                    icon.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
                return icon;
            }

            private Xamarin.Forms.Binding SizeBinding(string path, string parameter)
            {
                return new Xamarin.Forms.Binding(path, converter: (IValueConverter)FindResource("DSFValueConvert"), converterParameter: parameter);
            }

            private object FindResource(string key)
            {
                if (page != null && page.Resources != null && page.Resources.TryGetValue(key, out object value))
                    return value;
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                return null;
            }
        }
    }
}
