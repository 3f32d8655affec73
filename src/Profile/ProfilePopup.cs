using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;

namespace VelbeTo.Views.Profile
{
    /// <summary>
    /// A popup of the profile's settings and feedback that closes with its close icon or its back
    /// button; IsPageOpen is cleared when it leaves the screen.
    /// </summary>
    public class ProfilePopup : PopupPage
    {
        public bool IsPageOpen = false;

        protected void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        protected void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        protected void ClosePopup()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}
