/*
 * Builds, in code, a popup page showing another player's profile from a GameTablePopupViewModel
 * set as BindingContext: avatar, name, a note with six colour swatches, career stats, a mute box,
 * a report button and an emoji grid. On appearing it loads the profile, ticks the stored note
 * colour, sets the mute box and fills the emoji list. On disappearing it saves the note. Colour
 * taps, mute changes, reports and emoji taps all go through the view model, so BindingContext must
 * be set before the page appears.
 */
using System;
using VelbeTo.LanguageHelpers;
using VelbeTo.NativeControls;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.GameTables;
using VelbeTo.Views.GameTables.SubViews;
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using RoundedBoxView.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.CocossharpGameTable.POPUPPAGES
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ShowOtherProfileData : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
	{
		private Image ImgClosePopup;
		private Image BG_PlayerAvatar;
		private Image ImgPlayerAvatar;
		private NativeEntry ColorNote;
		private Image Tick1;
		private Image Tick2;
		private Image Tick3;
		private Image Tick4;
		private Image Tick5;
		private Image Tick6;
		private CSTCheckBox chkMutePlayer;
		private FlowListView EmojiItemList;

		public ShowOtherProfileData()
        {
            InitializeComponent();
        }

		/// <summary>
		/// The "SetProfileImage" converter is added first because the avatar binding and every
		/// emoji cell look it up in Resources.
		/// </summary>
		private void InitializeComponent()
		{
			Resources = new ResourceDictionary();
			Resources.Add("SetProfileImage", new ProfileImageFromURL());
			HasKeyboardOffset = false;
			CloseWhenBackgroundIsClicked = false;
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

			var mainGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
			RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height));
			RelativeLayout.SetWidthConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Width));
			mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
			mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
			mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });

			var contentGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0, Padding = new Thickness(0) };
			Grid.SetRow(contentGrid, 1);
			Grid.SetColumn(contentGrid, 1);
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(12, GridUnitType.Star) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(9, GridUnitType.Star) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Star) });

			var popupBackground = new Image { Aspect = Aspect.Fill };
			Grid.SetRow(popupBackground, 0);
			Grid.SetRowSpan(popupBackground, 10);
			Grid.SetColumn(popupBackground, 0);
			Grid.SetColumnSpan(popupBackground, 5);
			popupBackground.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
			contentGrid.Children.Add(popupBackground);

			var popupHeader = new Image { Aspect = Aspect.Fill };
			Grid.SetRow(popupHeader, 0);
			Grid.SetColumn(popupHeader, 0);
			Grid.SetColumnSpan(popupHeader, 5);
			popupHeader.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
			contentGrid.Children.Add(popupHeader);

			var titleLabel = new Label
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Center,
				TextColor = Color.FromRgb(185, 185, 185),
				Text = "Profile",
				FontSize = 20
			};
			Grid.SetRow(titleLabel, 0);
			Grid.SetColumn(titleLabel, 1);
			Grid.SetColumnSpan(titleLabel, 3);
			contentGrid.Children.Add(titleLabel);

			ImgClosePopup = new Image
			{
				WidthRequest = 32,
				HeightRequest = 32,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.StartAndExpand,
				Margin = new Thickness(5, 5, 5, 9)
			};
			Grid.SetRow(ImgClosePopup, 0);
			Grid.SetColumn(ImgClosePopup, 3);
			Grid.SetColumnSpan(ImgClosePopup, 2);
			ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
			var closeTap = new TapGestureRecognizer();
			closeTap.Tapped += OnBtnClosePopup;
			ImgClosePopup.GestureRecognizers.Add(closeTap);
			contentGrid.Children.Add(ImgClosePopup);

			BG_PlayerAvatar = new Image
			{
				Source = "AvatarBlack",
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(BG_PlayerAvatar, 1);
			Grid.SetRowSpan(BG_PlayerAvatar, 2);
			Grid.SetColumn(BG_PlayerAvatar, 1);
			Grid.SetColumnSpan(BG_PlayerAvatar, 3);
			contentGrid.Children.Add(BG_PlayerAvatar);

			ImgPlayerAvatar = new Image
			{
				Margin = new Thickness(0, 0, 0, -1),
				HeightRequest = 60,
				WidthRequest = 60,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			ImgPlayerAvatar.SetBinding(Image.SourceProperty, new Binding("PlayerImageURL", converter: (IValueConverter)Resources["SetProfileImage"]));
			Grid.SetRow(ImgPlayerAvatar, 1);
			Grid.SetRowSpan(ImgPlayerAvatar, 2);
			Grid.SetColumn(ImgPlayerAvatar, 1);
			Grid.SetColumnSpan(ImgPlayerAvatar, 3);
			contentGrid.Children.Add(ImgPlayerAvatar);

			var userNameLabel = new Label
			{
				TextColor = Color.White,
				FontSize = 16,
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetRow(userNameLabel, 3);
			Grid.SetColumn(userNameLabel, 1);
			Grid.SetColumnSpan(userNameLabel, 3);
			userNameLabel.SetBinding(Label.TextProperty, "lblUserName");
			contentGrid.Children.Add(userNameLabel);

			var userIdLabel = new Label
			{
				Opacity = 0,
				TextColor = Color.White,
				FontSize = 12,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Margin = new Thickness(-15, 15, 0, -10)
			};
			Grid.SetRow(userIdLabel, 2);
			Grid.SetColumn(userIdLabel, 2);
			Grid.SetColumnSpan(userIdLabel, 3);
			userIdLabel.SetBinding(Label.TextProperty, "lblUserId", stringFormat: "User ID : {0}");
			contentGrid.Children.Add(userIdLabel);

			ColorNote = new NativeEntry
			{
				Placeholder = (string)new TranslateExtension { Text = "lblTagText" }.ProvideValue(null),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FontSize = 14,
				TextColor = Color.FromRgb(173, 175, 174),
				IsPlayerEntry = true,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(ColorNote, 4);
			Grid.SetColumn(ColorNote, 1);
			Grid.SetColumnSpan(ColorNote, 3);
			ColorNote.SetBinding(Entry.TextProperty, "TagText");
			ColorNote.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
			contentGrid.Children.Add(ColorNote);

			var noteColorGrid = new Grid
			{
				BackgroundColor = Color.Transparent,
				RowSpacing = 0,
				ColumnSpacing = 0,
				Padding = new Thickness(0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(noteColorGrid, 5);
			Grid.SetColumn(noteColorGrid, 1);
			Grid.SetColumnSpan(noteColorGrid, 3);
			noteColorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			noteColorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16.33, GridUnitType.Star) });
			noteColorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16.33, GridUnitType.Star) });
			noteColorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16.33, GridUnitType.Star) });
			noteColorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16.33, GridUnitType.Star) });
			noteColorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16.33, GridUnitType.Star) });
			noteColorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16.33, GridUnitType.Star) });
			noteColorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			noteColorGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

			var firstColorBox = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
			{
				HeightRequest = 35,
				WidthRequest = 35,
				CornerRadius = 2,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetRow(firstColorBox, 0);
			Grid.SetColumn(firstColorBox, 1);
			firstColorBox.SetBinding(VisualElement.BackgroundColorProperty, "FNoteColor");
			var firstColorTap = new TapGestureRecognizer();
			firstColorTap.Tapped += FirstTap;
			firstColorBox.GestureRecognizers.Add(firstColorTap);
			noteColorGrid.Children.Add(firstColorBox);

			Tick1 = new Image
			{
				WidthRequest = 20,
				HeightRequest = 20,
				Source = "IconTick3",
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Opacity = 0
			};
			Grid.SetRow(Tick1, 0);
			Grid.SetColumn(Tick1, 1);
			var firstTickTap = new TapGestureRecognizer();
			firstTickTap.Tapped += FirstTap;
			Tick1.GestureRecognizers.Add(firstTickTap);
			noteColorGrid.Children.Add(Tick1);

			var secondColorBox = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
			{
				HeightRequest = 35,
				WidthRequest = 35,
				CornerRadius = 2,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetRow(secondColorBox, 0);
			Grid.SetColumn(secondColorBox, 2);
			secondColorBox.SetBinding(VisualElement.BackgroundColorProperty, "SNoteColor");
			var secondColorTap = new TapGestureRecognizer();
			secondColorTap.Tapped += SecondTap;
			secondColorBox.GestureRecognizers.Add(secondColorTap);
			noteColorGrid.Children.Add(secondColorBox);

			Tick2 = new Image
			{
				WidthRequest = 20,
				HeightRequest = 20,
				Source = "IconTick3",
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Opacity = 0
			};
			Grid.SetRow(Tick2, 0);
			Grid.SetColumn(Tick2, 2);
			var secondTickTap = new TapGestureRecognizer();
			secondTickTap.Tapped += SecondTap;
			Tick2.GestureRecognizers.Add(secondTickTap);
			noteColorGrid.Children.Add(Tick2);

			var thirdColorBox = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
			{
				HeightRequest = 35,
				WidthRequest = 35,
				CornerRadius = 2,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetRow(thirdColorBox, 0);
			Grid.SetColumn(thirdColorBox, 3);
			thirdColorBox.SetBinding(VisualElement.BackgroundColorProperty, "TNoteColor");
			var thirdColorTap = new TapGestureRecognizer();
			thirdColorTap.Tapped += ThirdTap;
			thirdColorBox.GestureRecognizers.Add(thirdColorTap);
			noteColorGrid.Children.Add(thirdColorBox);

			Tick3 = new Image
			{
				WidthRequest = 20,
				HeightRequest = 20,
				Source = "IconTick3",
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Opacity = 0
			};
			Grid.SetRow(Tick3, 0);
			Grid.SetColumn(Tick3, 3);
			var thirdTickTap = new TapGestureRecognizer();
			thirdTickTap.Tapped += ThirdTap;
			Tick3.GestureRecognizers.Add(thirdTickTap);
			noteColorGrid.Children.Add(Tick3);

			var fourthColorBox = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
			{
				HeightRequest = 35,
				WidthRequest = 35,
				CornerRadius = 2,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetRow(fourthColorBox, 0);
			Grid.SetColumn(fourthColorBox, 4);
			fourthColorBox.SetBinding(VisualElement.BackgroundColorProperty, "FourNoteColor");
			var fourthColorTap = new TapGestureRecognizer();
			fourthColorTap.Tapped += FourthTap;
			fourthColorBox.GestureRecognizers.Add(fourthColorTap);
			noteColorGrid.Children.Add(fourthColorBox);

			Tick4 = new Image
			{
				WidthRequest = 20,
				HeightRequest = 20,
				Source = "IconTick3",
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Opacity = 0
			};
			Grid.SetRow(Tick4, 0);
			Grid.SetColumn(Tick4, 4);
			var fourthTickTap = new TapGestureRecognizer();
			fourthTickTap.Tapped += FourthTap;
			Tick4.GestureRecognizers.Add(fourthTickTap);
			noteColorGrid.Children.Add(Tick4);

			var fifthColorBox = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
			{
				HeightRequest = 35,
				WidthRequest = 35,
				CornerRadius = 2,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetRow(fifthColorBox, 0);
			Grid.SetColumn(fifthColorBox, 5);
			fifthColorBox.SetBinding(VisualElement.BackgroundColorProperty, "FifthNoteColor");
			var fifthColorTap = new TapGestureRecognizer();
			fifthColorTap.Tapped += FifthTap;
			fifthColorBox.GestureRecognizers.Add(fifthColorTap);
			noteColorGrid.Children.Add(fifthColorBox);

			Tick5 = new Image
			{
				WidthRequest = 20,
				HeightRequest = 20,
				Source = "IconTick3",
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Opacity = 0
			};
			Grid.SetRow(Tick5, 0);
			Grid.SetColumn(Tick5, 5);
			var fifthTickTap = new TapGestureRecognizer();
			fifthTickTap.Tapped += FifthTap;
			Tick5.GestureRecognizers.Add(fifthTickTap);
			noteColorGrid.Children.Add(Tick5);

			var sixthColorBox = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
			{
				HeightRequest = 35,
				WidthRequest = 35,
				CornerRadius = 2,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetRow(sixthColorBox, 0);
			Grid.SetColumn(sixthColorBox, 6);
			sixthColorBox.SetBinding(VisualElement.BackgroundColorProperty, "SixNoteColor");
			var sixthColorTap = new TapGestureRecognizer();
			sixthColorTap.Tapped += SixthTap;
			sixthColorBox.GestureRecognizers.Add(sixthColorTap);
			noteColorGrid.Children.Add(sixthColorBox);

			Tick6 = new Image
			{
				WidthRequest = 20,
				HeightRequest = 20,
				Source = "IconTick3",
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Opacity = 0
			};
			Grid.SetRow(Tick6, 0);
			Grid.SetColumn(Tick6, 6);
			var sixthTickTap = new TapGestureRecognizer();
			sixthTickTap.Tapped += SixthTap;
			Tick6.GestureRecognizers.Add(sixthTickTap);
			noteColorGrid.Children.Add(Tick6);

			contentGrid.Children.Add(noteColorGrid);

			var topLine = new Image
			{
				Source = "line",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start
			};
			Grid.SetColumn(topLine, 0);
			Grid.SetColumnSpan(topLine, 5);
			Grid.SetRow(topLine, 6);
			contentGrid.Children.Add(topLine);

			var vpipValueLabel = new Label
			{
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(0, 0, 0, 10)
			};
			Grid.SetRow(vpipValueLabel, 6);
			Grid.SetColumn(vpipValueLabel, 1);
			vpipValueLabel.SetBinding(Label.TextProperty, "Career_VIPI", stringFormat: "{0} %");
			contentGrid.Children.Add(vpipValueLabel);

			var vpipCaptionLabel = new Label
			{
				Text = "VPIP",
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(0, 0, 0, 5)
			};
			Grid.SetRow(vpipCaptionLabel, 6);
			Grid.SetColumn(vpipCaptionLabel, 1);
			contentGrid.Children.Add(vpipCaptionLabel);

			var firstDivider = new Image
			{
				Source = "ImageDivider",
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetColumn(firstDivider, 1);
			Grid.SetRow(firstDivider, 6);
			contentGrid.Children.Add(firstDivider);

			var handsValueLabel = new Label
			{
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(0, 0, 0, 10)
			};
			Grid.SetRow(handsValueLabel, 6);
			Grid.SetColumn(handsValueLabel, 2);
			handsValueLabel.SetBinding(Label.TextProperty, "Career_TotalHands");
			contentGrid.Children.Add(handsValueLabel);

			var handsCaptionLabel = new Label
			{
				Text = "Hands",
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(0, 0, 0, 5)
			};
			Grid.SetRow(handsCaptionLabel, 6);
			Grid.SetColumn(handsCaptionLabel, 2);
			contentGrid.Children.Add(handsCaptionLabel);

			var secondDivider = new Image
			{
				Source = "ImageDivider",
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetColumn(secondDivider, 2);
			Grid.SetRow(secondDivider, 6);
			contentGrid.Children.Add(secondDivider);

			var gamesValueLabel = new Label
			{
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(0, 0, 0, 10)
			};
			Grid.SetRow(gamesValueLabel, 6);
			Grid.SetColumn(gamesValueLabel, 3);
			gamesValueLabel.SetBinding(Label.TextProperty, "Career_TotalGames");
			contentGrid.Children.Add(gamesValueLabel);

			var gamesCaptionLabel = new Label
			{
				Text = "Games",
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(0, 0, 0, 5)
			};
			Grid.SetRow(gamesCaptionLabel, 6);
			Grid.SetColumn(gamesCaptionLabel, 3);
			contentGrid.Children.Add(gamesCaptionLabel);

			var bottomLine = new Image
			{
				Source = "line",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.End
			};
			Grid.SetColumn(bottomLine, 0);
			Grid.SetColumnSpan(bottomLine, 5);
			Grid.SetRow(bottomLine, 6);
			contentGrid.Children.Add(bottomLine);

			chkMutePlayer = new CSTCheckBox();
			Grid.SetRow(chkMutePlayer, 7);
			Grid.SetColumn(chkMutePlayer, 1);
			Grid.SetColumnSpan(chkMutePlayer, 2);
			chkMutePlayer.SetValue(CSTCheckBox.CheckIDProperty, "MutePlayer");
			chkMutePlayer.OnCheckedChanged += CSTCheckBox_OnCheckedChanged;
			chkMutePlayer.CheckText = (string)new TranslateExtension { Text = "lblMutePlayer" }.ProvideValue(null);
			chkMutePlayer.VerticalOptions = LayoutOptions.Start;
			chkMutePlayer.HorizontalOptions = LayoutOptions.Start;
			contentGrid.Children.Add(chkMutePlayer);

			var reportPlayerImage = new Image
			{
				Source = "btnreportplayer",
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(reportPlayerImage, 3);
			Grid.SetRow(reportPlayerImage, 7);
			var reportTap = new TapGestureRecognizer();
			reportTap.Tapped += OnReportAbuse;
			reportPlayerImage.GestureRecognizers.Add(reportTap);
			contentGrid.Children.Add(reportPlayerImage);

			EmojiItemList = new FlowListView
			{
				BackgroundColor = Color.Transparent,
				Margin = new Thickness(0, 10, 0, 10),
				SeparatorVisibility = SeparatorVisibility.Default,
				HorizontalOptions = LayoutOptions.Center,
				HasUnevenRows = true,
				FlowColumnCount = 4
			};
			Grid.SetRow(EmojiItemList, 8);
			Grid.SetRowSpan(EmojiItemList, 2);
			Grid.SetColumn(EmojiItemList, 1);
			Grid.SetColumnSpan(EmojiItemList, 3);
			EmojiItemList.FlowItemTapped += Handle_EmojiItemTapped;
			EmojiItemList.FlowColumnTemplate = new DataTemplate(new EmojiTemplateLoader { root = this }.LoadDataTemplate);
			contentGrid.Children.Add(EmojiItemList);

			mainGrid.Children.Add(contentGrid);

			var relativeLayout = new RelativeLayout();
			((System.Collections.Generic.ICollection<View>)relativeLayout.Children).Add(mainGrid);

			Content = new ScrollView { Content = relativeLayout };
		}

		/// <summary>The player shown, as the game table hands him over.</summary>
		GameTablePopupViewModel vm => (GameTablePopupViewModel)BindingContext;

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			try
			{
				// Awaited first so that NoteColor and IsMute hold the loaded values before the
				// next lines read them.
				await vm.LoadPlayerProfile();
				ShowNoteColor(vm.NoteColor);
				// If this raises OnCheckedChanged, the handler finds IsChecked equal to vm.IsMute
				// and sends no mute request.
				chkMutePlayer.IsChecked = vm.IsMute;
				EmojiItemList.FlowItemsSource = await vm.GetEmojiList();
			}
			catch (Exception ex)
			{
				// A failure at any step skips the steps after it; for example, the emoji list
				// stays empty.
				ModCommon.TraceLog("Error ShowOtherProfileData-OnAppearing " + ex.Message);
			}
		}

		/// <summary>Ticks the chosen note colour (1 to 6; 0 ticks none) and keeps it for the note.</summary>
		private void ShowNoteColor(int color)
		{
			vm.NoteColor = color;
			// For color 3 only Tick3 gets opacity 1; 0, or any value above 6, hides every tick.
			Image[] ticks = { Tick1, Tick2, Tick3, Tick4, Tick5, Tick6 };
			for (int i = 0; i < ticks.Length; i++)
				ticks[i].Opacity = i + 1 == color ? 1 : 0;
		}

		/// <summary>
		/// Each swatch and the tick image lying over it in the same cell share one handler, so a
		/// tap on either picks that colour.
		/// </summary>
		private void FirstTap(object sender, EventArgs e) => ShowNoteColor(1);
		private void SecondTap(object sender, EventArgs e) => ShowNoteColor(2);
		private void ThirdTap(object sender, EventArgs e) => ShowNoteColor(3);
		private void FourthTap(object sender, EventArgs e) => ShowNoteColor(4);
		private void FifthTap(object sender, EventArgs e) => ShowNoteColor(5);
		private void SixthTap(object sender, EventArgs e) => ShowNoteColor(6);

		private async void CSTCheckBox_OnCheckedChanged(object sender, EventArgs e)
		{
			try
			{
				CSTCheckBox box = (CSTCheckBox)sender;
				// Runs MutePlayer only when the box differs from the view model's state.
				if (box.CheckID == "MutePlayer" && box.IsChecked != vm.IsMute)
					await vm.MutePlayer(box.IsChecked);
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error ShowOtherProfileData-MutePlayer " + ex.Message);
			}
		}

		private async void OnReportAbuse(object sender, EventArgs e)
		{
			try
			{
				CustomToast.ShortMessage(await vm.ReportPlayer());
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error ShowOtherProfileData-OnReportAbuse " + ex.Message);
			}
		}

		private void Handle_EmojiItemTapped(object sender, ItemTappedEventArgs e)
		{
			vm.SendEmoji((Models.Emoji)e.Item);
			// Sending an emoji also closes the popup, which in turn saves the note.
			Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
		}

		private void OnBtnClosePopup(object sender, EventArgs e)
		{
			Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
		}

		/// <summary>However the popup closes, the note written on the player is kept.</summary>
		protected override async void OnDisappearing()
		{
			base.OnDisappearing();
			try
			{
				await vm.SavePlayerNote();
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error ShowOtherProfileData-SavePlayerNote " + ex.Message);
			}
		}

		/// <summary>One emoji of the list: its picture.</summary>
		private sealed class EmojiTemplateLoader
		{
			internal ShowOtherProfileData root;

			internal object LoadDataTemplate()
			{
				Image emoji = new Image { HeightRequest = 40, WidthRequest = 40, HorizontalOptions = LayoutOptions.Center };
				// Reaches the page's converter through root, so root must be set before the list
				// builds any cell.
				emoji.SetBinding(Image.SourceProperty, nameof(Models.Emoji.ImageName), converter: (IValueConverter)root.Resources["SetProfileImage"]);
				return emoji;
			}
		}

		#region Dispose
		private bool disposed;

		public void Dispose()
		{
			// A second call does nothing; only the two handlers below are detached.
			if (disposed)
				return;
			disposed = true;
			EmojiItemList.FlowItemTapped -= Handle_EmojiItemTapped;
			chkMutePlayer.OnCheckedChanged -= CSTCheckBox_OnCheckedChanged;
		}
		#endregion
    }
}
