// Stand-in for the servers the app calls (src/Services/Datentransfer.cs), which can't be had here:
// - the licence web service https://licensing.example/svc/OhneAuth/webService.asmx (SOAP 1.1, namespace
//   http://tempuri.org/, XML serializer; the client is src/FenlaLia/Reference.cs): the licence operations always
//   refuse, the file operations work on a folder per user;
// - the file transfer https://transfer.example/dbs/OhneAuth/FileTransfer.ashx (also on plain HTTP): GET sends the
//   user's farm database, POST stores the uploaded CSV after checking its MD5 parameter;
// - the SMTP server mail.your-server.de:587 (STARTTLS, AUTH): each message becomes one .eml file in the mail folder.
// The user's folder is <data>/<user name as it arrives, '/' written as '_'>; it holds the farm database
// valtedor_btr.sdf and the uploaded CSV files. Settings (command line --Name value, or environment STUB_Name):
// Data, Mail (folders), Cert, Key (PEM files for the three names), HttpsPort 443, HttpPort 80, SmtpPort 587.
// Everything listens on 127.0.0.1 only. stubs/Server/start.sh makes the certificate and starts it.
using System.Buffers;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.Protocol;
using SmtpServer.Storage;
using SoapCore;

var builder = WebApplication.CreateBuilder(args);
builder.Configuration.AddEnvironmentVariables("STUB_").AddCommandLine(args);
var config = builder.Configuration;
string dataDir = Path.GetFullPath(config["Data"] ?? "data");
string mailDir = Path.GetFullPath(config["Mail"] ?? "mail");
Directory.CreateDirectory(dataDir);
Directory.CreateDirectory(mailDir);
var cert = X509Certificate2.CreateFromPemFile(config["Cert"], config["Key"]);

builder.WebHost.ConfigureKestrel(k =>
{
    k.Listen(IPAddress.Loopback, int.Parse(config["HttpsPort"] ?? "443"), l => l.UseHttps(cert));
    k.Listen(IPAddress.Loopback, int.Parse(config["HttpPort"] ?? "80"));
});
builder.Services.AddSoapCore();
builder.Services.AddSingleton<webServiceSoap>(new WebService(dataDir));

var app = builder.Build();
((IEndpointRouteBuilder)app).UseSoapEndpoint<webServiceSoap>("/svc/OhneAuth/webService.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);

// GET: the farm database; POST: the CSV (WebClient.UploadFile: multipart/form-data, one file part)
app.MapGet("/dbs/OhneAuth/FileTransfer.ashx", (string U) =>
{
    string db = Path.Combine(WebService.UserDir(dataDir, U), WebService.DatabaseFile);
    return File.Exists(db) ? Results.File(db, "application/octet-stream") : Results.NotFound();
});
app.MapPost("/dbs/OhneAuth/FileTransfer.ashx", async (HttpRequest request, string U, string MD5) =>
{
    var file = (await request.ReadFormAsync()).Files[0];
    using var content = new MemoryStream();
    await file.CopyToAsync(content);
    if (!string.Equals(WebService.Md5(content.ToArray()), MD5, StringComparison.OrdinalIgnoreCase))
        return Results.BadRequest("MD5");
    string dir = WebService.UserDir(dataDir, U);
    Directory.CreateDirectory(dir);
    await File.WriteAllBytesAsync(Path.Combine(dir, Path.GetFileName(file.FileName)), content.ToArray());
    return Results.Ok();
});

var smtpOptions = new SmtpServerOptionsBuilder()
    .ServerName("mail.your-server.de")
    .Endpoint(e => e.Endpoint(new IPEndPoint(IPAddress.Loopback, int.Parse(config["SmtpPort"] ?? "587")))
        .Certificate(cert).AllowUnsecureAuthentication(false).AuthenticationRequired(true))
    .Build();
var smtpServices = new SmtpServer.ComponentModel.ServiceProvider();
smtpServices.Add(new DelegatingUserAuthenticator((user, password) => true));
smtpServices.Add(new MailFolder(mailDir));
_ = new SmtpServer.SmtpServer(smtpOptions, smtpServices).StartAsync(app.Lifetime.ApplicationStopping);

app.Run();

// The service contract: the operations and message shapes of webServiceSoap in src/FenlaLia/Reference.cs.
[ServiceContract(Namespace = "http://tempuri.org/")]
public interface webServiceSoap
{
    [OperationContract(Action = "http://tempuri.org/IsUserValid"), XmlSerializerFormat]
    bool IsUserValid(string UserName, string Password);

    [OperationContract(Action = "http://tempuri.org/IsUserValidWithVersionCheck"), XmlSerializerFormat]
    bool IsUserValidWithVersionCheck(string UserName, string Password, string ClientVersion, string GeraeteID, string Betriebssystem);

    [OperationContract(Action = "http://tempuri.org/GetLizenzNr"), XmlSerializerFormat]
    int GetLizenzNr(string UserName, string Password);

    [OperationContract(Action = "http://tempuri.org/GetLizenzBerechtigung"), XmlSerializerFormat]
    NutzerBerechtigung GetLizenzBerechtigung(string UserName, string Password);

    [OperationContract(Action = "http://tempuri.org/GetLizenzDatum"), XmlSerializerFormat]
    DateTime GetLizenzDatum(string UserName, string Password);

    [OperationContract(Action = "http://tempuri.org/GetFileList"), XmlSerializerFormat]
    string[] GetFileList(string UserName, string Password);

    [OperationContract(Action = "http://tempuri.org/DeleteFile"), XmlSerializerFormat]
    void DeleteFile(string UserName, string Password, string Filename);

    [OperationContract(Action = "http://tempuri.org/DatabaseExists"), XmlSerializerFormat]
    bool DatabaseExists(string UserName, string Password);

    [OperationContract(Action = "http://tempuri.org/DeleteDatabase"), XmlSerializerFormat]
    void DeleteDatabase(string UserName, string Password);

    [OperationContract(Action = "http://tempuri.org/getFileMD5Checksum"), XmlSerializerFormat]
    string getFileMD5Checksum(string UserName, string Password, string fileName);

    [OperationContract(Action = "http://tempuri.org/getDBMD5Checksum"), XmlSerializerFormat]
    string getDBMD5Checksum(string UserName, string Password);
}

// Never sent: the licence server refuses GetLizenzBerechtigung.
[System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/")]
public class NutzerBerechtigung
{
}

public class WebService : webServiceSoap
{
    public const string DatabaseFile = "valtedor_btr.sdf";
    readonly string dataDir;

    public WebService(string dataDir) => this.dataDir = dataDir;

    // the user name as it arrives (encrypted, Base64): '/' can't be in a folder name, and Base64 has no '_'
    public static string UserDir(string dataDir, string userName) => Path.Combine(dataDir, userName.Replace('/', '_'));

    // as the app writes it (Datentransfer.getMD5Checksum): upper-case hex with dashes
    public static string Md5(byte[] content) => BitConverter.ToString(MD5.HashData(content));

    string Dir(string userName) => UserDir(dataDir, userName);

    static FaultException Refused() => new FaultException("Lizenz ungültig");

    public bool IsUserValid(string UserName, string Password) => false;

    public bool IsUserValidWithVersionCheck(string UserName, string Password, string ClientVersion, string GeraeteID, string Betriebssystem) => false;

    public int GetLizenzNr(string UserName, string Password) => throw Refused();

    public NutzerBerechtigung GetLizenzBerechtigung(string UserName, string Password) => throw Refused();

    public DateTime GetLizenzDatum(string UserName, string Password) => throw Refused();

    public string[] GetFileList(string UserName, string Password) =>
        Directory.Exists(Dir(UserName)) ? Directory.GetFiles(Dir(UserName), "*.csv").Select(Path.GetFileName).ToArray() : [];

    public void DeleteFile(string UserName, string Password, string Filename) =>
        Delete(Path.Combine(Dir(UserName), Path.GetFileName(Filename)));

    public bool DatabaseExists(string UserName, string Password) => File.Exists(Path.Combine(Dir(UserName), DatabaseFile));

    public void DeleteDatabase(string UserName, string Password) => Delete(Path.Combine(Dir(UserName), DatabaseFile));

    public string getFileMD5Checksum(string UserName, string Password, string fileName) =>
        Checksum(Path.Combine(Dir(UserName), Path.GetFileName(fileName)));

    public string getDBMD5Checksum(string UserName, string Password) => Checksum(Path.Combine(Dir(UserName), DatabaseFile));

    static void Delete(string path)
    {
        if (File.Exists(path))
            File.Delete(path);
    }

    static string Checksum(string path) => File.Exists(path) ? Md5(File.ReadAllBytes(path)) : "";
}

public class MailFolder : MessageStore
{
    readonly string mailDir;

    public MailFolder(string mailDir) => this.mailDir = mailDir;

    public override async Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
    {
        string name = $"{DateTime.Now:yyyyMMdd-HHmmss-fff}-{Guid.NewGuid():N}.eml";
        await File.WriteAllBytesAsync(Path.Combine(mailDir, name), buffer.ToArray(), cancellationToken);
        return SmtpResponse.Ok;
    }
}
