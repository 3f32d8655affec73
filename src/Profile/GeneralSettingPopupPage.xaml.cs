/*
 * Shows a popup with four on/off general settings, builds its whole layout in code, and edits the
 * settings through a view model before writing them to SettingsImplementationChanges. When the
 * popup appears, the saved values are copied into the view model and the paired check images are
 * repainted to match. Each tap flips one view-model flag and repaints. Nothing reaches the stored
 * settings until SaveGeneralSetting runs: the save button calls it before closing, and the reset
 * image calls it after clearing every flag.
 */
using System;

using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using System.Runtime;
using Newtonsoft.Json;
using VelbeTo.Models;
using VelbeTo.LanguageHelpers;
using VelbeTo.ViewModels.Profile;
using VelbeTo.UtilityClasses;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace VelbeTo.Views.Profile
{
    public partial class GeneralSettingPopupPage : ProfilePopup
    {
        /// <summary>
        /// Working copy of the four options. Toggles change only this object until
        /// SaveGeneralSetting copies it out.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();

        public GeneralSettingPopupPage()
        {
            BindingContext = vm;
            InitializeComponent();
        }

        /// <summary>The saved options are shown each time the popup appears; taps not saved are dropped.</summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            vm.LogoutOnExit = SettingsImplementationChanges.LogoutOnExit;
            vm.DisablePopups = SettingsImplementationChanges.DisablePopups;
            vm.EnableSponsorLink = SettingsImplementationChanges.EnableSponsorLink;
            vm.BlockInvitations = SettingsImplementationChanges.BlockInvitations;
            // Needed because CreateCheckBox starts every pair in the off state, so a saved true
            // would otherwise be shown as off.
            ShowOptions();
        }

        /// <summary>Each option shows its "CheckBox2" image when on and its "CheckBox1" image when off.</summary>
        private void ShowOptions()
        {
            ShowOption(ExitBtn, ExitBtn1, vm.LogoutOnExit);
            ShowOption(DisableBtn, DisableBtn1, vm.DisablePopups);
            ShowOption(EnableSponsorBtn, EnableSponsorBtn1, vm.EnableSponsorLink);
            ShowOption(BinvitationBtn, BinvitationBtn1, vm.BlockInvitations);
        }

        /// <summary>
        /// Each option is drawn by two images stacked in the same grid cell, and only their opacity
        /// changes. For isOn true, off gets 0 and on gets 1, so the second image shows.
        /// </summary>
        private static void ShowOption(Image off, Image on, bool isOn)
        {
            off.Opacity = isOn ? 0 : 1;
            on.Opacity = isOn ? 1 : 0;
        }

        /// <summary>
        /// Flips one flag and repaints all four options. Both images of the pair and the label
        /// carry this same handler, so a tap on any of them toggles the option.
        /// </summary>
        private void OnExitBtnClick(object sender, EventArgs args)
        {
            vm.LogoutOnExit = !vm.LogoutOnExit;
            ShowOptions();
        }

        private void OnDisableBtnClick(object sender, EventArgs args)
        {
            vm.DisablePopups = !vm.DisablePopups;
            ShowOptions();
        }

        private void OnEnableSponsorBtnClick(object sender, EventArgs args)
        {
            vm.EnableSponsorLink = !vm.EnableSponsorLink;
            ShowOptions();
        }

        private void OnBinvitationBtnClick(object sender, EventArgs args)
        {
            vm.BlockInvitations = !vm.BlockInvitations;
            ShowOptions();
        }

        /// <summary>
        /// Copies the view model's four flags in one pass. It reads no controls, so the images need
        /// not be repainted first.
        /// </summary>
        public void SaveGeneralSetting()
        {
            SettingsImplementationChanges.LogoutOnExit = vm.LogoutOnExit;
            SettingsImplementationChanges.DisablePopups = vm.DisablePopups;
            SettingsImplementationChanges.EnableSponsorLink = vm.EnableSponsorLink;
            SettingsImplementationChanges.BlockInvitations = vm.BlockInvitations;
        }

        /// <summary>Reset turns every option off and saves at once, like the other settings popups.</summary>
        private void OnResetButton(object sender, EventArgs args)
        {
            try
            {
                // The chained assignment sets all four flags to false. The repaint comes before
                // the save, so the screen already shows the cleared state even if saving throws.
                vm.LogoutOnExit = vm.DisablePopups = vm.EnableSponsorLink = vm.BlockInvitations = false;
                ShowOptions();
                SaveGeneralSetting();
                CustomToast.ShortMessage("General settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                // A failure is only logged; the success toast is not shown.
                ModCommon.TraceLog("Error General Settings-OnResetButton " + ex.Message);
            }
        }

        private void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Saving runs before ClosePopup, so if it throws, the catch logs it and the popup
                // stays open without the success toast.
                SaveGeneralSetting();
                CustomToast.ShortMessage("General settings saved successfully!!!");
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-Handle_TouchCompleted " + ex.Message);
            }
        }

        #region styling_purpose
        public static Label lblGnrlSettHeader { get; set; }
        public static Image ImgClosePopup { get; set; }
        public static Label lbllogout { get; set; }
        public static Image ExitBtn { get; set; }
        public static Image ExitBtn1 { get; set; }
        public static Label lblExit { get; set; }
        public static Image DisableBtn { get; set; }
        public static Image DisableBtn1 { get; set; }
        public static Label lblPopuppg { get; set; }
        public static Image EnableSponsorBtn { get; set; }
        public static Image EnableSponsorBtn1 { get; set; }
        public static Label lblEnblspsrlnk { get; set; }
        public static Image BinvitationBtn { get; set; }
        public static Image BinvitationBtn1 { get; set; }
        public static Label lblBlkInvite { get; set; }
        public static Image ImgFooterBG { get; set; }
        public static ActionButton.SubmitImage LblBack { get; set; }
        public static ActionButton.SubmitImage lblSaveButton { get; set; }
        #endregion

        /// <summary>
        /// Builds the visual tree by hand. The root grid's 3/94/3 columns and 20/60/20 rows keep
        /// the content in the middle 94% of the width and 60% of the height. Inside, header and
        /// footer rows of PopupHederHeight frame a scrolling body. Children added later to a cell
        /// draw over earlier ones, which is why backgrounds and borders are added first.
        /// </summary>
        private void InitializeComponent()
        {
            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            BackgroundColor = Color.FromHex("#9907080A");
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

            var rootGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });

            var contentGrid = new Grid();
            Place(contentGrid, 1, 1);
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(AnimationCLS.PopupHederHeight) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(AnimationCLS.PopupHederHeight) });

            var backgroundImage = CreateBoundImage(AnimationCLS.Icon_PopupBackground);
            Place(backgroundImage, 0, 0, 3, 4);
            contentGrid.Children.Add(backgroundImage);

            var headerImage = CreateBoundImage(AnimationCLS.Icon_PopupHeader);
            Place(headerImage, 0, 0, 1, 4);
            contentGrid.Children.Add(headerImage);

            lblGnrlSettHeader = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Text = Translate("lblGnrlSettHeader"),
                FontSize = App.DefaultFontSize20
            };
            lblGnrlSettHeader.SetDynamicResource(Label.StyleProperty, "CommonLabelColor");
            Place(lblGnrlSettHeader, 0, 0, 1, 4);
            contentGrid.Children.Add(lblGnrlSettHeader);

            ImgClosePopup = new Image
            {
                WidthRequest = AnimationCLS.PopupClosebtnWidth,
                HeightRequest = AnimationCLS.PopupClosebtnHeight,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            };
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            Place(ImgClosePopup, 0, 1, 1, 3);
            contentGrid.Children.Add(ImgClosePopup);

            var scrollView = new Xamarin.Forms.ScrollView
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(10, 0, 10, 4)
            };
            Place(scrollView, 1, 0, 1, 4);

            var settingsGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(AnimationCLS.CommonIconHeight) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(AnimationCLS.RowHeight200PX) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(AnimationCLS.PopupHederHeight) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(AnimationCLS.RowHeight200PX) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(AnimationCLS.RowHeight200PX) });
            settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            var resetImage = new Image
            {
                Source = "IconReset",
                WidthRequest = AnimationCLS.CommonIconWidth,
                HeightRequest = AnimationCLS.CommonIconHeight,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            var resetTap = new TapGestureRecognizer();
            resetTap.Tapped += OnResetButton;
            resetImage.GestureRecognizers.Add(resetTap);
            Place(resetImage, 0, 0);
            settingsGrid.Children.Add(resetImage);

            var logoutGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0, Padding = new Thickness(0) };
            Place(logoutGrid, 1, 0);
            logoutGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40, GridUnitType.Star) });
            logoutGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
            logoutGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12, GridUnitType.Star) });
            logoutGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(88, GridUnitType.Star) });

            logoutGrid.Children.Add(CreateBorder(2));

            lbllogout = new Label
            {
                Text = Translate("lbllogout"),
                FontSize = App.DefaultFontSize15,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(5, 5, 0, 0)
            };
            lbllogout.SetDynamicResource(Label.StyleProperty, "CommonLabelColor");
            Place(lbllogout, 0, 0, 1, 2);
            logoutGrid.Children.Add(lbllogout);

            ExitBtn = CreateCheckBox("CheckBox1", 1, 1, OnExitBtnClick);
            logoutGrid.Children.Add(ExitBtn);
            ExitBtn1 = CreateCheckBox("CheckBox2", 0, 1, OnExitBtnClick);
            logoutGrid.Children.Add(ExitBtn1);
            lblExit = CreateOptionLabel("lbllogoutconsider", 1, OnExitBtnClick);
            logoutGrid.Children.Add(lblExit);

            settingsGrid.Children.Add(logoutGrid);

            var optionsGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0, Padding = new Thickness(0) };
            Place(optionsGrid, 3, 0, 2, 1);
            optionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12, GridUnitType.Star) });
            optionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(88, GridUnitType.Star) });
            optionsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(33.33, GridUnitType.Star) });
            optionsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(33.33, GridUnitType.Star) });
            optionsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(33.33, GridUnitType.Star) });

            optionsGrid.Children.Add(CreateBorder(3));

            DisableBtn = CreateCheckBox("CheckBox1", 1, 0, OnDisableBtnClick);
            optionsGrid.Children.Add(DisableBtn);
            DisableBtn1 = CreateCheckBox("CheckBox2", 0, 0, OnDisableBtnClick);
            optionsGrid.Children.Add(DisableBtn1);
            lblPopuppg = CreateOptionLabel("lblPopuppg", 0, OnDisableBtnClick);
            optionsGrid.Children.Add(lblPopuppg);

            EnableSponsorBtn = CreateCheckBox("CheckBox1", 1, 1, OnEnableSponsorBtnClick);
            optionsGrid.Children.Add(EnableSponsorBtn);
            EnableSponsorBtn1 = CreateCheckBox("CheckBox2", 0, 1, OnEnableSponsorBtnClick);
            optionsGrid.Children.Add(EnableSponsorBtn1);
            lblEnblspsrlnk = CreateOptionLabel("lblEnblspsrlnk", 1, OnEnableSponsorBtnClick);
            optionsGrid.Children.Add(lblEnblspsrlnk);

            BinvitationBtn = CreateCheckBox("CheckBox1", 1, 2, OnBinvitationBtnClick);
            optionsGrid.Children.Add(BinvitationBtn);
            BinvitationBtn1 = CreateCheckBox("CheckBox2", 0, 2, OnBinvitationBtnClick);
            optionsGrid.Children.Add(BinvitationBtn1);
            lblBlkInvite = CreateOptionLabel("lblBlkInvite", 2, OnBinvitationBtnClick);
            optionsGrid.Children.Add(lblBlkInvite);

            settingsGrid.Children.Add(optionsGrid);

            scrollView.Content = settingsGrid;
            contentGrid.Children.Add(scrollView);

            ImgFooterBG = CreateBoundImage(AnimationCLS.Icon_PopupFooter);
            ImgFooterBG.Margin = new Thickness(1);
            Place(ImgFooterBG, 2, 0, 1, 4);
            contentGrid.Children.Add(ImgFooterBG);

            LblBack = CreateFooterButton("LblBack", 1);
            LblBack.Completed += CancelHandle_TouchCompleted;
            contentGrid.Children.Add(LblBack);

            lblSaveButton = CreateFooterButton("lblSaveButton", 2);
            lblSaveButton.Completed += Handle_TouchCompleted;
            contentGrid.Children.Add(lblSaveButton);

            rootGrid.Children.Add(contentGrid);

            mainLayout.Children.Add(rootGrid,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            Content = mainLayout;
        }

        /// <summary>
        /// Sets all four grid attached properties. Spans default to 1, so Place(view, 1, 1) puts a
        /// view in exactly one cell, as with the content grid in the root grid's centre cell.
        /// </summary>
        private static void Place(View view, int row, int column, int rowSpan = 1, int columnSpan = 1)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            Grid.SetRowSpan(view, rowSpan);
            Grid.SetColumnSpan(view, columnSpan);
        }

        private static string Translate(string key)
        {
            // Calls the markup extension directly and casts its result to string, so each control
            // gets fixed text when it is built rather than a binding.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static Image CreateBoundImage(ImageSource source)
        {
            var image = new Image { Aspect = Aspect.Fill };
            // Path "." with the ImageSource as the binding source makes the image's Source that
            // object itself.
            image.SetBinding(Image.SourceProperty, new Binding(".", source: source));
            return image;
        }

        private static RoundedBox CreateBorder(int rowSpan)
        {
            var border = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BorderColor = Color.FromHex("#575757"),
                BorderThickness = 1,
                BackgroundColor = Color.Transparent,
                CornerRadius = 3
            };
            // Spans both columns and rowSpan rows with a transparent fill, so it outlines the
            // whole option group: 2 rows for the logout grid and 3 for the options grid.
            Place(border, 0, 0, rowSpan, 2);
            return border;
        }

        private static Image CreateCheckBox(string source, double opacity, int row, EventHandler tapped)
        {
            // Callers pass opacity 1 for CheckBox1 and 0 for CheckBox2, which is the same off
            // state that ShowOption produces for false.
            var image = new Image
            {
                Source = source,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Opacity = opacity,
                HeightRequest = AnimationCLS.CommonIconHeight,
                WidthRequest = AnimationCLS.CommonIconWidth,
                Margin = new Thickness(10, 0, -10, 0)
            };
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            image.GestureRecognizers.Add(tap);
            Place(image, row, 0);
            return image;
        }

        private static Label CreateOptionLabel(string key, int row, EventHandler tapped)
        {
            var label = new Label
            {
                Text = Translate(key),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = App.DefaultFontSize14
            };
            label.SetDynamicResource(Label.StyleProperty, "CommonLabelColor");
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            label.GestureRecognizers.Add(tap);
            Place(label, row, 1);
            return label;
        }

        private static ActionButton.SubmitImage CreateFooterButton(string key, int column)
        {
            var button = new ActionButton.SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = AnimationCLS.BtnBlankWidth,
                HeightRequest = AnimationCLS.BtnBlankHeight
            };
            button.SetValue(ActionButton.SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            button.SetValue(ActionButton.SubmitImage.LabelFontSizeProperty, "15");
            button.LabelText = Translate(key);
            button.SetValue(ActionButton.SubmitImage.RegularScaleProperty, 1d);
            button.SetValue(ActionButton.SubmitImage.PressedScaleProperty, 0.9);
            // Row 2 is the content grid's footer row. Columns 1 and 2 are its two 45-star middle
            // columns, so Back sits on the left and Save on the right.
            Place(button, 2, column);
            return button;
        }
    }
}
