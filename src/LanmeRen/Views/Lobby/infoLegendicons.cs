/*
 * A Xamarin.Forms view whose layout comes from its XAML, compiled at build time.
 */
namespace LanmeRen.Views.Lobby {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class infoLegendicons : global::Xamarin.Forms.ContentView {
        
        public infoLegendicons() {
            // Builds the XAML-defined children; without this call the view renders empty.
            this.InitializeComponent();
        }
    }
}
