/*
 * Builds the theme settings popup entirely in code: a dimmed backdrop, a header with a close icon,
 * and a scrollable grid holding three two-column FlowListViews (table, face card and back card),
 * each with its own reset icon. A footer holds back and save buttons. Each list gets its cells
 * from a DataTemplate whose LoadTemplate points at a small loader object's LoadDataTemplate.
 */
using VelbeTo.LanguageHelpers;
using VelbeTo.UtilityClasses;
using VelbeTo.Views.ActionButton;
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Profile
{
    public partial class ThemeSettingPopupPage : PopupPage
    {
        private Label lblThemeSettHdr, lbltable, lblFacecard, lblBackcard;
        private Image ImgClosePopup, ImgFooterBG;
        private FlowListView TableItemList, FaceCardItemList, BackCardItemList;
        private SubmitImage LblBack, lblSaveButton;

        /// <summary>Builds a table cell of the table list when the list asks its template for one.</summary>
        private sealed class TableItemTemplateLoader
        {
            public object[] parentValues;
            public ThemeSettingPopupPage root;

            public object LoadDataTemplate() => root.LoadTableItemTemplate();
        }

        private sealed class FaceCardTemplateLoader
        {
            public object[] parentValues;
            public ThemeSettingPopupPage root;

            public object LoadDataTemplate() => CreateFaceCardItemView();
        }

        private sealed class BackCardTemplateLoader
        {
            public object[] parentValues;
            public ThemeSettingPopupPage root;

            public object LoadDataTemplate() => LoadBackcardTemplate();
        }

        /// <summary>
        /// The outer 3/94/3 column and 8/84/8 row stars make the popup 94% of the page width and
        /// 84% of its height. Inside it, header and footer rows take AnimationCLS heights and the
        /// middle row takes what is left.
        /// </summary>
        private void InitializeComponent()
        {
            string Translate(string key) =>
                (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);

            var rootScroll = new ScrollView();
            var mainLayout = new RelativeLayout();
            var mainGrid = new Grid { RowSpacing = 0d, ColumnSpacing = 0d };
            var popupGrid = new Grid();
            var contentScroll = new ScrollView();
            var themeGrid = new Grid { ColumnSpacing = 0d, RowSpacing = 0d };

            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            BackgroundColor = new Color(0.027450980618596077, 0.0313725508749485, 0.03921568766236305, 0.6000000238418579);
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1d,
                ScaleOut = 1d,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Width));
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(84, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });

            Grid.SetRow(popupGrid, 1);
            Grid.SetColumn(popupGrid, 1);
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.PopupHederHeight });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.PopupHederHeight });

            var backgroundImage = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(backgroundImage, 0);
            Grid.SetRowSpan(backgroundImage, 3);
            Grid.SetColumn(backgroundImage, 0);
            Grid.SetColumnSpan(backgroundImage, 4);
            backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            popupGrid.Children.Add(backgroundImage);

            var headerImage = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(headerImage, 0);
            Grid.SetColumn(headerImage, 0);
            Grid.SetColumnSpan(headerImage, 4);
            headerImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            popupGrid.Children.Add(headerImage);

            lblThemeSettHdr = new Label();
            Grid.SetRow(lblThemeSettHdr, 0);
            Grid.SetColumn(lblThemeSettHdr, 0);
            Grid.SetColumnSpan(lblThemeSettHdr, 4);
            lblThemeSettHdr.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblThemeSettHdr.HorizontalOptions = LayoutOptions.CenterAndExpand;
            lblThemeSettHdr.VerticalOptions = LayoutOptions.Center;
            lblThemeSettHdr.Text = Translate("lblThemeSettHdr");
            lblThemeSettHdr.FontSize = App.DefaultFontSize20;
            popupGrid.Children.Add(lblThemeSettHdr);

            ImgClosePopup = new Image
            {
                WidthRequest = AnimationCLS.PopupClosebtnWidth,
                HeightRequest = AnimationCLS.PopupClosebtnHeight,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            };
            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 1);
            Grid.SetColumnSpan(ImgClosePopup, 3);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            popupGrid.Children.Add(ImgClosePopup);

            Grid.SetRow(contentScroll, 1);
            Grid.SetColumn(contentScroll, 1);
            Grid.SetColumnSpan(contentScroll, 2);
            themeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            themeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            themeGrid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameHeaderRowHeight });
            themeGrid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameHeaderRowHeight });
            themeGrid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameTableSECRowHeight });
            themeGrid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameHeaderRowHeight });
            themeGrid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameFacecardSECRowHeight });
            themeGrid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameHeaderRowHeight });
            themeGrid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameBackcardSECRowHeight });

            var resetAllImage = new Image
            {
                Source = "IconResetAll",
                WidthRequest = AnimationCLS.CommonIconWidth,
                HeightRequest = AnimationCLS.CommonIconHeight,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(resetAllImage, 0);
            Grid.SetColumn(resetAllImage, 0);
            Grid.SetColumnSpan(resetAllImage, 2);
            var resetAllTap = new TapGestureRecognizer();
            resetAllTap.Tapped += OnResetTapClick;
            resetAllImage.GestureRecognizers.Add(resetAllTap);
            themeGrid.Children.Add(resetAllImage);

            var tableLabelBackground = new Image { Source = "label_bg", VerticalOptions = LayoutOptions.Start, Aspect = Aspect.Fill };
            Grid.SetRow(tableLabelBackground, 1);
            Grid.SetColumn(tableLabelBackground, 0);
            Grid.SetColumnSpan(tableLabelBackground, 2);
            themeGrid.Children.Add(tableLabelBackground);

            lbltable = new Label { Text = Translate("lbltable") };
            Grid.SetRow(lbltable, 1);
            Grid.SetColumn(lbltable, 0);
            Grid.SetColumnSpan(lbltable, 2);
            lbltable.VerticalOptions = LayoutOptions.Center;
            lbltable.HorizontalOptions = LayoutOptions.Start;
            lbltable.FontSize = App.DefaultFontSize14;
            lbltable.TextColor = Color.White;
            lbltable.Margin = new Thickness(10, 0, 0, 0);
            themeGrid.Children.Add(lbltable);

            var tableResetImage = new Image
            {
                Source = "IconReset",
                WidthRequest = AnimationCLS.CommonIconWidth,
                HeightRequest = AnimationCLS.CommonIconHeight,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(tableResetImage, 1);
            Grid.SetColumn(tableResetImage, 0);
            var tableResetTap = new TapGestureRecognizer();
            tableResetTap.Tapped += OnTableResetClick;
            tableResetImage.GestureRecognizers.Add(tableResetTap);
            themeGrid.Children.Add(tableResetImage);

            TableItemList = new FlowListView();
            Grid.SetRow(TableItemList, 2);
            Grid.SetColumn(TableItemList, 0);
            Grid.SetColumnSpan(TableItemList, 2);
            TableItemList.FlowItemTapped += ItemTapped;
            TableItemList.BackgroundColor = Color.Transparent;
            TableItemList.SeparatorVisibility = SeparatorVisibility.Default;
            TableItemList.HasUnevenRows = true;
            TableItemList.FlowColumnCount = 2;
            TableItemList.VerticalOptions = LayoutOptions.FillAndExpand;
            TableItemList.HorizontalOptions = LayoutOptions.FillAndExpand;
            var tableItemTemplate = new DataTemplate();
            var tableItemLoader = new TableItemTemplateLoader
            {
                parentValues = new object[] { tableItemTemplate, TableItemList, themeGrid, contentScroll, popupGrid, mainGrid, mainLayout, rootScroll, this },
                root = this
            };
            ((IDataTemplate)tableItemTemplate).LoadTemplate = tableItemLoader.LoadDataTemplate;
            TableItemList.FlowColumnTemplate = tableItemTemplate;
            themeGrid.Children.Add(TableItemList);

            var faceCardLabelBackground = new Image { Source = "label_bg", Aspect = Aspect.Fill };
            Grid.SetRow(faceCardLabelBackground, 3);
            Grid.SetColumn(faceCardLabelBackground, 0);
            Grid.SetColumnSpan(faceCardLabelBackground, 2);
            themeGrid.Children.Add(faceCardLabelBackground);

            lblFacecard = new Label { Text = Translate("lblFacecard") };
            Grid.SetRow(lblFacecard, 3);
            Grid.SetColumn(lblFacecard, 0);
            Grid.SetColumnSpan(lblFacecard, 2);
            lblFacecard.VerticalOptions = LayoutOptions.Center;
            lblFacecard.HorizontalOptions = LayoutOptions.Start;
            lblFacecard.FontSize = App.DefaultFontSize14;
            lblFacecard.TextColor = Color.White;
            lblFacecard.Margin = new Thickness(10, 0, 0, 0);
            themeGrid.Children.Add(lblFacecard);

            var faceCardResetImage = new Image
            {
                Source = "IconReset",
                WidthRequest = AnimationCLS.CommonIconWidth,
                HeightRequest = AnimationCLS.CommonIconHeight,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(18, 0, -18, 0)
            };
            Grid.SetRow(faceCardResetImage, 3);
            Grid.SetColumn(faceCardResetImage, 0);
            var faceCardResetTap = new TapGestureRecognizer();
            faceCardResetTap.Tapped += OnFaceCardResetClick;
            faceCardResetImage.GestureRecognizers.Add(faceCardResetTap);
            themeGrid.Children.Add(faceCardResetImage);

            FaceCardItemList = new FlowListView();
            Grid.SetRow(FaceCardItemList, 4);
            Grid.SetColumn(FaceCardItemList, 0);
            Grid.SetColumnSpan(FaceCardItemList, 2);
            FaceCardItemList.FlowItemTapped += FaceCardTapped;
            FaceCardItemList.BackgroundColor = Color.Transparent;
            FaceCardItemList.SeparatorVisibility = SeparatorVisibility.Default;
            FaceCardItemList.HasUnevenRows = true;
            FaceCardItemList.FlowColumnCount = 2;
            FaceCardItemList.VerticalOptions = LayoutOptions.Start;
            var faceCardTemplate = new DataTemplate();
            var faceCardLoader = new FaceCardTemplateLoader
            {
                parentValues = new object[] { faceCardTemplate, FaceCardItemList, themeGrid, contentScroll, popupGrid, mainGrid, mainLayout, rootScroll, this },
                root = this
            };
            ((IDataTemplate)faceCardTemplate).LoadTemplate = faceCardLoader.LoadDataTemplate;
            FaceCardItemList.FlowColumnTemplate = faceCardTemplate;
            themeGrid.Children.Add(FaceCardItemList);

            var backCardLabelBackground = new Image { Source = "label_bg", Aspect = Aspect.Fill };
            Grid.SetRow(backCardLabelBackground, 5);
            Grid.SetColumn(backCardLabelBackground, 0);
            Grid.SetColumnSpan(backCardLabelBackground, 2);
            themeGrid.Children.Add(backCardLabelBackground);

            lblBackcard = new Label { Text = Translate("lblBackcard") };
            Grid.SetRow(lblBackcard, 5);
            Grid.SetColumn(lblBackcard, 0);
            Grid.SetColumnSpan(lblBackcard, 2);
            lblBackcard.VerticalOptions = LayoutOptions.Center;
            lblBackcard.HorizontalOptions = LayoutOptions.Start;
            lblBackcard.FontSize = App.DefaultFontSize14;
            lblBackcard.TextColor = Color.White;
            lblBackcard.Margin = new Thickness(10, 0, 0, 0);
            themeGrid.Children.Add(lblBackcard);

            var backCardResetImage = new Image
            {
                Source = "IconReset",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = AnimationCLS.CommonIconWidth,
                HeightRequest = AnimationCLS.CommonIconHeight,
                Margin = new Thickness(18, 0, -18, 0)
            };
            Grid.SetRow(backCardResetImage, 5);
            Grid.SetColumn(backCardResetImage, 0);
            var backCardResetTap = new TapGestureRecognizer();
            backCardResetTap.Tapped += OnBackCardResetClick;
            backCardResetImage.GestureRecognizers.Add(backCardResetTap);
            themeGrid.Children.Add(backCardResetImage);

            BackCardItemList = new FlowListView();
            Grid.SetRow(BackCardItemList, 6);
            Grid.SetColumn(BackCardItemList, 0);
            Grid.SetColumnSpan(BackCardItemList, 2);
            BackCardItemList.FlowItemTapped += BackCardTapped;
            BackCardItemList.BackgroundColor = Color.Transparent;
            BackCardItemList.SeparatorVisibility = SeparatorVisibility.Default;
            BackCardItemList.HasUnevenRows = true;
            BackCardItemList.FlowColumnCount = 2;
            BackCardItemList.VerticalOptions = LayoutOptions.Start;
            var backCardTemplate = new DataTemplate();
            var backCardLoader = new BackCardTemplateLoader
            {
                parentValues = new object[] { backCardTemplate, BackCardItemList, themeGrid, contentScroll, popupGrid, mainGrid, mainLayout, rootScroll, this },
                root = this
            };
            ((IDataTemplate)backCardTemplate).LoadTemplate = backCardLoader.LoadDataTemplate;
            BackCardItemList.FlowColumnTemplate = backCardTemplate;
            themeGrid.Children.Add(BackCardItemList);

            contentScroll.Content = themeGrid;
            popupGrid.Children.Add(contentScroll);

            ImgFooterBG = new Image { Aspect = Aspect.Fill, Margin = new Thickness(1) };
            Grid.SetRow(ImgFooterBG, 2);
            Grid.SetColumn(ImgFooterBG, 0);
            Grid.SetColumnSpan(ImgFooterBG, 4);
            ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
            popupGrid.Children.Add(ImgFooterBG);

            LblBack = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = AnimationCLS.BtnBlankWidth,
                HeightRequest = AnimationCLS.BtnBlankHeight
            };
            Grid.SetRow(LblBack, 2);
            Grid.SetColumn(LblBack, 1);
            LblBack.SetValue(SubmitImage.RegularSourceProperty, (ImageSource)"BtnBlank");
            LblBack.SetValue(SubmitImage.LabelFontSizeProperty, "15");
            LblBack.LabelText = Translate("LblBack");
            LblBack.SetValue(SubmitImage.RegularScaleProperty, 1d);
            LblBack.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            LblBack.Completed += CancelHandle_TouchCompleted;
            popupGrid.Children.Add(LblBack);

            lblSaveButton = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = AnimationCLS.BtnBlankWidth,
                HeightRequest = AnimationCLS.BtnBlankHeight
            };
            Grid.SetRow(lblSaveButton, 2);
            Grid.SetColumn(lblSaveButton, 2);
            lblSaveButton.SetValue(SubmitImage.RegularSourceProperty, (ImageSource)"BtnBlank");
            lblSaveButton.SetValue(SubmitImage.LabelFontSizeProperty, "15");
            lblSaveButton.LabelText = Translate("lblSaveButton");
            lblSaveButton.SetValue(SubmitImage.RegularScaleProperty, 1d);
            lblSaveButton.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            lblSaveButton.Completed += Handle_TouchCompleted;
            popupGrid.Children.Add(lblSaveButton);

            mainGrid.Children.Add(popupGrid);
            ((System.Collections.Generic.ICollection<View>)mainLayout.Children).Add(mainGrid);
            rootScroll.Content = mainLayout;
            Content = rootScroll;
        }
    }
}
