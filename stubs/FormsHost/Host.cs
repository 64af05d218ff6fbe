// Stand-in for the phone (no device and no Forms renderer run here). It does the platform's part and no more:
// Device.PlatformServices (RuntimePlatform Android), system resources, Application.Properties kept in a file
// (setting CITY_PROPERTIES), the platform's IQuitApp, and answers to the alerts pages raise themselves from
// AlertAnswers. Start() creates the App and starts it; run as a program it prints the page the App shows.
using System.Collections.Concurrent;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using City.Interfaces;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    public static class Host
    {
        static bool initialized;

        public static string PropertiesFile { get; set; } = Environment.GetEnvironmentVariable("CITY_PROPERTIES")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "City", "properties.json");

        /// <summary>Answers for the next DisplayAlert calls (accept is true); none queued answers cancel.</summary>
        public static ConcurrentQueue<bool> AlertAnswers { get; } = new ConcurrentQueue<bool>();

        public static bool HasQuit { get; private set; }

        public static City.App Start()
        {
            if (!initialized)
            {
                initialized = true;
                Device.PlatformServices = new PlatformServices();
                DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
                DependencyService.RegisterSingleton<IDeserializer>(new PropertiesFileStore());
                DependencyService.RegisterSingleton<IQuitApp>(new QuitApp());
                MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Host), Page.AlertSignalName, (page, alert) =>
                {
                    var answer = AlertAnswers.TryDequeue(out var queued) && queued;
                    Console.WriteLine($"[DisplayAlert] {alert.Title}: {alert.Message} -> {(answer ? alert.Accept : alert.Cancel)}");
                    alert.SetResult(answer);
                });
            }
            HasQuit = false;
            var app = new City.App();
            // The pages the app shows are on screen, so the alerts they raise reach the host.
            app.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName != nameof(Application.MainPage))
                    return;
                foreach (var page in app.MainPage.Navigation.NavigationStack.Append(app.MainPage))
                    page.IsPlatformEnabled = true;
                app.MainPage.DescendantAdded += (s, d) => { if (d.Element is Page page) page.IsPlatformEnabled = true; };
            };
            Application.SetCurrentApplication(app);
            app.SendStart();
            return app;
        }

        public static string Describe(Page page) => page is NavigationPage nav
            ? $"NavigationPage > {Describe(nav.CurrentPage)}"
            : $"{page.GetType().FullName} \"{page.Title}\"";

        static void Main()
        {
            var app = Start();
            Console.WriteLine(Describe(app.MainPage));
        }

        class QuitApp : IQuitApp
        {
            public void CloseApplication()
            {
                HasQuit = true;
                Console.WriteLine("[Quit] application closed");
            }
        }

        class PropertiesFileStore : IDeserializer
        {
            public Task<IDictionary<string, object>> DeserializePropertiesAsync() => Task.FromResult<IDictionary<string, object>>(
                File.Exists(PropertiesFile) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(PropertiesFile)) : new Dictionary<string, object>());

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(PropertiesFile)));
                File.WriteAllText(PropertiesFile, JsonConvert.SerializeObject(properties));
                return Task.CompletedTask;
            }
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => action();
            public Ticker CreateTicker() => new NoTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
            public string GetMD5Hash(string input) => GetHash(input);
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);
            public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();
            public void OpenUriAction(Uri uri) => Console.WriteLine($"[OpenUri] {uri}");
            public void QuitApplication() => HasQuit = true;
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
            {
                NamedSize.Micro => 10,
                NamedSize.Small => 12,
                NamedSize.Medium => 16,
                NamedSize.Large => 20,
                _ => 14,
            };

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => { if (!callback()) timer.Dispose(); }, null, interval, interval);
            }
        }

        /// <summary>The app's own storage (image cache), a folder beside the properties file.</summary>
        class AppStorage : IIsolatedStorageFile
        {
            static string Full(string path) => Path.Combine(Path.GetDirectoryName(Path.GetFullPath(PropertiesFile)), "storage", path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult<DateTimeOffset>(File.GetLastWriteTimeUtc(Full(path)));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        class NoTicker : Ticker
        {
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
        }
    }
}
