using System;
using System.Linq;
using Xamarin.Forms;

namespace VelbeTo.Views.Menu {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class WinningTextColorPicker : global::Xamarin.Forms.ContentView {
        
        public event WinningTextColorCommandDelegate WinningColorCommand;

        /// <summary>
        /// Each picker makes its own view model, so its colour list and pick belong to this picker
        /// alone.
        /// </summary>
        private VelbeTo.ViewModels.Profile.ProfilePageViewModel vm = new VelbeTo.ViewModels.Profile.ProfilePageViewModel();
        public WinningTextColorPicker() {
            // Set before the XAML loads, so its bindings resolve against vm from the start.
            this.BindingContext = vm;
            InitializeComponent();
            // Not awaited: the list fills after the constructor returns.
            GetWTColorList();
        }

        public async void GetWTColorList()
        {
            await vm.ShowWinningTextColorList();
            // Assigned only after the load finishes, so until then the view shows no colours.
            ColorItemList.FlowItemsSource = vm._ChooseWinningTextColor;
        }

        private void ColorItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                ColorTapped(e.Item);
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error WinningTextColorPicker-ItemTapped " + ex.Message.ToString());
            }
        }
        private void ColorTapped(object tappedColor)
        {
            try
            {
                foreach (var colorItem in vm._ChooseWinningTextColor)
                {
                    // Clearing every item first leaves only the tapped one marked, so the lists
                    // below hold at most one entry.
                    colorItem.ImageOpacity2 = 0;
                }
                ((dynamic)tappedColor).ImageOpacity2 = 1;

                var SelectedIds = vm._ChooseWinningTextColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.ColorID).ToList();

                var SelectedColor = vm._ChooseWinningTextColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.BackColor).ToList();

                // Empty only when the tapped item is not in the list; then nothing is raised.
                if (SelectedIds.Count > 0)
                {
                    vm.SelectedWinningTextColor = SelectedColor[0];
                    WinningColorCommand?.Invoke(vm.SelectedWinningTextColor);
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error WinningTextColorPicker-BankListItemTapped " + ex.Message.ToString());
            }
        }
    }
}
