/*
 * Builds the chat settings popup's whole view tree in code: a dimmed popup that background taps
 * don't close, centred in a 3/94/3 by 20/60/20 star grid, with a header, a scrollable settings
 * grid and a footer with back and save buttons. InitializeComponent builds each row through the
 * small factories below, which set the grid cell, tap handler and translated text. Colour boxes
 * and the font-size label bind to paths on the inherited binding context, so what they show
 * follows that context.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using VelbeTo.LanguageHelpers;
using VelbeTo.Views.ActionButton;
using VelbeTo.Views.Menu;
using static VelbeTo.UtilityClasses.AnimationCLS;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace VelbeTo.Views.Profile
{
    public partial class ChatSettingPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        private Label lblchatheader, lblDealerchat, lblPlayerchat, lblWinText, lblfontsize, lblDisableEmo;
        private Image ImgClosePopup, Uncheck, Check, ImgFooterBG;
        private RoundedBox DealerChatPicker, PlayerChatPicker, WinningTextPicker, FontSizePicker;
        private DealerColorPicker ColorPickerSlide1;
        private PlayerColorPicker ColorPickerSlide2;
        private WinningTextColorPicker ColorPickerSlide3;
        private FontSizeSlide FontSizeSLide;
        private SubmitImage LblBack, lblSaveButton;

        /// <summary>
        /// Order of adding matters: Check is added after Uncheck in the same cell, so it draws on
        /// top. The picker slides come after every row, so they overlay the rows under their
        /// picker. For example, the dealer slide starts at row 2 and spans four rows, just below
        /// the dealer row 1. A tap on the settings grid itself runs HideAllSlides.
        /// </summary>
        private void InitializeComponent()
        {
            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            BackgroundColor = Color.FromRgba(7, 8, 10, 153);
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var mainLayout = new RelativeLayout();

            var outerGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            RelativeLayout.SetHeightConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Width));
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });

            var popupGrid = Place(new Grid(), 1, 1);
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(PopupHederHeight) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(PopupHederHeight) });

            var backgroundImage = Place(new Image { Aspect = Aspect.Fill }, 0, 0, 6, 4);
            backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: Icon_PopupBackground));
            popupGrid.Children.Add(backgroundImage);

            var headerImage = Place(new Image { Aspect = Aspect.Fill }, 0, 0, 1, 4);
            headerImage.SetBinding(Image.SourceProperty, new Binding(".", source: Icon_PopupHeader));
            popupGrid.Children.Add(headerImage);

            lblchatheader = Place(new Label(), 0, 0, 1, 4);
            lblchatheader.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblchatheader.HorizontalOptions = LayoutOptions.CenterAndExpand;
            lblchatheader.VerticalOptions = LayoutOptions.Center;
            lblchatheader.Text = Translate("lblchatheader");
            lblchatheader.FontSize = App.DefaultFontSize20;
            popupGrid.Children.Add(lblchatheader);

            ImgClosePopup = Place(new Image(), 0, 1, 1, 3);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: Icon_PopupPageClose));
            ImgClosePopup.WidthRequest = PopupClosebtnWidth;
            ImgClosePopup.HeightRequest = PopupClosebtnHeight;
            ImgClosePopup.HorizontalOptions = LayoutOptions.End;
            ImgClosePopup.VerticalOptions = LayoutOptions.StartAndExpand;
            ImgClosePopup.Margin = new Thickness(5, 5, 5, 9);
            AddTap(ImgClosePopup, OnBtnClosePopup);
            popupGrid.Children.Add(ImgClosePopup);

            var scrollView = Place(new ScrollView(), 1, 0, 4, 4);
            scrollView.BackgroundColor = Color.Transparent;
            scrollView.VerticalOptions = LayoutOptions.FillAndExpand;
            scrollView.Margin = new Thickness(10, 0, 10, 0);

            var settingsGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            AddTap(settingsGrid, HideAllSlides);
            foreach (var height in new double[] { 30, 50, 50, 50, 50, 30, 30, 50, 50, 30 })
            {
                settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height) });
            }
            settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
            settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

            var resetImage = Place(new Image(), 0, 1, 1, 2);
            resetImage.Source = "IconReset";
            resetImage.WidthRequest = CommonIconWidth;
            resetImage.HeightRequest = CommonIconHeight;
            resetImage.HorizontalOptions = LayoutOptions.EndAndExpand;
            resetImage.VerticalOptions = LayoutOptions.Center;
            AddTap(resetImage, ResetSetting);
            settingsGrid.Children.Add(resetImage);

            lblDealerchat = Place(CreateSettingLabel("lblDealerchat"), 1, 0);
            settingsGrid.Children.Add(lblDealerchat);
            DealerChatPicker = Place(CreateColorBox("SelectedDealerColor", OnDealerChatPicker), 1, 1, 1, 2);
            settingsGrid.Children.Add(DealerChatPicker);
            settingsGrid.Children.Add(Place(CreateMoreIcon(OnDealerChatPicker), 1, 2));

            lblPlayerchat = Place(CreateSettingLabel("lblPlayerchat"), 2, 0);
            settingsGrid.Children.Add(lblPlayerchat);
            PlayerChatPicker = Place(CreateColorBox("SelectedPlayerColor", OnPlayerChatPicker), 2, 1, 1, 2);
            settingsGrid.Children.Add(PlayerChatPicker);
            settingsGrid.Children.Add(Place(CreateMoreIcon(OnPlayerChatPicker), 2, 2));

            lblWinText = Place(CreateSettingLabel("lblWinText"), 3, 0);
            settingsGrid.Children.Add(lblWinText);
            WinningTextPicker = Place(CreateColorBox("SelectedWinningTextColor", OnWinningTextPicker), 3, 1, 1, 2);
            settingsGrid.Children.Add(WinningTextPicker);
            settingsGrid.Children.Add(Place(CreateMoreIcon(OnWinningTextPicker), 3, 2));

            lblfontsize = Place(CreateSettingLabel("lblfontsize"), 4, 0);
            settingsGrid.Children.Add(lblfontsize);
            FontSizePicker = Place(new RoundedBox(), 4, 1, 1, 2);
            FontSizePicker.SetValue(RoundedBox.CornerRadiusProperty, 1d);
            FontSizePicker.BackgroundColor = Color.White;
            FontSizePicker.Margin = new Thickness(0, 10, 0, 10);
            AddTap(FontSizePicker, OnFontSizePicker);
            settingsGrid.Children.Add(FontSizePicker);

            var fontSizeText = Place(new Label(), 4, 1);
            fontSizeText.SetBinding(Label.TextProperty, "ChatFontSizeText");
            fontSizeText.FontSize = 15;
            fontSizeText.TextColor = Color.Black;
            fontSizeText.HorizontalOptions = LayoutOptions.Center;
            fontSizeText.VerticalOptions = LayoutOptions.Center;
            fontSizeText.Margin = new Thickness(0, 0, 15, 0);
            AddTap(fontSizeText, OnFontSizePicker);
            settingsGrid.Children.Add(fontSizeText);
            settingsGrid.Children.Add(Place(CreateMoreIcon(OnFontSizePicker), 4, 2));

            Uncheck = Place(CreateCheckBoxImage("CheckBox1"), 5, 0);
            settingsGrid.Children.Add(Uncheck);
            Check = Place(CreateCheckBoxImage("CheckBox2"), 5, 0);
            settingsGrid.Children.Add(Check);

            lblDisableEmo = Place(new Label(), 5, 0, 1, 2);
            lblDisableEmo.Text = Translate("lblDisableEmo");
            lblDisableEmo.FontSize = 13;
            lblDisableEmo.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblDisableEmo.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblDisableEmo.VerticalOptions = LayoutOptions.Center;
            lblDisableEmo.Margin = new Thickness(40, 0, 0, 0);
            AddTap(lblDisableEmo, OnDisableEmo);
            settingsGrid.Children.Add(lblDisableEmo);

            ColorPickerSlide1 = Place(CreateSlide(new DealerColorPicker(), 170), 2, 1, 4, 2);
            settingsGrid.Children.Add(ColorPickerSlide1);
            ColorPickerSlide2 = Place(CreateSlide(new PlayerColorPicker(), 170), 3, 1, 5, 2);
            settingsGrid.Children.Add(ColorPickerSlide2);
            ColorPickerSlide3 = Place(CreateSlide(new WinningTextColorPicker(), 170), 4, 1, 5, 2);
            settingsGrid.Children.Add(ColorPickerSlide3);
            FontSizeSLide = Place(CreateSlide(new FontSizeSlide(), 90), 5, 1, 4, 2);
            FontSizeSLide.FontSizeCommand += FontSizeCommand;
            settingsGrid.Children.Add(FontSizeSLide);

            scrollView.Content = settingsGrid;
            popupGrid.Children.Add(scrollView);

            ImgFooterBG = Place(new Image { Aspect = Aspect.Fill }, 5, 0, 1, 4);
            ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: Icon_PopupFooter));
            ImgFooterBG.Margin = new Thickness(1);
            popupGrid.Children.Add(ImgFooterBG);

            LblBack = Place(CreateFooterButton("LblBack"), 5, 1);
            LblBack.Completed += CancelHandle_TouchCompleted;
            popupGrid.Children.Add(LblBack);

            lblSaveButton = Place(CreateFooterButton("lblSaveButton"), 5, 2);
            lblSaveButton.Completed += Handle_TouchCompleted;
            popupGrid.Children.Add(lblSaveButton);

            outerGrid.Children.Add(popupGrid);
            ((System.Collections.Generic.ICollection<View>)mainLayout.Children).Add(outerGrid);
            Content = mainLayout;
        }

        /// <summary>
        /// Sets all four grid attached properties and returns the same view as T, so a view can be
        /// placed and assigned in one expression. The default spans give a single cell.
        /// </summary>
        private static T Place<T>(T view, int row, int column, int rowSpan = 1, int columnSpan = 1) where T : View
        {
            Grid.SetRow(view, row);
            Grid.SetRowSpan(view, rowSpan);
            Grid.SetColumn(view, column);
            Grid.SetColumnSpan(view, columnSpan);
            return view;
        }

        /// <summary>
        /// Adds a new recognizer on every call, so adding the same view twice makes one tap raise
        /// the handler twice.
        /// </summary>
        private static void AddTap(View view, EventHandler onTapped)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += onTapped;
            view.GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// Calls ProvideValue directly with a null service provider and casts the result to string.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static Label CreateSettingLabel(string key)
        {
            var label = new Label
            {
                Text = Translate(key),
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            return label;
        }

        /// <summary>
        /// colorPath is resolved against the box's inherited BindingContext, such as
        /// "SelectedDealerColor".
        /// </summary>
        private static RoundedBox CreateColorBox(string colorPath, EventHandler onTapped)
        {
            var box = new RoundedBox();
            box.SetValue(RoundedBox.CornerRadiusProperty, 1d);
            box.SetBinding(VisualElement.BackgroundColorProperty, colorPath);
            box.Margin = new Thickness(0, 10, 0, 10);
            AddTap(box, onTapped);
            return box;
        }

        private static Image CreateMoreIcon(EventHandler onTapped)
        {
            var icon = new Image
            {
                Source = "iconmore",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.End
            };
            AddTap(icon, onTapped);
            return icon;
        }

        /// <summary>
        /// Instance method because OnDisableEmo is an instance handler. Both checkbox images share
        /// it, so a tap on either one runs the same toggle.
        /// </summary>
        private Image CreateCheckBoxImage(string source)
        {
            var image = new Image
            {
                Margin = new Thickness(2),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Source = source,
                Opacity = 1,
                WidthRequest = 35,
                HeightRequest = 35
            };
            AddTap(image, OnDisableEmo);
            return image;
        }

        /// <summary>
        /// Fixed width 150 and Start alignment keep the slide at its requested size instead of
        /// stretching across its grid span.
        /// </summary>
        private static T CreateSlide<T>(T slide, double height) where T : View
        {
            slide.WidthRequest = 150;
            slide.HeightRequest = height;
            slide.HorizontalOptions = LayoutOptions.Start;
            slide.VerticalOptions = LayoutOptions.Start;
            return slide;
        }

        /// <summary>
        /// The label font size is set as the string "15", with a regular scale of 1 and a pressed
        /// scale of 0.9.
        /// </summary>
        private static SubmitImage CreateFooterButton(string key)
        {
            var button = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = BtnBlankWidth,
                HeightRequest = BtnBlankHeight
            };
            button.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            button.SetValue(SubmitImage.LabelFontSizeProperty, "15");
            button.LabelText = Translate(key);
            button.SetValue(SubmitImage.RegularScaleProperty, 1d);
            button.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            return button;
        }
    }
}
