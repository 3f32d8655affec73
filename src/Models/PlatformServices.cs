namespace VelbeTo.Models
{
    /// <summary>Ends the app; the phone head registers it in the DependencyService.</summary>
    public interface ICloseApplication
    {
        void closeApplication();
    }

    /// <summary>Turns the device's location service on; registered by the phone head.</summary>
    public interface IGPSPermission
    {
        void EnableGPS();
    }

    /// <summary>Shows a toast; registered by the phone head.</summary>
    public interface IToastMessage
    {
        void ShowToast(string message, bool isLong);
    }

    /// <summary>
    /// The phone's gallery and camera: gives the chosen photo's file path, or null when the player
    /// cancels. Registered by the phone head.
    /// </summary>
    public interface IMediaPicker
    {
        System.Threading.Tasks.Task<string> PickPhotoAsync();
        System.Threading.Tasks.Task<string> TakePhotoAsync();
    }

    /// <summary>Downloads the app update; registered by the phone head where it can.</summary>
    public interface IDownloader
    {
    }

    public class DownloadEventArgs : System.EventArgs
    {
        public bool FileSaved { get; set; }
    }

    public class ProgressEventArgs : System.EventArgs
    {
        public double ProgressP { get; set; }
    }

    public delegate void GpsDisallowClickEvent(string command);
}
