// Part of the phone stand-in: the platform services that a Xamarin.Forms platform (Forms.Init)
// would hand to the shared code. No renderer draws anything; sizes are nominal.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    class PhonePlatform : IPlatformServices, IPlatform, ISystemResourcesProvider
    {
        readonly UiThread ui;

        public PhonePlatform(UiThread ui) { this.ui = ui; }

        public bool IsInvokeRequired => !ui.IsCurrent;

        /// <summary>
        /// The theme is always Light here, whereas the Android platform follows the phone's
        /// dark-mode setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => ui.Post(_ => action(), null);

        public Ticker CreateTicker() => new PhoneTicker(ui);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: case NamedSize.Subtitle: return 16;
                case NamedSize.Header: return 18;
                case NamedSize.Large: return 20;
                case NamedSize.Title: return 22;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using var client = new HttpClient();
            var bytes = await client.GetByteArrayAsync(uri, cancellationToken);
            return new MemoryStream(bytes);
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new PhoneStorage();

        // The phone's browser: the address is shown instead of opened.
        public void OpenUriAction(Uri uri) => Console.WriteLine("OPEN " + uri.OriginalString);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Task.Delay(interval).ContinueWith(_ => ui.Post(__ => { if (callback()) StartTimer(interval, callback); }, null));
        }

        public void QuitApplication() { }

        /// <summary>
        /// Every view measures as 100 by 20 whatever its content and constraints, where the Android
        /// platform measures the native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        /// <summary>The screen of a portrait phone, 360 by 640 units at twice the pixels.</summary>
        public class PhoneInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(720, 1280);

            public override Size ScaledScreenSize => new Size(360, 640);

            public override double ScalingFactor => 2;
        }

        /// <summary>The app's own storage: a folder under this machine's temporary folder.</summary>
        class PhoneStorage : IIsolatedStorageFile
        {
            static readonly string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "phone-storage")).FullName;

            static string Full(string path) => Path.Combine(root, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        class PhoneTicker : Ticker
        {
            readonly UiThread ui;
            Timer timer;

            public PhoneTicker(UiThread ui) { this.ui = ui; }

            protected override void EnableTimer() => timer = new Timer(_ => ui.Post(__ => SendSignals(), null), null, 16, 16);

            protected override void DisableTimer() { timer?.Dispose(); timer = null; }
        }
    }
}
