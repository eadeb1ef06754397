// Part of the Forms Android platform stand-in: the headless platform services that Forms.Init installs. Main-thread
// work goes to the UI loop whose SynchronizationContext was current at Forms.Init (the host runs the activity there);
// timers and the animation ticker fire on that loop; the system styles come from the resources provider.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    class AndroidPlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();
        readonly SynchronizationContext mainThread;

        public AndroidPlatformServices(SynchronizationContext mainThread)
        {
            this.mainThread = mainThread ?? throw new InvalidOperationException("Forms.Init must run on the UI loop (a thread with a SynchronizationContext).");
        }

        public bool IsInvokeRequired => SynchronizationContext.Current != mainThread;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => mainThread.Post(_ => action(), null);

        public Ticker CreateTicker() => new AndroidTicker(this);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        // Android's sizes in scaled pixels.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        // Nothing is drawn, so a view asks for no room of its own.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await http.GetAsync(uri, cancellationToken);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync() : null;
        }

        // The app's own store (Forms keeps its image cache there) is a folder below the app's files.
        public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStorage(Path.Combine(Forms.Context.FilesDir.Path, ".config", ".isolated-storage"));

        // As on the phone: a VIEW intent for the address (the device stand-in prints it).
        public void OpenUriAction(Uri uri)
        {
            var intent = new global::Android.Content.Intent(global::Android.Content.Intent.ActionView, global::Android.Net.Uri.Parse(uri.OriginalString));
            intent.SetFlags(global::Android.Content.ActivityFlags.NewTask);
            Forms.Context.StartActivity(intent);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Task.Delay(interval).ContinueWith(_ => BeginInvokeOnMainThread(() =>
            {
                if (callback())
                    StartTimer(interval, callback);
            }));
        }

        public void QuitApplication() { }
    }

    // Sends the animation frames on the UI loop, about 60 a second while an animation runs.
    class AndroidTicker : Ticker
    {
        readonly AndroidPlatformServices services;
        Timer timer;

        public AndroidTicker(AndroidPlatformServices services)
        {
            this.services = services;
        }

        protected override void EnableTimer()
        {
            timer = new Timer(_ => services.BeginInvokeOnMainThread(() => SendSignals(-1)), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    // The screen of the Essentials stand-in's phone: 1080 x 1920 pixels at density 3.
    class AndroidDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    // The platform's own styles, reached by {DynamicResource} through Device.Styles' keys.
    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            resources[Device.Styles.TitleStyleKey] = LabelStyle(NamedSize.Large);
            resources[Device.Styles.SubtitleStyleKey] = LabelStyle(NamedSize.Medium);
            resources[Device.Styles.BodyStyleKey] = LabelStyle(NamedSize.Default);
            resources[Device.Styles.CaptionStyleKey] = LabelStyle(NamedSize.Small);
            resources[Device.Styles.ListItemTextStyleKey] = LabelStyle(NamedSize.Medium);
            resources[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(NamedSize.Small);
            return resources;
        }

        static Style LabelStyle(NamedSize size)
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(size, typeof(Label)) });
            return style;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    class IsolatedStorage : IIsolatedStorageFile
    {
        readonly string root;

        public IsolatedStorage(string root) => this.root = root;

        string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }
}
