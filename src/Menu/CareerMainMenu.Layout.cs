/*
 * Builds a collapsible menu panel in code, with a "Ring Game" section of ten option rows and a
 * "Tournament" section of two option rows inside a five-row, four-column grid. Each header lays a
 * down arrow and a right arrow over the same cell, one with opacity 1 and one with opacity 0. Each
 * option row stacks two radio images the same way and adds a label, a separator and a transparent
 * tap area that carries the click handler.
 */
using System;
using Xamarin.Forms;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace VelbeTo.Views.Menu
{
    public partial class CareerMainMenu : ContentView
    {
        private static readonly Color PanelColor = Color.FromRgb(49, 49, 49);
        private static readonly Color SeparatorColor = Color.FromRgb(39, 39, 39);

        /// <summary>
        /// LobbyMenu goes in row 2 and GlobalMenu in row 4 of CareerAllMainMenu, and each spans
        /// columns 1 and 2.
        /// </summary>
        private Grid CareerAllMainMenu, LobbyMenu, GlobalMenu;
        private Image DownLG, UpLG, DownGT, UpGT;
        private Image RB_TexasImageLB, RB_TexasImageLB1, RB_OmahaImageLB, RB_OmahaImageLB1, RB_TRIT, RB_TRIT1, RB_ORIT, RB_ORIT1;
        private Image RB_O5Card, RB_O5Card1, RB_ORIT5Card, RB_ORIT5Card1, RB_O6Card, RB_O6Card1, RB_ORIT6Card, RB_ORIT6Card1;
        private Image RB_O7Card, RB_O7Card1, RB_ORIT7Card, RB_ORIT7Card1, RB_SNGGTImage, RB_SNGGTImage1, RB_MTTGTImage, RB_MTTGTImage1;
        private RoundedBox tornament;

        /// <summary>
        /// Each tap area is added after the visuals of its row, so it sits on top and receives the
        /// tap.
        /// </summary>
        private void InitializeComponent()
        {
            var menuStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                Spacing = 0
            };

            CareerAllMainMenu = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            for (int row = 0; row < 5; row++)
            {
                CareerAllMainMenu.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            CareerAllMainMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            CareerAllMainMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            CareerAllMainMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(84, GridUnitType.Star) });
            CareerAllMainMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

            var background = new RoundedBox
            {
                BackgroundColor = PanelColor,
                CornerRadius = 1,
                Margin = new Thickness(0, -5, 0, 13)
            };
            Place(background, 0, 0, 5, 4);
            CareerAllMainMenu.Children.Add(background);

            // Ring game header
            DownLG = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = "IconDownArrow",
                Opacity = 1,
                WidthRequest = 30,
                HeightRequest = 30,
                Margin = new Thickness(5, 2, 0, -2)
            };
            Place(DownLG, 1, 1);
            CareerAllMainMenu.Children.Add(DownLG);

            UpLG = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = "IconrightArrow",
                Opacity = 0,
                WidthRequest = 20,
                HeightRequest = 30,
                Margin = new Thickness(5, 0, 0, 0)
            };
            Place(UpLG, 1, 1);
            CareerAllMainMenu.Children.Add(UpLG);

            var ringGameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.White,
                Text = "Ring Game",
                FontSize = 15,
                Margin = new Thickness(5, 2, 0, -2)
            };
            Place(ringGameLabel, 1, 2);
            CareerAllMainMenu.Children.Add(ringGameLabel);

            var ringGameLine = new RoundedBox
            {
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(1, 0, 1, 10),
                BackgroundColor = SeparatorColor,
                CornerRadius = 0
            };
            Place(ringGameLine, 1, 0, 1, 4);
            CareerAllMainMenu.Children.Add(ringGameLine);

            CareerAllMainMenu.Children.Add(CreateTapArea(1, 1, OnLobbyClick));

            // Ring game options
            LobbyMenu = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0, -10, 0, 10)
            };
            Place(LobbyMenu, 2, 1, 1, 2);
            for (int row = 0; row < 10; row++)
            {
                LobbyMenu.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            LobbyMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            LobbyMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            RB_TexasImageLB = CreateRadioImage("RadioBtn1", 0, 0, LayoutOptions.Center);
            RB_TexasImageLB1 = CreateRadioImage("RadioBtn2", 1, 0, LayoutOptions.Center);
            LobbyMenu.Children.Add(RB_TexasImageLB);
            LobbyMenu.Children.Add(RB_TexasImageLB1);
            LobbyMenu.Children.Add(CreateOptionLabel("Texas Holdem", 0, LayoutOptions.Center));
            LobbyMenu.Children.Add(CreateSeparator(0, 2, LayoutOptions.Center));
            LobbyMenu.Children.Add(CreateTapArea(0, 0, OnCashGameTexasClick));

            RB_OmahaImageLB = CreateRadioImage("RadioBtn1", 1, 1, LayoutOptions.Center);
            RB_OmahaImageLB1 = CreateRadioImage("RadioBtn2", 0, 1, LayoutOptions.Center);
            LobbyMenu.Children.Add(RB_OmahaImageLB);
            LobbyMenu.Children.Add(RB_OmahaImageLB1);
            LobbyMenu.Children.Add(CreateOptionLabel("Omaha", 1, LayoutOptions.CenterAndExpand));
            LobbyMenu.Children.Add(CreateSeparator(1, 1, LayoutOptions.End));
            LobbyMenu.Children.Add(CreateTapArea(1, 0, OnCashGameOmahaClick));

            RB_TRIT = CreateRadioImage("RadioBtn1", 1, 2, LayoutOptions.Center);
            RB_TRIT1 = CreateRadioImage("RadioBtn2", 0, 2, LayoutOptions.Center);
            LobbyMenu.Children.Add(RB_TRIT);
            LobbyMenu.Children.Add(RB_TRIT1);
            LobbyMenu.Children.Add(CreateOptionLabel("Texas RIT", 2, LayoutOptions.CenterAndExpand));
            LobbyMenu.Children.Add(CreateSeparator(2, 1, LayoutOptions.End));
            LobbyMenu.Children.Add(CreateTapArea(2, 0, OnCashGameTexasRITClick));

            RB_ORIT = CreateRadioImage("RadioBtn1", 1, 3, LayoutOptions.Center);
            RB_ORIT1 = CreateRadioImage("RadioBtn2", 0, 3, LayoutOptions.Center);
            LobbyMenu.Children.Add(RB_ORIT);
            LobbyMenu.Children.Add(RB_ORIT1);
            LobbyMenu.Children.Add(CreateOptionLabel("Omaha RIT", 3, LayoutOptions.CenterAndExpand));
            LobbyMenu.Children.Add(CreateSeparator(3, 1, LayoutOptions.End));
            LobbyMenu.Children.Add(CreateTapArea(3, 0, OnCashGameOmahaRITClick));

            RB_O5Card = CreateRadioImage("RadioBtn1", 1, 4, LayoutOptions.Center);
            RB_O5Card1 = CreateRadioImage("RadioBtn2", 0, 4, LayoutOptions.Center);
            LobbyMenu.Children.Add(RB_O5Card);
            LobbyMenu.Children.Add(RB_O5Card1);
            LobbyMenu.Children.Add(CreateOptionLabel("PLO5", 4, LayoutOptions.CenterAndExpand));
            LobbyMenu.Children.Add(CreateSeparator(4, 1, LayoutOptions.End));
            LobbyMenu.Children.Add(CreateTapArea(4, 0, OnCashGameOmaha5CardClick));

            RB_ORIT5Card = CreateRadioImage("RadioBtn1", 1, 5, LayoutOptions.Center);
            RB_ORIT5Card1 = CreateRadioImage("RadioBtn2", 0, 5, LayoutOptions.Center);
            LobbyMenu.Children.Add(RB_ORIT5Card);
            LobbyMenu.Children.Add(RB_ORIT5Card1);
            LobbyMenu.Children.Add(CreateOptionLabel("PLO5 RIT", 5, LayoutOptions.CenterAndExpand));
            LobbyMenu.Children.Add(CreateSeparator(5, 1, LayoutOptions.End));
            LobbyMenu.Children.Add(CreateTapArea(5, 0, OnCashGameOmahaRIT5CardClick));

            RB_O6Card = CreateRadioImage("RadioBtn1", 1, 6, LayoutOptions.Center);
            RB_O6Card1 = CreateRadioImage("RadioBtn2", 0, 6, LayoutOptions.Center);
            LobbyMenu.Children.Add(RB_O6Card);
            LobbyMenu.Children.Add(RB_O6Card1);
            LobbyMenu.Children.Add(CreateOptionLabel("PLO6", 6, LayoutOptions.CenterAndExpand));
            LobbyMenu.Children.Add(CreateSeparator(6, 1, LayoutOptions.End));
            LobbyMenu.Children.Add(CreateTapArea(6, 0, OnCashGameOmaha6CardClick));

            RB_ORIT6Card = CreateRadioImage("RadioBtn1", 1, 7, LayoutOptions.Center);
            RB_ORIT6Card1 = CreateRadioImage("RadioBtn2", 0, 7, LayoutOptions.Center);
            LobbyMenu.Children.Add(RB_ORIT6Card);
            LobbyMenu.Children.Add(RB_ORIT6Card1);
            LobbyMenu.Children.Add(CreateOptionLabel("PLO6 RIT", 7, LayoutOptions.CenterAndExpand));
            LobbyMenu.Children.Add(CreateSeparator(7, 1, LayoutOptions.End));
            LobbyMenu.Children.Add(CreateTapArea(7, 0, OnCashGameOmahaRIT6CardClick));

            RB_O7Card = CreateRadioImage("RadioBtn1", 1, 8, LayoutOptions.Center);
            RB_O7Card1 = CreateRadioImage("RadioBtn2", 0, 8, LayoutOptions.Center);
            LobbyMenu.Children.Add(RB_O7Card);
            LobbyMenu.Children.Add(RB_O7Card1);
            LobbyMenu.Children.Add(CreateOptionLabel("PLO7", 8, LayoutOptions.CenterAndExpand));
            LobbyMenu.Children.Add(CreateSeparator(8, 1, LayoutOptions.End));
            LobbyMenu.Children.Add(CreateTapArea(8, 0, OnCashGameOmaha7CardClick));

            RB_ORIT7Card = CreateRadioImage("RadioBtn1", 1, 9, LayoutOptions.Center);
            RB_ORIT7Card1 = CreateRadioImage("RadioBtn2", 0, 9, LayoutOptions.Center);
            LobbyMenu.Children.Add(RB_ORIT7Card);
            LobbyMenu.Children.Add(RB_ORIT7Card1);
            LobbyMenu.Children.Add(CreateOptionLabel("PLO7 RIT", 9, LayoutOptions.CenterAndExpand));
            LobbyMenu.Children.Add(CreateSeparator(9, 1, LayoutOptions.End));
            LobbyMenu.Children.Add(CreateTapArea(9, 0, OnCashGameOmahaRIT7CardClick));

            CareerAllMainMenu.Children.Add(LobbyMenu);

            // Tournament header
            DownGT = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = "IconDownArrow",
                Opacity = 0,
                WidthRequest = 30,
                HeightRequest = 30,
                Margin = new Thickness(5, -7, 0, -5)
            };
            Place(DownGT, 3, 1);
            CareerAllMainMenu.Children.Add(DownGT);

            UpGT = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = "IconrightArrow",
                Opacity = 1,
                WidthRequest = 20,
                HeightRequest = 30,
                Margin = new Thickness(5, -7, 0, -5)
            };
            Place(UpGT, 3, 1);
            CareerAllMainMenu.Children.Add(UpGT);

            var tournamentLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.White,
                Text = "Tournament",
                FontSize = 15,
                Margin = new Thickness(5, 0, 0, 0)
            };
            Place(tournamentLabel, 3, 2);
            CareerAllMainMenu.Children.Add(tournamentLabel);

            tornament = new RoundedBox
            {
                HeightRequest = 1,
                Margin = new Thickness(1, 0, 1, 10),
                VerticalOptions = LayoutOptions.End,
                IsVisible = false,
                BackgroundColor = SeparatorColor,
                CornerRadius = 0
            };
            Place(tornament, 3, 0, 1, 4);
            CareerAllMainMenu.Children.Add(tornament);

            CareerAllMainMenu.Children.Add(CreateTapArea(3, 1, OnGlobalClick));

            // Tournament options
            GlobalMenu = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0, -10, 0, 10)
            };
            Place(GlobalMenu, 4, 1, 1, 2);
            GlobalMenu.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GlobalMenu.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GlobalMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            GlobalMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            RB_SNGGTImage = CreateRadioImage("RadioBtn1", 1, 0, LayoutOptions.CenterAndExpand);
            RB_SNGGTImage1 = CreateRadioImage("RadioBtn2", 0, 0, LayoutOptions.CenterAndExpand);
            GlobalMenu.Children.Add(RB_SNGGTImage);
            GlobalMenu.Children.Add(RB_SNGGTImage1);
            GlobalMenu.Children.Add(CreateOptionLabel("SNG", 0, LayoutOptions.CenterAndExpand));
            GlobalMenu.Children.Add(CreateSeparator(0, 2, LayoutOptions.Center));
            GlobalMenu.Children.Add(CreateTapArea(0, 0, OnGlobalSNGClick));

            RB_MTTGTImage = CreateRadioImage("RadioBtn1", 1, 1, LayoutOptions.CenterAndExpand);
            RB_MTTGTImage1 = CreateRadioImage("RadioBtn2", 0, 1, LayoutOptions.CenterAndExpand);
            GlobalMenu.Children.Add(RB_MTTGTImage);
            GlobalMenu.Children.Add(RB_MTTGTImage1);
            GlobalMenu.Children.Add(CreateOptionLabel("MTT", 1, LayoutOptions.CenterAndExpand));
            GlobalMenu.Children.Add(CreateTapArea(1, 0, OnGlobalMTTClick));

            CareerAllMainMenu.Children.Add(GlobalMenu);

            menuStack.Children.Add(CareerAllMainMenu);
            Content = menuStack;
        }

        /// <summary>
        /// The spans default to 1. For example, Place(background, 0, 0, 5, 4) covers the whole
        /// grid.
        /// </summary>
        private static void Place(View view, int row, int column, int rowSpan = 1, int columnSpan = 1)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            Grid.SetRowSpan(view, rowSpan);
            Grid.SetColumnSpan(view, columnSpan);
        }

        /// <summary>
        /// Each row passes opposite opacities to its two images, so one image shows. The Texas
        /// Holdem row starts with the second image shown, and the other rows start with the first.
        /// </summary>
        private static Image CreateRadioImage(string source, double opacity, int row, LayoutOptions verticalOptions)
        {
            var image = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = verticalOptions,
                Source = source,
                Opacity = opacity,
                WidthRequest = 20,
                HeightRequest = 20,
                Margin = new Thickness(5, 0, -5, 0)
            };
            Place(image, row, 0);
            return image;
        }

        private static Label CreateOptionLabel(string text, int row, LayoutOptions verticalOptions)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = verticalOptions,
                TextColor = Color.White,
                Text = text,
                FontSize = 14,
                Margin = new Thickness(10, 0, -10, 0)
            };
            Place(label, row, 1);
            return label;
        }

        private static RoundedBox CreateSeparator(int row, int rowSpan, LayoutOptions verticalOptions)
        {
            var separator = new RoundedBox
            {
                HeightRequest = 1,
                VerticalOptions = verticalOptions,
                BackgroundColor = SeparatorColor,
                CornerRadius = 0
            };
            Place(separator, row, 0, rowSpan, 4);
            return separator;
        }

        /// <summary>
        /// The box spans four columns from the given column, so taps across the row reach the
        /// handler, not only taps on the label.
        /// </summary>
        private static BoxView CreateTapArea(int row, int column, EventHandler tapped)
        {
            var area = new BoxView
            {
                BackgroundColor = Color.Transparent
            };
            Place(area, row, column, 1, 4);
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            area.GestureRecognizers.Add(tap);
            return area;
        }
    }
}
