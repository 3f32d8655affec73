// Stands in for the phone (the Android head project that calls LoadApplication(new App())): boots a
// Xamarin.Forms platform in this process, runs the app on a main thread of its own and shows the page
// on top as text. Tests drive it through Tap, Type and Back; RunConsole reads the same from stdin.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Settings;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    public sealed partial class Phone : IDisposable
    {
        static readonly TimeSpan Patience = TimeSpan.FromSeconds(60);
        /// <summary>
        /// The screen is always 360 by 640 units here, whatever the size of the display, where a
        /// real Android device lays pages out to the size of its own display.
        /// </summary>
        static readonly Rectangle ScreenBounds = new Rectangle(0, 0, 360, 640);

        readonly bool console;
        readonly MainThread main;
        readonly PhonePlatform platform;
        readonly TaskCompletionSource<bool> closed = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        readonly List<AlertArguments> alerts = new List<AlertArguments>();
        readonly List<string> toasts = new List<string>();
        readonly List<Uri> openedUris = new List<Uri>();
        readonly HashSet<Page> watched = new HashSet<Page>();
        PhoneNavigation navigation;
        ExceptionDispatchInfo pendingError;
        VisualElement focused;
        int toastsShown, urisShown;
        bool disposed;

        Phone(bool console, string dataDir)
        {
            this.console = console;
            main = new MainThread(OnUnhandled);
            platform = new PhonePlatform(this, main, dataDir);
        }

        public Application App { get; private set; }

        public bool IsClosed => closed.Task.IsCompleted;

        public IList<string> Toasts => toasts;

        public IList<Uri> OpenedUris => openedUris;

        public bool GpsEnabled { get; internal set; }

        // ---- start and stop ----

        public static Phone Start(Func<Application> createApp, string dataDir = null) => Start(createApp, dataDir, false);

        static Phone Start(Func<Application> createApp, string dataDir, bool console)
        {
            if (createApp == null)
                throw new ArgumentNullException(nameof(createApp));
            if (dataDir != null)
            {
                Directory.CreateDirectory(dataDir);
                CrossSettings.FilePath = Path.Combine(dataDir, "settings.json");
            }
            var phone = new Phone(console, dataDir ?? Path.GetDirectoryName(CrossSettings.FilePath)); // else the settings' app folder
            try
            {
                phone.Boot(createApp);
            }
            catch
            {
                phone.Dispose();
                throw;
            }
            return phone;
        }

        void Boot(Func<Application> createApp)
        {
            ForgetStaleLayout();
            Device.PlatformServices = platform;
            Device.Info = new PhoneDeviceInfo();
            // The idiom is always Phone here, where Xamarin.Forms on Android picks Tablet for a
            // device with a wide enough screen.
            Device.SetIdiom(TargetIdiom.Phone);
            Ticker.SetDefault(null);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            RegisterServices();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                lock (alerts)
                {
                    alerts.Add(alert);
                }
            });
            Run(() =>
            {
                App = createApp();
                navigation = new PhoneNavigation(() => App.MainPage);
                App.NavigationProxy.Inner = navigation;
                App.PropertyChanging += (sender, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage))
                        navigation.Reset();
                };
                App.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage))
                        App.MainPage?.SendAppearing();
                };
                App.PageAppearing += (sender, page) => Watch(page);
                App.SendStart();
                App.MainPage?.SendAppearing();
            });
            Settle();
        }

        /// <summary>A relayout queued on an earlier phone's main thread that never ran would block every later one.</summary>
        static void ForgetStaleLayout()
        {
            const BindingFlags statics = BindingFlags.NonPublic | BindingFlags.Static;
            FieldInfo inProgress = typeof(Layout).GetField("s_relayoutInProgress", statics);
            if (inProgress != null && (bool)inProgress.GetValue(null))
            {
                (typeof(Layout).GetField("s_resolutionList", statics)?.GetValue(null) as System.Collections.IList)?.Clear();
                inProgress.SetValue(null, false);
            }
        }

        /// <summary>A popup's navigation reaches the phone's; a tab that is switched to appears.</summary>
        void Watch(Page page)
        {
            if (page.NavigationProxy.Inner == null)
                page.NavigationProxy.Inner = App.NavigationProxy;
            if (page is MultiPage<Page> tabs && watched.Add(tabs))
            {
                tabs.PropertyChanging += (sender, e) =>
                {
                    if (e.PropertyName == nameof(MultiPage<Page>.CurrentPage) && Showing(tabs))
                        tabs.CurrentPage?.SendDisappearing();
                };
                tabs.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(MultiPage<Page>.CurrentPage) && Showing(tabs))
                        tabs.CurrentPage?.SendAppearing();
                };
            }
        }

        /// <summary>The tab bars on the screen: of every tabbed page the main page shows.</summary>
        IEnumerable<MultiPage<Page>> ShowingTabs()
        {
            for (Page shown = navigation.Current; shown != null; shown = Inner(shown))
            {
                if (shown is MultiPage<Page> tabs)
                    yield return tabs;
            }
        }

        bool Showing(Page page)
        {
            for (Page shown = navigation.Current; shown != null; shown = Inner(shown))
            {
                if (shown == page)
                    return true;
            }
            return false;
        }

        /// <summary>The page a container shows: a tab, a navigation stack's top, a flyout's detail.</summary>
        static Page Inner(Page page)
        {
            Page inner = page switch
            {
                MultiPage<Page> tabs => tabs.CurrentPage,
                NavigationPage stack => stack.CurrentPage,
                FlyoutPage flyout => flyout.Detail,
                _ => null,
            };
            return inner == page ? null : inner;
        }

        public void Dispose()
        {
            if (disposed)
                return;
            try
            {
                Invoke(() =>
                {
                    IPopupNavigation popups = PopupNavigation.Instance;
                    while (popups.PopupStack.Count > 0)
                        popups.RemovePageAsync(popups.PopupStack[popups.PopupStack.Count - 1]);
                    return true;
                }, TimeSpan.FromSeconds(5));
            }
            catch (Exception)
            {
                // The app's own disappearing handlers may fail as the phone goes off.
            }
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            platform.Stop();
            try
            {
                Invoke(() => true, TimeSpan.FromSeconds(5)); // lets queued work (a pending relayout) finish
            }
            catch (Exception)
            {
            }
            disposed = true;
            main.Stop();
            Ticker.SetDefault(null);
            // The next phone starts with no subscriber left from this app's pages.
            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static)?.Invoke(null, null);
        }

        // ---- the main thread ----

        public void Run(Action action) => Run<bool>(() =>
        {
            action();
            return true;
        });

        /// <summary>Runs on the main thread and waits; a task it returns is waited for too.</summary>
        public T Run<T>(Func<T> func)
        {
            ThrowPending();
            T result = Invoke(func, Patience);
            if (result is Task task)
            {
                if (!task.IsCompleted && main.IsCurrent)
                    throw new InvalidOperationException("The main thread cannot wait for its own task.");
                if (!((IAsyncResult)task).AsyncWaitHandle.WaitOne(Patience))
                    throw new TimeoutException("The task started on the main thread did not end in " + Patience.TotalSeconds + " s.");
                task.GetAwaiter().GetResult();
            }
            ThrowPending();
            return result;
        }

        public void Run(Func<Task> action) => Run<Task>(action);

        public bool WaitFor(Func<bool> condition, int timeoutMs = 15000)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (true)
            {
                if (Run(condition))
                    return true;
                if (clock.ElapsedMilliseconds >= timeoutMs)
                    return false;
                Thread.Sleep(20);
            }
        }

        T Invoke<T>(Func<T> func, TimeSpan timeout)
        {
            if (disposed)
                throw new ObjectDisposedException(nameof(Phone));
            if (main.IsCurrent)
                return func();
            T result = default;
            ExceptionDispatchInfo error = null;
            var done = new ManualResetEventSlim();
            main.Post(() =>
            {
                try
                {
                    result = func();
                }
                catch (Exception e)
                {
                    error = ExceptionDispatchInfo.Capture(e);
                }
                finally
                {
                    done.Set();
                }
            });
            if (!done.Wait(timeout))
                throw new TimeoutException("The main thread did not answer in " + timeout.TotalSeconds + " s.");
            error?.Throw();
            return result;
        }

        /// <summary>Lets the work a tap queued (posted continuations, a thrown async void) run.</summary>
        void Settle()
        {
            if (!main.IsCurrent)
                Run(() => { });
        }

        /// <summary>Console: waits until the main thread has been idle a moment, so replies show.</summary>
        void SettleQuietly()
        {
            Stopwatch clock = Stopwatch.StartNew();
            int idleSince = 0;
            while (clock.ElapsedMilliseconds < 3000)
            {
                Thread.Sleep(25);
                if (main.Pending > 0 || main.Busy)
                    idleSince = (int)clock.ElapsedMilliseconds;
                else if (clock.ElapsedMilliseconds - idleSince >= 200)
                    return;
            }
        }

        void OnUnhandled(Exception e)
        {
            if (console)
            {
                Console.Error.WriteLine("error on the main thread: " + e);
                return;
            }
            if (pendingError == null)
                pendingError = ExceptionDispatchInfo.Capture(e);
            else
                Console.Error.WriteLine("error on the main thread: " + e);
        }

        void ThrowPending()
        {
            ExceptionDispatchInfo error = Interlocked.Exchange(ref pendingError, null);
            error?.Throw();
        }

        // ---- what the device does for the app ----

        internal void OnClose() => closed.TrySetResult(true);

        internal void OnOpenUri(Uri uri)
        {
            lock (openedUris)
            {
                openedUris.Add(uri);
            }
        }

        internal void OnToast(string message)
        {
            lock (toasts)
            {
                toasts.Add(message);
            }
        }

        AlertArguments Alert
        {
            get
            {
                lock (alerts)
                {
                    return alerts.Count > 0 ? alerts[0] : null;
                }
            }
        }

        void Answer(AlertArguments alert, bool accept)
        {
            lock (alerts)
            {
                alerts.Remove(alert);
            }
            alert.SetResult(accept);
        }

        // ---- the screen ----

        public Page Top => Run(() => TopPage(out _));

        Page TopPage(out string kind)
        {
            IReadOnlyList<PopupPage> popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                kind = "popup";
                return popups[popups.Count - 1];
            }
            kind = navigation.ModalStack.Count > 0 ? "modal" : "page";
            Page page = navigation.Current;
            while (Inner(page) != null)
                page = Inner(page);
            return page;
        }

        /// <summary>The page on top, laid out to the screen as a renderer would.</summary>
        Page LaidOutTop(out string kind)
        {
            Page page = TopPage(out kind);
            if (page == null)
                throw new InvalidOperationException("The app shows no page.");
            ScreenTree.EnablePlatform(page);
            ScreenTree.EnablePlatform(App.MainPage); // under the popups and modals, it shows their alerts
            if (page.Bounds != ScreenBounds)
                page.Layout(ScreenBounds);
            else
                page.ForceLayout();
            return page;
        }

        public string Screen() => Run(() =>
        {
            Page page = LaidOutTop(out string kind);
            var text = new StringBuilder(ScreenTree.Render(page, kind));
            if (kind == "page")
            {
                foreach (MultiPage<Page> tabs in ShowingTabs())
                    text.Append("tabs: ").Append(string.Join(" | ", tabs.Children.Select(c => c == tabs.CurrentPage ? "[" + c.Title + "]" : c.Title))).AppendLine();
            }
            AlertArguments alert = Alert;
            if (alert != null)
            {
                text.Append("!! alert: ").Append(alert.Title).Append(" | ").Append(alert.Message);
                if (alert.Accept != null)
                    text.Append(" [").Append(alert.Accept).Append(']');
                if (alert.Cancel != null)
                    text.Append(" [").Append(alert.Cancel).Append(']');
                text.AppendLine();
            }
            return text.Append(News()).ToString().TrimEnd();
        });

        /// <summary>The toasts shown and the addresses opened since the screen was last printed.</summary>
        string News()
        {
            var text = new StringBuilder();
            lock (toasts)
            {
                for (; toastsShown < toasts.Count; toastsShown++)
                    text.Append("~ toast: ").Append(toasts[toastsShown]).AppendLine();
            }
            lock (openedUris)
            {
                for (; urisShown < openedUris.Count; urisShown++)
                    text.Append("~ opened: ").Append(openedUris[urisShown]).AppendLine();
            }
            return text.ToString();
        }

        // ---- the finger ----

        public void Tap(string nameOrText)
        {
            Run(() =>
            {
                AlertArguments alert = Alert;
                if (alert != null)
                {
                    if (Same(alert.Accept, nameOrText))
                        Answer(alert, true);
                    else if (Same(alert.Cancel, nameOrText))
                        Answer(alert, false);
                    else
                        throw new InvalidOperationException("An alert is showing; tap " + alert.Accept + " or " + alert.Cancel + ".");
                    return;
                }
                Page page = LaidOutTop(out string kind);
                // A tap here finds its target by its name or its visible text through ScreenTree,
                // not by a point on the screen as a touch on a device does. A control covered by
                // another one can therefore still be reached, as long as ScreenTree reports it as
                // visible and enabled.
                Element[] path = ScreenTree.Find(page, nameOrText, p => p[p.Length - 1] is InputView || ScreenTree.TapAction(ScreenTree.Under(p)) != null);
                MultiPage<Page> tabBar = kind == "page" && path == null ? ShowingTabs().LastOrDefault(t => t.Children.Any(c => Same(c.Title, nameOrText))) : null;
                if (tabBar != null)
                {
                    // A tab is switched by setting CurrentPage directly, with no touch on a tab
                    // bar. The handlers that Watch added then raise Disappearing on the old tab
                    // and Appearing on the new one.
                    tabBar.CurrentPage = tabBar.Children.First(c => Same(c.Title, nameOrText));
                    return;
                }
                if (path == null)
                    throw new InvalidOperationException("Nothing visible and enabled to tap is named or reads \"" + nameOrText + "\" on " + page.GetType().Name + ".");
                if (path[path.Length - 1] is InputView input)
                    Focus(input);
                else
                    ScreenTree.TapAction(ScreenTree.Under(path))();
            });
            Settle();
        }

        static bool Same(string a, string b) =>
            a != null && (a == b || string.Equals(a, b, StringComparison.OrdinalIgnoreCase));

        public void Type(string nameOrPlaceholder, string text)
        {
            Run(() =>
            {
                Page page = LaidOutTop(out _);
                Element[] path = ScreenTree.Find(page, nameOrPlaceholder, p => p[p.Length - 1] is Entry || p[p.Length - 1] is Editor);
                if (path == null)
                    throw new InvalidOperationException("No visible, enabled entry is named or asks for \"" + nameOrPlaceholder + "\" on " + page.GetType().Name + ".");
                var input = (InputView)path[path.Length - 1];
                Focus(input);
                // The whole text is set in one assignment, so the app sees a single TextChanged
                // event. A keyboard on a device changes the text one edit at a time and raises an
                // event for each edit.
                input.Text = text;
                Focus(null); // the keyboard's done key takes the focus away, then completes
                (input as Entry)?.SendCompleted();
            });
            Settle();
        }

        void Focus(VisualElement element)
        {
            if (focused == element)
                return;
            ((IElementController)focused)?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            focused = element;
            ((IElementController)focused)?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
        }

        /// <summary>A two-finger rotation on the first view of the page on top that follows one.</summary>
        public void Rotate()
        {
            Run(() =>
            {
                MR.Gestures.RelativeLayout layout = Descendants(LaidOutTop(out _)).OfType<MR.Gestures.RelativeLayout>().FirstOrDefault();
                if (layout == null)
                    throw new InvalidOperationException("Nothing on the page follows a rotation.");
                // The rotation carries the values of a fresh RotateEventArgs, not angles measured
                // from two touches. It also raises no start or end events around it, as a gesture
                // made by fingers would.
                layout.OnRotated(new MR.Gestures.RotateEventArgs());
            });
            Settle();
        }

        static IEnumerable<Element> Descendants(Element element) =>
            new[] { element }.Concat(ScreenTree.Children(element).SelectMany(Descendants));

        /// <summary>Android's back key, with Rg.Plugins.Popup's handling of popups first.</summary>
        public void Back()
        {
            Run(() =>
            {
                AlertArguments alert = Alert;
                if (alert != null)
                {
                    Answer(alert, false);
                    return;
                }
                IReadOnlyList<PopupPage> popups = PopupNavigation.Instance.PopupStack;
                if (popups.Count > 0)
                {
                    PopupPage popup = popups[popups.Count - 1];
                    if (!BackHandled(popup))
                        PopupNavigation.Instance.RemovePageAsync(popup);
                    return;
                }
                if (navigation.ModalStack.Count > 0)
                {
                    if (!navigation.Current.SendBackButtonPressed())
                        App.NavigationProxy.PopModalAsync();
                    return;
                }
                if (App.MainPage == null || !App.MainPage.SendBackButtonPressed())
                    OnClose(); // the app goes to the background
            });
            Settle();
        }

        /// <summary>A popup keeps the back key only if it says so: Rg's PopupPage answers false unless a
        /// subclass overrides OnBackButtonPressed, where Page's own answer would pop a modal page.</summary>
        static bool BackHandled(PopupPage popup)
        {
            MethodInfo handler = popup.GetType().GetMethod("OnBackButtonPressed", BindingFlags.NonPublic | BindingFlags.Instance);
            return handler.DeclaringType != typeof(Page) && popup.SendBackButtonPressed();
        }

        // ---- the console ----

        public static void RunConsole(Func<Application> createApp)
        {
            using (Phone phone = Start(createApp, null, true))
            {
                Console.WriteLine(phone.Screen());
                while (!phone.IsClosed)
                {
                    Task<string> read = Task.Run(() => Console.In.ReadLine());
                    Task.WaitAny(read, phone.closed.Task);
                    if (phone.IsClosed || read.Result == null)
                        break;
                    if (!phone.Command(read.Result.Trim()))
                        break;
                }
                if (phone.IsClosed)
                    Console.WriteLine(phone.News() + "(the app closed)");
            }
        }

        /// <summary>A "quoted name" or the first word (or, for a tap, the whole line) and the rest.</summary>
        static string FirstWord(string line, out string rest, bool wholeLine)
        {
            int end = line.StartsWith("\"") ? line.IndexOf('"', 1) : -1;
            if (end > 0)
            {
                rest = line.Substring(end + 1).TrimStart();
                return line.Substring(1, end - 1);
            }
            int gap = wholeLine ? -1 : line.IndexOf(' ');
            rest = gap < 0 ? "" : line.Substring(gap + 1);
            return gap < 0 ? line : line.Substring(0, gap);
        }

        /// <summary>One console line; false to quit.</summary>
        bool Command(string line)
        {
            int space = line.IndexOf(' ');
            string verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            try
            {
                switch (verb)
                {
                    case "":
                    case "screen":
                        break;
                    case "tap":
                        Tap(FirstWord(rest, out _, true));
                        break;
                    case "type":
                        string name = FirstWord(rest, out string text, false);
                        Type(name, text);
                        break;
                    case "back":
                        Back();
                        break;
                    case "rotate":
                        Rotate();
                        break;
                    case "photo":
                        Photos.Enqueue(rest);
                        break;
                    case "quit":
                    case "exit":
                        return false;
                    default:
                        Console.WriteLine("commands: tap <name or text> | type <name> <text> | back | rotate | photo <file path> | screen | quit");
                        return true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.GetBaseException().Message.Replace(Environment.NewLine, " "));
            }
            SettleQuietly();
            if (!IsClosed)
                Console.WriteLine(Screen());
            return true;
        }
    }
}
