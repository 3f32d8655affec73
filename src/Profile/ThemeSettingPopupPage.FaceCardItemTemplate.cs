/*
 * Builds in code a grid with a face card image, an overlay image and a name label, each filled
 * through bindings on the grid's binding context. The method is static and keeps no state, so each
 * call returns a new grid with its own child views. The bound properties are FaceCardImage,
 * ImageOpacity2 and FaceCardDisplayName, and they show data only once a context is set.
 */
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using System.Timers;

using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Profile
{
    public partial class ThemeSettingPopupPage : PopupPage
    {
        private static Grid CreateFaceCardItemView()
        {
            var grid = new Grid();

            // There are five rows, indexed 0 to 4. Row 2 holds both images and row 3 holds the
            // name, with blank spacing rows at the top and bottom.
            grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameBlankRowSpacing });
            grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameSpacingRowHeight });
            grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameFacecardRowHeight });
            grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameHeaderRowHeight });
            grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameBlankRowSpacing });

            // The star weights add up to 100 (2.5 + 75 + 20 + 2.5). Each edge column gets 2.5% of
            // the width, and the views spanning columns 1 and 2 get 95%.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(75, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });

            var faceCardImage = new Image
            {
                HeightRequest = AnimationCLS.TheameFacecardRowHeight,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit
            };
            faceCardImage.SetBinding(Image.SourceProperty, "FaceCardImage");
            Grid.SetRow(faceCardImage, 2);
            Grid.SetColumn(faceCardImage, 1);
            Grid.SetColumnSpan(faceCardImage, 2);
            grid.Children.Add(faceCardImage);

            // This image takes the same cell and span as the face card image. Because it is added
            // later, it is drawn on top of it, and its visibility follows ImageOpacity2.
            var selectedImage = new Image
            {
                Source = "SelectedFacecard",
                HeightRequest = AnimationCLS.TheameFacecardRowHeight,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit
            };
            Grid.SetRow(selectedImage, 2);
            Grid.SetColumn(selectedImage, 1);
            Grid.SetColumnSpan(selectedImage, 2);
            selectedImage.SetBinding(VisualElement.IsVisibleProperty, "ImageOpacity2");
            grid.Children.Add(selectedImage);

            var nameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.End,
                TextColor = Color.FromHex("#F7C639"),
                FontAttributes = FontAttributes.Bold,
                FontSize = App.DefaultFontSize13
            };
            // The name goes in the row below the images, and End alignment puts it at the bottom
            // of that row.
            Grid.SetRow(nameLabel, 3);
            Grid.SetColumn(nameLabel, 1);
            Grid.SetColumnSpan(nameLabel, 2);
            nameLabel.SetBinding(Label.TextProperty, "FaceCardDisplayName");
            grid.Children.Add(nameLabel);

            return grid;
        }
    }
}
