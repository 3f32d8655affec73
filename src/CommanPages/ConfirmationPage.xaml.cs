/*
 * Shows a Yes/No confirmation as a Rg.Plugins.Popup page. Yes raises PopupClose and then removes
 * the page, while No and the close button only remove it. When the page disappears it resets
 * IsPageOpen and drops its content.
 */
using System;
using System.Linq;
using VelbeTo.UtilityClasses;
using VelbeTo.Views.CocossharpGameTable.POPUPPAGES;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.CommanPages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationPage : PopupPage {
        /// <summary>
        /// Raised only by the Yes handler, before removal starts, so subscribers run while the page
        /// is still on the popup stack.
        /// </summary>
        public event PopupCloseDelegate PopupClose;

        /// <summary>
        /// Cleared in OnDisappearing; nothing here sets it true.
        /// </summary>
        public bool IsPageOpen = false;

        #region Constructor
        public ConfirmationPage ()
        {
            InitializeComponent();
        }
        #endregion

        #region Events
        private void OnBtnYes (VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                PopupClose?.Invoke();
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ConfirmationPage OnBtnYes " + ex.Message);
            }
        }

        private void OnBtnNo (VisualElement sender, TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        private void OnBtnClosePopup (object sender, EventArgs args)
        {
            ClosePopup();
        }

        public void ClosePopup ()
        {
            try
            {
                // The stack check makes repeated calls harmless once the page is gone.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    // The removal task is not awaited, so ClosePopup returns before the page is
                    // removed.
                    PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ConfirmationPage ClosePopup " + ex.Message);
            }
        }

        /// <summary>
        /// Returning false leaves the back press unhandled by this page.
        /// </summary>
        protected override bool OnBackButtonPressed ()
        {
            return false;
        }
        protected override void OnDisappearing ()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Content is built only in the constructor, so showing this instance again would show
            // nothing.
            Content = null;
        }
        #endregion
    }
}
