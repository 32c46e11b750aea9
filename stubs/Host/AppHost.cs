// Stand-in for the Android host, which is not rebuilt here. It plays the platform's part for the app:
// an inline dispatcher, the Essentials the app calls (file system, version tracking, launcher, share,
// main thread, display), the phone's German regional format, answers to dialogs, a window with a minimal
// handler, and a printout of what the app shows.
using System.Globalization;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;

namespace zaldeTec.Host;

public static class AppHost
{
    public static string DataDirectory { get; private set; }
    public static MauiApp MauiApp { get; private set; }
    public static Window Window { get; private set; }

    /// <summary>What the app showed or handed to the platform, in order: dialogs, toasts, launched addresses, shared files.</summary>
    public static List<string> Shown { get; } = new();
    public static List<string> Launched { get; } = new();
    public static List<string> SharedFiles { get; } = new();

    /// <summary>The next dialog answers; an empty queue accepts (OK, the first choice, the prompt's initial value).</summary>
    public static Queue<object> Answers { get; } = new();

    public static Action<string> Output = Console.WriteLine;

    static bool platformInstalled;
    static List<(FieldInfo, object)> initialState;

    /// <summary>Starts the app on the data folder: the window and its Shell with the start page.</summary>
    public static Window Start(string dataDirectory)
    {
        DataDirectory = Path.GetFullPath(dataDirectory);
        Directory.CreateDirectory(DataDirectory);
        if (!platformInstalled)
        {
            InstallPlatform();
            platformInstalled = true;
        }
        Shown.Clear(); Launched.Clear(); SharedFiles.Clear(); Answers.Clear();
        // The phone of a German farm: dates and numbers in its regional format (the app parses "dd.MM.yyyy"
        // with the current culture); the app's language setting changes only the UI culture.
        CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");

        // Each start is a new process on the phone: the app's static state (open databases, settings,
        // preselected animals) begins anew. The first start takes the values that a new process has.
        Data.Database._connection?.Close();
        Data.SettingsDatabase._connection?.Close();
        Data.SettingsVorgaengeDatabase._connection?.Close();
        initialState ??= typeof(MauiProgram).Assembly.GetTypes()
            .Where(t => !t.ContainsGenericParameters && t.Namespace is "zaldeTec.Models" or "zaldeTec.Data" or "zaldeTec.ViewModels")
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .Select(f => (f, f.GetValue(null))).ToList();
        foreach (var (field, value) in initialState)
            field.SetValue(null, value);

        MauiApp = MauiProgram.CreateMauiApp();
        var app = MauiApp.Services.GetRequiredService<IApplication>();
        var context = new MauiContext(new HostServices(MauiApp.Services));
        Window = (Window)app.CreateWindow(null);
        Window.Handler = new HostHandler(Window, context);
        Window.Page.Handler = new HostHandler(Window.Page, context);
        // The platform would build the shown ShellContent's page and give each shown page a handler.
        ((IShellContentController)Shell.CurrentItem.CurrentItem.CurrentItem).GetOrCreateContent();
        Shell.Navigated += (sender, e) => Attach(Shell.CurrentPage, context);
        Attach(Shell.CurrentPage, context);
        ((IWindow)Window).Created();
        ((IWindow)Window).Activated();
        return Window;
    }

    static void Attach(Page page, IMauiContext context)
    {
        if (page != null && page.Handler == null)
            page.Handler = new HostHandler(page, context);
    }

    public static Shell Shell => (Shell)Window.Page;

    /// <summary>The page on top: a pushed page, else the start page.</summary>
    public static Page CurrentPage => Shell.CurrentPage;

    static void Say(string line)
    {
        Shown.Add(line);
        Output?.Invoke(line);
    }

    static void InstallPlatform()
    {
        DispatcherProvider.SetCurrent(new InlineDispatcherProvider());
        var essentials = typeof(FileSystem).Assembly;
        void Call(Type type, string method, params object[] args) =>
            type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!.Invoke(null, args);
        Call(typeof(FileSystem), "SetCurrent", new HostFileSystem());
        Call(typeof(VersionTracking), "SetDefault", new HostVersionTracking());
        Call(typeof(Launcher), "SetDefault", new HostLauncher());
        Call(typeof(Share), "SetDefault", new HostShare());
        Call(typeof(DeviceDisplay), "SetCurrent", new HostDeviceDisplay());
        Call(typeof(MainThread), "SetCustomImplementation", new Func<bool>(() => true), new Action<Action>(action => action()));
        CommunityToolkit.Maui.Alerts.Toast.Shown = text => Say("Toast: " + text);
    }

    /// <summary>The camera: hands a scanned value to the barcode reader that is open.</summary>
    public static bool Scan(string value) =>
        ZXing.Net.Maui.Controls.CameraBarcodeReaderView.Current?.Detect(value) ?? false;

    /// <summary>Prints what the start page shows: title, version, data date and which buttons are enabled.</summary>
    public static void PrintStartPage()
    {
        var page = (ContentPage)Shell.CurrentPage;
        Output?.Invoke("Title: " + page.Title);
        foreach (var label in page.GetVisualTreeDescendants().OfType<Label>())
            Output?.Invoke("Label: " + label.Text);
        foreach (var button in page.GetVisualTreeDescendants().OfType<Button>())
            Output?.Invoke($"Button: {button.Text} ({(button.IsEnabled ? "enabled" : "disabled")})");
    }

    class InlineDispatcherProvider : IDispatcherProvider
    {
        readonly InlineDispatcher dispatcher = new();
        public IDispatcher GetForCurrentThread() => dispatcher;
    }

    class InlineDispatcher : IDispatcher
    {
        public bool IsDispatchRequired => false;
        public bool Dispatch(Action action) { action(); return true; }
        public bool DispatchDelayed(TimeSpan delay, Action action) { action(); return true; }
        public IDispatcherTimer CreateTimer() => new InlineTimer();
    }

    class InlineTimer : IDispatcherTimer
    {
        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; }
        public bool IsRunning { get; private set; }
        public event EventHandler Tick;
        public void Start() => IsRunning = true;
        public void Stop() => IsRunning = false;
    }

    class HostFileSystem : IFileSystem
    {
        public string CacheDirectory => Path.Combine(DataDirectory, "cache");
        public string AppDataDirectory => DataDirectory;
        public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(filename));
        public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(filename));
    }

    class HostVersionTracking : IVersionTracking
    {
        static readonly string version = typeof(MauiProgram).Assembly.GetName().Version!.ToString(2);
        public void Track() { }
        public bool IsFirstLaunchForVersion(string version) => false;
        public bool IsFirstLaunchForBuild(string build) => false;
        public bool IsFirstLaunchEver => false;
        public bool IsFirstLaunchForCurrentVersion => false;
        public bool IsFirstLaunchForCurrentBuild => false;
        public string CurrentVersion => version;
        public string CurrentBuild => "1";
        public string PreviousVersion => null;
        public string PreviousBuild => null;
        public string FirstInstalledVersion => version;
        public string FirstInstalledBuild => "1";
        public IReadOnlyList<string> VersionHistory => new[] { version };
        public IReadOnlyList<string> BuildHistory => new[] { "1" };
    }

    // Nothing is installed here (no TeamViewer, no AnyDesk): no address can be opened; it is reported.
    class HostLauncher : ILauncher
    {
        public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(false);
        public Task<bool> OpenAsync(Uri uri) => TryOpenAsync(uri);
        public Task<bool> OpenAsync(OpenFileRequest request) { Launched.Add(request.File.FullPath); Say("Launcher: " + request.File.FullPath); return Task.FromResult(false); }
        public Task<bool> TryOpenAsync(Uri uri) { Launched.Add(uri.ToString()); Say("Launcher: " + uri); return Task.FromResult(false); }
    }

    // A phone display: 1080 x 2400 pixels at density 2.75.
    class HostDeviceDisplay : IDeviceDisplay
    {
        public bool KeepScreenOn { get; set; }
        public DisplayInfo MainDisplayInfo => new(1080, 2400, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0);
        public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }
    }

    class HostShare : IShare
    {
        public Task RequestAsync(ShareTextRequest request) { Say("Share: " + request.Text); return Task.CompletedTask; }
        public Task RequestAsync(ShareFileRequest request) => Report(request.File);
        public Task RequestAsync(ShareMultipleFilesRequest request) { foreach (var file in request.Files) Report(file); return Task.CompletedTask; }
        static Task Report(ShareFile file) { SharedFiles.Add(file.FullPath); Say("Share: " + file.FullPath); return Task.CompletedTask; }
    }

    // The window's services: the dialogs are answered here, every other lookup goes to the app's services.
    class HostServices : IServiceProvider, IKeyedServiceProvider
    {
        readonly IServiceProvider app;
        public HostServices(IServiceProvider app) => this.app = app;
        public object GetService(Type serviceType) => app.GetService(serviceType);
        public object GetRequiredKeyedService(Type serviceType, object serviceKey) => GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException(serviceKey + " not served");
        public object GetKeyedService(Type serviceType, object serviceKey) => serviceKey switch
        {
            "Microsoft.Maui.Controls.DisplayAlert" => new Func<Page, AlertArguments, Task<bool>>(Alert),
            "Microsoft.Maui.Controls.DisplayActionSheet" => new Func<Page, ActionSheetArguments, Task<string>>(ActionSheet),
            "Microsoft.Maui.Controls.DisplayPrompt" => new Func<Page, PromptArguments, Task<string>>(Prompt),
            _ => (app as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey),
        };

        static Task<bool> Alert(Page page, AlertArguments args)
        {
            Say($"Alert: {args.Title} | {args.Message} [{string.Join(" / ", new[] { args.Accept, args.Cancel }.Where(b => b != null))}]");
            bool answer = Answers.Count > 0 ? (bool)Answers.Dequeue() : true;
            if (args.Accept == null) answer = false;
            args.SetResult(answer);
            return Task.FromResult(answer);
        }

        static Task<string> ActionSheet(Page page, ActionSheetArguments args)
        {
            Say($"ActionSheet: {args.Title} [{string.Join(", ", args.Buttons)}]");
            string answer = Answers.Count > 0 ? (string)Answers.Dequeue() : args.Buttons.FirstOrDefault();
            args.SetResult(answer);
            return Task.FromResult(answer);
        }

        static Task<string> Prompt(Page page, PromptArguments args)
        {
            Say($"Prompt: {args.Title} | {args.Message}");
            string answer = Answers.Count > 0 ? (string)Answers.Dequeue() : args.InitialValue;
            args.SetResult(answer);
            return Task.FromResult(answer);
        }
    }

    // A minimal handler with a plain object as platform view, so that MAUI treats the element as shown.
    class HostHandler : IViewHandler
    {
        public HostHandler(IElement element, IMauiContext context) { MauiContext = context; VirtualView = element; }
        public object PlatformView { get; } = new object();
        public IElement VirtualView { get; private set; }
        IView IViewHandler.VirtualView => VirtualView as IView;
        public bool HasContainer { get; set; }
        public object ContainerView => null;
        public Size GetDesiredSize(double widthConstraint, double heightConstraint) => Size.Zero;
        public void PlatformArrange(Rect frame) { }
        public IMauiContext MauiContext { get; private set; }
        public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;
        public void SetVirtualView(IElement view) => VirtualView = view;
        public void UpdateValue(string property) { }
        // A focus request (VisualElement.Focus) is granted.
        public void Invoke(string command, object args = null) => (args as RetrievePlatformValueRequest<bool>)?.TrySetResult(true);
        public void DisconnectHandler() { }
    }
}
