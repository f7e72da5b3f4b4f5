// Stand-in for Xamarin.Forms.Platform.Android: FormsAppCompatActivity and Forms.Init, which
// installs a headless platform on the main looper: the UI thread, timers, a 60 Hz ticker for
// animations, text measuring from length and font size, the phone idiom and system resources.
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        public int TabLayoutResource { get; set; }
        public int ToolbarResource { get; set; }

        /// <summary>
        /// The application that LoadApplication handed to the host.
        /// </summary>
        public Application FormsApplication { get; private set; }

        public void LoadApplication(Application application)
        {
            // Only stores the application. In Xamarin.Forms the real method also sets up the
            // platform and shows the application's main page.
            FormsApplication = application;
        }
    }
}

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>
        /// The screen in device-independent units; the host sets it before the activity starts.
        /// </summary>
        public static Size ScreenSize { get; set; } = new Size(400, 800);

        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new HeadlessPlatformServices();
            Device.Info = new HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResources>();
        }

        class HeadlessDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize
            {
                get { return ScreenSize; }
            }

            public override Size ScaledScreenSize
            {
                get { return ScreenSize; }
            }

            /// <summary>
            /// A factor of 1 makes pixel and scaled sizes equal, whereas Android scales by the
            /// display density.
            /// </summary>
            public override double ScalingFactor
            {
                get { return 1; }
            }
        }

        class HeadlessSystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                return new ResourceDictionary();
            }
        }

        class LooperTicker : Ticker
        {
            int generation;

            protected override void EnableTimer()
            {
                int current = ++generation;
                Looper.MainLooper.Post(() => Tick(current));
            }

            protected override void DisableTimer()
            {
                generation++;
            }

            void Tick(int current)
            {
                if (current != generation)
                {
                    return;
                }
                SendSignals(-1);
                Looper.MainLooper.PostDelayed(() => Tick(current), TimeSpan.FromMilliseconds(16));
            }
        }

        class HeadlessPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired
            {
                get { return !Looper.MainLooper.IsCurrentThread; }
            }

            public OSAppTheme RequestedTheme
            {
                get { return OSAppTheme.Light; }
            }

            public string RuntimePlatform
            {
                get { return Device.Android; }
            }

            public void BeginInvokeOnMainThread(Action action)
            {
                Looper.MainLooper.Post(action);
            }

            public Ticker CreateTicker()
            {
                return new LooperTicker();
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
                using (var md5 = MD5.Create())
                {
                    return Convert.ToHexString(md5.ComputeHash(Encoding.UTF8.GetBytes(input)));
                }
            }

            public Color GetNamedColor(string name)
            {
                // Every name gives Color.Default here, whereas Android looks up its system colors.
                return Color.Default;
            }

            /// <summary>
            /// Android's text sizes in sp.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Title: return 24;
                    case NamedSize.Header: return 96;
                    default: return 14;
                }
            }

            /// <summary>
            /// A text is as wide as its characters at 0.55 of the font size each, wrapped to the
            /// width given, and 1.2 font sizes high a line; other views have no size of their own.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                // Example: "Hello" at font size 20 measures 5 × 20 × 0.55 = 55 wide and 24 high.
                // With a width constraint of 30 it wraps to 2 lines, so it is 30 wide and 48 high.
                string text = view is Label label ? label.Text : view is Button button ? button.Text : null;
                if (string.IsNullOrEmpty(text))
                {
                    return new SizeRequest(new Size(0, 0));
                }
                double fontSize = view is Label ? ((Label)view).FontSize : ((Button)view).FontSize;
                double width = 0;
                int lines = 0;
                foreach (string line in text.Split('\n'))
                {
                    double lineWidth = line.Length * fontSize * 0.55;
                    int wrapped = !double.IsInfinity(widthConstraint) && widthConstraint > 0 ? Math.Max(1, (int)Math.Ceiling(lineWidth / widthConstraint)) : 1;
                    lines += wrapped;
                    width = Math.Max(width, wrapped > 1 ? widthConstraint : lineWidth);
                }
                return new SizeRequest(new Size(width, lines * fontSize * 1.2));
            }

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                return Task.FromException<Stream>(new NotSupportedException("No network on this device: " + uri));
            }

            public IIsolatedStorageFile GetUserStoreForApplication()
            {
                throw new NotSupportedException("No isolated storage on this device.");
            }

            public void OpenUriAction(Uri uri)
            {
                Console.WriteLine("[open] " + uri);
            }

            /// <summary>
            /// Does nothing here. On Android it closes the activity.
            /// </summary>
            public void QuitApplication()
            {
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Looper.MainLooper.PostDelayed(() =>
                {
                    if (callback())
                    {
                        StartTimer(interval, callback);
                    }
                }, interval);
            }
        }
    }
}
