/*
 * Lets the player pick a table, a face-card deck and a card back from three tappable lists in a
 * popup, then save or reset them. Each time the page appears it copies the saved names from
 * SettingsImplementationChanges into one ProfilePageViewModel and fills the three lists from it. A
 * tap marks one item in its list and stores that item's name on the view model. Saving copies all
 * three view-model names back into the settings and then notifies the app. The reset handlers
 * write default names first and then save, so whatever the other two lists hold on the view model
 * is saved as well.
 */
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Profile;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThemeSettingPopupPage : PopupPage
    {
        /// <summary>
        /// Public flag that this page clears when it disappears.
        /// </summary>
        public bool IsPageOpen = false;
        /// <summary>
        /// One view model for the page's whole life; it holds both the list data and the current
        /// picks, and every handler reads and writes it.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        public ThemeSettingPopupPage()
        {
            // Set before InitializeComponent so the bindings built from the XAML find the view
            // model as soon as they are created.
            BindingContext = vm;
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The saved choices are the selection until the player picks another, so a save
            // after changing one list keeps the other two.
            vm.SelectedTable = SettingsImplementationChanges.TABLENAME;
            vm.SelectedFaceCard = SettingsImplementationChanges.CARDDECK;
            vm.SelectedBackCard = SettingsImplementationChanges.BACKCARDNAME;
            // The three loads start without being awaited, so they run side by side and may finish
            // in any order. Each one catches and logs its own failure, which leaves only that list
            // unbound.
            GetTableList();
            GetFaceCardList();
            GetBackCardList();
        }

        /// <summary>
        /// Asks the view model to build the back-card list, then hands it to the flow list. The
        /// source is assigned only after the await, so a failed load leaves the view's current
        /// items as they are.
        /// </summary>
        public async void GetBackCardList()
        {
            try
            {
                await vm.ShowBackCardList();
                BackCardItemList.FlowItemsSource = vm.BackCardList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetBackCardList " + ex.Message);
            }
        }

        /// <summary>
        /// Same pattern as GetBackCardList, for the face-card list held in vm.CardList.
        /// </summary>
        public async void GetFaceCardList()
        {
            try
            {
                await vm.ShowFaceCardList();
                FaceCardItemList.FlowItemsSource = vm.CardList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetFaceCardList " + ex.Message);
            }
        }
        /// <summary>
        /// Same pattern again, for the table list held in vm.TableList.
        /// </summary>
        public async void GetTableList()
        {
            try
            {
                await vm.ShowTableList();
                TableItemList.FlowItemsSource = vm.TableList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetTableList " + ex.Message);
            }
        }
        private void ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A tap event can arrive with no item; returning here leaves the selection
                // unchanged.
                if (e.Item == null)
                    return;

                TableItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message);
            }
        }

        /// <summary>
        /// Each of the three tap handlers only guards against a null item and forwards it to the
        /// matching list's selection method.
        /// </summary>
        private void FaceCardTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;
                FaceItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message);
            }
        }

        private void BackCardTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;
                BackItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message);
            }
        }

        /// <summary>
        /// Clears the marker on every back card, then sets it on the tapped one. For example, after
        /// a tap in a ten-item list, nine items sit at 0 and the tapped card sits at 1.
        /// </summary>
        private void BackItemTapped(object tappedBackCard)
        {
            try
            {
                foreach (var item in vm.BackCardList)
                {
                    item.ImageOpacity2 = 0;
                }
                ((dynamic)tappedBackCard).ImageOpacity2 = 1;
                vm.SelectedBackCard = ((dynamic)tappedBackCard).BackCardName;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message);
            }
        }

        private void FaceItemTapped(object tappedFaceCard)
        {
            try
            {
                // Same clear-then-mark step as BackItemTapped, with the pick taken from the item's
                // CardName.
                foreach (var item in vm.CardList)
                {
                    item.ImageOpacity2 = 0;
                }
                ((dynamic)tappedFaceCard).ImageOpacity2 = 1;
                vm.SelectedFaceCard = ((dynamic)tappedFaceCard).CardName;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-FaceItemTapped " + ex.Message);
            }
        }

        private void TableItemTapped(object tappedTable)
        {
            try
            {
                // Same clear-then-mark step, with the pick taken from the item's TableName.
                foreach (var item in vm.TableList)
                {
                    item.ImageOpacity2 = 0;
                }
                ((dynamic)tappedTable).ImageOpacity2 = 1;
                vm.SelectedTable = ((dynamic)tappedTable).TableName;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme setting-TableItemTapped " + ex.Message);
            }
        }
        private void CancelHandle_TouchCompleted(Xamarin.Forms.VisualElement sender, TouchCompletedEventArgs args)
        {
            // Cancel closes without saving. The picks stay on the view model, but the next
            // OnAppearing overwrites them with the saved names.
            ClosePopup();
        }
        private void Handle_TouchCompleted(Xamarin.Forms.VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {

                // If SaveThemeSetting throws, the toast and the close are skipped and the popup
                // stays open with the picks still in place.
                SaveThemeSetting();
                CustomToast.ShortMessage("Theme settings saved successfully!!!");
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-Handle_TouchCompleted " + ex.Message);
            }
        }
        /// <summary>
        /// Order matters: the three settings are written and SetFaceCard runs before
        /// "ChangeTableTheme" is sent, so subscribers see the new values. A failure is logged and
        /// passed on, so the caller shows no success.
        /// </summary>
        public void SaveThemeSetting()
        {
            try
            {
                SettingsImplementationChanges.TABLENAME = vm.SelectedTable;
                SettingsImplementationChanges.CARDDECK = vm.SelectedFaceCard;
                SettingsImplementationChanges.BACKCARDNAME = vm.SelectedBackCard;
                ModCommon.SetFaceCard();
                MessagingCenter.Send((App)Application.Current, "ChangeTableTheme");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-SaveThemeSetting " + ex.Message);
                throw;
            }
        }
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }
        public void ClosePopup()
        {
            try
            {
                // Pops only when the popup stack holds at least one page, so calling close on an
                // empty stack does nothing.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-ClosePopup " + ex.Message);
            }
        }


        public async void OnTableResetClick(object sender, EventArgs args)
        {
            try
            {
                // The chained assignment sets the saved table name and the view-model pick to the
                // same default. The save that follows also writes the current face-card and
                // back-card picks, including ones the player chose but never saved.
                vm.SelectedTable = SettingsImplementationChanges.TABLENAME = "GameTable1";
                SaveThemeSetting();
                // The table list is reloaded and rebound after the save, so the items shown are
                // the ones built after the reset.
                await vm.ShowTableList();
                TableItemList.FlowItemsSource = vm.TableList;
                // When the save throws, the catch below runs instead and this toast is not shown.
                CustomToast.ShortMessage("Table settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-OnTableResetClick " + ex.Message);
            }
        }

        public async void OnFaceCardResetClick(object sender, EventArgs args)
        {
            try
            {
                // Same reset-then-save sequence as the table reset, for the face-card deck; the
                // table and back-card picks on the view model are saved along with it.
                vm.SelectedFaceCard = SettingsImplementationChanges.CARDDECK = "facecards1";
                SaveThemeSetting();
                await vm.ShowFaceCardList();
                FaceCardItemList.FlowItemsSource = vm.CardList;
                CustomToast.ShortMessage("Facecard settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-OnFaceCardResetClick " + ex.Message);
            }
        }

        public async void OnBackCardResetClick(object sender, EventArgs args)
        {
            try
            {
                // Same sequence for the card back; the other two current picks are saved with it.
                vm.SelectedBackCard = SettingsImplementationChanges.BACKCARDNAME = "backcard3";
                SaveThemeSetting();
                await vm.ShowBackCardList();
                BackCardItemList.FlowItemsSource = vm.BackCardList;
                CustomToast.ShortMessage("Backcard settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-OnBackCardResetClick " + ex.Message);
            }
        }

        public void OnResetTapClick(object sender, EventArgs args)
        {
            OnResetClick();
        }

        /// <summary>
        /// Sets all three names to their defaults, saves once, then reloads the lists one after
        /// another. A failure in any reload skips the later reloads and the toast.
        /// </summary>
        public async void OnResetClick()
        {
            try
            {
                vm.SelectedTable = SettingsImplementationChanges.TABLENAME = "GameTable1";
                vm.SelectedFaceCard = SettingsImplementationChanges.CARDDECK = "facecards1";
                vm.SelectedBackCard = SettingsImplementationChanges.BACKCARDNAME = "backcard3";
                SaveThemeSetting();
                await vm.ShowBackCardList();
                BackCardItemList.FlowItemsSource = vm.BackCardList;
                await vm.ShowFaceCardList();
                FaceCardItemList.FlowItemsSource = vm.CardList;
                await vm.ShowTableList();
                TableItemList.FlowItemsSource = vm.TableList;
                CustomToast.ShortMessage("Theme settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-OnResetClick " + ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clears the flag each time the popup leaves the screen, whether by save, cancel or
            // back.
            IsPageOpen = false;

        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false does not cancel the back press, so the default back handling goes
            // ahead.
            return false;
        }
    }
}
