/*
 * Builds the tournament registration popup's view tree in code. An outer 3x3 star grid centres a
 * content grid: columns 3/94/3 give it 94% of the width, and rows 20/60/20 give it 60% of the
 * height. Inside, four payment rows (cash, tourney chips, VIP points, tickets) each put two
 * stacked radio images and a label in one cell. Their buy-in and available value labels bind to
 * the page's BindingContext or App.objMainUserViewModel. Taps and button Completed events go to
 * handlers such as OnPayCash and OnOK, and the small helpers keep placement and styling uniform.
 */
using System;
using VelbeTo.LanguageHelpers;
using VelbeTo.UtilityClasses;
using VelbeTo.Views.ActionButton;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.GlobalTournaments
{
    public partial class TournamentRegistration : PopupPage
    {
        Label TournamentFeesLbl, lblTbuyIn, lblTAvailable, LblPayCash, LblTournyChips, LblVIPPoints, LblUseTickets, LblTicketName, LblAvailableTicket;
        /// <summary>
        /// Each Btn1/Btn2 pair shares one grid cell, with Btn1 drawn opaque and Btn2 transparent.
        /// </summary>
        Image ImgClosePopup, PopupBG, PayCashBtn1, PayCashBtn2, TourneyChipsBtn1, TourneyChipsBtn2, VIPPointsBtn1, VIPPointsBtn2, UseTicketsBtn1, UseTicketsBtn2, IconSort;
        BoxView PicketBtn, Bx_Note;
        Picker TicketPicker;
        SubmitImage BtnDeposit, BtnCancel, BtnOk;

        /// <summary>
        /// Content rows after the fixed header share 100 star units, so row 6, which holds the
        /// buttons, gets 25% of the remaining height.
        /// </summary>
        private void InitializeComponent()
        {
            var currencyConverter = new CurrencyConverter();
            Resources = new ResourceDictionary();
            Resources.Add("CurrencyConverter", currencyConverter);

            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SpringOut,
                HasBackgroundAnimation = true
            };

            var outerGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(20, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(60, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(20, GridUnitType.Star) }
                }
            };
            RelativeLayout.SetHeightConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Width));

            var contentGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(46, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = AnimationCLS.PopupHederHeight },
                    new RowDefinition { Height = new GridLength(10, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(10, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(10, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(10, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(10, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(15, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(10, GridUnitType.Star) }
                }
            };
            Grid.SetRow(contentGrid, 1);
            Grid.SetColumn(contentGrid, 1);

            var popupBackground = new Image { Aspect = Aspect.Fill };
            popupBackground.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            contentGrid.Children.Add(Place(popupBackground, 0, 0, 9, 5));

            var popupHeader = new Image { Aspect = Aspect.Fill };
            popupHeader.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            contentGrid.Children.Add(Place(popupHeader, 0, 0, 1, 5));

            TournamentFeesLbl = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromRgb(185, 185, 185),
                Text = Translate("TournamentFeesLbl"),
                FontSize = App.DefaultFontSize18
            };
            contentGrid.Children.Add(Place(TournamentFeesLbl, 0, 1, 1, 3));

            ImgClosePopup = new Image
            {
                WidthRequest = AnimationCLS.PopupClosebtnWidth,
                HeightRequest = AnimationCLS.PopupClosebtnHeight,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            };
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            AddTap(ImgClosePopup, OnBtnClosePopup);
            contentGrid.Children.Add(Place(ImgClosePopup, 0, 3, 1, 2));

            lblTbuyIn = CreateHeaderLabel("Buy In");
            contentGrid.Children.Add(Place(lblTbuyIn, 1, 2));

            lblTAvailable = CreateHeaderLabel("Available");
            contentGrid.Children.Add(Place(lblTAvailable, 1, 3));

            PopupBG = new Image
            {
                Source = "TourneyRegistrationBG",
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            contentGrid.Children.Add(Place(PopupBG, 2, 1, 4, 3));

            PayCashBtn1 = CreateRadioImage("RadioBtn1", 1);
            AddTap(PayCashBtn1, OnPayCash);
            contentGrid.Children.Add(Place(PayCashBtn1, 2, 1));

            PayCashBtn2 = CreateRadioImage("RadioBtn2", 0);
            AddTap(PayCashBtn2, OnPayCash);
            contentGrid.Children.Add(Place(PayCashBtn2, 2, 1));

            LblPayCash = CreateOptionLabel("LblPayCash");
            AddTap(LblPayCash, OnPayCash);
            contentGrid.Children.Add(Place(LblPayCash, 2, 1));

            contentGrid.Children.Add(Place(CreateValueLabel(new Binding("BuyIn", converter: currencyConverter, converterParameter: "CurrencySymbol")), 2, 2));
            contentGrid.Children.Add(Place(CreateValueLabel(new Binding("PlayerChipDisplay", converter: currencyConverter, converterParameter: "CurrencySymbol", source: App.objMainUserViewModel)), 2, 3));

            TourneyChipsBtn1 = CreateRadioImage("RadioBtn1", 1);
            AddTap(TourneyChipsBtn1, OnPayTourneyChips);
            contentGrid.Children.Add(Place(TourneyChipsBtn1, 3, 1));

            TourneyChipsBtn2 = CreateRadioImage("RadioBtn2", 0);
            AddTap(TourneyChipsBtn2, OnPayTourneyChips);
            contentGrid.Children.Add(Place(TourneyChipsBtn2, 3, 1));

            LblTournyChips = CreateOptionLabel("LblTournyChips");
            AddTap(LblTournyChips, OnPayTourneyChips);
            contentGrid.Children.Add(Place(LblTournyChips, 3, 1));

            contentGrid.Children.Add(Place(CreateValueLabel(new Binding("TourneyChips")), 3, 2));
            contentGrid.Children.Add(Place(CreateValueLabel(new Binding("PlayerTourneyChips", source: App.objMainUserViewModel)), 3, 3));

            VIPPointsBtn1 = CreateRadioImage("RadioBtn1", 1);
            AddTap(VIPPointsBtn1, OnPayVIPPoints);
            contentGrid.Children.Add(Place(VIPPointsBtn1, 4, 1));

            VIPPointsBtn2 = CreateRadioImage("RadioBtn2", 0);
            AddTap(VIPPointsBtn2, OnPayVIPPoints);
            contentGrid.Children.Add(Place(VIPPointsBtn2, 4, 1));

            LblVIPPoints = CreateOptionLabel("lblVIPPoints");
            AddTap(LblVIPPoints, OnPayVIPPoints);
            contentGrid.Children.Add(Place(LblVIPPoints, 4, 1));

            contentGrid.Children.Add(Place(CreateValueLabel(new Binding("VipPoints")), 4, 2));
            contentGrid.Children.Add(Place(CreateValueLabel(new Binding("VIPChips", source: App.objMainUserViewModel)), 4, 3));

            UseTicketsBtn1 = CreateRadioImage("RadioBtn1", 1);
            AddTap(UseTicketsBtn1, OnUseTickets);
            contentGrid.Children.Add(Place(UseTicketsBtn1, 5, 1));

            UseTicketsBtn2 = CreateRadioImage("RadioBtn2", 0);
            AddTap(UseTicketsBtn2, OnUseTickets);
            contentGrid.Children.Add(Place(UseTicketsBtn2, 5, 1));

            LblUseTickets = CreateOptionLabel("LblUseTickets");
            AddTap(LblUseTickets, OnUseTickets);
            contentGrid.Children.Add(Place(LblUseTickets, 5, 1));

            PicketBtn = new BoxView
            {
                IsVisible = false,
                WidthRequest = 200,
                HeightRequest = 28,
                BackgroundColor = Color.FromRgb(23, 23, 23),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(10, 0, 15, 0)
            };
            AddTap(PicketBtn, OnTapSelectTicket);
            contentGrid.Children.Add(Place(PicketBtn, 5, 2, 1, 2));

            LblTicketName = new Label
            {
                FontSize = App.DefaultFontSize12,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(15, 2, 0, 0)
            };
            LblTicketName.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            LblTicketName.SetBinding(Label.TextProperty, new Binding("TicketName"));
            AddTap(LblTicketName, OnTapSelectTicket);
            contentGrid.Children.Add(Place(LblTicketName, 5, 2, 1, 2));

            IconSort = new Image
            {
                Source = "icon_sort",
                IsVisible = false,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = AnimationCLS.IconSortWidth,
                HeightRequest = AnimationCLS.IconSortHeight,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(-15, 0, 15, 0)
            };
            AddTap(IconSort, OnTapSelectTicket);
            contentGrid.Children.Add(Place(IconSort, 5, 3));

            TicketPicker = new Picker
            {
                IsVisible = false,
                TextColor = Color.FromRgb(193, 191, 191),
                Title = "Choose Ticket",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 5, 0)
            };
            TicketPicker.SelectedIndexChanged += TicketPicker_SelectedIndexChanged;
            contentGrid.Children.Add(Place(TicketPicker, 3, 2, 3, 2));

            BtnDeposit = CreateSubmitImage("BtnBlank_3", "lblDeposit", LayoutOptions.Start);
            BtnDeposit.Completed += OnBtnDepositClick;
            contentGrid.Children.Add(Place(BtnDeposit, 6, 1));

            BtnCancel = CreateSubmitImage("Btn_Blank6", "LblCancel", LayoutOptions.End);
            BtnCancel.Completed += OnBtnCancel;
            contentGrid.Children.Add(Place(BtnCancel, 6, 1, 1, 2));

            BtnOk = CreateSubmitImage("Btn_Blank6", "lblOK", LayoutOptions.End);
            BtnOk.Completed += OnOK;
            contentGrid.Children.Add(Place(BtnOk, 6, 3));

            Bx_Note = new BoxView
            {
                WidthRequest = 127,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.FromRgb(23, 23, 23)
            };
            contentGrid.Children.Add(Place(Bx_Note, 7, 1, 1, 3));

            LblAvailableTicket = new Label
            {
                TextColor = Color.FromRgb(255, 206, 0),
                FontSize = App.DefaultFontSize12,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(5, 0, 5, 0)
            };
            LblAvailableTicket.SetBinding(Label.TextProperty, new Binding("RegisterTicketNote"));
            contentGrid.Children.Add(Place(LblAvailableTicket, 7, 1, 1, 3));

            outerGrid.Children.Add(contentGrid);

            var mainLayout = new RelativeLayout();
            ((System.Collections.Generic.ICollection<View>)mainLayout.Children).Add(outerGrid);

            Content = mainLayout;
        }

        /// <summary>
        /// Returns the same view so it can be placed and added in one expression; for example,
        /// Place(popupBackground, 0, 0, 9, 5) covers all nine rows and five columns.
        /// </summary>
        private static T Place<T>(T view, int row, int column, int rowSpan = 1, int columnSpan = 1) where T : View
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            Grid.SetRowSpan(view, rowSpan);
            Grid.SetColumnSpan(view, columnSpan);
            return view;
        }

        /// <summary>
        /// A new recognizer is made per call, so one handler can be attached to several views, such
        /// as both radio images and their label.
        /// </summary>
        private static void AddTap(View view, EventHandler handler)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += handler;
            view.GestureRecognizers.Add(tap);
        }

        private static string Translate(string key)
        {
            // Calls the markup extension with no service provider, so the text is resolved once,
            // when the page is built.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        private static Label CreateHeaderLabel(string text)
        {
            return new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Text = text,
                FontSize = App.DefaultFontSize12
            };
        }

        /// <summary>
        /// An opacity of 1 or 0 picks which of the two stacked images shows, while both keep their
        /// place in the layout.
        /// </summary>
        private static Image CreateRadioImage(string source, double opacity)
        {
            return new Image
            {
                IsEnabled = false,
                Source = source,
                Opacity = opacity,
                Margin = new Thickness(5, 0, -5, 0),
                WidthRequest = AnimationCLS.Radiobtn1Width,
                HeightRequest = AnimationCLS.Radiobtn1Height,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
        }

        private static Label CreateOptionLabel(string textKey)
        {
            return new Label
            {
                IsEnabled = false,
                Text = Translate(textKey),
                TextColor = Color.FromRgb(193, 191, 191),
                FontSize = App.DefaultFontSize14,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(35, 0, 0, 0)
            };
        }

        private static Label CreateValueLabel(Binding textBinding)
        {
            // NoWrap keeps currency amounts on one line inside the narrow column.
            var label = new Label
            {
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = App.DefaultFontSize12,
                TextColor = Color.FromRgb(56, 245, 255),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            label.SetBinding(Label.TextProperty, textBinding);
            return label;
        }

        private static SubmitImage CreateSubmitImage(string source, string textKey, LayoutOptions horizontalOptions)
        {
            var button = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = horizontalOptions
            };
            button.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile(source));
            // The font size is given as the string "15" and not as a number.
            button.SetValue(SubmitImage.LabelFontSizeProperty, "15");
            button.LabelText = Translate(textKey);
            button.WidthRequest = AnimationCLS.BtnWidth200;
            button.HeightRequest = AnimationCLS.BtnHeight80;
            // A regular scale of 1 and a pressed scale of 0.9 make the button shrink to 90% while
            // it is held.
            button.SetValue(SubmitImage.RegularScaleProperty, 1d);
            button.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            return button;
        }
    }
}
