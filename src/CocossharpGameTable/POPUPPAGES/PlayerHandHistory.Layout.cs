/*
 * Builds the hand-details popup in code, with a dark panel and a transparent right strip whose tap
 * closes it.
 */
using System;
using VelbeTo.UtilityClasses;
using VelbeTo.Views.ActionButton;
using VelbeTo.Views.CommanPages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
namespace VelbeTo.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {

        /// <summary>
        /// Both buttons share one grid cell; at first only Hand History and the last-hand grid are
        /// visible.
        /// </summary>
        private void InitializeComponent()
        {
            var cardConverter = new CardConverter();
            var handHistoryGameStatus = new HandHistoryGameStatus();
            var handHistoryFaceCards = new HandHistoryFaceCards();
            var handHistoryPlayerPosition = new HandHistoryPlayerPosition();
            var handHistoryPlayerAction = new HandHistoryPlayerAction();
            var handHistoryHidePreflop = new HandHistoryHidePreflop();
            var handHistoryStartDate = new HandHistoryStartDate();
            var handHistoryHandStrength = new HandHistoryHandStrength();
            var handHistoryWinnerText = new HandHistoryWinnerText();
            var bigNumberToKmbConverter = new BigNumberToKMBConverter();
            var handHistoryCardPosX = new HandHistoryCardPOSX();

            var resources = new ResourceDictionary();
            resources.Add("cardConverter", cardConverter);
            resources.Add("HHGameStatus", handHistoryGameStatus);
            resources.Add("HHFaceCards", handHistoryFaceCards);
            resources.Add("HHPlayerPosition", handHistoryPlayerPosition);
            resources.Add("HHPlayerAction", handHistoryPlayerAction);
            resources.Add("HHHidePreflop", handHistoryHidePreflop);
            resources.Add("HHStartDate", handHistoryStartDate);
            resources.Add("HHHandStrength", handHistoryHandStrength);
            resources.Add("HHWinnerTextColor", handHistoryWinnerText);
            resources.Add("BigNumberToKMBConverter", bigNumberToKmbConverter);
            resources.Add("HHCardPOSX", handHistoryCardPosX);
            Resources = resources;

            HasKeyboardOffset = false;
            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = Color.FromRgba(7, 8, 10, 153);
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Left,
                PositionOut = MoveAnimationOptions.Left,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var mainLayout = new RelativeLayout();

            var outerGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            RelativeLayout.SetHeightConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Width));
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            var closeArea = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetRow(closeArea, 0);
            Grid.SetColumn(closeArea, 1);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            closeArea.GestureRecognizers.Add(closeTap);
            outerGrid.Children.Add(closeArea);

            var panelBackground = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#292D33"),
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetRow(panelBackground, 0);
            Grid.SetColumn(panelBackground, 0);
            outerGrid.Children.Add(panelBackground);

            var panelGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            Grid.SetRow(panelGrid, 0);
            Grid.SetColumn(panelGrid, 0);
            panelGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(7, GridUnitType.Star) });
            panelGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
            panelGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(13, GridUnitType.Star) });
            panelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            panelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            panelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            var headerBackground = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#212029"),
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetRow(headerBackground, 0);
            Grid.SetColumn(headerBackground, 0);
            Grid.SetColumnSpan(headerBackground, 3);
            panelGrid.Children.Add(headerBackground);

            var headerLabel = new Label
            {
                Text = "Hand Details",
                TextColor = Color.White,
                FontSize = App.DefaultFontSize19,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10, 0, 0)
            };
            Grid.SetRow(headerLabel, 0);
            Grid.SetColumn(headerLabel, 0);
            Grid.SetColumnSpan(headerLabel, 3);
            panelGrid.Children.Add(headerLabel);

            OnClickHandHistoryImage = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = AnimationCLS.BtnBlankWidth,
                HeightRequest = AnimationCLS.BtnBlankHeight
            };
            Grid.SetRow(OnClickHandHistoryImage, 2);
            Grid.SetColumn(OnClickHandHistoryImage, 1);
            OnClickHandHistoryImage.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            OnClickHandHistoryImage.SetValue(SubmitImage.LabelFontSizeProperty, "15");
            OnClickHandHistoryImage.SetValue(SubmitImage.LabelTextProperty, "Hand History");
            OnClickHandHistoryImage.SetValue(SubmitImage.RegularScaleProperty, 1d);
            OnClickHandHistoryImage.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            OnClickHandHistoryImage.Completed += OnClickHandHistory;
            panelGrid.Children.Add(OnClickHandHistoryImage);

            OnClickReturnImage = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = AnimationCLS.BtnBlankWidth,
                HeightRequest = AnimationCLS.BtnBlankHeight
            };
            Grid.SetRow(OnClickReturnImage, 2);
            Grid.SetColumn(OnClickReturnImage, 1);
            OnClickReturnImage.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            OnClickReturnImage.SetValue(SubmitImage.LabelFontSizeProperty, "15");
            OnClickReturnImage.SetValue(SubmitImage.LabelTextProperty, "Last Hand");
            OnClickReturnImage.SetValue(SubmitImage.RegularScaleProperty, 1d);
            OnClickReturnImage.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            OnClickReturnImage.Completed += OnClickReturn;
            OnClickReturnImage.IsVisible = false;
            panelGrid.Children.Add(OnClickReturnImage);

            LastHandDetails = new Grid
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                RowSpacing = 0,
                ColumnSpacing = 0,
                IsVisible = true,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(LastHandDetails, 1);
            Grid.SetColumn(LastHandDetails, 0);
            Grid.SetColumnSpan(LastHandDetails, 3);
            RelativeLayout.SetWidthConstraint(LastHandDetails, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(LastHandDetails, Constraint.RelativeToParent(parent => parent.Height));
            LastHandDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
            LastHandDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) });
            LastHandDetails.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            LastHandDetails.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Star) });

            var detailsHeaderBackground = new BoxView { BackgroundColor = Color.FromHex("#262632") };
            Grid.SetRow(detailsHeaderBackground, 0);
            Grid.SetColumn(detailsHeaderBackground, 0);
            Grid.SetColumnSpan(detailsHeaderBackground, 2);
            LastHandDetails.Children.Add(detailsHeaderBackground);

            lblHandStartTime = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = App.DefaultFontSize12,
                Margin = new Thickness(5, 7, 0, 0)
            };
            Grid.SetRow(lblHandStartTime, 0);
            Grid.SetColumn(lblHandStartTime, 0);
            lblHandStartTime.SetBinding(Label.TextProperty, new Binding("HHCurentHandStartDate", converter: handHistoryStartDate));
            LastHandDetails.Children.Add(lblHandStartTime);

            lblHandNumber = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = App.DefaultFontSize12,
                Margin = new Thickness(5, 0, 0, 7)
            };
            Grid.SetRow(lblHandNumber, 0);
            Grid.SetColumn(lblHandNumber, 0);
            lblHandNumber.SetBinding(Label.TextProperty, new Binding("HHCurentHandNo", stringFormat: "Hand Id : {0}"));
            LastHandDetails.Children.Add(lblHandNumber);

            lblHandBlinds = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = App.DefaultFontSize12,
                Margin = new Thickness(0, 7, 0, 0)
            };
            Grid.SetRow(lblHandBlinds, 0);
            Grid.SetColumn(lblHandBlinds, 1);
            lblHandBlinds.SetBinding(Label.TextProperty, new Binding("HHCurentHandBlinds", converter: bigNumberToKmbConverter, stringFormat: "Blinds:{0}"));
            LastHandDetails.Children.Add(lblHandBlinds);

            lblTourId = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = App.DefaultFontSize12,
                Margin = new Thickness(0, 0, 0, 7)
            };
            Grid.SetRow(lblTourId, 0);
            Grid.SetColumn(lblTourId, 1);
            lblTourId.SetBinding(Label.TextProperty, new Binding("HHTourId", stringFormat: "Tour ID:{0}"));
            LastHandDetails.Children.Add(lblTourId);

            LastHandDetailsListView = new ListView
            {
                HasUnevenRows = true,
                BackgroundColor = Color.FromHex("#1F1F29"),
                SeparatorVisibility = SeparatorVisibility.None
            };
            Grid.SetRow(LastHandDetailsListView, 1);
            Grid.SetColumn(LastHandDetailsListView, 0);
            Grid.SetColumnSpan(LastHandDetailsListView, 2);
            LastHandDetailsListView.ItemTemplate = new DataTemplate(CreateRoundHistoryCell);
            LastHandDetails.Children.Add(LastHandDetailsListView);
            panelGrid.Children.Add(LastHandDetails);

            HandHistoryListGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                IsVisible = false,
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0)
            };
            Grid.SetRow(HandHistoryListGrid, 1);
            Grid.SetColumn(HandHistoryListGrid, 0);
            Grid.SetColumnSpan(HandHistoryListGrid, 3);
            RelativeLayout.SetWidthConstraint(HandHistoryListGrid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(HandHistoryListGrid, Constraint.RelativeToParent(parent => parent.Height));

            HandHistoryListview = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                Margin = new Thickness(0, 0, 0, 10)
            };
            HandHistoryListview.ItemTapped += HandHistoryListview_ItemTapped;
            HandHistoryListview.ItemTemplate = LoadDataTemplate();
            HandHistoryListGrid.Children.Add(HandHistoryListview);
            panelGrid.Children.Add(HandHistoryListGrid);

            lblNoHandsPlayed = new Label
            {
                Text = "No Hands Played",
                TextColor = Color.White,
                FontSize = App.DefaultFontSize18,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };
            Grid.SetRow(lblNoHandsPlayed, 1);
            Grid.SetColumn(lblNoHandsPlayed, 0);
            Grid.SetColumnSpan(lblNoHandsPlayed, 3);
            panelGrid.Children.Add(lblNoHandsPlayed);

            PageLoader = new LoadingPage
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            Grid.SetRow(PageLoader, 1);
            Grid.SetRowSpan(PageLoader, 2);
            Grid.SetColumn(PageLoader, 0);
            Grid.SetColumnSpan(PageLoader, 3);
            panelGrid.Children.Add(PageLoader);

            outerGrid.Children.Add(panelGrid);
            ((System.Collections.Generic.ICollection<View>)mainLayout.Children).Add(outerGrid);
            Content = mainLayout;
        }
    }
}
