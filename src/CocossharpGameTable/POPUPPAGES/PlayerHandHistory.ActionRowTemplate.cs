/*
 * Builds in code the visual for one row of a hand-history action list: a single-row, six-column
 * Grid whose children bind to an action's position, nickname, action type, amount and current
 * credit. Each converter is fetched by key through FindStaticResource, which searches the elements
 * in parentValues in order and then the application resources. Every call to LoadDataTemplate
 * creates a new Grid, so each row gets its own element tree.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace VelbeTo.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory
    {
        private sealed partial class RoundActions
        {
            internal sealed partial class ActionTemplateLoader
            {
                internal object LoadDataTemplate()
                {
                    Grid grid = new Grid
                    {
                        ColumnSpacing = 0d,
                        RowSpacing = 0d,
                        Padding = new Thickness(4d),
                    };
                    Xamarin.Forms.Internals.NameScope.SetNameScope(grid, new Xamarin.Forms.Internals.NameScope());
                    grid.RowDefinitions.Add(new RowDefinition { Height = VelbeTo.UtilityClasses.AnimationCLS.RowHeight47PX });
                    // The star weights 15+35+15+15+10+10 add to 100, so each column takes that
                    // percentage of the width left after the 4-unit padding; e.g. the nickname
                    // column gets 35%.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

                    Image positionImage = new Image
                    {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                    };
                    Grid.SetRow(positionImage, 0);
                    Grid.SetColumn(positionImage, 0);
                    // The binding names no source, so it resolves against the BindingContext the
                    // row is given, and the HHPlayerPosition converter turns PlayerPosition into
                    // an image source.
                    positionImage.SetBinding(Image.SourceProperty, new Binding("PlayerPosition", converter: (IValueConverter)FindStaticResource("HHPlayerPosition")));
                    positionImage.Margin = new Thickness(0d, 0d, 5d, 0d);
                    grid.Children.Add(positionImage);

                    Label nicknameLabel = new Label();
                    Grid.SetRow(nicknameLabel, 0);
                    Grid.SetColumn(nicknameLabel, 1);
                    // Colour is driven by ActionType, not by the nickname; the same
                    // HHWinnerTextColor converter is bound on the amount and credit labels, so all
                    // three texts change colour together.
                    nicknameLabel.SetBinding(Label.TextColorProperty, new Binding("ActionType", converter: (IValueConverter)FindStaticResource("HHWinnerTextColor")));
                    nicknameLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                    nicknameLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                    nicknameLabel.SetBinding(Label.TextProperty, new Binding("Nickname"));
                    nicknameLabel.FontSize = App.DefaultFontSize12;
                    grid.Children.Add(nicknameLabel);

                    Image actionImage = new Image
                    {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                    };
                    Grid.SetRow(actionImage, 0);
                    Grid.SetColumn(actionImage, 2);
                    // ActionType feeds two converters: HHPlayerAction here for the icon,
                    // HHWinnerTextColor on the labels for colour.
                    actionImage.SetBinding(Image.SourceProperty, new Binding("ActionType", converter: (IValueConverter)FindStaticResource("HHPlayerAction")));
                    actionImage.Margin = new Thickness(0d, 0d, 5d, 0d);
                    grid.Children.Add(actionImage);

                    Label amountLabel = new Label();
                    Grid.SetRow(amountLabel, 0);
                    Grid.SetColumn(amountLabel, 3);
                    // The string format applies to the converter's result; a numeric 2.5 would
                    // show as "2.5" and 3 as "3", with at most two decimals.
                    amountLabel.SetBinding(Label.TextProperty, new Binding("ActionAmount", converter: (IValueConverter)FindStaticResource("BigNumberToKMBConverter"), stringFormat: "{0:0.##}"));
                    amountLabel.SetBinding(Label.TextColorProperty, new Binding("ActionType", converter: (IValueConverter)FindStaticResource("HHWinnerTextColor")));
                    // Spanning columns 3 and 4 overlaps the credit label, which starts at column
                    // 4; start alignment here and end alignment on the credit label put the two
                    // texts at opposite sides of the shared space.
                    Grid.SetColumnSpan(amountLabel, 2);
                    amountLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                    amountLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                    amountLabel.FontSize = App.DefaultFontSize12;
                    grid.Children.Add(amountLabel);

                    Label creditLabel = new Label();
                    Grid.SetRow(creditLabel, 0);
                    Grid.SetColumn(creditLabel, 4);
                    creditLabel.SetBinding(Label.TextProperty, new Binding("PlayerCurrentCredit", converter: (IValueConverter)FindStaticResource("BigNumberToKMBConverter"), stringFormat: "{0:0.##}"));
                    creditLabel.SetBinding(Label.TextColorProperty, new Binding("ActionType", converter: (IValueConverter)FindStaticResource("HHWinnerTextColor")));
                    Grid.SetColumnSpan(creditLabel, 2);
                    creditLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
                    creditLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                    creditLabel.Margin = new Thickness(0d, 0d, 5d, 0d);
                    creditLabel.FontSize = App.DefaultFontSize12;
                    grid.Children.Add(creditLabel);

                    return grid;
                }

                private object FindStaticResource(string key)
                {
                    // The first element in parentValues holding the key wins, so the order of
                    // parentValues sets precedence; items that are not VisualElements or have no
                    // Resources are skipped.
                    foreach (object parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                        {
                            return value;
                        }
                    }
                    // Application resources are consulted only after no element in parentValues
                    // had the key.
                    if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object applicationValue))
                    {
                        return applicationValue;
                    }
                    // A missing key makes LoadDataTemplate throw before any Grid is returned, so
                    // every key used above must exist in one of these dictionaries.
                    throw new KeyNotFoundException("StaticResource not found for key " + key);
                }
            }
        }
    }
}
