// Stand-in for the Android platform services of Xamarin.Forms.Platform.Android (Device.PlatformServices and Device.Info).
using System;
using Android.OS;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    internal sealed class AndroidPlatformServices : IPlatformServices
    {
        private static readonly HttpClient Http = new HttpClient();
        private static readonly HashSet<Timer> Timers = new HashSet<Timer>();

        public bool IsInvokeRequired => !MainThread.Looper.IsCurrent;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light here; Xamarin.Forms follows the device's night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            MainThread.Looper.Post(_ => action(), null);
        }

        public Ticker CreateTicker()
        {
            return new TimerTicker();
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
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            // Every name gives Color.Default in this stub, while Xamarin.Forms maps Android's
            // named system colors to their values.
            return Color.Default;
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await Http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync().ConfigureAwait(false) : null;
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new FolderStorage();
        }

        public void OpenUriAction(Uri uri)
        {
            // The URI is only printed; on Android it opens in the app the system picks for it.
            Console.WriteLine("[open] " + uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => MainThread.Looper.Post(__ =>
            {
                if (callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                    return;
                }
                lock (Timers)
                {
                    Timers.Remove(timer);
                }
                timer.Dispose();
            }, null));
            lock (Timers)
            {
                Timers.Add(timer);
            }
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
            Console.WriteLine("[app] quit");
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // No native view measures text here: a character takes about half the font size, lines wrap at the width.
            var text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as InputView)?.Text;
            if (text == null)
            {
                // Any other view measures zero here, whereas Xamarin.Forms asks its native
                // renderer.
                return new SizeRequest(Size.Zero);
            }

            var fontSize = (view as IFontElement)?.FontSize ?? 14;
            var width = text.Length * fontSize * 0.5;
            var lines = widthConstraint > 0 && width > widthConstraint ? Math.Ceiling(width / widthConstraint) : 1;
            return new SizeRequest(new Size(Math.Min(width, widthConstraint), lines * fontSize * 1.2));
        }

        private sealed class TimerTicker : Ticker
        {
            private readonly object gate = new object();
            private Timer timer;

            protected override void EnableTimer()
            {
                lock (gate)
                {
                    timer = timer ?? new Timer(_ => MainThread.Looper.Post(__ => Tick(), null), null, 16, Timeout.Infinite);
                }
            }

            protected override void DisableTimer()
            {
                lock (gate)
                {
                    timer?.Dispose();
                    timer = null;
                }
            }

            private void Tick()
            {
                lock (gate)
                {
                    if (timer == null)
                    {
                        return;
                    }
                    SendSignals();
                    timer?.Change(16, Timeout.Infinite);
                }
            }
        }

        private sealed class FolderStorage : IIsolatedStorageFile
        {
            /// <summary>
            /// Files go under the local application-data folder here, not into the app's isolated
            /// storage as in Xamarin.Forms.
            /// </summary>
            private static readonly string Root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GarteTia.Droid", ".isolated-storage");

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Full(path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path)
            {
                return Task.FromResult(Directory.Exists(Full(path)));
            }

            public Task<bool> GetFileExistsAsync(string path)
            {
                return Task.FromResult(File.Exists(Full(path)));
            }

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
            {
                return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            }

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
            {
                return OpenFileAsync(path, mode, access, FileShare.Read);
            }

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
            }

            private static string Full(string path)
            {
                Directory.CreateDirectory(Root);
                return Path.Combine(Root, path);
            }
        }
    }

    internal sealed class AndroidDeviceInfo : DeviceInfo
    {
        public AndroidDeviceInfo()
        {
            // The orientation is set once here; Xamarin.Forms updates it when the device rotates.
            CurrentOrientation = Display.Height >= Display.Width ? DeviceOrientation.Portrait : DeviceOrientation.Landscape;
        }

        public override Size PixelScreenSize => new Size(Display.Width, Display.Height);

        public override Size ScaledScreenSize => new Size(Display.Width / Display.Density, Display.Height / Display.Density);

        public override double ScalingFactor => Display.Density;

        private static DisplayInfo Display => DeviceDisplay.MainDisplayInfo;
    }

    internal sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            // The dictionary is empty in this stub, so Device.Styles keys such as TitleStyle find
            // no style; Xamarin.Forms fills them from the Android theme.
            return new ResourceDictionary();
        }
    }
}
