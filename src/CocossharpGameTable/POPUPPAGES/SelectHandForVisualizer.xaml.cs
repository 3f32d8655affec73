/*
 * Builds a popup in code that fetches a player's past hands from a web service, lists them grouped
 * by day, and opens one hand in a detail popup when it is tapped. The page is its own binding
 * context, so labels and filter controls bind to its V_ properties, while the public fields hold
 * the user's own picks. Date taps open one shared calendar whose clicks are routed by
 * IsEndDateCalendar. Game-type, won/lost/all and date picks only change fields, and the search
 * button reloads the list with them. Closing and searching both clear
 * App.SelectVisualizationFilter.
 */
using VelbeTo.Splashpage.Classes;
using VelbeTo.Splashpage.Service;
using VelbeTo.UtilityClasses;
using VelbeTo.Views.ActionButton;
using VelbeTo.Views.Menu;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectHandForVisualizer : PopupPage
    {
		#region 
		/// <summary>
		/// Filter values picked on this page. A null date or a zero id makes LoadHandDetailList
		/// fall back to the matching V_ value.
		/// </summary>
		public String FromDate;
		public String ToDate;
		public String GameType;
		public String GameName;
		public int GameTypeId;
		public int GameCategoryTypeId;
		public bool GameFilterSearch;
		/// <summary>
		/// WonHand, LostHand and AllHand are set together by the three hand taps. All three start
		/// false, so they are sent all false until one of them is tapped.
		/// </summary>
		public bool WonHand;
		public bool LostHand;
		public bool AllHand;
		#endregion

		#region 
		private Label lblFromDate;
		private Label lblToDate;
		private Label lblGameType;
		private SubmitImage btnSearch;
		private ListView HandDetailList;
		private GameTypeList ObjGameTypeList;
		private XamForms.Controls.Calendar CalendarCtrl;
		private ActivityIndicator ActPageLoder;

		/// <summary>
		/// Builds the whole view tree by hand. A transparent 20% strip on the right closes the
		/// popup, and the 80% panel on the left stacks a title row over a six-column filter grid.
		/// The game-type list and the calendar are added hidden over the same rows as the hand
		/// list, so they cover it when shown. The string bindings made here resolve only once the
		/// constructor sets BindingContext.
		/// </summary>
		private void InitializeComponent()
		{
			Resources = new ResourceDictionary();
			Resources.Add("HHFaceCards", new HandVisualizerWinCards());
			Resources.Add("HHFaceCardsVisibility", new HandVisualizerWinCardsVisibility());
			Resources.Add("BigNumberToKMBConverter", new BigNumberToKMBConverter());
			HasKeyboardOffset = false;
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
			var rootGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
			var contentGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
			var filterGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };

			// Outer layout: popup panel on the left, tap area on the right closes the popup
			rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
			rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

			var closeArea = new BoxView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.Transparent,
				CornerRadius = new CornerRadius(0)
			};
			var closeTap = new TapGestureRecognizer();
			closeTap.Tapped += OnBtnClosePopup;
			closeArea.GestureRecognizers.Add(closeTap);
			rootGrid.Children.Add(closeArea, 1, 0);

			var panelBackground = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromHex("#1D1D1D"),
				CornerRadius = 0,
				BorderColor = Color.Transparent,
				BorderThickness = 0
			};
			rootGrid.Children.Add(panelBackground, 0, 0);

			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(94, GridUnitType.Star) });
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

			var headerBackground = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromHex("#111111"),
				CornerRadius = 0,
				BorderColor = Color.Transparent,
				BorderThickness = 0
			};
			contentGrid.Children.Add(headerBackground, 0, 0);

			var titleLabel = new Label
			{
				Text = "HAND REPLAYER",
				TextColor = Color.White,
				FontSize = App.DefaultFontSize19,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			contentGrid.Children.Add(titleLabel, 0, 0);

			// Filter area
			filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
			filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24, GridUnitType.Star) });
			filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(23, GridUnitType.Star) });
			filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(23, GridUnitType.Star) });
			filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24, GridUnitType.Star) });
			filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
			filterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
			filterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
			filterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
			filterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
			filterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
			filterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(69, GridUnitType.Star) });

			var fromDateBackground = new Image
			{
				Source = ImageSource.FromFile("VisualizerDateBg.png"),
				HeightRequest = 33,
				WidthRequest = 127,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Margin = new Thickness(3, 0, -3, 0)
			};
			filterGrid.Children.Add(fromDateBackground, 1, 3, 0, 1);

			lblFromDate = new Label
			{
				FontSize = App.DefaultFontSize14,
				TextColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(13, 0, 0, 0)
			};
			lblFromDate.SetBinding(Label.TextProperty, "V_StartDate");
			filterGrid.Children.Add(lblFromDate, 1, 3, 0, 1);

			var toLabel = new Label
			{
				Text = "To",
				TextColor = Color.White,
				FontSize = App.DefaultFontSize16,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			filterGrid.Children.Add(toLabel, 0, 6, 0, 1);

			var toDateBackground = new Image
			{
				Source = ImageSource.FromFile("VisualizerDateBg.png"),
				HeightRequest = 33,
				WidthRequest = 127,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Margin = new Thickness(-3, 0, 3, 0)
			};
			filterGrid.Children.Add(toDateBackground, 3, 5, 0, 1);

			lblToDate = new Label
			{
				FontSize = App.DefaultFontSize14,
				TextColor = Color.White,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(0, 0, 40, 0)
			};
			lblToDate.SetBinding(Label.TextProperty, "V_EndDate");
			filterGrid.Children.Add(lblToDate, 3, 5, 0, 1);

			var fromDateArea = new BoxView
			{
				BackgroundColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			fromDateArea.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
			var fromDateTap = new TapGestureRecognizer();
			fromDateTap.Tapped += OnShowCalendar;
			fromDateArea.GestureRecognizers.Add(fromDateTap);
			filterGrid.Children.Add(fromDateArea, 0, 3, 0, 1);

			var toDateArea = new BoxView
			{
				BackgroundColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			toDateArea.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
			var toDateTap = new TapGestureRecognizer();
			toDateTap.Tapped += OnShowCalendarForEndDate;
			toDateArea.GestureRecognizers.Add(toDateTap);
			filterGrid.Children.Add(toDateArea, 3, 6, 0, 1);

			var gameTypeBackground = new Image
			{
				Source = ImageSource.FromFile("VisualizerCmbBg.png"),
				WidthRequest = 420,
				HeightRequest = 50,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			gameTypeBackground.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
			var gameTypeBackgroundTap = new TapGestureRecognizer();
			gameTypeBackgroundTap.Tapped += OnShowGameTypeList;
			gameTypeBackground.GestureRecognizers.Add(gameTypeBackgroundTap);
			filterGrid.Children.Add(gameTypeBackground, 1, 5, 1, 2);

			lblGameType = new Label
			{
				FontSize = App.DefaultFontSize16,
				TextColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			lblGameType.SetBinding(Label.TextProperty, "V_SelectedGameName");
			lblGameType.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
			var gameTypeTap = new TapGestureRecognizer();
			gameTypeTap.Tapped += OnShowGameTypeList;
			lblGameType.GestureRecognizers.Add(gameTypeTap);
			filterGrid.Children.Add(lblGameType, 1, 5, 1, 2);

			// Won / lost / all hands selection
			var handFilterGrid = new Grid
			{
				Padding = new Thickness(0),
				RowSpacing = 0,
				ColumnSpacing = 0,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(0, 2, 0, -2)
			};
			handFilterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });
			handFilterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });
			handFilterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });
			handFilterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

			var wonHandImage = myWonHand = new Image
			{
				Aspect = Aspect.Fill,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			wonHandImage.SetBinding(Image.SourceProperty, "MyWonHandImageSource");
			wonHandImage.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
			var wonHandTap = new TapGestureRecognizer();
			wonHandTap.Tapped += OnWonHandsTap;
			wonHandImage.GestureRecognizers.Add(wonHandTap);
			handFilterGrid.Children.Add(wonHandImage, 0, 0);

			var lostHandImage = myLostHand = new Image
			{
				Aspect = Aspect.Fill,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			lostHandImage.SetBinding(Image.SourceProperty, "MyLostHandImageSource");
			lostHandImage.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
			var lostHandTap = new TapGestureRecognizer();
			lostHandTap.Tapped += OnLostHandsTap;
			lostHandImage.GestureRecognizers.Add(lostHandTap);
			handFilterGrid.Children.Add(lostHandImage, 1, 0);

			var allHandsImage = allHands = new Image
			{
				Aspect = Aspect.Fill,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			allHandsImage.SetBinding(Image.SourceProperty, "AllHandsImageSource");
			allHandsImage.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
			var allHandsTap = new TapGestureRecognizer();
			allHandsTap.Tapped += OnAllHandsTap;
			allHandsImage.GestureRecognizers.Add(allHandsTap);
			handFilterGrid.Children.Add(allHandsImage, 2, 0);

			filterGrid.Children.Add(handFilterGrid, 1, 5, 2, 3);

			btnSearch = new SubmitImage
			{
				WidthRequest = 420,
				HeightRequest = 50,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			btnSearch.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("VisualizerBtnSearch.png"));
			btnSearch.SetValue(SubmitImage.RegularScaleProperty, 1d);
			btnSearch.SetValue(SubmitImage.PressedScaleProperty, 0.9);
			btnSearch.Completed += OnSearch_TouchCompleted;
			btnSearch.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
			filterGrid.Children.Add(btnSearch, 1, 5, 3, 4);

			// List header
			var listHeaderBackground = new BoxView
			{
				BackgroundColor = Color.Black,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			filterGrid.Children.Add(listHeaderBackground, 1, 5, 4, 5);

			var handHeader = new Label
			{
				TextColor = Color.White,
				Text = "Hand",
				HorizontalTextAlignment = TextAlignment.Start,
				FontSize = App.DefaultFontSize14,
				VerticalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.NoWrap,
				Margin = new Thickness(4, 0, 0, 0)
			};
			filterGrid.Children.Add(handHeader, 1, 4);

			var winnersHeader = new Label
			{
				TextColor = Color.White,
				Text = "Winner(s)",
				HorizontalTextAlignment = TextAlignment.Start,
				FontSize = App.DefaultFontSize14,
				VerticalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.NoWrap
			};
			filterGrid.Children.Add(winnersHeader, 2, 4);

			var potHeader = new Label
			{
				TextColor = Color.White,
				Text = "Pot",
				HorizontalTextAlignment = TextAlignment.Center,
				FontSize = App.DefaultFontSize14,
				VerticalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.NoWrap
			};
			filterGrid.Children.Add(potHeader, 3, 4);

			var cardsHeader = new Label
			{
				TextColor = Color.White,
				Text = "Cards",
				HorizontalTextAlignment = TextAlignment.Center,
				FontSize = App.DefaultFontSize14,
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(-2, 0, 2, 0),
				LineBreakMode = LineBreakMode.NoWrap
			};
			filterGrid.Children.Add(cardsHeader, 4, 4);

			HandDetailList = new ListView
			{
				BackgroundColor = Color.FromHex("#292D33"),
				Margin = new Thickness(0, 0, 0, 10),
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.Start,
				HasUnevenRows = true,
				SeparatorVisibility = SeparatorVisibility.None
			};
			HandDetailList.ItemTapped += Handle_ItemTapped;
			var handDetailTemplate = new DataTemplate();
			var handDetailTemplateLoader = new HandDetailTemplateLoader();
			handDetailTemplateLoader.parentValues = new object[] { handDetailTemplate, HandDetailList, filterGrid, contentGrid, rootGrid, mainLayout, this };
			handDetailTemplateLoader.root = this;
			((IDataTemplate)handDetailTemplate).LoadTemplate = handDetailTemplateLoader.LoadDataTemplate;
			HandDetailList.ItemTemplate = handDetailTemplate;
			filterGrid.Children.Add(HandDetailList, 1, 5, 5, 6);

			ObjGameTypeList = new GameTypeList
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand
			};
			ObjGameTypeList.OnSelectGameType += ObjGameTypeList_OnSelectGameType;
			ObjGameTypeList.IsVisible = false;
			filterGrid.Children.Add(ObjGameTypeList, 1, 5, 2, 6);

			CalendarCtrl = new XamForms.Controls.Calendar
			{
				IsVisible = false,
				BackgroundColor = Color.FromHex("#212029"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				DatesBackgroundColor = Color.FromHex("#212029"),
				DatesTextColor = Color.White,
				DatesFontSize = 10,
				BorderWidth = 0,
				BorderColor = Color.FromHex("#212029"),
				WeekdaysTextColor = Color.White,
				WeekdaysBackgroundColor = Color.FromHex("#212029"),
				WeekdaysFontSize = 12,
				Padding = new Thickness(0),
				DatesBackgroundColorOutsideMonth = Color.FromHex("#212029"),
				TitleLabelTextColor = Color.White,
				TitleLabelFontSize = 14,
				SelectedFontSize = 14,
				SelectedBorderWidth = 2,
				SelectedBorderColor = Color.FromHex("#10528F"),
				SelectedTextColor = Color.FromHex("#CEBE63"),
				TitleLeftArrowTextColor = Color.FromHex("#10528F"),
				TitleRightArrowTextColor = Color.FromHex("#10528F"),
				DisableDatesLimitToMaxMinRange = true,
				DisabledBackgroundColor = Color.Transparent,
				DisabledBorderWidth = 0,
				DisabledBorderColor = Color.Transparent,
				DisabledFontSize = 10,
				DisabledTextColor = Color.FromHex("#636563"),
				DatesTextColorOutsideMonth = Color.FromHex("#636563")
			};
			CalendarCtrl.DateClicked += StartDate_DateClicked;
			filterGrid.Children.Add(CalendarCtrl, 1, 5, 1, 6);

			ActPageLoder = new ActivityIndicator
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Color = Color.White
			};
			ActPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, "IsShowLoader");
			ActPageLoder.SetBinding(VisualElement.IsVisibleProperty, "IsShowLoader");
			filterGrid.Children.Add(ActPageLoder, 0, 6, 5, 6);

			contentGrid.Children.Add(filterGrid, 0, 1);
			rootGrid.Children.Add(contentGrid, 0, 0);
			mainLayout.Children.Add(rootGrid,
				widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
				heightConstraint: Constraint.RelativeToParent(parent => parent.Height));
			Content = mainLayout;
		}
		#endregion

		#region 
		public SelectHandForVisualizer()
        {
            InitializeComponent();
			// InitializeComponent must run first because it creates the controls that the
			// following lines read. Setting BindingContext after it lets the bindings it made
			// resolve against this page.
			BindingContext = this;
			Size size = App.ScalingFactor;
			this.Content.WidthRequest = this.WidthRequest = size.Width;
			this.Content.HeightRequest = this.HeightRequest = size.Height;
			GameFilterSearch = true;

			// On a new page FromDate, ToDate and GameName are still null, so these lines take the
			// V_ defaults.
			lblFromDate.Text = this.FromDate == null ? V_StartDate : this.FromDate;
			lblToDate.Text = this.ToDate == null ? V_EndDate : this.ToDate;
			this.lblGameType.Text = this.GameName == null ? V_SelectedGameName : this.GameName;
			LoadHandDetailList();
		}


		public void LoadHandDetailList()
		{
			try
			{
				if (!CheckForConnection.IsConnected())
					return;
				List<VisualizerHandDetail> ObjGameVisualizerList = new List<VisualizerHandDetail>();
				// Each null date or zero id falls back to its V_ value. Only a picked date gets "
				// 00:00:00" appended; the V_StartDate or V_EndDate fallback is sent as it is.
				var filter = new
				{
					HandDateFrom = this.FromDate == null ? V_StartDate : this.FromDate + " 00:00:00",
					HandDateTo = this.ToDate == null ? V_EndDate : this.ToDate + " 00:00:00",
					GameTypeId = this.GameTypeId == 0 ? V_GameTypeId : this.GameTypeId,
					GameCategoryTypeId = this.GameCategoryTypeId == 0 ? V_GameCategoryTypeId : this.GameCategoryTypeId,
					IsWonHand = this.WonHand,
					IsLostHand = this.LostHand,
					IsAllHand = this.AllHand
				};
				List<PlayerHandDetailVisualizer> dataHands = new List<PlayerHandDetailVisualizer>();
				var serviceClient = new APICalls();
				string Url = App.UserWithHandsVisualizer;
				// The call blocks this thread until it returns. A null or failed response leaves
				// dataHands as an empty list, which reaches the "No Hand found" branch.
				HttpProcess serviceResponse = serviceClient.Httpcall(Url, filter, App.LoginDetail.UserUniqueId.ToString(), App.LoginDetail.UserTokan);
				if (serviceResponse != null)
				{
					if (serviceResponse.IsSuccess)
					{
						dataHands = JarrayResult.GetArrayList<PlayerHandDetailVisualizer>(serviceResponse.Reponcestring);
					}
				}
				if (dataHands != null)
				{
					if (dataHands.Count > 0)
					{
						// Hands are grouped by calendar day: dates are turned into short-date
						// strings, made distinct, then parsed back. The string round trip only
						// holds while the same culture formats and parses. A hand with a null
						// HandDate throws here, and the catch below logs it.
						List<string> handDays = dataHands.Select(i => i.HandDate.Value.Date.ToShortDateString()).Distinct().ToList();
						foreach (var item in handDays)
						{
							VisualizerHandDetail objVisualizerchild = new VisualizerHandDetail();
							objVisualizerchild.HandDate = Convert.ToDateTime(item);
							// Each day's row gets the hands whose date falls on that day. For
							// example, two hands on one day and one on the next give two rows,
							// holding two hands and one hand.
							objVisualizerchild.FilteredList = dataHands.Where(i => i.HandDate.Value.Date == Convert.ToDateTime(item).Date).Distinct().ToList();

							ObjGameVisualizerList.Add(objVisualizerchild);
						}
						HandDetailList.ItemsSource = ObjGameVisualizerList;

					}
					else


					{
						// The alert text depends on the connection at this moment: if still
						// connected, the result is treated as empty.
						if (CheckForConnection.IsConnected())
							App.DisplayAlert("No Hand found");
						else
							App.DisplayAlert("Unable to connect at the moment. Please try after some time");

						HandDetailList.ItemsSource = null;
					}
				}
				// A search hides an open calendar whether or not it found any hands.
				CalendarInvisibilty();
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog(string.Format("Hand Replayer LoadHandDetailList() {0} {1}", ex.Message, ex.StackTrace));
			}
		}
		#endregion

		#region 
		/// <summary>
		/// One calendar serves both dates. IsEndDateCalendar, set by whichever date area was
		/// tapped, picks the handler.
		/// </summary>
		private void StartDate_DateClicked(object sender, XamForms.Controls.DateTimeEventArgs e)
        {
			if (IsEndDateCalendar)
				EndDateCliked(e.DateTime);
			else
				StartDateCliked(e.DateTime);
		}
		public void StartDateCliked(DateTime dateTime)
        {
			string strStartDate = dateTime.Date.ToShortDateString();

				// Until an end date is picked, the shown one (V_EndDate) is the bound. A rejected
				// date changes nothing.
				if (System.Convert.ToDateTime(strStartDate) > System.Convert.ToDateTime(ToDate ?? V_EndDate))
				{
					App.DisplayAlert("From date can't be greater than to date");
					return;
				}
				FromDate = strStartDate;
				V_StartDate = strStartDate;
				lblFromDate.Text = strStartDate;
		}

		private void OnShowCalendar(object sender, EventArgs e)
		{
			IsEndDateCalendar = false;
			// An empty label gets today's date, but the calendar's selection is left as it was.
			if (string.IsNullOrEmpty(lblFromDate.Text))
				lblFromDate.Text = DateTime.Now.Date.ToShortDateString();
			else
				CalendarCtrl.SelectedDate = Convert.ToDateTime(lblFromDate.Text);

			// A second tap while the calendar is open hides it.
			CalendarVisibility();
		}

		private void OnShowCalendarForEndDate(object sender, EventArgs e)
		{
			IsEndDateCalendar = true;
			// An empty end label defaults to tomorrow.
			if (string.IsNullOrEmpty(lblToDate.Text))
				lblToDate.Text = DateTime.Now.Date.AddDays(1).ToShortDateString();
			else
				CalendarCtrl.SelectedDate = Convert.ToDateTime(lblToDate.Text);

			CalendarToVisiblity();
		}

		/// <summary>
		/// Toggles the calendar. Hiding slides it up, then hides it and resets TranslationY.
		/// Showing resets TranslationY, shows it, then slides it 400 units down over 250 ms.
		/// Callers don't wait for the animation.
		/// </summary>
		public async void CalendarVisibility()
		{
			if (CalendarCtrl.IsVisible)
			{
				await this.CalendarCtrl.TranslateTo(0, CalendarCtrl.Y -400, 250);
				CalendarCtrl.IsVisible = false;
				CalendarCtrl.TranslationY = 0;
			}
			else
			{
				CalendarCtrl.TranslationY = 0;
				CalendarCtrl.IsVisible = true;
				await this.CalendarCtrl.TranslateTo(0, 400, 250);
			}
		}

		/// <summary>
		/// Shows the calendar without resetting TranslationY if it is hidden, or hides it through
		/// CalendarVisibility if it is open.
		/// </summary>
		public async void CalendarToVisiblity()
		{
			if (CalendarCtrl.IsVisible)
			{
				CalendarVisibility();
			}
			else
			{
				CalendarCtrl.IsVisible = true;
				await this.CalendarCtrl.TranslateTo(0, 400, 250);
			}
		}

		/// <summary>
		/// Uses the same hide path as CalendarVisibility but never shows the calendar.
		/// </summary>
		public async void CalendarInvisibilty()
		{
			if (CalendarCtrl.IsVisible)
			{
				await this.CalendarCtrl.TranslateTo(0, CalendarCtrl.Y - 400, 250);
				CalendarCtrl.IsVisible = false;
				CalendarCtrl.TranslationY = 0;
			}
		}

		#endregion

		#region 
		private void OnBtnClosePopup(object sender, EventArgs e)
		{
			// The shared filter is cleared before all popups close; the search button clears it
			// too.
			App.SelectVisualizationFilter = null;
			CommonOff.TapCommand(sender, async ok => await PopupNavigation.PopAllAsync());
		}

		private void OnShowGameTypeList(object sender, EventArgs e)
		{
			// Loads the list with the filter key, then shows it over the rows below the game-type
			// picker.
			ObjGameTypeList.Initialize("VisualizerFilters");
			ObjGameTypeList.IsVisible = true;
		}

		private void ObjGameTypeList_OnSelectGameType(GameType SelectedGameType)
		{
			// Only the label and the fields change here; the new game applies at the next search.
			lblGameType.Text = this.GameName = SelectedGameType.GameName;
			this.GameTypeId = SelectedGameType.GameTypeId;
			this.GameCategoryTypeId = SelectedGameType.GameCategoryTypeId;
		}

		private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			// A day's row holds its hands; only a tap on one of them opens it.
			if (!(e.Item is PlayerHandDetailVisualizer))
				return;
			HandsDetailForVisualizer HandsDetailForVisualizer = new HandsDetailForVisualizer(e.Item as PlayerHandDetailVisualizer);
			// The push is not awaited, so the handler returns while the detail popup opens above
			// this one.
			PopupNavigation.PushAsync(HandsDetailForVisualizer);
		}

		private void OnWonHandsTap(object sender, EventArgs e)
		{
			// Each of the three hand taps marks its own image selected and the other two
			// unselected. It then sets only its own flag true.
			myWonHand.Source = App.GetImage("VisualizerWHIconSelected.png");
			myLostHand.Source = App.GetImage("VisualizerLHIconUnSelected.png");
			allHands.Source = App.GetImage("VisualizerAHIconUnSelected.png");
			this.WonHand = true;
			this.LostHand = false;
			this.AllHand = false;
		}

		private void OnLostHandsTap(object sender, EventArgs e)
		{
			myWonHand.Source = App.GetImage("VisualizerWHIconUnSelected.png");
			myLostHand.Source = App.GetImage("VisualizerLHIconSelected.png");
			allHands.Source = App.GetImage("VisualizerAHIconUnSelected.png");
			this.WonHand = false;
			this.LostHand = true;
			this.AllHand = false;
		}

		private void OnAllHandsTap(object sender, EventArgs e)
		{
			myWonHand.Source = App.GetImage("VisualizerWHIconUnSelected.png");
			myLostHand.Source = App.GetImage("VisualizerLHIconUnSelected.png");
			allHands.Source = App.GetImage("VisualizerAHIconSelected.png");
			this.WonHand = false;
			this.LostHand = false;
			this.AllHand = true;
		}

		private async void OnSearch_TouchCompleted(object sender, EventArgs e)
		{
			App.SelectVisualizationFilter = null;
			// Reloads with the fields as they stand, because LoadHandDetailList reads them
			// directly.
			LoadHandDetailList();
		}
		#endregion
	}
}
