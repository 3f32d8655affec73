// Stands in for the phone (the Android head): the platform services Xamarin.Forms asks the device for,
// with a main (UI) thread of its own, timers, an animation ticker, the app's storage and the screen's size.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    /// <summary>The UI thread: runs posted work in order, with itself as the SynchronizationContext.</summary>
    sealed class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        readonly Action<Exception> unhandled;

        public MainThread(Action<Exception> unhandled)
        {
            this.unhandled = unhandled;
            thread = new Thread(Loop) { IsBackground = true, Name = "Phone main thread" };
            thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == thread;

        /// <summary>Queued work not yet started.</summary>
        public int Pending => queue.Count;

        volatile bool busy;

        /// <summary>Work is running now.</summary>
        public bool Busy => busy;

        public void Post(Action action)
        {
            try
            {
                queue.Add(action);
            }
            catch (InvalidOperationException)
            {
                // The phone is off: work posted now is dropped.
            }
        }

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        d(state);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (Action action in queue.GetConsumingEnumerable())
            {
                busy = true;
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    unhandled(e);
                }
                busy = false;
            }
        }

        public void Stop()
        {
            queue.CompleteAdding();
            if (!IsCurrent)
                thread.Join(5000);
        }
    }

    /// <summary>What Xamarin.Forms asks the device for (Device.PlatformServices).</summary>
    sealed class PhonePlatform : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();

        readonly Phone phone;
        readonly MainThread main;
        readonly List<Timer> timers = new List<Timer>();
        bool stopped;

        public PhonePlatform(Phone phone, MainThread main, string dataDir)
        {
            this.phone = phone;
            this.main = main;
            DataDir = dataDir;
        }

        /// <summary>The phone's data folder, where the app's store lives.</summary>
        internal string DataDir { get; }

        public bool IsInvokeRequired => !main.IsCurrent;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// The theme is always Light in this stub, while the Android head reports the device's
        /// current night-mode setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => main.Post(action);

        public Ticker CreateTicker() => new PhoneTicker(this);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(input));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                case NamedSize.Caption: return 12;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 22;
                case NamedSize.Header: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);

        /// <summary>Xamarin.Forms keeps the first store for the process, so it looks in the data folder of the phone on now.</summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => new PhoneStore();

        public void OpenUriAction(Uri uri) => phone.OnOpenUri(uri);

        public void QuitApplication() => phone.OnClose();

        /// <summary>Every view measures as its text would: about 0.55 em per character, wrapped to the width given.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = null;
            double fontSize = 14;
            double padX = 0, padY = 0, minHeight = 0;
            switch (view)
            {
                case Label label:
                    text = label.FormattedText?.ToString() ?? label.Text;
                    fontSize = label.FontSize;
                    break;
                case Button button:
                    text = button.Text;
                    fontSize = button.FontSize;
                    padX = 32;
                    padY = 20;
                    break;
                case Entry entry:
                    text = string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text;
                    fontSize = entry.FontSize;
                    padX = 16;
                    minHeight = 44;
                    break;
                case Editor editor:
                    text = string.IsNullOrEmpty(editor.Text) ? editor.Placeholder : editor.Text;
                    fontSize = editor.FontSize;
                    padX = 16;
                    minHeight = 44;
                    break;
                case WebView _:
                    // A WebView takes all the room it is given, or the whole 360x640 screen when a
                    // side is unbounded; no page is loaded or measured.
                    return new SizeRequest(new Size(Bounded(widthConstraint, 360), Bounded(heightConstraint, 640)));
                default:
                    // Any view not handled above asks for a fixed 40 by 40, where Android would
                    // measure its native control.
                    return new SizeRequest(new Size(40, 40));
            }
            // Sizes are estimated from text length alone, with no native view measured. For
            // example, a 14-point label of 20 characters has a character width of 7.7. With no
            // width limit it is 154 wide and one 18.2-high line. With a 100 limit it wraps to two
            // lines, 100 wide and 36.4 high.
            double charWidth = (fontSize > 0 ? fontSize : 14) * 0.55;
            double lineHeight = (fontSize > 0 ? fontSize : 14) * 1.3;
            double full = (text ?? "").Length * charWidth;
            double room = Math.Max(charWidth, Bounded(widthConstraint, double.MaxValue) - padX);
            int lines = Math.Max(1, (int)Math.Ceiling(full / room));
            double width = Math.Min(full, room) + padX;
            double height = Math.Max(minHeight, lines * lineHeight + padY);
            return new SizeRequest(new Size(width, height), new Size(Math.Min(width, 40), height));
        }

        static double Bounded(double constraint, double fallback) =>
            double.IsInfinity(constraint) || double.IsNaN(constraint) ? fallback : constraint;

        /// <summary>Runs the callback on the main thread after each interval while it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => main.Post(() =>
            {
                if (stopped)
                    return;
                bool again = callback();
                lock (timers)
                {
                    if (again && !stopped)
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
                if (!again)
                    Forget(timer);
            }), null, Timeout.Infinite, Timeout.Infinite);
            lock (timers)
            {
                if (stopped)
                {
                    timer.Dispose();
                    return;
                }
                timers.Add(timer);
            }
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        internal Timer StartTicks(Action tick)
        {
            bool queued = false;
            // Ticks come from a fixed 16 ms timer rather than from the display's frames. A tick is
            // skipped while the previous one still waits in the main queue, so a slow main thread
            // gets fewer signals instead of a backlog.
            var timer = new Timer(_ =>
            {
                if (queued)
                    return;
                queued = true;
                main.Post(() =>
                {
                    queued = false;
                    if (!stopped)
                        tick();
                });
            }, null, 16, 16);
            lock (timers)
            {
                timers.Add(timer);
            }
            return timer;
        }

        internal void Forget(Timer timer)
        {
            lock (timers)
            {
                timers.Remove(timer);
            }
            timer.Dispose();
        }

        public void Stop()
        {
            lock (timers)
            {
                stopped = true;
                foreach (Timer timer in timers)
                    timer.Dispose();
                timers.Clear();
            }
        }
    }

    /// <summary>The app's isolated storage (the image cache of UriImageSource): the phone's data folder.</summary>
    sealed class PhoneStore : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(((PhonePlatform)Device.PlatformServices).DataDir, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    /// <summary>Drives animations: a signal every 16 ms on the main thread while any runs.</summary>
    sealed class PhoneTicker : Ticker
    {
        readonly PhonePlatform platform;
        Timer timer;

        public PhoneTicker(PhonePlatform platform)
        {
            this.platform = platform;
        }

        protected override void EnableTimer()
        {
            if (timer == null)
                timer = platform.StartTicks(() => SendSignals());
        }

        protected override void DisableTimer()
        {
            if (timer != null)
                platform.Forget(timer);
            timer = null;
        }
    }

    /// <summary>A 1080x1920 screen at scale 3, held upright.</summary>
    sealed class PhoneDeviceInfo : DeviceInfo
    {
        public PhoneDeviceInfo()
        {
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        /// <summary>
        /// A fixed 1080x1920 screen, whereas the Android head reads the size from the device's
        /// display metrics.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    /// <summary>The device's own styles: none.</summary>
    sealed class SystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// An empty dictionary, so device style keys such as the title or body style find nothing
        /// here, unlike the Android head, which supplies those styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
