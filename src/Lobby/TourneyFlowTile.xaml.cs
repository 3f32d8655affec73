using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Lobby
{
    /// <summary>One tournament's tile in the tourney lobby's grid.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TourneyFlowTile : ContentView
    {
        public TourneyFlowTile()
        {
            InitializeComponent();
        }
    }
}
