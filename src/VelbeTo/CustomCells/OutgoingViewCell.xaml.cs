/*
 * Code-behind for a list cell whose layout is declared in build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.CustomCells
{ [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutgoingViewCell : ViewCell
    {
        public OutgoingViewCell()
        {
            // Loads the XAML-declared content into this cell.
            InitializeComponent();
        }
    }
}
