/*
 * Moves this app's data between the device and a SOAP web service, and sends e-mail. DownloadDB
 * copies a database file from the server to Constants.DatabasePath, and UploadCSV posts the file
 * that CsvErstellen writes to Constants.pfadVorgaengeCSV. CheckConnectionInternet only runs the
 * login and version call. Each network method first encrypts username and password with Encrypt
 * and keyphrase, then calls IsUserValidWithVersionCheckAsync with _VersionTransfer. Both transfers
 * start WebClient events on a worker task and poll a captured flag that the completion handler
 * sets. emailSenden builds a MIME message with optional attachments and sends it over SMTP.
 */
using FenlaLia;
using zaldeTec.Data;
using zaldeTec.Models;
using zaldeTec.Resources.Languages;
using MailKit.Net.Smtp;
using Microsoft.Maui.Controls;
using MimeKit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace zaldeTec.Services
{
    public static class Datentransfer
    {
        // Constants
        const int keysize = 256;
        /// <summary>
        /// Passphrase passed to Encrypt for every credential sent from this class, so changing it
        /// changes every ciphertext the server receives.
        /// </summary>
        const string keyphrase = "KEYPHRASE_PLACEHOLDER";

        /// <summary>
        /// Keeps only the major and minor part of the app version, e.g. "4.2.17" becomes "4.2". A
        /// version with no dot makes Split(...)[1] throw while the class initializes.
        /// </summary>
        private static string _VersionTransfer =
            Constants.ValteDorVersion.Split('.')[0] + "." +
            Constants.ValteDorVersion.Split('.')[1];

        // Download Data
        public static async Task<bool> DownloadDB(string username, string password, bool demoDB)
        {
            // Key and IV in Encrypt are fixed, so the same username or password always encrypts to
            // the same Base64 text.
            string encrUsername = Datentransfer.Encrypt(username, keyphrase);
            string encrPasswort = Datentransfer.Encrypt(password, keyphrase);
            bool downloadComplete = false;
            Exception downloadError = null;
            bool isUserValid = false;
            webServiceSoapClient WService = new webServiceSoapClient(webServiceSoapClient.EndpointConfiguration.webServiceSoap);

            try
            {
                // Only an exception from this call ends the method here, after showing the
                // exception message; the returned flag is stored in isUserValid.
                bool isUserValidWithMessage = await WService.IsUserValidWithVersionCheckAsync(encrUsername, encrPasswort, _VersionTransfer, "Test", 1.ToString());
                isUserValid = isUserValidWithMessage;
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Fehler!", ex.Message, "OK");
                return false;
            }

            string[] allFilenam = new string[100];

            // A non-empty list means earlier uploads are still waiting on the server, so the
            // download is refused and the user is told to import them into db.Planer first.
            allFilenam = await WService.GetFileListAsync(encrUsername, encrPasswort);

            if (allFilenam.Count() > 0)
            {
                await Shell.Current.DisplayAlert("Fehler!", "Es stehen noch Vorgänge im Internet bereit. Laden Sie diese erst in Ihren db.Planer zu und starten eine neue Datenbereitstellung in db.Mobil.", "OK");
                return false;
            }

            // If the server reports no prepared database, the method shows how to create one in
            // db.Planer and returns false.
            bool datenbankDa = await WService.DatabaseExistsAsync(encrUsername, encrPasswort);
            if (!datenbankDa)
            {
                await Shell.Current.DisplayAlert("Fehler!", "Es steht derzeit keine Datenbank bereit. Erstellen Sie eine aus Ihrem db.Planer unter Datenaustausch - db.mobil - Auslesen an db.mobil.", "OK");
                return false;
            }

            // The worker task only wires up the WebClient and starts the download, so
            // startTask.Wait returns as soon as the transfer has begun. Completion is reported
            // through DownloadFileCompleted.
            Task startTask = Task.Run(() =>
                {
                    WebClient wc = new WebClient();
                    // The Base64 ciphertexts can contain '+', '/' and '=', so they are URL-encoded
                    // before being placed in the U and P query parameters.
                    string urlDB = "https://transfer.example/dbs/OhneAuth/FileTransfer.ashx" + "?U=" + System.Web.HttpUtility.UrlEncode(encrUsername) + "&P=" + System.Web.HttpUtility.UrlEncode(encrPasswort) + "&T=1&L=de";
                    Uri url = new Uri(urlDB);
                    wc.DownloadFileCompleted += (sender, e) =>
                 {
                     // The error is stored before downloadComplete is set, so when the polling
                     // loop below ends, downloadError already holds the final outcome (null on
                     // success).
                     downloadError = e.Error;
                     // Erst wenn die Datenbank heruntergeladen ist, diese auf Serverseite löschen. Bei Demodaten nicht !
                     if (!demoDB && downloadError == null)
                     {
                         try
                         {
                             // Wait blocks the event thread until the server has deleted the
                             // database. Any failure is swallowed, so a failed delete still counts
                             // as a successful download.
                             WService.DeleteDatabaseAsync(encrUsername, encrPasswort).Wait();
                         }
                         catch
                         {

                         }
                     }
                     downloadComplete = true;
                 };
                    wc.DownloadProgressChanged += (sender, e) =>
                 {
                     // Logs received/total bytes; WebClient reports a total of -1 when the server
                     // sends no length.
                     Console.WriteLine(String.Format("{0}/{1}", e.BytesReceived, e.TotalBytesToReceive));
                 };
                    wc.DownloadFileAsync(url, Constants.DatabasePath);
                });
            startTask.Wait();

            // Yields in 1 ms steps until the completion handler sets the flag. The loop has no
            // timeout, so it ends only when the handler runs.
            while (downloadComplete == false)
            {
                await Task.Delay(1);
            }

            if (downloadError != null)
            {
                await Shell.Current.DisplayAlert("Fehler!", downloadError.Message, "OK");
                return false;
            }

            return true;
        }


        /// <summary>
        /// Sends the CSV to the server after the same login check as DownloadDB, but deletes the
        /// server's database first. Returns true only if the upload finished without an error.
        /// </summary>
        public static async Task<bool> UploadCSV(string username, string password)
        {

            bool uploadComplete = false;
            Exception uploadError = null;
            bool isUserValid = false;
            string encrUsername = Datentransfer.Encrypt(username, keyphrase);
            string encrPasswort = Datentransfer.Encrypt(password, keyphrase);
            // The checksum is computed before any network call, so the CSV must already exist.
            // File.OpenRead throws otherwise, and nothing in this method catches that exception.
            string md5 = getMD5Checksum(Constants.pfadVorgaengeCSV);

            // Same endpoint and parameters as the download, plus the MD5 parameter, which has the
            // form "9E-10-...", i.e. hyphen-separated uppercase hex pairs.
            string url =
        "https://transfer.example/dbs/OhneAuth/FileTransfer.ashx" + "?U=" + System.Web.HttpUtility.UrlEncode(encrUsername) + "&P=" + System.Web.HttpUtility.UrlEncode(encrPasswort) + "&T=1&L=de" + "&MD5=" + md5;

            webServiceSoapClient WService = new webServiceSoapClient(webServiceSoapClient.EndpointConfiguration.webServiceSoap);

            string[] allFilenam = new string[100];

            try
            {
                bool isUserValidWithMessage = await WService.IsUserValidWithVersionCheckAsync(encrUsername, encrPasswort, _VersionTransfer, "Test", 1.ToString());
                isUserValid = isUserValidWithMessage;
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Fehler!", ex.Message, "OK");
                return false;
            }

            // diese kurz vorher löschen um ein mögliches Problem zu vermeiden
            try
            {
                // A failed delete is ignored, and the upload goes on.
                await WService.DeleteDatabaseAsync(encrUsername, encrPasswort);
            }
            catch
            {

            }

            // Same pending-files check as in DownloadDB; it runs after the delete above.
            allFilenam = await WService.GetFileListAsync(encrUsername, encrPasswort);

            if (allFilenam.Count() > 0)
            {
                await Shell.Current.DisplayAlert("Fehler!", "Es stehen noch Vorgänge im Internet bereit. Laden Sie diese erst in Ihren db.Planer zu und starten eine neue Datenbereitstellung in db.Mobil.", "OK");
                return false;
            }

            // Only logs the path and size of the file; this has no effect on the upload.
            if (File.Exists(Constants.pfadVorgaengeCSV))
            {
                FileInfo fileInfo = new FileInfo(Constants.pfadVorgaengeCSV);
                Console.WriteLine(fileInfo.FullName);
                Console.WriteLine(fileInfo.Length);
            }

            try
            {
                Task startTask = Task.Run(() =>
        {
            WebClient wc = new WebClient();
            Uri uri = new Uri(url);
            // UploadFileAsync raises UploadFileCompleted; the caller deletes the CSV and the database once this returns true,
            // so it waits for the upload and its outcome as DownloadDB waits for the download.
            wc.UploadFileCompleted += (sender, e) =>
                    {
                        uploadError = e.Error;
                        uploadComplete = true;
                    };

            wc.UploadProgressChanged += (sender, e) =>
                    {
                        Console.WriteLine(e.ProgressPercentage);
                    };

            // A WebClient file upload with POST sends the file as multipart/form-data. The result
            // arrives in UploadFileCompleted on another thread.
            wc.UploadFileAsync(uri, "POST", Constants.pfadVorgaengeCSV);
        });
                startTask.Wait();

                // Polls the captured flag in the same way as DownloadDB, with no timeout.
                while (uploadComplete == false)
                {
                    await Task.Delay(1);
                }
                if (uploadError != null)
                {
                    // Rethrowing the stored error routes transfer failures to the same catch and
                    // alert as any exception raised while starting the upload.
                    throw uploadError;
                }
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Fehler!", ex.Message, "OK");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Encrypts the UTF-8 bytes with Rijndael in CBC mode and the default PKCS7 padding, then
        /// returns Base64. The key comes from PasswordDeriveBytes with no salt, and the IV is
        /// fixed. Output length is 16 × (floor(n/16) + 1) bytes for n input bytes, e.g. a 5-byte
        /// name gives 16 bytes, or 24 Base64 characters.
        /// </summary>
        public static string Encrypt(string plainText, string passPhrase)
        {
            // The IV must be 16 bytes, one Rijndael block at the default block size;
            // CreateEncryptor rejects any other length.
            byte[] initVectorBytes = Encoding.ASCII.GetBytes("IV_PLACEHOLDER16");
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            using (PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, null))
            {
                byte[] keyBytes = password.GetBytes(keysize / 8);
                using (RijndaelManaged symmetricKey = new RijndaelManaged())
                {
                    symmetricKey.Mode = CipherMode.CBC;
                    using (ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes))
                    {
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                            {
                                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                                // FlushFinalBlock writes the padded last block into the memory
                                // stream. Without it, ToArray would miss the final block.
                                cryptoStream.FlushFinalBlock();
                                byte[] cipherTextBytes = memoryStream.ToArray();
                                return Convert.ToBase64String(cipherTextBytes);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes every stored record to the CSV: a start line, a business line, one line per
        /// record with 50 quoted fields, and an end line. Returns true whenever it completes; any
        /// exception propagates to the caller.
        /// </summary>
        public static Boolean CsvErstellen()
        {
            VorgaengeDatabase database = new VorgaengeDatabase();
            // With append set to false, an existing file is overwritten. Encoding.UTF8 makes
            // StreamWriter put a byte-order mark at the start of the file.
            StreamWriter CSVDatei = new StreamWriter(Constants.pfadVorgaengeCSV, false, Encoding.UTF8);
            // Einlesen der Datensätze
            List<valtedor_vorgaenge> VorgangListe = database.GetItemsAsync<valtedor_vorgaenge>();
            // Start Satz schreiben
            string NewLine = "";
            // The start line holds a marker, the local time as dd.MM.yyyy HH:mm:ss, and the fixed
            // values "4.0", "valteDorAndroid" and "300", each in double quotes.
            NewLine = "\"db-Mobil-Start\"," + "\"" + string.Format("{0:dd.MM.yyyy HH:mm:ss}", DateTime.Now) + "\",\"" +
                "4.0" +
                "\",\"valteDorAndroid\"," + "\"300\"";
            CSVDatei.WriteLine(NewLine);


            // Betriebs Satz schreiben
            NewLine = "\"Betrieb\",\"" + Constants.BtrNr + "\",\"" + Constants.BtrName + "\"";
            CSVDatei.WriteLine(NewLine);

            // With no records, the file has only the start, business and end lines.
            if (VorgangListe.Count() > 0)
            {
                foreach (valtedor_vorgaenge Sauz in VorgangListe)
                {
                    // Each field is wrapped in double quotes, with null written as "". Fields are
                    // comma-separated, and the last one (Para50) has no trailing comma. A record
                    // with all fields null therefore gives 50 pairs of "" separated by 49 commas.
                    NewLine = "\"" + (Sauz.Para1 == null ? "" : Sauz.Para1.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para2 == null ? "" : Sauz.Para2.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para3 == null ? "" : Sauz.Para3.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para4 == null ? "" : Sauz.Para4.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para5 == null ? "" : Sauz.Para5.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para6 == null ? "" : Sauz.Para6.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para7 == null ? "" : Sauz.Para7.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para8 == null ? "" : Sauz.Para8.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para9 == null ? "" : Sauz.Para9.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para10 == null ? "" : Sauz.Para10.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para11 == null ? "" : Sauz.Para11.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para12 == null ? "" : Sauz.Para12.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para13 == null ? "" : Sauz.Para13.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para14 == null ? "" : Sauz.Para14.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para15 == null ? "" : Sauz.Para15.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para16 == null ? "" : Sauz.Para16.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para17 == null ? "" : Sauz.Para17.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para18 == null ? "" : Sauz.Para18.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para19 == null ? "" : Sauz.Para19.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para20 == null ? "" : Sauz.Para20.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para21 == null ? "" : Sauz.Para21.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para22 == null ? "" : Sauz.Para22.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para23 == null ? "" : Sauz.Para23.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para24 == null ? "" : Sauz.Para24.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para25 == null ? "" : Sauz.Para25.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para26 == null ? "" : Sauz.Para26.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para27 == null ? "" : Sauz.Para27.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para28 == null ? "" : Sauz.Para28.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para29 == null ? "" : Sauz.Para29.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para30 == null ? "" : Sauz.Para30.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para31 == null ? "" : Sauz.Para31.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para32 == null ? "" : Sauz.Para32.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para33 == null ? "" : Sauz.Para33.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para34 == null ? "" : Sauz.Para34.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para35 == null ? "" : Sauz.Para35.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para36 == null ? "" : Sauz.Para36.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para37 == null ? "" : Sauz.Para37.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para38 == null ? "" : Sauz.Para38.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para39 == null ? "" : Sauz.Para39.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para40 == null ? "" : Sauz.Para40.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para41 == null ? "" : Sauz.Para41.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para42 == null ? "" : Sauz.Para42.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para43 == null ? "" : Sauz.Para43.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para44 == null ? "" : Sauz.Para44.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para45 == null ? "" : Sauz.Para45.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para46 == null ? "" : Sauz.Para46.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para47 == null ? "" : Sauz.Para47.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para48 == null ? "" : Sauz.Para48.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para49 == null ? "" : Sauz.Para49.ToString()) + "\"" + ",";
                    NewLine = NewLine + "\"" + (Sauz.Para50 == null ? "" : Sauz.Para50.ToString()) + "\"";

                    // Strips CR and LF so that a value with a line break cannot split one record
                    // over two lines, e.g. "a\r\nb" becomes "ab".
                    NewLine = NewLine.Replace("\n", string.Empty).Replace("\r", string.Empty);
                    CSVDatei.WriteLine(NewLine);
                }
            }

            // Ende Satz schreiben
            NewLine = "\"db-Mobil-Ende\"";
            CSVDatei.WriteLine(NewLine);

            // Close flushes the buffered text to disk. UploadCSV hashes and posts the file, so the
            // file must be closed before either step.
            CSVDatei.Close();
            return true;

        }

        /// <summary>
        /// Returns the service's login and version result. If the call throws, it shows the inner
        /// exception's full text (or the message if there is none) and returns false.
        /// </summary>
        public static async Task<bool> CheckConnectionInternet(string username, string password)
        {
            bool retrunValue = false;

            string encrUsername = Datentransfer.Encrypt(username, keyphrase);
            string encrPasswort = Datentransfer.Encrypt(password, keyphrase);

            webServiceSoapClient WService = new webServiceSoapClient(webServiceSoapClient.EndpointConfiguration.webServiceSoap);

            try
            {
                retrunValue = await WService.IsUserValidWithVersionCheckAsync(encrUsername, encrPasswort, _VersionTransfer, "Test", 1.ToString());
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Fehler", ex.InnerException?.ToString() ?? ex.Message, "OK");
            }

            return retrunValue;
        }

        /// <summary>
        /// Hashes the file's bytes and formats the 16-byte MD5 as uppercase hex pairs joined by
        /// hyphens, which is 32 hex digits plus 15 hyphens, 47 characters in all.
        /// </summary>
        public static String getMD5Checksum(string filePath)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            FileStream fs = File.OpenRead(filePath);
            byte[] hash = md5.ComputeHash(fs);
            fs.Close();

            return BitConverter.ToString(hash);
        }

        //Methoden zum Senden von Emails
        public static void emailSenden(string adresse, string betreff, string nachricht, string[] attachments = null, bool isHTML = false)
        {
            using var message = new MimeMessage();
            message.From.Add(new MailboxAddress("valteDor", "valtedor@mail.example"));

            message.To.Add(new MailboxAddress("Betrieb " + Constants.BtrNr + " " + Constants.BtrName, adresse));
            message.Bcc.Add(new MailboxAddress("Support Team", "support@mail.example"));

            message.Subject = betreff;
            // isHTML decides between text/html and text/plain for the body part.
            var messageBodyText = new TextPart(isHTML ? "html" : "plain") { Text = nachricht };

            var messageMultipart = new Multipart("mixed");
            messageMultipart.Add(messageBodyText);


            // A null or empty array leaves only the text part inside the multipart/mixed body.
            if (attachments != null && attachments.Count() > 0)
            {
                foreach (string att in attachments)
                {
                    // Each file is streamed with File.OpenRead and Base64-encoded. Only the file
                    // name is kept, e.g. "/data/x/report.pdf" becomes "report.pdf". A missing file
                    // throws here, outside the try below, so the exception reaches the caller.
                    var attachment = new MimePart()
                    {
                        Content = new MimeContent(File.OpenRead(att)),
                        ContentDisposition = new ContentDisposition(ContentDisposition.Attachment),
                        ContentTransferEncoding = ContentEncoding.Base64,
                        FileName = Path.GetFileName(att)
                    };
                    messageMultipart.Add(attachment);
                }
            }

            message.Body = messageMultipart;

            try
            {
                using (var client = new SmtpClient())
                {
                    // Port 587 with StartTls connects in plain text and then upgrades the session
                    // to TLS before authenticating.
                    client.Connect("mail.your-server.de", 587, MailKit.Security.SecureSocketOptions.StartTls);

                    // Note: only needed if the SMTP server requires authentication
                    client.Authenticate("valtedor@mail.example", "SMTP_PASSWORD_PLACEHOLDER");
                    client.Send(message);
                    // Disconnect(true) sends QUIT before closing the connection.
                    client.Disconnect(true);
                }
            }
            catch (Exception ex)
            {
                // The alert is not awaited, so the method returns while the alert is still
                // showing.
                Shell.Current.DisplayAlert("Fehler!", ex.Message, "OK");
            }
        }
    }
}
