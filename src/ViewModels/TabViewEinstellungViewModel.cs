/*
 * Settings-tab view model that loads stored settings into bindable properties, lets the user edit
 * them and writes them back to a settings database and to static fields on
 * TabViewEinstellungModel. The constructor seeds defaults and then calls _EinstellungenLaden,
 * which reads TabViewEinstellungModel after setEinstellungen and picks the labels of the two login
 * buttons. Those labels then act as mode switches: ButtonSpeichern and ButtonUebertragen compare
 * the current text to choose between verifying, saving, downloading, creating demo data and
 * uploading. ButtonSpeichernAllgemein and ButtonSpeichernZucht each check that their numeric
 * fields parse before saving anything, then update the database and the static model side by side.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DevExpress.Maui.Core.Internal;
using zaldeTec.Data;
using zaldeTec.Models;
using zaldeTec.Resources.Languages;
using zaldeTec.Services;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace zaldeTec.ViewModels
{
    public partial class TabViewEinstellungViewModel : BaseViewModel
    {
        /// <summary>
        /// Label of the login button, and also its state: the connection label means the
        /// credentials have not been confirmed yet, so ButtonSpeichern checks them online before
        /// storing.
        /// </summary>
        [ObservableProperty]
        private string buttonSpeichernText;

        /// <summary>
        /// ButtonUebertragen compares this text with the localized download, demo and upload labels
        /// to decide which transfer to run, so it must hold exactly one of those values.
        /// </summary>
        [ObservableProperty]
        private string buttonDatenLadenText;

        [ObservableProperty]
        private string benutzernameText;
        /// <summary>
        /// Any edit to the user name falls back to the connection label, so the next press of the
        /// save button checks the credentials again.
        /// </summary>
        partial void OnBenutzernameTextChanged(string value)
        {
            ButtonSpeichernText = LocalizationResourceManager.GetValue("Einstellung_Login_Button_Verbindung");
        }
        [ObservableProperty]
        private string passwortText;

        /// <summary>
        /// Like the user name handler, this resets the save button to the connection label and also
        /// drives whether the database share option is shown.
        /// </summary>
        partial void OnPasswortTextChanged(string value)
        {
            ButtonSpeichernText = LocalizationResourceManager.GetValue("Einstellung_Login_Button_Verbindung");
            // Only an exact match with this fixed string shows the option to send the database;
            // every other value hides it again.
            if (value == "<SUPPORT_PASSWORD>")
            {
                DatenbankSendenVisible = "True";
            }
            else
            {
                DatenbankSendenVisible = "False";
            }
        }

        /* **************************** Einstellungen ********************************* */
        [ObservableProperty]
        private List<string> wochentage = new List<string>
        {
            AppResources.Einstellung_Wochentage_Montag,
            AppResources.Einstellung_Wochentage_Dienstag,
            AppResources.Einstellung_Wochentage_Mittwoch,
            AppResources.Einstellung_Wochentage_Donnerstag,
            AppResources.Einstellung_Wochentage_Freitag,
            AppResources.Einstellung_Wochentage_Samstag,
            AppResources.Einstellung_Wochentage_Sonntag
        };

        /// <summary>
        /// Display names of the languages; the save and load switches map these to the stored codes
        /// "de-DE" and "en-GB".
        /// </summary>
        [ObservableProperty]
        private List<string> sprachen = new List<string>
        {
            "Deutsch",
            "Englisch"
        };

        /// <summary>
        /// ISO culture codes for the languages, in the same order as Sprachen.
        /// </summary>
        public static List<string> isoSprachen = new List<string>
        {
            "de",
            "en"
        };

        /// <summary>
        /// Barcode types offered in the picker; the selection is stored as text under
        /// "SelectedBarcodeType".
        /// </summary>
        [ObservableProperty]
        private List<string> itemSourceBarcodeType = new List<string>
        {
            "QR-Code",
            "Strichcode"
        };

        // Keys
        [ObservableProperty]
        private List<string> itemSourceBarcodes = new List<string>();

        /// <summary>
        /// Barcode and RFID positions are kept as text for the entry fields and are converted to
        /// short only when saving, after all six have been checked.
        /// </summary>
        [ObservableProperty]
        private string eberStellen;
        [ObservableProperty]
        private string eberBegin;
        [ObservableProperty]
        private string eberLaenge;
        [ObservableProperty]
        private bool eberAutoNullen;
        [ObservableProperty]
        private string rfidStellen;
        [ObservableProperty]
        private string rfidBegin;
        [ObservableProperty]
        private string rfidLaenge;
        [ObservableProperty]
        private bool rfidAutoNullen;
        /// <summary>
        /// Day counts for the reports are stored as entered, with no numeric check before saving.
        /// </summary>
        [ObservableProperty]
        private string reportBis;
        [ObservableProperty]
        private string reportBisBelegt;
        [ObservableProperty]
        private string reportBisFerkel;
        [ObservableProperty]
        private string reportBisAbgesetzt;
        [ObservableProperty]
        private string tkVon;
        [ObservableProperty]
        private string tkBis;
        /// <summary>
        /// The three grouping flags act as one choice: loading sets exactly one of them, and saving
        /// stores the first one that is true, in this order.
        /// </summary>
        [ObservableProperty]
        private bool gruppeJahrLangWoche;
        [ObservableProperty]
        private bool gruppeJahrWoche;
        [ObservableProperty]
        private bool gruppeWoche;
        [ObservableProperty]
        private string selectedWochentag;
        [ObservableProperty]
        private string selectedBarcodeTyp;
        [ObservableProperty]
        private string selectedSprache;
        [ObservableProperty]
        private string email;
        [ObservableProperty]
        private bool emailChecked;
        [ObservableProperty]
        private bool isLoading;
        /// <summary>
        /// Kept as the text "True" or "False" rather than a bool; it starts as "False" in the
        /// constructor and changes only with the password.
        /// </summary>
        [ObservableProperty]
        private string datenbankSendenVisible;


        /* **************************** Zucht ********************************* */

        [ObservableProperty]
        private bool checkBoxVKAuto;
        [ObservableProperty]
        private bool checkBoxTastatur;
        [ObservableProperty]
        private bool checkBoxEber;

        /// <summary>
        /// The list position is what gets stored: the saved setting is this index as text, so "2"
        /// shows "Vermehrer". Reordering the entries changes what existing stored indexes mean.
        /// </summary>
        [ObservableProperty]
        private List<string> ansicht = new List<string> 
        { 
            "vorab", 
            "minimal", 
            "Vermehrer",
            "BZB",
            "LPA",
            "Topigs"
        };
        /// <summary>
        /// Stored by index in the same way as Ansicht, so the order of these entries must stay
        /// fixed.
        /// </summary>
        [ObservableProperty]
        private List<string> ausrichtung = new List<string> 
        { 
            "Hochformat", 
            "Querformat",
            "Hochformat gespiegelt",
            "Querformat gespiegelt"
        };      
        /// <summary>
        /// Stored by index under "feldZucht"; index 0 is "Gewicht", index 1 is "VK-Ohrmarke".
        /// </summary>
        [ObservableProperty]
        private List<string> erstesFeld = new List<string> 
        {
            "Gewicht",
            "VK-Ohrmarke"
        };
        /// <summary>
        /// The first letter of the selected entry, lowercased, is what gets stored, so "Weiblich"
        /// becomes "w" and "Männlich" becomes "m".
        /// </summary>
        [ObservableProperty]
        private List<string> geschlecht = new List<string> 
        { 
            "Weiblich",
            "Männlich"
        };
        [ObservableProperty]
        private string selectedAnsicht;
        [ObservableProperty]
        private string selectedAusrichtung;
        [ObservableProperty]
        private string selectedErstesFeld;
        [ObservableProperty]
        private string selectedGeschlecht;
        /// <summary>
        /// Index strings that the save command writes to the settings; loading fills them with the
        /// stored text.
        /// </summary>
        [ObservableProperty]
        private string selectedIndexAnsicht; 
        [ObservableProperty]
        private string selectedIndexAusrichtung;
        [ObservableProperty]
        private string selectedIndexErstesFeld;
        [ObservableProperty]
        private string selectedIndexGeschlecht;
        [ObservableProperty]
        private string selectedBarcodes;

        /// <summary>
        /// Choosing a preset barcode layout copies its three numbers into the Eber fields, while
        /// "Benutzerdefiniert" only ticks the custom check box and keeps whatever the fields hold.
        /// </summary>
        partial void OnSelectedBarcodesChanged(string value)
        {
            if (value == "Benutzerdefiniert")
            {
                CheckBoxEber = true;
            }
            else
            {
                CheckBoxEber = false;

                // First needs a matching key, so any value other than "Benutzerdefiniert" has to
                // be one of the EberBarcodes keys; otherwise it throws. The value is read by
                // index: position 0 is the number of digits, 1 is the start and 2 is the length.
                var selected = TabViewEinstellungModel.EberBarcodes.First(x => x.Key == value).Value;
                EberStellen = selected[0].ToString();
                EberBegin = selected[1].ToString();
                EberLaenge = selected[2].ToString();
            }
        }

        [ObservableProperty]
        private string vKStart;
        [ObservableProperty]
        private string vKStellen;
        [ObservableProperty]
        private string alterVon;
        [ObservableProperty]
        private string alterBis;


        /// <summary>
        /// Sets empty or false defaults first, so that fields the stored settings leave unset still
        /// hold a defined value. The loading step then overwrites most of them.
        /// </summary>
        public TabViewEinstellungViewModel()
        {
            ButtonSpeichernText = LocalizationResourceManager.GetValue("Einstellung_Login_Button_Verbindung");
            ButtonDatenLadenText = LocalizationResourceManager.GetValue("Einstellung_Login_Button_Datenrunterladen");

            DatenbankSendenVisible = "False";
            EberStellen = "";
            EberBegin = "";
            EberLaenge = "";
            EberAutoNullen = false;

            // in List itemSourceBarcodes stellen
            TabViewEinstellungModel.EberBarcodes.ForEach( Barcodes => 
            {
                // Every key of EberBarcodes becomes a picker entry, in list order, before loading
                // selects the stored one.
                ItemSourceBarcodes.Add(Barcodes.Key);
            });

            RfidStellen = "";
            RfidBegin = "";
            RfidLaenge = "";
            RfidAutoNullen = false;
            ReportBis = "";
            ReportBisBelegt = "";
            ReportBisFerkel = "";
            ReportBisAbgesetzt = "";
            TkVon = "";
            TkBis = "";
            GruppeJahrLangWoche = false;
            GruppeJahrWoche = false;
            GruppeWoche = false;
            SelectedWochentag = AppResources.Einstellung_Wochentage_Montag;
            SelectedSprache = "Deutsch";
            Email = "";
            EmailChecked = false;

            // Loading comes last, after the barcode picker is filled, so the stored selection can
            // match one of its entries.
            _EinstellungenLaden();
        }

        /// <summary>
        /// Copies the settings held in TabViewEinstellungModel into the bindable properties.
        /// setEinstellungen runs first so those static fields are filled before any of them is
        /// read.
        /// </summary>
        private void _EinstellungenLaden()
        {
            TabViewEinstellungModel tabViewEinstellung = new TabViewEinstellungModel();
            tabViewEinstellung.setEinstellungen();

            // Setting these two properties runs their change handlers, which reset the save button
            // to the connection label; the check below has to come after them to switch it back.
            BenutzernameText = TabViewEinstellungModel.Benutzername;
            PasswortText = TabViewEinstellungModel.Passwort;

            // Stored credentials count as already verified, so the button shows the plain save
            // label. With either one empty, both buttons keep the labels set in the constructor.
            if(BenutzernameText.Length > 0 && PasswortText.Length > 0)
            {
                ButtonSpeichernText = LocalizationResourceManager.GetValue("Allgemein_Speichern");

                // The transfer button offers an upload only when the local database file exists,
                // is not empty and holds at least one Vorgang; every other case leaves it on
                // download.
                if (File.Exists(Constants.DatabasePath))
                {
                    FileInfo fileInfo = new FileInfo(Constants.DatabasePath);
                    Console.WriteLine(fileInfo.FullName);
                    Console.WriteLine(fileInfo.Length);
                    if (fileInfo.Length > 0)
                    {
                        VorgaengeDatabase vorgaengeDatabase = new VorgaengeDatabase();
                        var listeVorgaenge = vorgaengeDatabase.GetItemsAsync<valtedor_vorgaenge>();

                        if (listeVorgaenge.Count > 0)
                        {
                            ButtonDatenLadenText = LocalizationResourceManager.GetValue("Einstellung_Login_Button_Datenhochladen");
                        }
                        else
                        {
                            ButtonDatenLadenText = LocalizationResourceManager.GetValue("Einstellung_Login_Button_Datenrunterladen");
                        }
                    }
                    else
                    {
                        ButtonDatenLadenText = LocalizationResourceManager.GetValue("Einstellung_Login_Button_Datenrunterladen");
                    }
                }
                
            }

            // The Eber fields are filled before SelectedBarcodes is set, because its change
            // handler then overwrites them with preset numbers unless "Benutzerdefiniert" is
            // stored.
            EberStellen = TabViewEinstellungModel.BarcodeEberStelligkeit.ToString();
            EberBegin = TabViewEinstellungModel.BarcodeEberBeginn.ToString();
            EberLaenge = TabViewEinstellungModel.BarcodeEberTiernrLaenge.ToString();
            EberAutoNullen = TabViewEinstellungModel.vorNullenBarcode;
            SelectedBarcodeTyp = TabViewEinstellungModel.BarcodeType.ToString();
            SelectedBarcodes = TabViewEinstellungModel.EberBarcode;

            RfidStellen = TabViewEinstellungModel.RFIDStellen.ToString();
            RfidBegin = TabViewEinstellungModel.RFIDBeginn.ToString();
            RfidLaenge = TabViewEinstellungModel.RFIDLaenge.ToString();
            RfidAutoNullen = TabViewEinstellungModel.vorNullen;

            ReportBis = TabViewEinstellungModel.AnzahlTage.ToString();
            ReportBisBelegt = TabViewEinstellungModel.AnzahlTageBelegt.ToString();
            ReportBisFerkel = TabViewEinstellungModel.AnzahlTageFerkel.ToString();
            ReportBisAbgesetzt = TabViewEinstellungModel.AnzahlTageAbgesetzt.ToString();
            TkVon = TabViewEinstellungModel.AnzahlTageTK.ToString();
            TkBis = TabViewEinstellungModel.AnzahlTageTKBis.ToString();
            // Only the flag that matches the stored grouping is set, and the constructor has
            // cleared all three beforehand.
            switch (TabViewEinstellungModel.BelegenGruppe)
            {
                case TabViewEinstellungModel.JahrVollWoche:
                    GruppeJahrLangWoche = true;
                    break;
                case TabViewEinstellungModel.JahrWoche:
                    GruppeJahrWoche = true;
                    break;
                case TabViewEinstellungModel.Woche:
                    GruppeWoche = true;
                    break;
                // An unknown stored grouping shows as JahrWoche here.
                default:
                    GruppeJahrWoche = true;
                    break;
            }
            SelectedWochentag = TabViewEinstellungModel.ErsterWochenTag;
            // Maps the stored language code to its display name and applies the matching culture.
            // A code not listed here leaves "Deutsch" from the constructor and does not change the
            // culture.
            switch (TabViewEinstellungModel.Sprache)
            {
                case "default":
                    SelectedSprache = "Standard";
                    LocalizationResourceManager.SetCulture("de");
                    break;
                case "de-DE":
                    SelectedSprache = "Deutsch";
                    LocalizationResourceManager.SetCulture("de");
                    break;
                case "en-GB":
                    SelectedSprache = "Englisch";
                    LocalizationResourceManager.SetCulture("en");
                    break;
            }

            // With no confirmation address stored, the field is filled with the user name and the
            // check box stays off, so saving without ticking it stores an empty address.
            if(TabViewEinstellungModel.eMailBestaetigung.Trim().Length > 0)
            {
                Email = TabViewEinstellungModel.eMailBestaetigung;
                EmailChecked = true;
            }
            else
            {
                Email = TabViewEinstellungModel.Benutzername;
                EmailChecked = false;
            }

            // The stored values are index strings: "0" picks "vorab". int.Parse needs a number
            // inside the list's range, otherwise it throws.
            SelectedAnsicht = Ansicht[int.Parse(TabViewEinstellungModel.AnsichtZucht)];
            SelectedIndexAnsicht = TabViewEinstellungModel.AnsichtZucht;
            SelectedAusrichtung = Ausrichtung[int.Parse(TabViewEinstellungModel.AusrichtungZucht)];
            SelectedIndexAusrichtung = TabViewEinstellungModel.AusrichtungZucht;
            SelectedErstesFeld = ErstesFeld[int.Parse(TabViewEinstellungModel.feldZucht)];
            SelectedIndexErstesFeld = TabViewEinstellungModel.feldZucht;
            // Any value other than "w", in any case, counts as male. The index property receives
            // the letter itself, not a number.
            SelectedGeschlecht = TabViewEinstellungModel.Sex.ToLower() == "w" ? Geschlecht[0] : Geschlecht[1];
            SelectedIndexGeschlecht = TabViewEinstellungModel.Sex;

            // bool.Parse ignores case, so the lowercase "true" and "false" written by
            // ButtonSpeichernZucht read back correctly.
            CheckBoxVKAuto = bool.Parse(TabViewEinstellungModel.VKAuto);
            CheckBoxTastatur = bool.Parse(TabViewEinstellungModel.ExterneTastatur);
            AlterVon = TabViewEinstellungModel.AlterStart;
            AlterBis = TabViewEinstellungModel.AlterEnde;
            VKStart = TabViewEinstellungModel.letzteVKOhrm;
            VKStellen = TabViewEinstellungModel.VKLaenge;

        }

        /// <summary>
        /// Offers the local database file and the settings database file through the platform share
        /// sheet.
        /// </summary>
        [RelayCommand]
        async Task DatenbankSenden()
        {
            IsLoading = true;

            // Datenbank + Einstellungen
            var data = new List<ShareFile>();
            // Each file is added only if it exists, so the share request can contain one file,
            // both or none.
            if (File.Exists(Constants.DatabasePath))
            {
                data.Add(new ShareFile(Constants.DatabasePath));
            }
            if (File.Exists(Constants.DatabaseSettingsPath))
            {
                data.Add(new ShareFile(Constants.DatabaseSettingsPath));
            }

            // The share title carries the current BtrNr so the recipient can tell which database
            // it is.
            await Microsoft.Maui.ApplicationModel.DataTransfer.Share.Default.RequestAsync(new ShareMultipleFilesRequest
            {
                Title = "Datenbank " + Constants.BtrNr,
                Files = data

            });

            IsLoading = false;
        }

        /// <summary>
        /// Either stores the credentials directly or checks them online first, depending on whether
        /// the button currently shows the save label.
        /// </summary>
        [RelayCommand]
        async Task ButtonSpeichern()
        {
            IsLoading = true;

            SettingsDatabase settingsDatabase = new SettingsDatabase();
            // Compares with the German text "Speichern", so this branch runs only when the label
            // equals that exact string; in every other state the credentials are checked online
            // first.
            if (ButtonSpeichernText == "Speichern")
            {
                settingsDatabase.SaveItemAsync("Benutzername", BenutzernameText);
                settingsDatabase.SaveItemAsync("Passwort", PasswortText);
            }
            else if (BenutzernameText.Length > 0 && PasswortText.Length > 0)
            {
                // Both values are trimmed before the online check, and the trimmed values are the
                // ones stored afterwards.
                bool flag = await Datentransfer.CheckConnectionInternet(BenutzernameText.Trim(), PasswortText.Trim());

                if (flag)
                {
                    // After a successful check the button switches to the save label and the
                    // transfer button to download, ready for the first data transfer.
                    settingsDatabase.SaveItemAsync("Benutzername", BenutzernameText.Trim());
                    settingsDatabase.SaveItemAsync("Passwort", PasswortText.Trim());

                    ButtonSpeichernText = LocalizationResourceManager.GetValue("Allgemein_Speichern");
                    ButtonDatenLadenText = LocalizationResourceManager.GetValue("Einstellung_Login_Button_Datenrunterladen");

                    await Shell.Current.DisplayAlert(AppResources.MessageBox_OK, AppResources.MessageBox_BenutzernameOK, AppResources.MessageBox_OK);
                }
                else
                {
                    await Shell.Current.DisplayAlert(AppResources.MessageBox_Fehler, AppResources.MessageBox_BenutzernameUngueltig, AppResources.MessageBox_OK);
                }
            }
            else
            {
                await Shell.Current.DisplayAlert(AppResources.MessageBox_Fehler, AppResources.MessageBox_BenutzernameFehlt, AppResources.MessageBox_OK);
            }

            IsLoading = false;
        }

        /// <summary>
        /// Runs the transfer chosen by the current text of ButtonDatenLadenText: creating demo
        /// data, downloading the database, or uploading it when neither label matches.
        /// </summary>
        [RelayCommand]
        async Task ButtonUebertragen()
        {
            IsLoading = true;
            // ---------- Demodaten erstellen
            if (ButtonDatenLadenText == LocalizationResourceManager.GetValue("Einstellung_Login_Button_DemodatenErstellen"))
            {
                // An existing database is closed and deleted before the download; if the download
                // then fails, no local database remains.
                if (File.Exists(Constants.DatabasePath))
                {
                    new Database().ConnectionClose();
                    File.Delete(Constants.DatabasePath);
                }
                // Downloads with the demo credentials held in TabViewEinstellungModel; the third
                // argument is true for demo data and false for a normal download.
                if (await Datentransfer.DownloadDB(TabViewEinstellungModel.DemoUser, TabViewEinstellungModel.DemoPaswd, true))
                {
                    await Shell.Current.DisplayAlert(AppResources.MessageBox_OK, AppResources.MessageBox_Datenzugeladen, AppResources.MessageBox_OK);

                    // After a successful download setBtrData is called, so Constants reflects the
                    // new database.
                    Constants.setBtrData();
                }
            }

            // ---------- Datenbank runterladen
            else if (ButtonDatenLadenText == LocalizationResourceManager.GetValue("Einstellung_Login_Button_Datenrunterladen"))
            {
                if (System.IO.File.Exists(Constants.DatabasePath))
                {
                    new Database().ConnectionClose();
                    System.IO.File.Delete(Constants.DatabasePath);
                }
                // Uses the entered credentials as they are, without the trimming applied by
                // ButtonSpeichern.
                if (await Datentransfer.DownloadDB(BenutzernameText, PasswortText, false))
                {
                    await Shell.Current.DisplayAlert(AppResources.MessageBox_OK, AppResources.MessageBox_Datenzugeladen, AppResources.MessageBox_OK);

                    Constants.setBtrData();
                }
            }

            // ---------- Datenbank hochladen
            else
            {
                // The CSV is written from the local data first; everything below runs only if the
                // upload reports success.
                Datentransfer.CsvErstellen();
                if (await Datentransfer.UploadCSV(BenutzernameText, PasswortText))
                {
                    // The mail goes out before BtrNr and BtrName are cleared, because eMailSenden
                    // puts both into the subject and body.
                    eMailSenden();

                    // Vorgänge in die Settings Vorgänge schreiben
                    vorgaengeKopieren();

                    // Datenbank löschen
                    new Database().ConnectionClose();
                    // The database is deleted only after its Vorgänge have been copied into the
                    // settings store, and after its connection has been closed.
                    File.Delete(Constants.DatabasePath);
                    Constants.BtrNr = "";
                    Constants.BtrName = "";

                    // The CSV is removed too, so the next upload builds a new file.
                    File.Delete(Constants.pfadVorgaengeCSV);

                    // ButtonText wird auf runterladen gesetzt
                    ButtonDatenLadenText = LocalizationResourceManager.GetValue("Einstellung_Login_Button_Datenrunterladen");

                    await Shell.Current.DisplayAlert(AppResources.MessageBox_OK, AppResources.MessageBox_Datenhochgeladen, AppResources.MessageBox_OK);
                }
            }

            IsLoading = false;
        }

        /// <summary>
        /// Copies every Vorgang from the working database into the settings Vorgänge store, one
        /// record at a time, so the records outlive the deletion of the working database after an
        /// upload.
        /// </summary>
        private void vorgaengeKopieren()
        {
            VorgaengeDatabase vorgaengeDatabase = new VorgaengeDatabase();
            // Vorgänge in die Settings Vorgänge schreiben
            SettingsVorgaengeDatabase vorgaengeVDatabase = new SettingsVorgaengeDatabase();

            // Reads all Vorgänge while the working database still exists; ButtonUebertragen calls
            // this before deleting that file.
            var vorgaenge = vorgaengeDatabase.GetItemsAsync<valtedor_vorgaenge>();
            vorgaenge.ForEach(vorgang =>
            {
                vorgaengeVDatabase.SaveItem(vorgang);
            });
        }

        /// <summary>
        /// Saves the general settings by writing each value to the settings database and mirroring
        /// it into TabViewEinstellungModel.
        /// </summary>
        [RelayCommand]
        private async Task ButtonSpeichernAllgemein()
        {
            SettingsDatabase settingsDatabase = new SettingsDatabase();

            // The barcode and RFID fields are read as numbers here and at the next load, so nothing is
            // stored unless all six are numbers.
            if (!short.TryParse(EberStellen, out _) || !short.TryParse(EberBegin, out _) || !short.TryParse(EberLaenge, out _) ||
                !short.TryParse(RfidStellen, out _) || !short.TryParse(RfidBegin, out _) || !short.TryParse(RfidLaenge, out _))
            {
                // On a failed check the method returns before anything is written, so no partial
                // set of settings is stored.
                Services.MessageBox.SpeichernFehler();
                return;
            }

            // Barcode Ebernummer
            settingsDatabase.SaveItemAsync("BarcodeEberBeginn", EberBegin);
            settingsDatabase.SaveItemAsync("BarcodeEberStelligkeit", EberStellen);
            settingsDatabase.SaveItemAsync("BarcodeEberTiernrLaenge", EberLaenge);
            settingsDatabase.SaveItemAsync("SelectedBarcodeType", SelectedBarcodeTyp);
            settingsDatabase.SaveItemAsync("SelectedEberBarcode", SelectedBarcodes);
            // These conversions cannot fail here because all six values passed short.TryParse
            // above; for example "40000" is rejected there, being above 32767.
            TabViewEinstellungModel.BarcodeEberStelligkeit = Convert.ToInt16(EberStellen);
            TabViewEinstellungModel.BarcodeEberBeginn = Convert.ToInt16(EberBegin);
            TabViewEinstellungModel.BarcodeEberTiernrLaenge = Convert.ToInt16(EberLaenge);
            TabViewEinstellungModel.BarcodeType = SelectedBarcodeTyp;
            TabViewEinstellungModel.EberBarcode = SelectedBarcodes;


            // RFID Beginn
            settingsDatabase.SaveItemAsync("RFIDBeginn", RfidBegin);
            // RFID Stelligkeit
            settingsDatabase.SaveItemAsync("RFIDStelligkeit", RfidStellen);
            // RFID TiernrLaenge
            settingsDatabase.SaveItemAsync("RFIDTiernrLaenge", RfidLaenge);
            TabViewEinstellungModel.RFIDStellen = Convert.ToInt16(RfidStellen);
            TabViewEinstellungModel.RFIDBeginn = Convert.ToInt16(RfidBegin);
            TabViewEinstellungModel.RFIDLaenge = Convert.ToInt16(RfidLaenge);

            // Berichte
            settingsDatabase.SaveItemAsync("AnzahlTage", ReportBis);
            // The report day counts are stored and mirrored as plain text.
            TabViewEinstellungModel.AnzahlTage = ReportBis;
            settingsDatabase.SaveItemAsync("AnzahlTageBelegt", ReportBisBelegt);
            TabViewEinstellungModel.AnzahlTageBelegt = ReportBisBelegt;
            settingsDatabase.SaveItemAsync("AnzahlTageFerkel", ReportBisFerkel);
            TabViewEinstellungModel.AnzahlTageFerkel = ReportBisFerkel;
            settingsDatabase.SaveItemAsync("AnzahlTageAbgesetzt", ReportBisAbgesetzt);
            TabViewEinstellungModel.AnzahlTageAbgesetzt = ReportBisAbgesetzt;
            settingsDatabase.SaveItemAsync("AnzahlTageTKBis", TkBis);
            TabViewEinstellungModel.AnzahlTageTKBis = TkBis;
            settingsDatabase.SaveItemAsync("AnzahlTageTK", TkVon);
            TabViewEinstellungModel.AnzahlTageTK = TkVon;

            // Wochentage
            if (GruppeJahrLangWoche)
            {
                // Exactly one grouping is stored, taken from the first set flag.
                settingsDatabase.SaveItemAsync("BelegenGruppe", TabViewEinstellungModel.JahrVollWoche);
                TabViewEinstellungModel.BelegenGruppe = TabViewEinstellungModel.JahrVollWoche;
            }
            else if (GruppeJahrWoche)
            {
                settingsDatabase.SaveItemAsync("BelegenGruppe", TabViewEinstellungModel.JahrWoche);
                TabViewEinstellungModel.BelegenGruppe = TabViewEinstellungModel.JahrWoche;
            } 
            else if (GruppeWoche)
            {
                settingsDatabase.SaveItemAsync("BelegenGruppe", TabViewEinstellungModel.Woche);
                TabViewEinstellungModel.BelegenGruppe = TabViewEinstellungModel.Woche;
            }
            else
            {
                // With no flag set, JahrVollWoche is stored.
                settingsDatabase.SaveItemAsync("BelegenGruppe", TabViewEinstellungModel.JahrVollWoche);
                TabViewEinstellungModel.BelegenGruppe = TabViewEinstellungModel.JahrVollWoche;
            } 

            settingsDatabase.SaveItemAsync("ErsterWochenTag", SelectedWochentag);
            TabViewEinstellungModel.ErsterWochenTag = SelectedWochentag;

            // Sprache
            switch (SelectedSprache)
            {
                // Each display name maps to a stored code and a culture: "Standard" becomes
                // "default" and "Deutsch" becomes "de-DE", both using "de", while "Englisch"
                // becomes "en-GB" with "en". Any other selection stores nothing.
                case "Standard":
                    settingsDatabase.SaveItemAsync("language", "default");
                    TabViewEinstellungModel.Sprache = "default";
                    LocalizationResourceManager.SetCulture("de");
                    break;
                case "Deutsch":
                    settingsDatabase.SaveItemAsync("language", "de-DE");
                    TabViewEinstellungModel.Sprache = "de-DE";
                    LocalizationResourceManager.SetCulture("de");
                    break;
                case "Englisch":
                    settingsDatabase.SaveItemAsync("language", "en-GB");
                    TabViewEinstellungModel.Sprache = "en-GB";
                    LocalizationResourceManager.SetCulture("en");
                    break;
            }

            // The address is kept only while the check box is ticked; an unticked box stores an
            // empty string, which stops eMailSenden from sending.
            if (EmailChecked)
            {
                settingsDatabase.SaveItemAsync("email", Email);
                TabViewEinstellungModel.eMailBestaetigung = Email;
            }
            else
            {
                settingsDatabase.SaveItemAsync("email", "");
                TabViewEinstellungModel.eMailBestaetigung = "";
            }

            // The bools are stored with ToString, giving "True" or "False".
            settingsDatabase.SaveItemAsync("vornullen", RfidAutoNullen.ToString());
            TabViewEinstellungModel.vorNullen = RfidAutoNullen;
            settingsDatabase.SaveItemAsync("vornullenbarcode", EberAutoNullen.ToString());
            TabViewEinstellungModel.vorNullenBarcode = EberAutoNullen;

            // Erfolgreich gespeichert
            await Shell.Current.DisplayAlert(AppResources.MessageBox_Erfolgreich, AppResources.MessageBox_Datengespeichert, AppResources.MessageBox_OK);
        }



        /// <summary>
        /// Saves the breeding settings, both to the settings database and into
        /// TabViewEinstellungModel, after checking the numeric fields.
        /// </summary>
        [RelayCommand]
        private async Task ButtonSpeichernZucht()
        {
            SettingsDatabase settingsDatabase = new SettingsDatabase();

            // The age bounds and the ear-tag length are read as numbers when breeding animals are
            // listed and looked up, so nothing is stored unless all three are numbers.
            if (!short.TryParse(AlterVon, out _) || !short.TryParse(AlterBis, out _) || !int.TryParse(VKStellen, out _))
            {
                // Nothing is written when the check fails, so the stored age range and ear-tag
                // length stay together.
                Services.MessageBox.SpeichernFehler();
                return;
            }

            // Ansicht bei Vorgangsstufe Belegen
            settingsDatabase.SaveItemAsync("AnsichtZucht", SelectedIndexAnsicht);
            // Stores the index text rather than the display name; _EinstellungenLaden reads it
            // back with int.Parse.
            TabViewEinstellungModel.AnsichtZucht = SelectedIndexAnsicht;

            // Ausrichtung bei Vorgangsstufe Zahlen/Belegen
            settingsDatabase.SaveItemAsync("AurichtungZucht", SelectedIndexAusrichtung);
            // Key and static field differ in spelling, so whatever reads this value must use the
            // key exactly as written here.
            TabViewEinstellungModel.AusrichtungZucht = SelectedIndexAusrichtung;

            // Ausrichtung bei Vorgangsstufe Absetzen
            settingsDatabase.SaveItemAsync("feldZucht", SelectedIndexErstesFeld);
            TabViewEinstellungModel.feldZucht = SelectedIndexErstesFeld;


            // Check boxes are stored in lowercase, "true" or "false", which bool.Parse in
            // _EinstellungenLaden accepts.
            settingsDatabase.SaveItemAsync("ExterneTastatur", CheckBoxTastatur.ToString().ToLower());
            TabViewEinstellungModel.ExterneTastatur = CheckBoxTastatur.ToString().ToLower();
            settingsDatabase.SaveItemAsync("letzteVKOhrm", VKStart);
            TabViewEinstellungModel.letzteVKOhrm = VKStart;
            settingsDatabase.SaveItemAsync("VKLaenge", VKStellen);
            TabViewEinstellungModel.VKLaenge = VKStellen;
            settingsDatabase.SaveItemAsync("VKAuto", CheckBoxVKAuto.ToString().ToLower());
            TabViewEinstellungModel.VKAuto = CheckBoxVKAuto.ToString().ToLower();
            settingsDatabase.SaveItemAsync("AlterStart", AlterVon);
            TabViewEinstellungModel.AlterStart = AlterVon;
            settingsDatabase.SaveItemAsync("AlterEnde", AlterBis);
            TabViewEinstellungModel.AlterEnde = AlterBis;
            // SelectedGeschlecht must be non-empty; its first letter, lowercased, is stored, so
            // "Weiblich" gives "w".
            settingsDatabase.SaveItemAsync("Sex", SelectedGeschlecht.Substring(0, 1).ToLower());
            TabViewEinstellungModel.Sex = SelectedGeschlecht.Substring(0, 1).ToLower();

            // Erfolgreich gespeichert
            await Shell.Current.DisplayAlert(AppResources.MessageBox_Erfolgreich, AppResources.MessageBox_Datengespeichert, AppResources.MessageBox_OK);
        }

        /// <summary>
        /// Sends the upload confirmation mail, but only when a confirmation address is stored; an
        /// empty or all-blank address skips it.
        /// </summary>
        private void eMailSenden() 
        {
            if (TabViewEinstellungModel.eMailBestaetigung.Trim().Length > 0) {
                string betreff =  $"{AppResources.Einstellung_Email_Betreff} {Constants.BtrNr} {Constants.BtrName}";
                string inhalt = string.Format(AppResources.Einstellung_Email_Inhalt, Constants.BtrNr, Constants.BtrName);
                string emailEmpfaenger = TabViewEinstellungModel.eMailBestaetigung;

                // Both the subject and the body contain BtrNr and BtrName, so this has to run
                // before ButtonUebertragen clears them.
                Datentransfer.emailSenden(emailEmpfaenger, betreff, inhalt, null, false);
            }
        }
    }
}
