/*
 * A popup that collects KYC details: two document photos plus PAN, Aadhaar, first-name and
 * last-name entries, all bound to one CashierViewModel that is also the BindingContext. Its layout
 * is built in code by InitializeComponent. Tapping a document image runs the media picker through
 * PickDocument and stores the chosen file path on the view model. A delete icon clears that path
 * and restores the placeholder image. Submitting sets IsShowLoadrPage, which shows the spinner and
 * disables the form, then uploads, shows the server message and closes the popup on success.
 */
using System;
using System.Threading.Tasks;
using VelbeTo.LanguageHelpers;
using VelbeTo.Models;
using VelbeTo.ViewModels.Cashier;
using VelbeTo.NativeControls;
using VelbeTo.UtilityClasses;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace VelbeTo.Views.Cashier
{
    public partial class UploadKYCDocument : Rg.Plugins.Popup.Pages.PopupPage
    {
        private Grid MainGrid;
        private Label lblKycPopup;
        private Image ImgClosePopup;
        private Image KYCDocument1;
        private Image KYCDocument2;
        private NativeEntry lblPanNo;
        private NativeEntry lblAdharNo;
        private NativeEntry txt_FirstName;
        private NativeEntry txt_LastName;
        private Image SubmitButton;
        private Label LblSubmitButton;
        private Label KycNote1;
        private ActivityIndicator LoginPageLoder;

        /// <summary>
        /// Handlers write to this same instance that the entries, the note and the spinner bind to,
        /// so image paths and typed text end up together for UploadKYCDocument.
        /// </summary>
        private readonly CashierViewModel vm = new CashierViewModel();

        public UploadKYCDocument()
        {
            BindingContext = vm;
            InitializeComponent();
        }

        /// <summary>
        /// Also reached from OnSubmitButton after a successful upload; failures are only traced,
        /// never shown to the player.
        /// </summary>
        private async void OnBtnClosePopup(object sender, EventArgs e)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error UploadKYCDocument OnBtnClosePopup " + ex.Message);
            }
        }

        /// <summary>Shows the photo the player picks in the gallery; gives its file, or null when none is picked.</summary>
        private static async Task<string> PickDocument(Image document)
        {
            string path = await DependencyService.Get<IMediaPicker>().PickPhotoAsync();
            if (path != null)
            {
                document.Source = ImageSource.FromFile(path);
            }
            return path;
        }

        private async void OnImageClick(object sender, EventArgs e)
        {
            // The ?? keeps the earlier path when the picker returns null; PickDocument also leaves
            // the image unchanged then, so path and picture stay in step.
            vm.PANCardImagePath = await PickDocument(KYCDocument1) ?? vm.PANCardImagePath;
        }

        private void OnDelete1Click(object sender, EventArgs e)
        {
            vm.PANCardImagePath = null;
            // "AddFiles" is the placeholder that CreateDocumentImage starts with, so the slot
            // looks untouched again.
            KYCDocument1.Source = "AddFiles";
        }

        private async void OnKYCDocument2(object sender, EventArgs e)
        {
            vm.AdharCardImagePath = await PickDocument(KYCDocument2) ?? vm.AdharCardImagePath;
        }

        private void OnDelete2Click(object sender, EventArgs e)
        {
            vm.AdharCardImagePath = null;
            KYCDocument2.Source = "AddFiles";
        }

        /// <summary>Uploads the details and both documents; the spinner shows, and input is blocked, until the server answers.</summary>
        private async void OnSubmitButton(object sender, EventArgs e)
        {
            try
            {
                // popupGrid binds IsEnabled to the inverse of this flag, so setting it before the
                // await disables the form and stops a second tap from starting another upload.
                vm.IsShowLoadrPage = true;
                CashierReply reply = await vm.UploadKYCDocument();
                CustomToast.ShortMessage(reply.Message);
                if (reply.IsSuccess)
                {
                    // Reuses the close handler, which ignores sender and e.
                    OnBtnClosePopup(sender, e);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error UploadKYCDocument OnSubmitButton " + ex.Message);
            }
            finally
            {
                // Runs on success, on a failed reply and on an exception alike, so the form is
                // never left disabled.
                vm.IsShowLoadrPage = false;
            }
        }

        /// <summary>
        /// Builds the page in code. MainGrid splits space 2/96/2 across and 8/84/8 down, so the
        /// popup fills the middle 96% by 84%. popupGrid has a 50-unit header row above the content.
        /// contentGrid has ten fixed-height rows and columns weighted 30/20/30/20. Each document
        /// image spans two columns in row 0, its caption sits in row 1, and its delete icon sits in
        /// the second column of its pair. Rows 3–6 hold the entries, and row 7 holds the submit
        /// image with its label overlaid. The spinner shares row 1 with contentGrid and appears
        /// over it.
        /// </summary>
        private void InitializeComponent()
        {
            var boolConverter = new InverseBooleanConverter();
            Resources = new ResourceDictionary();
            Resources.Add("ObjBoolConvert", boolConverter);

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

            var rootLayout = new RelativeLayout();

            MainGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            RelativeLayout.SetHeightConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Width));
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(2) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(96) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(2) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = Star(8) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = Star(84) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = Star(8) });

            var popupBackground = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 5
            };
            Place(popupBackground, 1, 1);
            popupBackground.SetDynamicResource(VisualElement.StyleProperty, "CashierCommonPopupStyle");
            MainGrid.Children.Add(popupBackground);

            var popupGrid = new Grid { RowSpacing = 0, Padding = new Thickness(0) };
            Place(popupGrid, 1, 1);
            popupGrid.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsShowLoadrPage", converter: boolConverter));
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(100) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = Star(100) });

            var headerColor = Color.FromHex("#ABAAA9");
            var header = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = headerColor,
                BorderColor = headerColor,
                BorderThickness = 2,
                CornerRadius = 0,
                Margin = new Thickness(2, 2, 2, 0)
            };
            Place(header, 0, 0);
            popupGrid.Children.Add(header);

            lblKycPopup = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Text = Translate("lblKycPopup"),
                FontSize = 22
            };
            Place(lblKycPopup, 0, 0);
            popupGrid.Children.Add(lblKycPopup);

            ImgClosePopup = new Image
            {
                WidthRequest = 32,
                HeightRequest = 32,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
            Place(ImgClosePopup, 0, 0);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding { Source = AnimationCLS.IconCircle_PopupPageClose });
            AddTap(ImgClosePopup, OnBtnClosePopup);
            popupGrid.Children.Add(ImgClosePopup);

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(5, 5, 5, 10),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };
            Place(contentGrid, 1, 0);
            foreach (var height in new double[] { 120, 40, 10, 55, 55, 55, 55, 50, 20, 110 })
            {
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height) });
            }
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(30) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(20) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(30) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(20) });

            KYCDocument1 = CreateDocumentImage(new Thickness(0, 0, 5, 0));
            Place(KYCDocument1, 0, 0, 2);
            AddTap(KYCDocument1, OnImageClick);
            contentGrid.Children.Add(KYCDocument1);

            var panCardLabel = CreateDocumentLabel("Pan Card");
            Place(panCardLabel, 1, 0, 2);
            contentGrid.Children.Add(panCardLabel);

            var deleteDocument1 = CreateDeleteImage();
            Place(deleteDocument1, 1, 1);
            AddTap(deleteDocument1, OnDelete1Click);
            contentGrid.Children.Add(deleteDocument1);

            KYCDocument2 = CreateDocumentImage(new Thickness(5, 0, 0, 0));
            Place(KYCDocument2, 0, 2, 2);
            AddTap(KYCDocument2, OnKYCDocument2);
            contentGrid.Children.Add(KYCDocument2);

            var aadharCardLabel = CreateDocumentLabel("Aadhar Card");
            Place(aadharCardLabel, 1, 2, 2);
            contentGrid.Children.Add(aadharCardLabel);

            var deleteDocument2 = CreateDeleteImage();
            Place(deleteDocument2, 1, 3);
            AddTap(deleteDocument2, OnDelete2Click);
            contentGrid.Children.Add(deleteDocument2);

            lblPanNo = new NativeEntry();
            ConfigureEntry(lblPanNo, 3, "PANCardNumber", "lblPanNo");
            contentGrid.Children.Add(lblPanNo);

            lblAdharNo = new NativeEntry();
            ConfigureEntry(lblAdharNo, 4, "AdharCardNumber", "lblAdharNo");
            lblAdharNo.SetValue(NativeEntry.IsOnlyNumbersProperty, true);
            contentGrid.Children.Add(lblAdharNo);

            txt_FirstName = new NativeEntry();
            ConfigureEntry(txt_FirstName, 5, "PlayerFirstName", "lblFirstName");
            contentGrid.Children.Add(txt_FirstName);

            txt_LastName = new NativeEntry();
            ConfigureEntry(txt_LastName, 6, "PlayerLastName", "lblLastName");
            contentGrid.Children.Add(txt_LastName);

            SubmitButton = new Image
            {
                Source = "BtnBlank",
                BackgroundColor = Color.Transparent,
                WidthRequest = 164,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Place(SubmitButton, 7, 0, 4);
            AddTap(SubmitButton, OnSubmitButton);
            contentGrid.Children.Add(SubmitButton);

            LblSubmitButton = new Label
            {
                FontSize = 20,
                TextColor = Color.FromHex("#2C2D2E"),
                Text = Translate("LblSubmitButton"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Place(LblSubmitButton, 7, 0, 4);
            AddTap(LblSubmitButton, OnSubmitButton);
            contentGrid.Children.Add(LblSubmitButton);

            var noteLabel = new Label
            {
                TextColor = Color.Black,
                Text = "Note:",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(3, 0, 0, 0)
            };
            Place(noteLabel, 8, 0, 4);
            if (Device.RuntimePlatform == Device.iOS)
            {
                noteLabel.FontSize = 13;
            }
            contentGrid.Children.Add(noteLabel);

            var noteScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 5)
            };
            Place(noteScroll, 9, 0, 4);

            KycNote1 = new Label
            {
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(5, 0, 0, 0)
            };
            KycNote1.SetBinding(Label.TextProperty, new Binding("KYCNote"));
            if (Device.RuntimePlatform == Device.iOS)
            {
                KycNote1.FontSize = 12;
            }
            noteScroll.Content = KycNote1;
            contentGrid.Children.Add(noteScroll);

            popupGrid.Children.Add(contentGrid);

            LoginPageLoder = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Color = Color.FromHex("#1777CE")
            };
            Place(LoginPageLoder, 1, 0);
            LoginPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsShowLoadrPage"));
            LoginPageLoder.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowLoadrPage"));
            popupGrid.Children.Add(LoginPageLoder);

            MainGrid.Children.Add(popupGrid);
            // Added as a plain child, so the size constraints set on MainGrid above stay.
            ((System.Collections.Generic.ICollection<View>)rootLayout.Children).Add(MainGrid);
            Content = rootLayout;
        }

        /// <summary>
        /// Star weights are relative: with columns 2, 96 and 2, the middle one gets 96/100 of the
        /// width.
        /// </summary>
        private static GridLength Star(double value)
        {
            return new GridLength(value, GridUnitType.Star);
        }

        private static void Place(View view, int row, int column, int columnSpan = 1)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            // Span 1 is the grid default, so it is set only for wider spans.
            if (columnSpan > 1)
            {
                Grid.SetColumnSpan(view, columnSpan);
            }
        }

        private static void AddTap(View view, EventHandler handler)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += handler;
            view.GestureRecognizers.Add(tap);
        }

        private static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// The caller's margin puts the gap between the two images: right 5 on the first, left 5 on
        /// the second.
        /// </summary>
        private static Image CreateDocumentImage(Thickness margin)
        {
            return new Image
            {
                Aspect = Aspect.Fill,
                Source = "AddFiles",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 120,
                WidthRequest = 120,
                Margin = margin
            };
        }

        private static Label CreateDocumentLabel(string text)
        {
            return new Label
            {
                FontSize = 14,
                Text = text,
                LineBreakMode = LineBreakMode.NoWrap,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
        }

        private static Image CreateDeleteImage()
        {
            return new Image
            {
                Source = "delete",
                HeightRequest = 30,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
        }

        private static void ConfigureEntry(NativeEntry entry, int row, string bindingPath, string placeholderKey)
        {
            entry.IsShowBGC = true;
            // Each entry spans all four columns of its row.
            Place(entry, row, 0, 4);
            entry.SetBinding(Entry.TextProperty, new Binding(bindingPath));
            entry.Placeholder = Translate(placeholderKey);
            entry.VerticalOptions = LayoutOptions.CenterAndExpand;
            entry.HorizontalOptions = LayoutOptions.FillAndExpand;
            entry.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            entry.FontSize = 16;
            entry.TextColor = Color.Black;
            entry.IsBorderless = true;
            entry.Margin = new Thickness(10, 0, 10, 0);
        }
    }
}
