/*
 * Builds the visual for one back-card choice in the theme popup: a five-row, four-column grid
 * whose children bind to properties of the item in its binding context. The card image and a
 * "selected" overlay share one cell, and the display name sits in the row below. Each call returns
 * a new grid with its own children.
 */
using VelbeTo.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace VelbeTo.Views.Profile;

public partial class ThemeSettingPopupPage : PopupPage
{
	private static object LoadBackcardTemplate()
	{
		Grid grid = new Grid();
		grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameBlankRowSpacing });
		grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameSpacingRowHeight });
		grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameBackcardRowHeight });
		grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameHeaderRowHeight });
		grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameBlankRowSpacing });
		// Star widths split the width 2:56:15:2, so on 150 units the columns get 4, 112, 30 and 4.
		// Content spanning columns 1 and 2 takes 142 of them, leaving thin side margins.
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.0, GridUnitType.Star) });
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(56.0, GridUnitType.Star) });
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15.0, GridUnitType.Star) });
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.0, GridUnitType.Star) });

		Image backCardImage = new Image
		{
			VerticalOptions = LayoutOptions.Center,
			HorizontalOptions = LayoutOptions.Center,
			Aspect = Aspect.AspectFit,
			HeightRequest = AnimationCLS.TheameHeaderRowHeight
		};
		backCardImage.SetBinding(Image.SourceProperty, "BackCardImage");
		// Rows 0 and 4 are blank spacing rows and row 1 is a spacer, so the card goes in the
		// backcard-height row.
		Grid.SetRow(backCardImage, 2);
		Grid.SetColumn(backCardImage, 1);
		Grid.SetColumnSpan(backCardImage, 2);
		grid.Children.Add(backCardImage);

		// This image is added after the card image and placed in the same row and columns, so it
		// is drawn over the card. Its height uses the backcard row height, while the card image
		// uses the header row height.
		Image selectedImage = new Image
		{
			Source = "SelectedBackcard",
			VerticalOptions = LayoutOptions.Center,
			HeightRequest = AnimationCLS.TheameBackcardRowHeight,
			HorizontalOptions = LayoutOptions.Center,
			Aspect = Aspect.AspectFit,
			Margin = new Thickness(0.0, 0.0, 0.0, 0.0)
		};
		Grid.SetRow(selectedImage, 2);
		Grid.SetColumn(selectedImage, 1);
		Grid.SetColumnSpan(selectedImage, 2);
		// The bound ImageOpacity2 value shows or hides the overlay outright rather than fading it.
		selectedImage.SetBinding(VisualElement.IsVisibleProperty, "ImageOpacity2");
		grid.Children.Add(selectedImage);

		Label nameLabel = new Label
		{
			HorizontalOptions = LayoutOptions.CenterAndExpand,
			VerticalOptions = LayoutOptions.Start,
			TextColor = Color.FromHex("#F7C639"),
			FontAttributes = FontAttributes.Bold,
			FontSize = App.DefaultFontSize13
		};
		Grid.SetRow(nameLabel, 3);
		Grid.SetColumn(nameLabel, 1);
		Grid.SetColumnSpan(nameLabel, 2);
		nameLabel.SetBinding(Label.TextProperty, "BackCardDisplayName");
		grid.Children.Add(nameLabel);

		return grid;
	}
}
