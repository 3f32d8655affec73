/*
 * Shows a popup that lists feedback records loaded through the profile view model and opens a
 * detail popup for a tapped record. The constructor starts the load without awaiting it, so the
 * list fills in once the data arrives. A flag stops a second detail popup from opening while a
 * push is still pending.
 */
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Profile;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Profile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FeedbackRecordList : Rg.Plugins.Popup.Pages.PopupPage
	{
		ProfilePageViewModel vm = new ProfilePageViewModel();
		public FeedbackRecordList()
		{
			// The binding context is set before the XAML is built, so bindings see the view model
			// when they are created.
			BindingContext = vm;
			InitializeComponent();
			GetFeedBackList();
		}

		#region --Private Functions--

		private FeedBackData _FeedBackData;
		bool IsClicked;
		public async void GetFeedBackList()
		{
			try
			{
				_FeedBackData = await vm.BindFeedBackList();
				// When the view model returns null, the list keeps whatever items it already had.
				if (_FeedBackData != null)
				{
					FeedBackListView.ItemsSource = _FeedBackData.ObjFeedBackList;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error FeedbackRecordList GetFeedBackList " + ex.Message);
			}
		}

		private void OnItemTapFeedBack(object sender, ItemTappedEventArgs e)
		{
			try
			{

				if (e.Item == null)
					return;

				OnFeedbackTap(e.Item);
			}
			catch (Exception ex)
			{

			}
		}

		public async void OnFeedbackTap(object tappedFeedback)
		{
			try
			{
				// Taps that arrive while a push is awaited are ignored, and the flag is cleared
				// whether the push completes or throws.
				if (!IsClicked)
				{
					IsClicked = true;
					// Casting to dynamic resolves the DetailedFeedbackMessage constructor overload
					// at run time from the item's actual type, so a list item whose type matches
					// no constructor throws here; the catch below lets the next tap try again.
					await PopupNavigation.Instance.PushAsync(new DetailedFeedbackMessage((dynamic)tappedFeedback));
					IsClicked = false;
				}
			}
			catch (Exception ex)
			{
				IsClicked = false;
			}

		}
		#endregion

		#region --OnEvent Function--
		private void OnBtnClosePopup(object sender, EventArgs args)
		{
			try
			{
				// The pop is only attempted when some popup is open, and it is not awaited.
				if (PopupNavigation.Instance.PopupStack.Count > 0)
				{
					PopupNavigation.Instance.PopAsync();
				}
			}
			catch (Exception ex)
			{

			}
		}
		#endregion

		protected override bool OnBackButtonPressed()
		{
			// Returning false leaves the back press unhandled, so the default back handling runs.
			return false;
		}
	}
}
