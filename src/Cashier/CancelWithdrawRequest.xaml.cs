/*
 * Shows a player's pending withdrawal transactions in a popup and lets them cancel one. Tapping a
 * row's image stores that row and opens a confirmation popup. When that page raises PopupClose,
 * OnConfirmCancel posts a cancel request built from the stored row's ids and the current user. On
 * a non-null reply it shows a toast, raises RefreshWithdrawTab and removes itself from the popup
 * stack. IsInProcess is set around the web call.
 */
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.Views.CommanPages;
using VelbeTo.WebCall;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelWithdrawRequest : PopupPage
    {
        /// <summary>
        /// Backing store for IsInProcess, default false and two-way, so bindings against this page
        /// see each change while the cancel call runs.
        /// </summary>
        public static readonly BindableProperty IsInProcessProperty = BindableProperty.Create("IsInProcess", typeof(Boolean), typeof(CancelWithdrawRequest), false, BindingMode.TwoWay);
        /// <summary>
        /// The row chosen by the latest tap; OnConfirmCancel reads its RequestId and TransId, so it
        /// must be set before the confirmation fires.
        /// </summary>
        PendingTransList ObjPendingTransList;
        public Boolean IsPageOpen = false;

        /// <summary>
        /// Kept so ShowConfirmationoPopup can refuse to push a second confirmation while this one
        /// still reports IsPageOpen.
        /// </summary>
        ConfirmationPage ObjConfirmationPage;

        public event RefreshWithdrawTabDelegate RefreshWithdrawTab;
        public CancelWithdrawRequest(PlayerPendingTransactions ObjPendingWithdrawTrans)
        {
            // Set before InitializeComponent so bindings in the markup resolve against this page's
            // own properties, such as IsInProcess.
            BindingContext = this;
            InitializeComponent();

            PendingTransList.ItemsSource = ObjPendingWithdrawTrans.ObjPendingTransactions;
        }
        public bool IsInProcess
        {
            set { SetValue(IsInProcessProperty, value); }
            get { return (bool)GetValue(IsInProcessProperty); }
        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        void OnCancelRequest(object sender, EventArgs e)
        {
            try
            {
                // Cleared first so a failed cast leaves no row from an earlier tap to be cancelled
                // by mistake.
                ObjPendingTransList = null;
                Image image = (Image)sender;
                // The tapped image's BindingContext is the list row it sits in; a cast failure is
                // caught and logged below.
                ObjPendingTransList = (PendingTransList)image.BindingContext;

                if (ObjPendingTransList != null)
                {
                    ShowConfirmationoPopup();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest OnCancelRequest " + ex.Message.ToString() +
                    ex.StackTrace);
            }
        }
        public async void ShowConfirmationoPopup()
        {
            try
            {
                if (ObjConfirmationPage != null && ObjConfirmationPage.IsPageOpen)
                {
                    return;
                }
                ObjConfirmationPage = new ConfirmationPage();
                ObjConfirmationPage.IsPageOpen = true;
                // Each confirmation is a new page, so this handler is attached once per page
                // shown.
                ObjConfirmationPage.PopupClose += OnConfirmCancel;
                await PopupNavigation.Instance.PushAsync(ObjConfirmationPage);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest ShowConfirmationoPopup " + ex.Message.ToString() +
                    ex.StackTrace);
            }
        }
        public async Task OnConfirmCancel()
        {
            try
            {

                IsInProcess = true;
                CancelPendingRequestFilter ObjFilter = new CancelPendingRequestFilter()
                {
                    SkinId = App.objMainUserViewModel.SkinID,
                    RequestId = ObjPendingTransList.RequestId,
                    TransactionId = ObjPendingTransList.TransId,
                    NickName = App.objMainUserViewModel.UserEmail,
                    IPAddress = ModCommon.MyIPAddress
                };
                var PostedData = await WebServiceCall.GetDataFromAPI("CancelPendingRequest", ObjFilter);
                // The reply is read only to test for null: any non-null JSON counts as success,
                // while a JSON null reply takes the error branch.
                var Data_Result = JsonConvert.DeserializeObject<Object>(PostedData);
                if (Data_Result != null)
                {
                    UtilityClasses.CustomToast.ShortMessage("Withdrawal Request cancelled.");
                    // Raised before closing, so the owner can reload its list while this popup is
                    // still on the stack.
                    RefreshWithdrawTab?.Invoke();
                    ClosePopup();
                }
                else
                {
                    UtilityClasses.CustomToast.ShortMessage("Something went wrong, Please try again!!");
                }
                IsInProcess = false;
            }
            catch (Exception ex)
            {
                // A failed call (no connection, a bad reply) stops the loader and says so.
                IsInProcess = false;
                UtilityClasses.CustomToast.ShortMessage("Something went wrong, Please try again!!");
                ModCommon.TraceLog("Error CancelWithdrawRequest OnConfirmCancel " + ex.Message.ToString() +
                    ex.StackTrace);

            }
        }
        public void ClosePopup()
        {
            try
            {
                // Removing only when present makes repeat calls harmless, such as a close tap
                // after a successful cancel has already closed the page.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest ClosePopup " + ex.Message.ToString());
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }

}
