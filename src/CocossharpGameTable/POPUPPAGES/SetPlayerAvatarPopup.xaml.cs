/*
 * Lets the player change their avatar, either by tapping one of the default avatars or by taking
 * or picking a photo that passes through an image cropper and is then uploaded. Camera and gallery
 * taps branch by platform. On iOS the popup closes first and the cropper sits in a using block. On
 * Android a helper opens the cropper and closes the popup after it returns. Both routes hand the
 * cropped file to UploadPlayerAvatar, which fills the shared view model and uploads it, while most
 * handlers write exceptions to the trace log instead of throwing.
 */
using VelbeTo.NativeControls;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Profile;
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetPlayerAvatarPopup : PopupPage
    {
        /// <summary>
        /// The binding context and the target of the upload and save calls, so the image bytes and
        /// avatar name set here are what those calls act on.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        public object objEmoji = null;
        /// <summary>
        /// Reset to false in OnDisappearing.
        /// </summary>
        public bool IsPageOpen = false;
        public SetPlayerAvatarPopup()
        {
            // Set before the XAML loads, so bindings created by InitializeComponent resolve
            // against the view model from the start.
            BindingContext = vm;
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A fresh list is taken from the default avatar collection each time the page appears.
            DefaultAvatarList.FlowItemsSource = AnimationCLS.ObjDefaultAvatar.ToList();
            // Jumps back to the first avatar without animation, so a reopened popup starts at the
            // top.
            DefaultAvatarList.FlowScrollTo(0, ScrollToPosition.Start, false);
        }

        private async void OnCameraIcon(object sender, EventArgs args)
        {
            try
            {
                // Only the "iOS" and "Android" platform names are handled, and any other platform
                // makes the tap do nothing.
                if (Device.RuntimePlatform == "iOS")
                {
                    try
                    {
                        // On iOS the popup is dismissed before the camera is shown.
                        await ClosePopup();
                        using (var imgCropper = new ImageCropper())
                        {
                            // Success is assigned before the camera opens, as on Android, so the
                            // cropped photo is handed on before the cropper is disposed.
                            imgCropper.Success = (imageFile) =>
                            {
                                ModCommon.TraceLog("SetPlayerAvatarPopup- From OnCameraIcon ");
                                UploadPlayerAvatar(imageFile);
                            };
                            // The cropper is disposed by the using block once this await returns.
                            await imgCropper.ShowCamera(this, null);
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnCameraIcon[INNER] " + ex.Message.ToString() + ex.StackTrace);
                    }                  
                   
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    // OpenCameraAndroid is async void and not awaited, so its exceptions are
                    // caught inside it rather than by the outer catch here.
                    OpenCameraAndroid();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnCameraIcon " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        private async void OnGallaryIcon(object sender, EventArgs args)
        {
            try
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    try
                    {
                        await ClosePopup();
                        using (var imgCropper = new ImageCropper())
                        {
                            // Same ordering as the camera path: the handler is attached before
                            // the gallery opens.
                            imgCropper.Success = (imageFile) =>
                            {
                                ModCommon.TraceLog("SetPlayerAvatarPopup- From OnGallaryIcon ");
                                UploadPlayerAvatar(imageFile);
                            };
                            await imgCropper.ShowGallary(this, null);
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnGallaryIcon[INNER] " + ex.Message.ToString() + ex.StackTrace);
                    }
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    OpenGalleryAndroid();
                }               
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnGallaryIcon " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Unlike the iOS path, the cropper is not disposed, and the popup stays on the stack until
        /// ShowCamera returns.
        /// </summary>
        private async void OpenCameraAndroid()
        {
            try
            {
                var crop = new ImageCropper
                {
                    Success = (imageFile) =>
                    {
                        ModCommon.TraceLog("SetPlayerAvatarPopup- From OpenCameraAndroid ");
                        UploadPlayerAvatar(imageFile);
                    }
                };

                await crop.ShowCamera(this, null);
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OpenCameraAndroid " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Mirrors OpenCameraAndroid but opens the gallery, again closing the popup only after the
        /// cropper returns.
        /// </summary>
        private async void OpenGalleryAndroid()
        {
            try
            {
                var Gallerycrop = new ImageCropper
                {
                    Success = (imageFile) =>
                    {
                        ModCommon.TraceLog("SetPlayerAvatarPopup- From OpenGalleryAndroid ");
                        UploadPlayerAvatar(imageFile);
                    }
                };

                await Gallerycrop.ShowGallary(this, null);
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OpenGalleryAndroid " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Called from a cropper's Success callback, and it hands the work to the main thread. The
        /// outer catch only covers scheduling, while read and upload errors are caught by the inner
        /// one.
        /// </summary>
        public void UploadPlayerAvatar(string FileImage)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // The whole cropped file is loaded into memory, and UploadProfileImage
                        // then sends these bytes.
                        this.vm.ImageArray = File.ReadAllBytes(FileImage);
                        await vm.UploadProfileImage();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-UploadPlayerAvatar[INNER] " + ex.Message.ToString() + ex.StackTrace);
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-UploadPlayerAvatar " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Uses ClosePopup, which already traps its own exceptions.
        /// </summary>
        async void OnBtnClosePopup(object sender, EventArgs args)
        {
            await ClosePopup();
        }

        async void Handle_DefaultAvatarItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // The item is read through dynamic, so a missing Key member fails at runtime and
                // lands in the catch below.
                dynamic objAvatar = e.Item;

                this.vm.AvatarName = Convert.ToString(objAvatar.Key);
                
                await vm.SavePlayerAvatar();
                // Closing waits for the save, so if SavePlayerAvatar throws, the popup stays open.
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-Handle_DefaultAvatarItemTapped " + ex.Message.ToString() + ex.StackTrace);
            }
        }
		public async Task ClosePopup()
		{
			try
			{
				// Pops whatever popup is on top of the stack, and an empty stack makes this a
				// no-op.
				if (PopupNavigation.Instance.PopupStack.Count > 0)
				{
					await PopupNavigation.Instance.PopAsync();
				}
			}
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-ClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
		/// <summary>
		/// Returning false reports the back press as not handled by this page.
		/// </summary>
		protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
