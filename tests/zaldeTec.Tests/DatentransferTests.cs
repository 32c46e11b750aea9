using System.Diagnostics;
using MimeKit;
using zaldeTec.Data;
using zaldeTec.Models;
using zaldeTec.Resources.Languages;
using zaldeTec.ViewModels;
using zaldeTec.Views;

namespace zaldeTec.Tests;

/// <summary>The login part of the settings page, driven through its view model, against the server stand-in
/// (stubs/Server) that .ci/run starts; ZALDETEC_SERVER_DATA names its data folder, its mail folder is next to it.</summary>
public class DatentransferTests
{
    static readonly string ServerData = Environment.GetEnvironmentVariable("ZALDETEC_SERVER_DATA") ?? "/tmp/zaldetec-server/data";
    static readonly string MailFolder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(ServerData)), "mail");
    const string User = "test", Password = "geheim";

    // The user's folder on the server: the sample farm database only, or nothing when farm is not set.
    static string ServerFolder(bool farm)
    {
        string dir = SampleFarm.Put(ServerData, User);
        foreach (var file in Directory.GetFiles(dir).Where(f => !farm || f != Path.Combine(dir, Constants.DatabaseFilename)))
            File.Delete(file);
        return dir;
    }

    // The settings page, opened from the start page; its login part given user and password when set.
    static TabViewEinstellungViewModel Settings(string password = null)
    {
        var model = (TabViewEinstellungViewModel)TestApp.Open<TabViewEinstellung>("ButtonEinstellung").BindingContext;
        if (password != null)
            (model.BenutzernameText, model.PasswortText) = (User, password);
        return model;
    }

    static string Alert(string title, string message) => $"Alert: {title} | {message} [{AppResources.MessageBox_OK}]";

    // Records the addresses of the requests to the file transfer, as the app's HTTP client reports them.
    static ActivityListener TransferRequests(List<string> urls)
    {
        var listener = new ActivityListener
        {
            ShouldListenTo = source => source.Name == "System.Net.Http",
            Sample = (ref ActivityCreationOptions<ActivityContext> _) => ActivitySamplingResult.AllData,
            ActivityStopped = a => { if (a.GetTagItem("url.full") is string url && url.Contains("transfer.example")) lock (urls) urls.Add(url); },
        };
        ActivitySource.AddActivityListener(listener);
        return listener;
    }

    [Theory]
    [InlineData(Password, "MessageBox_BenutzernameUngueltig")]
    [InlineData("", "MessageBox_BenutzernameFehlt")]
    public async Task LoginCheckIsRefusedAndNothingSaved(string password, string message)
    {
        TestApp.Start(farm: false);

        await Settings(password).ButtonSpeichernCommand.ExecuteAsync(null);

        Assert.Equal(Alert(AppResources.MessageBox_Fehler, LocalizationResourceManager.GetValue(message)), AppHost.Shown.Last());
        Assert.Equal("", TestApp.Setting("Benutzername"));
        Assert.Equal("", TestApp.Setting("Passwort"));
    }

    [Fact]
    public async Task DownloadBringsTheFarmDatabase()
    {
        TestApp.Start(farm: false);
        string server = ServerFolder(farm: true);

        await Settings(Password).ButtonUebertragenCommand.ExecuteAsync(null);
        await AppHost.CurrentPage.Navigation.PopAsync();

        Assert.Contains(Alert(AppResources.MessageBox_OK, AppResources.MessageBox_Datenzugeladen), AppHost.Shown);
        Assert.True(File.Exists(Constants.DatabasePath));
        Assert.False(File.Exists(Path.Combine(server, Constants.DatabaseFilename)));
        Assert.Equal(("276001", "Musterhof Sommer"), (Constants.BtrNr, Constants.BtrName));
        Assert.True(TestApp.StartButton("ButtonBelegen").IsEnabled);
    }

    // An address the mail server refuses (typed without its domain) still lets the upload finish, and says so.
    [Theory]
    [InlineData("betrieb@mail.example")]
    [InlineData("betrieb")]
    public async Task UploadSendsTheRecordsArchivesThemAndMailsTheFarm(string email)
    {
        TestApp.Start();
        string server = ServerFolder(farm: false);
        new VorgaengeDatabase().SaveItemAsync(new valtedor_vorgaenge { Para1 = "Bel", Para2 = "5", Para3 = "1301" });
        var settings = new SettingsDatabase();
        settings.SaveItemAsync("Benutzername", User);
        settings.SaveItemAsync("Passwort", Password);
        settings.SaveItemAsync("email", email);
        var mails = Directory.GetFiles(MailFolder);
        var model = Settings();
        Assert.Equal(AppResources.Einstellung_Login_Button_Datenhochladen, model.ButtonDatenLadenText);

        await model.ButtonUebertragenCommand.ExecuteAsync(null);

        // the stand-in stores the CSV only when its MD5 matches the one the app sent
        var csv = File.ReadAllLines(Path.Combine(server, Constants.CSVFilename));
        Assert.StartsWith("\"db-Mobil-Start\",", csv[0]);
        Assert.Equal(new[]
        {
            "\"Betrieb\",\"276001\",\"Musterhof Sommer\"",
            "\"Bel\",\"5\",\"1301\"," + string.Join(",", Enumerable.Repeat("\"\"", 47)),
            "\"db-Mobil-Ende\"",
        }, csv[1..]);
        Assert.Equal("1301", Assert.Single(new SettingsDatabase().GetItemsAsync<valtedor_vorgaenge>()).Para3);
        Assert.False(File.Exists(Constants.DatabasePath));
        if (email.Contains('@'))
            Assert.Equal("Datenübertragung 276001 Musterhof Sommer", MimeMessage.Load(Assert.Single(Directory.GetFiles(MailFolder).Except(mails))).Subject);
        else
        {
            Assert.Empty(Directory.GetFiles(MailFolder).Except(mails));
            Assert.Contains(AppHost.Shown, s => s.StartsWith("Alert: Fehler! | "));
        }
        Assert.Contains(Alert(AppResources.MessageBox_OK, AppResources.MessageBox_Datenhochgeladen), AppHost.Shown);
    }

    // The daily round with the app left open: upload in the evening, download (here another farm) the next morning.
    [Fact]
    public async Task AfterAnUploadTheNextDownloadIsTheFarmWorkedOn()
    {
        var urls = new List<string>();
        using var listener = TransferRequests(urls);
        TestApp.Start();
        ServerFolder(farm: false);
        new VorgaengeDatabase().SaveItemAsync(new valtedor_vorgaenge { Para1 = "Bel", Para2 = "5", Para3 = "1301" });
        var settings = new SettingsDatabase();
        settings.SaveItemAsync("Benutzername", User);
        settings.SaveItemAsync("Passwort", Password);
        var model = Settings();
        await model.ButtonUebertragenCommand.ExecuteAsync(null);
        Assert.Contains(Alert(AppResources.MessageBox_OK, AppResources.MessageBox_Datenhochgeladen), AppHost.Shown);

        // the office collected the upload and provides farm 276002
        string farm = Path.Combine(ServerFolder(farm: true), Constants.DatabaseFilename);
        using (var db = new SQLite.SQLiteConnection(farm))
            db.Execute("UPDATE valtedor_Betrieb SET Btrnr = 276002");
        await model.ButtonUebertragenCommand.ExecuteAsync(null);
        await AppHost.CurrentPage.Navigation.PopAsync();

        Assert.Equal("276002 - Musterhof Sommer", TestApp.StartPage.Title);
        // user and password travel in the address: both transfers go over TLS
        Assert.Equal(new[] { "https", "https" }, urls.Select(u => new Uri(u).Scheme));
        var tk = (TKViewModel)TestApp.Open<TK>("ButtonTKBrunst").BindingContext;
        tk.TierNrSelect = "1301";
        tk.SubmitCommand.Execute(null);
        tk.Positiv = true;
        await tk.ButtonSpeichernCommand.ExecuteAsync(null);
        using var downloaded = new SQLite.SQLiteConnection(Constants.DatabasePath);
        Assert.Equal("TK_Kontrolle", Assert.Single(downloaded.Table<valtedor_vorgaenge>().ToList()).Para1);
    }

    [Theory]
    [InlineData(true, "Es stehen noch Vorgänge im Internet bereit.")]
    [InlineData(false, "Es steht derzeit keine Datenbank bereit.")]
    public async Task DownloadIsRefused(bool uploadedWaiting, string message)
    {
        TestApp.Start(farm: false);
        string server = ServerFolder(farm: uploadedWaiting);
        if (uploadedWaiting)
            File.WriteAllText(Path.Combine(server, Constants.CSVFilename), "\"db-Mobil-Ende\"");

        await Settings(Password).ButtonUebertragenCommand.ExecuteAsync(null);

        Assert.StartsWith("Alert: Fehler! | " + message, AppHost.Shown.Last());
        Assert.False(File.Exists(Constants.DatabasePath));
        Assert.Equal(uploadedWaiting, File.Exists(Path.Combine(server, Constants.DatabaseFilename)));
    }
}
