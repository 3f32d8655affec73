/*
 * Compiled-XAML content view whose constructor only loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : ContentView
    {
        public LoadingPage()
        {
            InitializeComponent();
        }
    }
}
