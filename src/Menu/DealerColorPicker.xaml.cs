/*
 * Loads dealer colors through a profile view model into a flow list and lets the user pick one. A
 * tap sets ImageOpacity2 on every item to 0 and on the tapped item to 1, so that value marks the
 * single selection. The chosen BackColor is then stored on the view model and raised through
 * DealerColorCommand.
 */
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Profile;
using RoundedBoxView.Forms.Plugin.Abstractions;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DealerColorPicker : ContentView
    {
        public event DealerColorCommandDelegate DealerColorCommand;
        /// <summary>
        /// This one instance backs the bindings, the list source and the tap handling.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        public DealerColorPicker()
        {
            BindingContext = vm;
            InitializeComponent();
            // GetDColorList is async void, so the constructor returns before the list is filled.
            GetDColorList();
        }
        public async void GetDColorList()
        {
            await vm.ShowDealerColorList();
            ColorItemList.FlowItemsSource = vm._ChooseDealerColor;
        }
        void ColorItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;
                ColorTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message.ToString());
            }
        }

        void ColorTapped(dynamic tappedColor)
        {
            try
            {
                // Clearing every item first keeps one selection; tapping the third of five leaves
                // only it at 1.
                foreach (var colorItem in vm._ChooseDealerColor)
                {
                    colorItem.ImageOpacity2 = 0;
                }
                tappedColor.ImageOpacity2 = 1;
                var selectedIds = vm._ChooseDealerColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.ColorID).ToList();
                var selectedColors = vm._ChooseDealerColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.BackColor).ToList();
                // Empty when the tapped item is not in the list, so no color is raised.
                if (selectedIds.Count > 0)
                {
                    vm.SelectedDealerColor = selectedColors[0];
                    DealerColorCommand?.Invoke(vm.SelectedDealerColor);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message.ToString());
            }
        }
    }
}
