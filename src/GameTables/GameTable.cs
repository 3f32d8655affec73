/*
 * Builds ten identical, initially invisible card images and stacks them in one cell of
 * MainGridLayout on the game table page. DealCards builds each image, binds its source to the
 * TableDealCard property of the inherited binding context, assigns its grid cell, then appends it
 * to the grid's children. The ten images are kept in the fields DealCards1 through DealCards10, so
 * other code on the page can reach them after this method returns. MainGridLayout must already
 * exist before the call, because each image is added to its Children.
 */
namespace VelbeTo.Views.GameTables {
    public partial class GameTable : global::Xamarin.Forms.ContentPage, global::System.IDisposable {

        /// <summary>
        /// Each call creates ten new images and adds them without removing any from an earlier
        /// call. A second call therefore leaves twenty overlapping images in the grid, while the
        /// fields point only at the newest ten.
        /// </summary>
        public void DealCards() {
            // The size request is 32 wide by 47 tall, in device-independent units, and centering
            // places the image in the middle of its spanned area. Opacity 0 makes it invisible
            // while it still takes part in layout. Zero translations put it exactly at its layout
            // position.
            DealCards1 = new global::Xamarin.Forms.Image() {
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0
            };
            // The binding names no Source, so it resolves against the image's BindingContext,
            // which the image inherits from the grid once it is added below. Default mode for
            // Image.Source is one-way, so a change to TableDealCard updates all ten images at
            // once.
            DealCards1.SetBinding(Xamarin.Forms.Image.SourceProperty, new Xamarin.Forms.Binding {
                Mode = global::Xamarin.Forms.BindingMode.Default,
                Path = "TableDealCard",
            });
            // Row, row span and column are attached properties that MainGridLayout reads when it
            // lays out its children. Row 0 with a span of 2 covers rows 0 and 1 of column 0.
            // Setting them before the Add call means the grid already sees the final cell when the
            // child arrives.
            global::Xamarin.Forms.Grid.SetRow(DealCards1, 0);
            global::Xamarin.Forms.Grid.SetRowSpan(DealCards1, 2);
            global::Xamarin.Forms.Grid.SetColumn(DealCards1, 0);
            // Children are drawn in collection order, so images added later sit above earlier
            // ones. Because all ten share the same cell and position, DealCards10 ends up on top
            // of the stack.
            MainGridLayout.Children.Add(DealCards1);
            // This image repeats the first exactly. All ten use the same size, opacity, binding
            // and grid cell, and differ only in the field that holds them and their place in the
            // drawing order.
            DealCards2 = new global::Xamarin.Forms.Image() {
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0
            };
            DealCards2.SetBinding(Xamarin.Forms.Image.SourceProperty, new Xamarin.Forms.Binding {
                Mode = global::Xamarin.Forms.BindingMode.Default,
                Path = "TableDealCard",
            });
            global::Xamarin.Forms.Grid.SetRow(DealCards2, 0);
            global::Xamarin.Forms.Grid.SetRowSpan(DealCards2, 2);
            global::Xamarin.Forms.Grid.SetColumn(DealCards2, 0);
            MainGridLayout.Children.Add(DealCards2);
            // The third image gets the same binding and cell as the first two, so it overlaps them
            // completely.
            DealCards3 = new global::Xamarin.Forms.Image() {
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0
            };
            DealCards3.SetBinding(Xamarin.Forms.Image.SourceProperty, new Xamarin.Forms.Binding {
                Mode = global::Xamarin.Forms.BindingMode.Default,
                Path = "TableDealCard",
            });
            global::Xamarin.Forms.Grid.SetRow(DealCards3, 0);
            global::Xamarin.Forms.Grid.SetRowSpan(DealCards3, 2);
            global::Xamarin.Forms.Grid.SetColumn(DealCards3, 0);
            MainGridLayout.Children.Add(DealCards3);
            DealCards4 = new global::Xamarin.Forms.Image() {
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0
            };
            DealCards4.SetBinding(Xamarin.Forms.Image.SourceProperty, new Xamarin.Forms.Binding {
                Mode = global::Xamarin.Forms.BindingMode.Default,
                Path = "TableDealCard",
            });
            global::Xamarin.Forms.Grid.SetRow(DealCards4, 0);
            global::Xamarin.Forms.Grid.SetRowSpan(DealCards4, 2);
            global::Xamarin.Forms.Grid.SetColumn(DealCards4, 0);
            MainGridLayout.Children.Add(DealCards4);
            DealCards5 = new global::Xamarin.Forms.Image() {
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0
            };
            DealCards5.SetBinding(Xamarin.Forms.Image.SourceProperty, new Xamarin.Forms.Binding {
                Mode = global::Xamarin.Forms.BindingMode.Default,
                Path = "TableDealCard",
            });
            global::Xamarin.Forms.Grid.SetRow(DealCards5, 0);
            global::Xamarin.Forms.Grid.SetRowSpan(DealCards5, 2);
            global::Xamarin.Forms.Grid.SetColumn(DealCards5, 0);
            MainGridLayout.Children.Add(DealCards5);
            DealCards6 = new global::Xamarin.Forms.Image() {
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0
            };
            DealCards6.SetBinding(Xamarin.Forms.Image.SourceProperty, new Xamarin.Forms.Binding {
                Mode = global::Xamarin.Forms.BindingMode.Default,
                Path = "TableDealCard",
            });
            global::Xamarin.Forms.Grid.SetRow(DealCards6, 0);
            global::Xamarin.Forms.Grid.SetRowSpan(DealCards6, 2);
            global::Xamarin.Forms.Grid.SetColumn(DealCards6, 0);
            MainGridLayout.Children.Add(DealCards6);
            DealCards7 = new global::Xamarin.Forms.Image() {
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0
            };
            DealCards7.SetBinding(Xamarin.Forms.Image.SourceProperty, new Xamarin.Forms.Binding {
                Mode = global::Xamarin.Forms.BindingMode.Default,
                Path = "TableDealCard",
            });
            global::Xamarin.Forms.Grid.SetRow(DealCards7, 0);
            global::Xamarin.Forms.Grid.SetRowSpan(DealCards7, 2);
            global::Xamarin.Forms.Grid.SetColumn(DealCards7, 0);
            MainGridLayout.Children.Add(DealCards7);
            DealCards8 = new global::Xamarin.Forms.Image() {
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0
            };
            DealCards8.SetBinding(Xamarin.Forms.Image.SourceProperty, new Xamarin.Forms.Binding {
                Mode = global::Xamarin.Forms.BindingMode.Default,
                Path = "TableDealCard",
            });
            global::Xamarin.Forms.Grid.SetRow(DealCards8, 0);
            global::Xamarin.Forms.Grid.SetRowSpan(DealCards8, 2);
            global::Xamarin.Forms.Grid.SetColumn(DealCards8, 0);
            MainGridLayout.Children.Add(DealCards8);
            DealCards9 = new global::Xamarin.Forms.Image() {
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0
            };
            DealCards9.SetBinding(Xamarin.Forms.Image.SourceProperty, new Xamarin.Forms.Binding {
                Mode = global::Xamarin.Forms.BindingMode.Default,
                Path = "TableDealCard",
            });
            global::Xamarin.Forms.Grid.SetRow(DealCards9, 0);
            global::Xamarin.Forms.Grid.SetRowSpan(DealCards9, 2);
            global::Xamarin.Forms.Grid.SetColumn(DealCards9, 0);
            MainGridLayout.Children.Add(DealCards9);
            // This is the last image created. Because it is added last, it is drawn above the
            // other nine.
            DealCards10 = new global::Xamarin.Forms.Image() {
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0
            };
            DealCards10.SetBinding(Xamarin.Forms.Image.SourceProperty, new Xamarin.Forms.Binding {
                Mode = global::Xamarin.Forms.BindingMode.Default,
                Path = "TableDealCard",
            });
            global::Xamarin.Forms.Grid.SetRow(DealCards10, 0);
            global::Xamarin.Forms.Grid.SetRowSpan(DealCards10, 2);
            global::Xamarin.Forms.Grid.SetColumn(DealCards10, 0);
            // After the final Add, all ten images are in MainGridLayout but are still fully
            // transparent. Nothing new becomes visible until their Opacity is raised.
            MainGridLayout.Children.Add(DealCards10);
        }
    }
}
