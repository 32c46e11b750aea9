/*
 * Records a mating (Belegen) for a sow. _LoadData turns the entered animal number into a sow id,
 * works out which of up to three boar slots comes next, and enables input only when the sow passes
 * the checks. EberDaten_eintragen fills boar details from a scanned barcode, the stock boar table
 * or the KB boar table, and sets the sperm-tube and data-exchange codes. ButtonSpeichern writes
 * one valtedor_vorgaenge record, choosing its boar fields from the slot number. _DsaId,
 * _AnzahlBelegen and the two KB codes are shared state: _LoadData and the boar lookups set them,
 * saving reads them, and felderLeeren resets them.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using zaldeTec.Data;
using zaldeTec.Models;
using zaldeTec.Resources.Languages;
using zaldeTec.Services;
using static zaldeTec.Models.Constants;
using static zaldeTec.Models.TabViewEinstellungModel;

namespace zaldeTec.ViewModels;

public partial class BelegenViewModel : BaseViewModel
{
    /// <summary>
    /// Each store is created once in the constructor and used by the load, boar-lookup and save
    /// steps below.
    /// </summary>
    private VorgaengeDatabase vorgaengeDatabase;
    private BelegungDatabase belegungDatabase;
    private StammSauDatabase stammSauDatabase;
    private KBEberDatabase kBEberDatabase;
    private StammEberDatabase stammEberDatabase;
    /// <summary>
    /// Sow id of the current selection, 0 when none; it is written to Para4 on save.
    /// </summary>
    public int _DsaId;

    /// <summary>
    /// These three flags take the error result of Codes.CheckAutocomplete from the matching Submit
    /// command.
    /// </summary>
    [ObservableProperty]
    private bool hasErrorKommentar1;

    [ObservableProperty]
    private bool hasErrorKommentar2;

    [ObservableProperty]
    private bool hasErrorTechniker;


    /// <summary>
    /// EberNrFocus is raised once a sow passes every check in _LoadData; HerkunftFocus is raised
    /// when a boar number is found in no table.
    /// </summary>
    public event EventHandler EberNrFocus;
    public event EventHandler HerkunftFocus;
    public event EventHandler InfoClicked;

    /// <summary>
    /// The 1-based number of the next mating action for the sow, from getAnzahlSauBelegungen.
    /// Values 1 to 3 pick the group of boar fields filled on save.
    /// </summary>
    public int _AnzahlBelegen = 1;
    /// <summary>
    /// Set only by the KB boar lookup: the scan code and codeset "10". Otherwise they stay "" and
    /// "0". Saved into Para33–35 and Para36–38 for the current slot.
    /// </summary>
    private string _SpermaTubeCode = "";
    private string _DatenaustauschCodeset = "0";

    [ObservableProperty]
    string selectedKommentar1 = "";

    [ObservableProperty]
    string selectedKommentar2 = "";

    [ObservableProperty]
    string selectedBesArt = "";

    [ObservableProperty]
    string selectedEberArt = "";

    [ObservableProperty]
    string selectedHerkunft = "";

    [ObservableProperty]
    string selectedKBTechniker = "";

    [ObservableProperty]
    string selectedBucht = "";

    [ObservableProperty]
    string tierNr = "";

    [ObservableProperty]
    string tierNrSelect = "";

    [ObservableProperty]
    string anzahlBelegaktion = "";

    [ObservableProperty]
    string datum = "";

    [ObservableProperty]
    string gruppe = "";

    [ObservableProperty]
    string ebernr = "";

    [ObservableProperty]
    string besStat = "";

    [ObservableProperty]
    string art = "";

    [ObservableProperty]
    string herkunft = "";

    [ObservableProperty]
    string anzahl = "";

    [ObservableProperty]
    string kB = "";

    [ObservableProperty]
    string bucht = "";

    [ObservableProperty]
    string bemerkung = "";

    [ObservableProperty]
    string besamungsart = "";

    [ObservableProperty]
    string kommentar1 = "";

    [ObservableProperty]
    string kommentar2 = "";

    [ObservableProperty]
    List<string> kommentarItems = new();

    [ObservableProperty]
    List<string> besArtItems = new();

    [ObservableProperty]
    List<string> eberArtItems = new();

    [ObservableProperty]
    List<string> herkunftItems = new();

    [ObservableProperty]
    List<string> kBTechnikerItems = new();

    [ObservableProperty]
    List<string> buchtItems = new();

    [ObservableProperty]
    List<string> stammEber = new();

    /// <summary>
    /// These enable flags are held as the text "True" or "False" rather than as bools.
    /// </summary>
    [ObservableProperty]
    string inputEnabled = "False";

    [ObservableProperty]
    string besArtInputEnabled = "False";

    [ObservableProperty]
    string besStatInputEnabled = "False";

    [ObservableProperty]
    string herkunftInputEnabled = "False";

    [ObservableProperty]
    public string eberNummer = "";


    /// <summary>
    /// Input is switched on only while the animal list loads, and is left off until a sow passes
    /// _LoadData.
    /// </summary>
    public BelegenViewModel()
    {
        InputEnabled = "True";
        _LoadTierItems(TierArtItems[SelectedSauArt].Name, Constants.Sort_Auswahl_Belegen_Alle);

        vorgaengeDatabase = new VorgaengeDatabase();
        belegungDatabase = new BelegungDatabase();
        stammSauDatabase = new StammSauDatabase();
        kBEberDatabase = new KBEberDatabase();
        stammEberDatabase = new StammEberDatabase();

        _LoadCombobox();

        SelectedEberArt = "";
        SelectedHerkunft = "";
        SelectedBesArt = "";
        SelectedKBTechniker = "";
        SelectedBucht = "";
        SelectedKommentar1 = "";
        SelectedKommentar2 = "";

        Anzahl = "";
        Ebernr = "";
        Gruppe = "";
        Bemerkung = "";

        // Setting Datum runs OnDatumChanged, so the Gruppe cleared just above is at once refilled
        // from today's date.
        Datum = DateTime.Now.ToString("dd.MM.yyyy");
        InputEnabled = "False";
        if (TierNrBelegen.Length > 0) //Belegen wurde von der Sau6-Widget aufgerufen; Widget hat TierNr ermittelt 
        {
            TierNrSelect = TierNrBelegen;
            _LoadData();
        }
    }

    /// <summary>
    /// The constructor reads this once; a nonempty value makes the new instance load that animal
    /// immediately.
    /// </summary>
    public static string TierNrBelegen = "";

    #region Oberflaecheninteraktion

    [RelayCommand]
    private void SelectionChanged()
    {
        Console.WriteLine("SelectionChanged");
        _LoadData();
    }

    /// <summary>
    /// Selection change, submit and the barcode icon all rerun the same sow lookup.
    /// </summary>
    [RelayCommand]
    private void Submit()
    {
        Console.WriteLine("Submit");
        _LoadData();
    }

    [RelayCommand]
    private void SubmitEber()
    {
        Console.WriteLine("SubmitEber");
        EberDaten_eintragen();
    }

    /// <summary>
    /// Entries are first normalised, then reduced to their code, and then saved under the slot
    /// given by _AnzahlBelegen.
    /// </summary>
    [RelayCommand]
    private async Task ButtonSpeichern()
    {
        bool hasError = false;
        // Only the text before the first hyphen is kept, trimmed: an entry "3 - Station" gives the
        // code "3". Art comes from BesStat, not from an Art entry.
        Art = Codes.CheckAutocomplete(BesStat, "B_01", out hasError).Split("-")[0].Trim();
        Herkunft = Codes.CheckAutocomplete(SelectedHerkunft, "E_01", out hasError).Split("-")[0].Trim();
        Besamungsart = Codes.CheckAutocomplete(SelectedBesArt, "X_BA", out hasError).Split("-")[0].Trim();
        KB = Codes.CheckAutocomplete(SelectedKBTechniker, "B_03", out hasError).Split("-")[0].Trim();
        Bucht = Codes.CheckAutocomplete(SelectedBucht, "B_02", out hasError).Split("-")[0].Trim();
        Kommentar1 = Codes.CheckAutocomplete(SelectedKommentar1, "K_20", out hasError).Split("-")[0].Trim();
        Kommentar2 = Codes.CheckAutocomplete(SelectedKommentar2, "K_20", out hasError).Split("-")[0].Trim();

        Console.WriteLine("Speichern");
        var vorgang = new valtedor_vorgaenge();
        vorgang.Para1 = "Belegen";
        vorgang.Para2 = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
        vorgang.Para3 = "0"; //Ausgeführt
        vorgang.Para4 = _DsaId.ToString();
        // Datum is produced as "dd.MM.yyyy" and read in that form, whatever the phone's date order.
        vorgang.Para5 = DateTime.ParseExact(Datum, "dd.MM.yyyy", CultureInfo.InvariantCulture).ToString("dd.MM.yyyy");

        // A value other than 1, 2 or 3 leaves Para6–20 and Para33–38 unset.
        switch (_AnzahlBelegen)
        {
            case 1:
                vorgang.Para6 = Ebernr;
                vorgang.Para7 = Art;
                vorgang.Para8 = Besamungsart;
                vorgang.Para9 = Herkunft;
                vorgang.Para10 = Anzahl;
                vorgang.Para33 = _SpermaTubeCode;
                vorgang.Para36 = _DatenaustauschCodeset;
                break;
            case 2:
                vorgang.Para11 = Ebernr;
                vorgang.Para12 = Art;
                vorgang.Para13 = Besamungsart;
                vorgang.Para14 = Herkunft;
                vorgang.Para15 = Anzahl;
                vorgang.Para34 = _SpermaTubeCode;
                vorgang.Para37 = _DatenaustauschCodeset;
                break;
            case 3:
                vorgang.Para16 = Ebernr;
                vorgang.Para17 = Art;
                vorgang.Para18 = Besamungsart;
                vorgang.Para19 = Herkunft;
                vorgang.Para20 = Anzahl;
                vorgang.Para35 = _SpermaTubeCode;
                vorgang.Para38 = _DatenaustauschCodeset;
                break;
        }

        vorgang.Para21 = Gruppe;
        vorgang.Para22 = KB;
        vorgang.Para23 = Bucht;
        // Para24 to Para28 are always written blank.
        vorgang.Para24 = "";
        vorgang.Para25 = "";
        vorgang.Para26 = "";
        vorgang.Para27 = "";
        vorgang.Para28 = "";
        vorgang.Para29 = Kommentar1;
        vorgang.Para30 = Kommentar2;
        vorgang.Para31 = Bemerkung;
        vorgang.Para32 = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");

        vorgaengeDatabase.SaveItemAsync<valtedor_vorgaenge>(vorgang);
        // Clears the sow and its id but keeps the boar number, Anzahl, Gruppe and Bemerkung, so
        // the same boar data can be saved for the next sow.
        felderLeeren();
        MessageBox.SpeichernOK();
    }

    [RelayCommand]
    public void SubmitKommentar1()
    {
        bool hasError = false;
        // The entry is replaced with the normalised result of CheckAutocomplete, and the flag
        // shows whether it matched a K_20 code.
        SelectedKommentar1 = Codes.CheckAutocomplete(SelectedKommentar1, "K_20", out hasError);
        HasErrorKommentar1 = hasError;
    }

    [RelayCommand]
    public void SubmitKommentar2()
    {
        bool hasError = false;
        SelectedKommentar2 = Codes.CheckAutocomplete(SelectedKommentar2, "K_20", out hasError);
        HasErrorKommentar2 = hasError;
    }

    [RelayCommand]
    public void SubmitTechniker()
    {
        bool hasError = false;
        SelectedKBTechniker = Codes.CheckAutocomplete(SelectedKBTechniker, "B_03", out hasError);
        HasErrorTechniker = hasError;
    }

    [RelayCommand]
    public void BarcodeIcon()
    {
        Console.WriteLine(TierArtItems[SelectedSauArt].Name + ":" + TierNrSelect);
        _LoadData();
    }



    #endregion Oberflaecheninteraktion

    private async void _LoadData()
    {
        // The normalised number is written back even when it is null.
        string? TierNrTemp = Tier.GetTierId(TierNrSelect);
        TierNrSelect = TierNrTemp;

        if (TierNrTemp == null)
            return;

        CodeArt = TierArtItems[SelectedSauArt].Name;
        int DsaId_Temp = Tier.GetDsaId(TierNrTemp, CodeArt);
        // An id of 0 means no sow of this type has that number; the fields are cleared and an
        // error is shown.
        if (DsaId_Temp == 0)
        {
            felderLeeren();
            MessageBox.FehlerKeineSau(CodeArt, TierNrTemp);
            return;
        }
        _DsaId = DsaId_Temp;
        InputEnabled = "False"; // until the checks below pass, so a refused sow cannot be saved with the previous sow's input

        // Gruppe is computed from today only when empty, so a group typed in or derived from Datum
        // is kept.
        if (Gruppe.Trim().Length == 0)
            Gruppe = Tier.SauGruppeErmitteln(DateTime.Now);

        // Pruefung wieviele Aktionen (belegen) besteht
        _AnzahlBelegen = getAnzahlSauBelegungen();
        // Also copies Bemerkung, the comments, KB and Bucht from the sow's latest mating into the
        // form.
        AnzahlBelegaktion = string.Format(LocalizationResourceManager.GetValue("Belegen_Info_Belegaktion"), _AnzahlBelegen);

        // Pruefung auf max. Anzahl der Eber  
        if (_AnzahlBelegen > 3)
        {
            // A fourth boar is refused and input stays disabled.
            await Shell.Current.DisplayAlert(LocalizationResourceManager.GetValue("Allgemein_Fehler"), LocalizationResourceManager.GetValue("Belegen_Info_AnzahlDrei"), LocalizationResourceManager.GetValue("Allgemein_OK"));
            return;
        }

        // Wenn die Sau ferkelfuehrend ist und noch nicht abgesetzt ist
        valtedor_StammSau stammSau = stammSauDatabase.GetItemAsync(_DsaId);
        if (stammSau != null && stammSau.Status_aktuell == 4)
        {
            // A sow with status 4 is refused unless at least one "Absetzen" operation exists for
            // her id.
            List<valtedor_vorgaenge> vorgaenge = vorgaengeDatabase.GetItemAsync("Absetzen", _DsaId.ToString());
            if (vorgaenge.Count < 1)
            {
                await Shell.Current.DisplayAlert(LocalizationResourceManager.GetValue("Allgemein_Fehler"), String.Format(LocalizationResourceManager.GetValue("Belegen_Info_Ferkelfuehrend"), CodeArt, TierNrSelect), LocalizationResourceManager.GetValue("Allgemein_OK"));
                return;
            }
        }

        if (Anzahl.Trim().Length == 0)
            Anzahl = "1";

        InputEnabled = "True";
        EberNrFocus?.Invoke(this, EventArgs.Empty);
    }
    /// <summary>
    /// Reads the sow's first mating record and returns the slot for the next boar. When Datum lies
    /// within six days of BelDat, the highest filled boar slot counts. Example: Eber1Nr and Eber2Nr
    /// filled, Datum two days later, gives 2 and a return value of 3. With BelDat 01.03 and Datum
    /// 08.03, the date is past 07.03, so the mating counts as new and 1 is returned. No record, or
    /// an unparseable BelDat, also returns 1.
    /// </summary>
    private int getAnzahlSauBelegungen()
    {
        bool UmrauschenfehlerBelegen = false;
        int erg = 0;

        List<valtedor_bel> sauBelegungen = belegungDatabase.GetItemAsync(_DsaId);
        if (sauBelegungen.Count > 0)
        {
            Bemerkung = sauBelegungen.FirstOrDefault().BBem;
            Kommentar1 = sauBelegungen.FirstOrDefault().BKom1;
            Kommentar2 = sauBelegungen.FirstOrDefault().BKom2;

            // KbTech and Bucht are stored as numeric codes and shown as their code text; a blank
            // code gives "".
            KB = sauBelegungen.FirstOrDefault().KbTech.Trim().Length > 0 ? Codes.CodeToText(Convert.ToInt32(sauBelegungen.FirstOrDefault().KbTech), "B_03") : "";
            Bucht = sauBelegungen.FirstOrDefault().Bucht.Trim().Length > 0 ? Codes.CodeToText(Convert.ToInt32(sauBelegungen.FirstOrDefault().Bucht), "B_02") : "";

            // BelDat is parsed with the device culture, while Datum is read as "dd.MM.yyyy".
            if (DateTime.TryParse(sauBelegungen.FirstOrDefault().BelDat, out DateTime _BelDat))
            {
                // Beim Eintritt in die Beläkgen Aktion wird geprueft, ob die Sau umgerauscht hat; ist das Belegungsdatum älter als 6 Tage wird 
                // die Belegung als neue Belegung gewertet. Zu dem wird gleich danach die Frage gestellt ob die Sau umgerauscht hat.
                if (DateTime.ParseExact(Datum, "dd.MM.yyyy", CultureInfo.InvariantCulture) <= _BelDat.AddDays(6))
                {
                    // Each later line overrides the one before, so the highest filled slot wins.
                    erg = sauBelegungen.FirstOrDefault().Eber1Nr.ToString().Trim().Length > 0 ? 1 : erg;
                    erg = sauBelegungen.FirstOrDefault().Eber2Nr.ToString().Trim().Length > 0 ? 2 : erg;
                    erg = sauBelegungen.FirstOrDefault().Eber3Nr.ToString().Trim().Length > 0 ? 3 : erg;
                }
                else
                {
                    UmrauschenfehlerBelegen = true;
                    erg = 0;
                }
            }
        }

        if (UmrauschenfehlerBelegen)
        {
            // The dialog task is discarded, so the count is returned without waiting for the user.
            _ = Shell.Current.DisplayAlert(AppResources.Allgemein_Fehler, AppResources.Belegen_MessageBox_Umrauschen, AppResources.Allgemein_OK);
            UmrauschenfehlerBelegen = false;
            erg = 0;
        }

        return erg + 1;
    }

    /// <summary>
    /// Looks up the KB boar table by the given field. Exactly one match fills the boar number,
    /// origin, station, mating type "1 - KB", the scan code and codeset "10", and enables the three
    /// inputs. No match or several matches return false with the codes reset to "0" and "".
    /// </summary>
    private bool Eber_kbeber_eintragen(string EberNummer, string SuchFeld, string BesStation)
    {
        _DatenaustauschCodeset = "0";
        _SpermaTubeCode = "";
        List<valtedor_kbeber> kbeber = kBEberDatabase.GetItemAsync(EberNummer, SuchFeld);
        if (kbeber.Count > 0)
        {
            if (kbeber.Count > 1)
            {
                // max. Anzahl KB Eber mit dieser Nummer ist 1
                return false;
            }

            _DatenaustauschCodeset = "10";
            _SpermaTubeCode = kbeber[0].Scancode.Length > 0 ? kbeber[0].Scancode : "";

            Ebernr = kbeber[0].Eber;
            // Herk and BesStation are parsed with Convert.ToInt16; a non-numeric value throws
            // FormatException.
            Herkunft = kbeber[0].Herk + " - " + Codes.CodeToText(Convert.ToInt16(kbeber[0].Herk), "E_01");
            SelectedHerkunft = kbeber[0].Herk + " - " + Codes.CodeToText(Convert.ToInt16(kbeber[0].Herk), "E_01");
            BesStat = kbeber[0].BesStation + " - " + Codes.CodeToText(Convert.ToInt16(kbeber[0].BesStation), "B_01");
            SelectedBesArt = "1" + " - " + "KB";

            BesArtInputEnabled = "True";
            BesStatInputEnabled = "True";
            HerkunftInputEnabled = "True";
            return true;
        }
        return false;
    }

    /// <summary>
    /// Tries the sources in order: a full-length barcode against KB scan codes, then the stock boar
    /// table, then KB boar numbers. If all fail, it falls back to a bought-in boar with station
    /// code 3 and mating type 1. An empty boar number does nothing.
    /// </summary>
    private void EberDaten_eintragen()
    {
        string eberNummer = "";
        bool ConvertToBarcode;
        _DatenaustauschCodeset = "0";
        _SpermaTubeCode = "";
        string Barcode = "";

        if (Ebernr.Length < 1)
            return;
        else
            eberNummer = Ebernr;

        // Wenn Eberetikettennummer, dann diese um den Teil des Barcodes 
        // reduzieren, da in gesamter Stammdatenbank ebenfalls nur 8-stellige Eberetikettennummern vorhanden sind.
        if (eberNummer.Length == BarcodeEberStelligkeit)
        {
            ConvertToBarcode = true;
            Barcode = eberNummer;
            // The Constants start positions are 1-based, hence the -1. Leading zeros are kept only
            // when vorNullenBarcode is set.
            eberNummer = eberNummer.Substring(BarcodeEberBeginn - 1, BarcodeEberTiernrLaenge);
            eberNummer = vorNullenBarcode ? eberNummer : eberNummer.TrimStart('0');
            // Writing back shows the shortened number in the entry; the full barcode is still used
            // for the KB scan-code search.
            Ebernr = eberNummer;
        }
        else
        {
            ConvertToBarcode = false;
            Barcode = "";
        }

        if (ConvertToBarcode == true)
        {
            // wenn Barcode im KB-Bestand vorhanden, daten automatisch eintragen
            if (Eber_kbeber_eintragen(Barcode, "Scancode_valtedor", ""))
                return;
        }

        if (eberNummer.Length == RFIDStellen)
        {
            // Only the local search number is cut to the RFID part; Ebernr keeps the full entry.
            eberNummer = eberNummer.Substring(RFIDBeginn - 1, RFIDLaenge);
        }

        List<valtedor_StammEber> StammEber = stammEberDatabase.GetItemAsync(eberNummer);
        if (StammEber.Count > 0)
        {
            // A stock boar sets only origin and mating type; the enable flags and KB codes are
            // left as they were.
            int _Herkunft = StammEber[0].Herk;
            int _BesArt = StammEber[0].BesArt;
            SelectedHerkunft = _Herkunft + " - " + Codes.CodeToText(_Herkunft, "E_01");
            SelectedBesArt = _BesArt + " - " + Codes.CodeToText(_BesArt, "X_BA");
            return;
        }

        if (Eber_kbeber_eintragen(eberNummer, "Eber", ""))
            return;


        // Belegung mit von extern eingekauftem Eber
        BesStat = "3" + " - " + Codes.CodeToText(3, "B_01");
        SelectedBesArt = "1" + " - " + Codes.CodeToText(1, "X_BA");

        // Focus moves to the origin entry while its input flag is set to "False" and the other two
        // to "True".
        HerkunftFocus?.Invoke(this, EventArgs.Empty);

        BesArtInputEnabled = "True";
        BesStatInputEnabled = "True";
        HerkunftInputEnabled = "False";

    }

    /// <summary>
    /// Called from the constructor without being awaited, so the lists arrive after the constructor
    /// has finished. Each assignment raises its own property change.
    /// </summary>
    private async void _LoadCombobox()
    {
        StammEber = ComboboxItems.getStammEber();
        KommentarItems = await ComboboxItems.getKommentarBelegenItems();
        BesArtItems = await ComboboxItems.getBesArtItems();
        EberArtItems = await ComboboxItems.getEberArtItems();
        HerkunftItems = await ComboboxItems.getHerkunftItems();
        KBTechnikerItems = await ComboboxItems.getKBTechnikerItems();
        BuchtItems = await ComboboxItems.getBuchtItems();
    }

    /// <summary>
    /// Resets only sow-specific state and the KB codes; boar, quantity, group, remark and origin
    /// entries stay filled.
    /// </summary>
    private void felderLeeren()
    {
        TierNrSelect = "";
        SelectedBucht = "";
        SelectedKommentar1 = "";
        SelectedKommentar2 = "";
        AnzahlBelegaktion = "";

        InputEnabled = "False";
        _DsaId = 0;
        _DatenaustauschCodeset = "0";
        _SpermaTubeCode = "";
    }

    partial void OnDatumChanged(string oldValue, string newValue)
    {
        // Datum must be in "dd.MM.yyyy" form, or ParseExact throws FormatException; each valid
        // change recomputes Gruppe from that date.
        Gruppe = Tier.SauGruppeErmitteln(DateTime.ParseExact(newValue, "dd.MM.yyyy", CultureInfo.InvariantCulture));
    }

}
