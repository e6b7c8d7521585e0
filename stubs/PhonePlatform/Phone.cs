// Stand-in for the phone platform: what Forms.Init and a head's main thread give Xamarin.Forms
// (platform services, a main loop, a ticker), and a loop that shows the app as text and takes
// the user's actions as typed commands.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Onkruiden.Core.Common.Interfaces;
using Quanonor.Mobile.Common.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhonePlatform
{
    public class Phone : IPlatformServices
    {
        readonly ConcurrentQueue<Action> _queue = new ConcurrentQueue<Action>();
        readonly SemaphoreSlim _posted = new SemaphoreSlim(0);
        readonly Thread _mainThread;
        readonly Screen _screen;
        readonly int _busyAtStart;

        public static Phone Current { get; private set; }
        public Settings Settings { get; }
        public TextWriter Output { get; set; }
        public bool Closed { get; private set; }

        Phone(Settings settings, TextWriter output)
        {
            Settings = settings;
            Output = output;
            _mainThread = Thread.CurrentThread;
            _screen = new Screen(this);
            _busyAtStart = BusyThreads();
        }

        /// <summary>
        /// Does Forms.Init's part and registers the device services; the calling thread becomes the
        /// main thread.
        /// </summary>
        public static Phone Start(Settings settings, TextWriter output)
        {
            if (Current != null)
                MessagingCenter.Unsubscribe<Page, AlertArguments>(Current, Page.AlertSignalName);
            Current = new Phone(settings, output);
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext(Current));
            Device.PlatformServices = Current;
            var phone = settings.Platform != Device.UWP || settings.DeviceFamily == "Windows.Mobile";
            Device.SetIdiom(phone ? TargetIdiom.Phone : TargetIdiom.Desktop);
            Device.Info = new ScreenInfo(settings);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<IDeviceHelper, DeviceHelper>();
            DependencyService.Register<ISoundPlayer, SoundPlayer>();
            DependencyService.Register<IUwpHelper, UwpHelper>();
            MessagingCenter.Subscribe<Page, AlertArguments>(Current, Page.AlertSignalName, (page, alert) => Current._screen.Alerts.Enqueue(alert));
            Orientation.Subscribe(Current);
            return Current;
        }

        /// <summary>
        /// Runs the head's start on the main thread, then shows the app and carries out each command
        /// read from input until the app closes or input ends.
        /// </summary>
        public void Run(Func<Task<Application>> start, TextReader input)
        {
            Load(start);
            Output.Write(Execute("show"));
            string line;
            while (!Closed && (line = input.ReadLine()) != null)
            {
                Output.WriteLine("> " + line);
                Output.Write(Execute(line));
            }
        }

        public void Load(Func<Task<Application>> start)
        {
            var task = start();
            while (!task.IsCompleted)
                RunUntilIdle();
            var app = task.Result;
            Application.Current = app;
            RunUntilIdle();
            _screen.Render(app);
        }

        /// <summary>
        /// Carries out one command and returns the screen after it.
        /// </summary>
        public string Execute(string command)
        {
            RunUntilIdle();
            try
            {
                _screen.Execute(command.Trim());
                RunUntilIdle();
            }
            catch (Exception ex)
            {
                Report("unhandled: " + ex.GetBaseException().Message);
            }
            return Closed ? "(app closed)" + Environment.NewLine : _screen.Render(Application.Current);
        }

        public void Report(string line)
        {
            Output.WriteLine("~ " + line);
        }

        public void Close()
        {
            Closed = true;
        }

        /// <summary>
        /// Runs queued main-thread work until nothing is queued and no background work is left.
        /// </summary>
        public void RunUntilIdle()
        {
            var deadline = DateTime.UtcNow.AddSeconds(30);
            while (DateTime.UtcNow < deadline)
            {
                while (_queue.TryDequeue(out var action))
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        Report("unhandled: " + ex.GetBaseException().Message);
                    }
                }
                if (!_posted.Wait(BackgroundBusy() ? 20 : 60) && _queue.IsEmpty && !BackgroundBusy())
                    return;
            }
        }

        /// <summary>
        /// Background work is busy beyond what the host that started the phone was already doing.
        /// </summary>
        bool BackgroundBusy()
        {
            return ThreadPool.PendingWorkItemCount > 0 || BusyThreads() > _busyAtStart;
        }

        static int BusyThreads()
        {
            ThreadPool.GetMaxThreads(out var max, out _);
            ThreadPool.GetAvailableThreads(out var available, out _);
            return max - available;
        }

        public void Post(Action action)
        {
            _queue.Enqueue(action);
            _posted.Release();
        }

        #region IPlatformServices

        public bool IsInvokeRequired => Thread.CurrentThread != _mainThread;

        public string RuntimePlatform => Settings.Platform;

        /// <summary>
        /// Always Light in this stub; a device reports the theme the user chose in the operating
        /// system.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            Post(action);
        }

        public Ticker CreateTicker()
        {
            return new MainThreadTicker(this);
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        /// <summary>
        /// Fixed sizes here, whatever the element type and useOldSizes; a device derives them from
        /// its own font settings.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Large: return 18;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        /// <summary>
        /// Every URI fetch fails here; a device downloads the stream over the network.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            return Task.FromException<Stream>(new NotSupportedException("no network on this device"));
        }

        /// <summary>
        /// Throws here, where a device returns the app's isolated storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            throw new NotSupportedException("no isolated storage on this device");
        }

        /// <summary>
        /// Only reports the URI here; a device opens it in the app that handles it.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            Report("open " + uri.OriginalString);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Post(() =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    timer.Dispose();
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
            Close();
        }

        /// <summary>
        /// Every native view here measures at most 100 wide and exactly 20 high, whatever its
        /// content; a device measures the real control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(new Size(Math.Min(widthConstraint, 100), 20));
        }

        #endregion

        class MainThreadContext : SynchronizationContext
        {
            readonly Phone _phone;

            public MainThreadContext(Phone phone)
            {
                _phone = phone;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                _phone.Post(() => d(state));
            }
        }

        /// <summary>
        /// Animations run on the main loop and jump to their end in one tick.
        /// </summary>
        class MainThreadTicker : Ticker
        {
            readonly Phone _phone;
            bool _enabled;

            public MainThreadTicker(Phone phone)
            {
                _phone = phone;
            }

            protected override void EnableTimer()
            {
                _enabled = true;
                _phone.Post(Tick);
            }

            protected override void DisableTimer()
            {
                _enabled = false;
            }

            void Tick()
            {
                if (!_enabled)
                    return;
                SendSignals(100000);
                if (_enabled)
                    _phone.Post(Tick);
            }
        }

        /// <summary>
        /// Scaling factor 1, with pixel size equal to scaled size; a device reports its display
        /// density and real pixel count.
        /// </summary>
        class ScreenInfo : DeviceInfo
        {
            public ScreenInfo(Settings settings)
            {
                ScaledScreenSize = new Size(settings.ScreenWidth, settings.ScreenHeight);
            }

            public override Size PixelScreenSize => ScaledScreenSize;
            public override Size ScaledScreenSize { get; }
            public override double ScalingFactor => 1;
        }

        /// <summary>
        /// An empty dictionary here; a device fills it with the system styles that the
        /// Device.Styles keys look up.
        /// </summary>
        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                return new ResourceDictionary();
            }
        }
    }
}
