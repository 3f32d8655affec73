/*
 * Loads player colors from a profile view model into a flow list and lets the user pick one.
 * Tapping an item moves the highlight to it, stores its BackColor as the selected color and raises
 * PlayerColorCommand with that value; errors during a tap are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerColorPicker : ContentView
    {
        public event PlayerColorCommandDelegate PlayerColorCommand;

        private ProfilePageViewModel vm = new ProfilePageViewModel();
        public PlayerColorPicker()
        {

            // Set before InitializeComponent so the XAML bindings resolve against vm from the
            // start.
            BindingContext = vm;

            InitializeComponent();
            // Not awaited, so the constructor returns before the list is filled.
            GetPColorList();
        }

        public async void GetPColorList()
        {
            await vm.ShowPlayerColorList();
            // Assigned only after ShowPlayerColorList completes.
            ColorItemList.FlowItemsSource = vm._ChoosePlayerColor;
        }


        private void ColorItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                else
                    ColorTapped(e.Item);
            }

            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerColorPicker-ItemTapped " + ex.Message);
            }
        }

        private void ColorTapped(dynamic tappedColor)
        {
            try
            {
                foreach (var colorItem in vm._ChoosePlayerColor)
                {
                    // ImageOpacity2 serves as the selection flag, 0 for cleared and 1 for
                    // selected; clearing every item first leaves only the tapped one at 1.
                    colorItem.ImageOpacity2 = 0;
                }

                tappedColor.ImageOpacity2 = 1;

                List<string> selectedIds = vm._ChoosePlayerColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.ColorID).ToList();
                List<string> selectedValues = vm._ChoosePlayerColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.BackColor).ToList();

                // The tapped item, if it is in the list, is the single entry, so index 0 gives its
                // BackColor.
                if (selectedIds.Count > 0)
                {
                    vm.SelectedPlayerColor = selectedValues[0];
                    // The null-conditional call skips the raise when no handler is attached.
                    PlayerColorCommand?.Invoke(vm.SelectedPlayerColor);
                }
            }

            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerColorPicker-BankListItemTapped " + ex.Message);
            }


        }
    }
}
