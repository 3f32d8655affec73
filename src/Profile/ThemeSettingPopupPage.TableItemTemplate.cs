/*
 * Builds the theme-setting popup's view tree. One method loads the page's XAML and copies each
 * named element into a field. The other assembles, in code, a grid cell that shows a table
 * picture, a selection overlay and a name. The grid's three views get their content from
 * string-path bindings, so they show data only once a binding context supplies TableImage,
 * ImageOpacity2 and TableDisplayName.
 */
namespace VelbeTo.Views.Profile {
    using System.CodeDom.Compiler;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using VelbeTo.UtilityClasses;
    using DLToolkit.Forms.Controls;
    using Rg.Plugins.Popup.Pages;
    using VelbeTo.Views.ActionButton;
    
    
    public partial class ThemeSettingPopupPage : Rg.Plugins.Popup.Pages.PopupPage {
        
        private void __InitComponentRuntime() {
            // LoadFromXaml must run first, because the named elements exist in the page's name
            // scope only after the XAML is loaded, and every FindByName lookup below depends on
            // that.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(ThemeSettingPopupPage));
            // Each lookup is typed, so the XAML element's x:Name and its element type must match
            // the name and type given in these calls.
            this.lblThemeSettHdr = global::Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Label>(this, "lblThemeSettHdr");
            this.ImgClosePopup = global::Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Image>(this, "ImgClosePopup");
            this.lbltable = global::Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Label>(this, "lbltable");
            this.TableItemList = global::Xamarin.Forms.NameScopeExtensions.FindByName<DLToolkit.Forms.Controls.FlowListView>(this, "TableItemList");
            this.lblFacecard = global::Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Label>(this, "lblFacecard");
            this.FaceCardItemList = global::Xamarin.Forms.NameScopeExtensions.FindByName<DLToolkit.Forms.Controls.FlowListView>(this, "FaceCardItemList");
            this.lblBackcard = global::Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Label>(this, "lblBackcard");
            this.BackCardItemList = global::Xamarin.Forms.NameScopeExtensions.FindByName<DLToolkit.Forms.Controls.FlowListView>(this, "BackCardItemList");
            this.ImgFooterBG = global::Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Image>(this, "ImgFooterBG");
            this.LblBack = global::Xamarin.Forms.NameScopeExtensions.FindByName<VelbeTo.Views.ActionButton.SubmitImage>(this, "LblBack");
            this.lblSaveButton = global::Xamarin.Forms.NameScopeExtensions.FindByName<VelbeTo.Views.ActionButton.SubmitImage>(this, "lblSaveButton");
        }
        
        private View LoadTableItemTemplate() {
            var main = new Grid();
            
            // The grid has five rows: the picture sits in row 2 and the name in row 3, while rows
            // 0, 1 and 4 hold no views and only add spacing.
            main.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameBlankRowSpacing });
            main.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameSpacingRowHeight });
            main.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameTableRowHeight });
            main.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameHeaderRowHeight });
            main.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameBlankRowSpacing });
            
            // These star widths add up to 100, so each acts as a percentage. At 400 units wide the
            // columns are 10, 300, 80 and 10, and content spanning columns 1 and 2 gets 380.
            main.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
            main.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(75, GridUnitType.Star) });
            main.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            main.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
            
            var tableImage = new Image {
                HeightRequest = AnimationCLS.TheameTableRowHeight,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(10)
            };
            // Bindings are resolved by name against the binding context at run time, so renaming
            // the property leaves the image empty instead of failing to compile.
            tableImage.SetBinding(Image.SourceProperty, "TableImage");
            Grid.SetRow(tableImage, 2);
            Grid.SetColumn(tableImage, 1);
            Grid.SetColumnSpan(tableImage, 2);
            main.Children.Add(tableImage);
            
            // This image is added after the table image into the same cell, so it draws on top of
            // it. It has no 10-unit margin, so it covers a slightly larger area than the table
            // image.
            var selectedImage = new Image {
                Source = ImageSource.FromFile("SelectedTableTheme"),
                HeightRequest = AnimationCLS.TheameTableRowHeight,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit
            };
            Grid.SetRow(selectedImage, 2);
            Grid.SetColumn(selectedImage, 1);
            Grid.SetColumnSpan(selectedImage, 2);
            // The overlay is shown only while the bound ImageOpacity2 value is true.
            selectedImage.SetBinding(VisualElement.IsVisibleProperty, "ImageOpacity2");
            main.Children.Add(selectedImage);
            
            var nameLabel = new Label {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.FromHex("#F7C639"),
                FontAttributes = FontAttributes.Bold,
                FontSize = App.DefaultFontSize13
            };
            Grid.SetRow(nameLabel, 3);
            Grid.SetColumn(nameLabel, 1);
            Grid.SetColumnSpan(nameLabel, 2);
            // The label sits directly below the picture and spans the same two columns, so both
            // are centred within the same 95 percent width.
            nameLabel.SetBinding(Label.TextProperty, "TableDisplayName");
            main.Children.Add(nameLabel);
            
            // Each call builds and returns a new, independent grid.
            return main;
        }
    }
}
