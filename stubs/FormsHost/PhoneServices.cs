// Stands in for the phone (the Android head): the services the head registers in the DependencyService
// for the app (VelbeTo.Models), each telling the phone what the app asked of the device.
using System.Collections.Generic;
using System.Threading.Tasks;
using VelbeTo.Models;
using Xamarin.Forms;

namespace FormsHost
{
    public sealed partial class Phone
    {
        void RegisterServices()
        {
            DependencyService.RegisterSingleton<ICloseApplication>(new CloseApplication(this));
            DependencyService.RegisterSingleton<IGPSPermission>(new GpsPermission(this));
            DependencyService.RegisterSingleton<IToastMessage>(new ToastMessage(this));
            DependencyService.RegisterSingleton<IMediaPicker>(new MediaPicker(this));
        }

        /// <summary>
        /// The photos the player will choose next, as file paths, in order; with none queued the
        /// gallery or camera is cancelled.
        /// </summary>
        public Queue<string> Photos { get; } = new Queue<string>();

        sealed class CloseApplication : ICloseApplication
        {
            readonly Phone phone;

            public CloseApplication(Phone phone)
            {
                this.phone = phone;
            }

            public void closeApplication() => phone.OnClose();
        }

        sealed class GpsPermission : IGPSPermission
        {
            readonly Phone phone;

            public GpsPermission(Phone phone)
            {
                this.phone = phone;
            }

            public void EnableGPS() => phone.GpsEnabled = true;
        }

        sealed class ToastMessage : IToastMessage
        {
            readonly Phone phone;

            public ToastMessage(Phone phone)
            {
                this.phone = phone;
            }

            public void ShowToast(string message, bool isLong) => phone.OnToast(message);
        }

        sealed class MediaPicker : IMediaPicker
        {
            readonly Phone phone;

            public MediaPicker(Phone phone)
            {
                this.phone = phone;
            }

            public Task<string> PickPhotoAsync() => Task.FromResult(phone.Photos.Count > 0 ? phone.Photos.Dequeue() : null);

            public Task<string> TakePhotoAsync() => PickPhotoAsync();
        }
    }
}
