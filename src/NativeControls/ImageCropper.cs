using System;
using System.Threading.Tasks;
using VelbeTo.Models;
using Xamarin.Forms;

namespace VelbeTo.NativeControls
{
    /// <summary>
    /// Gets a photo from the phone's camera or gallery and hands its file path to Success; nothing
    /// is handed on when the player cancels.
    /// </summary>
    public class ImageCropper : IDisposable
    {
        public Action<string> Success { get; set; }

        public Task ShowCamera(Page page, string title)
        {
            return Show(DependencyService.Get<IMediaPicker>().TakePhotoAsync());
        }

        public Task ShowGallary(Page page, string title)
        {
            return Show(DependencyService.Get<IMediaPicker>().PickPhotoAsync());
        }

        async Task Show(Task<string> photo)
        {
            string path = await photo;
            if (path != null)
                Success?.Invoke(path);
        }

        public void Dispose()
        {
            Success = null;
        }
    }
}
