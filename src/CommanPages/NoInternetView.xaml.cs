#pragma warning disable 1591

namespace VelbeTo.Views.CommanPages {
    
    
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class NoInternetView : Xamarin.Forms.ContentView {
        
        public NoInternetView() {
            this.InitializeComponent();
        }
    }
}

#pragma warning restore 1591
