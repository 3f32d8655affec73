/*
 * A confirmation view that, on OK, tells its subscribers to close the table with a "CLOSETABLE"
 * command and then hides itself.
 */
using System;
using VelbeTo.Views.CocossharpGameTable.POPUPPAGES;
using VelbeTo.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CloseGameTableView : ContentView
    {
        public event PopupCommandDelegate PopupCommand;
        public CloseGameTableView()
        {
            InitializeComponent();
        }

        // OnBtnOK
        private void OnBtnOK(object sender, EventArgs args)
        {
            try
            {
                // With no subscriber nothing is sent, but the view still hides.
                PopupCommand?.Invoke(new[] { "CLOSETABLE" });
                ClosePopup();
            }
            catch (Exception ex)
            {
                // If a subscriber throws, ClosePopup is skipped and the view stays visible.
                ModCommon.TraceLog("Error CloseGameTableView OnBtnClosePopup " + ex.Message + ex.StackTrace);
            }
        }

        public void ClosePopup()
        {
            try
            {
                // The one-millisecond animation hides the view through the animation loop rather
                // than at once.
                this.Animate("HIDECLOSEGAMETABLEVIEW", new Animation((v) =>
                {
                    this.IsVisible = false;
                }, 0, 1), 1, 1, Easing.Linear);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseGameTableView-ClosePopup " + ex.Message);
            }
        }
    }
}
