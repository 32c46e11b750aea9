/*
 * Shows and records two daily entries per sow: a TK control result and a heat (brunst)
 * observation, keyed by the sow's internal id and the control date. A tier number that is typed or
 * scanned goes through _LoadData. That method resolves the ids, refuses sows in blocking states,
 * fills the display fields from the sow and production tables and preselects any entries already
 * stored for that date. The two save commands each delete the matching valtedor_vorgaenge rows,
 * insert one new row and clear the form. Saving relies on the _DsaId set by a successful load, and
 * InputEnabled becomes "True" only at the end of that load.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DevExpress.Maui.Editors;
using DevExpress.Maui.Core;
using zaldeTec.Data;
using zaldeTec.Models;
using zaldeTec.Services;
using System.Collections.Generic;

using zaldeTec.Resources.Languages;
using zaldeTec.Platforms;

namespace zaldeTec.ViewModels;

public partial class TKViewModel : BaseViewModel
{
    /// <summary>
    /// Tab captions taken from the localized resources when the view model is created.
    /// </summary>
    public string TabTitelTK = AppResources.TK_Tab_TK;
    public string TabTitelBrunst = AppResources.TK_Tab_Brunst;

    /// <summary>
    /// Database wrappers created in the constructor; valtedor_vorgaenge rows for both entry kinds
    /// go through vorgaengeDatabase.
    /// </summary>
    private VorgaengeDatabase vorgaengeDatabase;
    private StammSauDatabase stammSauDatabase;
    private SkSauenItemDatabase skSauItemDatabase;
    private SkProdItemDatabase skProdItemDatabase;

    /// <summary>
    /// Para6 codes for a brunst entry; ButtonSpeichernRausche writes them and _LoadData maps them
    /// back to the four heat flags.
    /// </summary>
    public const string DEFAULT = "1";     // nicht verwendet = default
    public const string OHNE = "2";     // kein Symptom
    public const string ROETUNG = "3";     // Rötung
    public const string DULDUNG= "4";     // Duldung
    public const string BELEGAKTION = "5";     // Belegaktion

    /// <summary>
    /// Internal sow id of the last successful load; felderLeeren sets it to zero, and both saves
    /// write it to Para4.
    /// </summary>
    public int _DsaId;

    [ObservableProperty]
    private string tierNr = "";

    [ObservableProperty]
    private string tierNrSelect = "";   // muss leer sein um die Tiernr zu prüfen richtige Tiernummer wird mit tierID bestimmt

    [ObservableProperty]
    private string alter = "";
    [ObservableProperty]
    private bool positiv;
    [ObservableProperty]
    private bool fraglich;
    [ObservableProperty]
    private bool negativ;
    [ObservableProperty]
    private bool keinSymptom;
    [ObservableProperty]
    private bool duldung;
    [ObservableProperty]
    private bool roetung;
    [ObservableProperty]
    private bool belegaktion;
    [ObservableProperty]
    private string belegdatum = "";
    [ObservableProperty]
    private string wurfdatum = "";
    [ObservableProperty]
    private string wurfnummer = "";
    [ObservableProperty]
    private string absetzdatum = "";
    [ObservableProperty]
    private string statustext = "";
    [ObservableProperty]   
    private string kontrolldatum;
    /// <summary>
    /// Kept as the text "True" or "False" rather than a bool; it is set to "True" only at the end
    /// of a complete load.
    /// </summary>
    [ObservableProperty]
    private string inputEnabled = "False";

    public TKViewModel()
    {
        InputEnabled = "False";
        // Runs before the databases below are created, using the sow type list and selection from
        // the base view model.
        _LoadTierItems(TierArtItems[SelectedSauArt].Name, Constants.Sort_Auswahl_TK_Kontrolle);

        vorgaengeDatabase = new VorgaengeDatabase();
        stammSauDatabase = new StammSauDatabase();
        skSauItemDatabase = new SkSauenItemDatabase();
        skProdItemDatabase = new SkProdItemDatabase();
        Positiv  = false;
        // Starting state is "questionable" for the control and "no symptom" for heat; felderLeeren
        // restores the same control defaults.
        Fraglich = true;
        Negativ  = false;
        KeinSymptom= true;
        Duldung  = false;
        Roetung  = false;
        Belegaktion = false;
        // The control date is kept as "dd.MM.yyyy" text, the same form stored in Para5 and used in
        // every lookup and delete.
        Kontrolldatum = DateTime.Now.ToString("dd.MM.yyyy");


    }
    /// <summary>
    /// Re-runs the full load for the current TierNrSelect; Submit and BarcodeIcon do the same.
    /// </summary>
    [RelayCommand]
    void SelectionChanged()
    {
        Console.WriteLine("SelectionChanged");
        _LoadData();

    }
    [RelayCommand]
    void Submit()
    {
        Console.WriteLine("Submit");
        _LoadData();
        
    }

    // Hochkommas für SQL-Texte verdoppeln
    private static string SqlText(string text)
    {
        // Doubles single quotes so the text can sit inside a quoted SQL literal, e.g. a'b becomes
        // a''b; null becomes an empty string.
        return (text ?? "").Replace("'", "''");
    }

    async void _LoadData()
    {

        // The entered number is replaced by the resolved tier id; when that is null the field is
        // set to null and the load stops with nothing else changed.
        var tier_id = Services.Tier.GetTierId(TierNrSelect);
        TierNrSelect = tier_id;
        if (tier_id == null) return;

        CodeArt = TierArtItems[SelectedSauArt].Name;

        // Sau in valteDor_skSauen getDsaId

        var dsa_id = Services.Tier.GetDsaId(tier_id, CodeArt);
        // When no sow of this type matches, the form is cleared first, so _DsaId is zero and input
        // stays locked, and then the error is shown.
        if (dsa_id == 0)
        {
            felderLeeren();
            Services.MessageBox.FehlerKeineSau(CodeArt, tier_id);
            return;
        }
        _DsaId = dsa_id;
        InputEnabled = "False"; // until the checks below pass, so a refused sow cannot be saved with the previous sow's input

        // Sau in valteDor_skStammSau finden 
        // --> Status prüfen
        var stammSau = stammSauDatabase.GetItemAsync(dsa_id);
        // The status checks run only when a master record with a sow exists; each blocking status
        // shows its message and stops the load with input still disabled.
        if (stammSau != null && stammSau.Sau != null)
        {

            if (stammSau.Status_aktuell == (int)Constants.Status.Zuchtlaeufer)   // zuchtläufer
            {
                Services.MessageBox.FehlerZuchtlaufer(CodeArt, tier_id);
                return;
            }
            if (stammSau.Status_aktuell == (int)Constants.Status.abgesetzt)   // Abgesetzt
            {
                Services.MessageBox.FehlerAbgesetzt(CodeArt, tier_id);
                return;
            }
            if (stammSau.Status_aktuell == 4)   // ist führend d.h. unserer Zulauf
            {
                Services.MessageBox.FehlerFerkelfuehrend(CodeArt, tier_id);
                return;
            }
            if (stammSau.Status_aktuell == (int)Constants.Status.Abgang)   // ist Abgg
            {
                Services.MessageBox.FehlerAbgang(CodeArt, tier_id);
                return;
            }

        }

        // Sau in valteDor_skSauen finden 
        var skSau = skSauItemDatabase.GetItemAsync(dsa_id);
        // Belegdatum ermitteln und anzeigen
        var skProdSau = skProdItemDatabase.GetLastItem(dsa_id);

        // Status und Stattag
        Statustext = $"{skSau.Status} ({skSau.StatTag})";
        // Belegung
        DateTime SkProd_BelDat;

        // Each date column is parsed leniently; text that does not parse leaves the display field
        // empty instead of failing.
        if (!DateTime.TryParse(skProdSau.BelDat, out SkProd_BelDat))
            Belegdatum = "";
        else
            Belegdatum =SkProd_BelDat.ToString("dd.MM.yyyy") ?? "";

        // Wurfdatum , WurfNr 
        DateTime SkProd_WurfDat;

        if (!DateTime.TryParse(skProdSau.WurfDat, out SkProd_WurfDat))
            Wurfdatum = "";
        else
            Wurfdatum = SkProd_WurfDat.ToString("dd.MM.yyyy");

        // Shows the BelNr of the last production record as the litter number.
        Wurfnummer = skProdSau.BelNr.ToString();

        // Abswetzdatum
        DateTime SkProd_AbsDat;
        if (!DateTime.TryParse(skProdSau.AbsDat, out SkProd_AbsDat))
            Absetzdatum = "";
        else
            Absetzdatum = SkProd_AbsDat.ToString("dd.MM.yyyy");

        // Alter
        DateTime gebDat_DateTime = new DateTime(1900, 1, 1);
        // On a parse failure TryParse sets the date to DateTime.MinValue, overwriting the 1900
        // start value, so the check below leaves the age empty.
        DateTime.TryParse(skSau.GebDat, out gebDat_DateTime);

        if (gebDat_DateTime > DateTime.Parse("01.01.1950"))
        {
            TimeSpan diff = DateTime.Now - gebDat_DateTime;
            if (diff.Days > 365)
            {
                // Over a year, the age is shown in years to one decimal: 500 days gives 500 / 365
                // ≈ 1.37, rounded to 1.4 and written with the current culture's decimal separator.
                // At 365 days or less it stays in days, e.g. "200 Tage".
                Alter = Math.Round((diff.Days / 365.0f), 1).ToString() + " Jahre";
            }
            else
            {
                Alter = diff.Days.ToString() + " Tage";
            }
        }
        else
        {
            Alter = "";
        }

        // Vorbelegung der Auswahl aus Datenbank
        List<Models.valtedor_vorgaenge> listVorgaenge;
        List<Models.valtedor_vorgaenge> listBrunst;

        // Finds any TK result already saved for this sow on the control date; the first row in
        // Para2 text order decides the preselection.
        listVorgaenge = vorgaengeDatabase.QueryAsync<Models.valtedor_vorgaenge>("SELECT * from valtedor_vorgaenge WHERE Para4='" + _DsaId + "' AND " +
            "Para1='TK_Kontrolle' " +  "AND Para5='"+ SqlText(Kontrolldatum)+"' order by Para2");

        // With no stored row the three flags keep their current values. Codes "1", "2" and "3" map
        // to positive, questionable and negative, and any other code clears all three.
        if (listVorgaenge != null && listVorgaenge.Count() > 0)
        {
            if (listVorgaenge[0].Para6 == "1")
            {
                Positiv = true;
                Fraglich = false;
                Negativ = false;
            }
            else if (listVorgaenge[0].Para6 == "2")
            {
                Positiv = false;
                Fraglich = true;
                Negativ = false;
            }
            else if (listVorgaenge[0].Para6 == "3")
            {
                Positiv = false;
                Fraglich = false;
                Negativ = true;
            }
            else
            {
                Positiv = false;
                Fraglich = false;
                Negativ = false;
            }
        }

        // Same lookup for heat entries, mapped through the OHNE, DULDUNG, ROETUNG and BELEGAKTION
        // codes; unknown codes fall back to no symptom.
        listBrunst = vorgaengeDatabase.QueryAsync<Models.valtedor_vorgaenge>("SELECT * from valtedor_vorgaenge WHERE Para4='" + _DsaId + "' AND " +
            "Para1='brunst' AND Para5='"+ SqlText(Kontrolldatum) + "' order by Para2");

        if (listBrunst != null && listBrunst.Count() > 0)
        {
            if (listBrunst[0].Para6 == OHNE)
            {
                KeinSymptom = true;
                Duldung = false;
                Roetung = false;
                Belegaktion = false;
            }
            else if (listBrunst[0].Para6 == DULDUNG)
            {
                KeinSymptom = false;
                Duldung = true;
                Roetung = false;
                Belegaktion = false;
            }
            else if (listBrunst[0].Para6 == ROETUNG)
            {
                KeinSymptom = false;
                Duldung = false;
                Roetung = true;
                Belegaktion = false;
            }
            else if (listBrunst[0].Para6 == BELEGAKTION)
            {
                KeinSymptom = false;
                Duldung = false;
                Roetung = false;
                Belegaktion = true;
            }
            else
            {
                KeinSymptom = true;
                Duldung = false;
                Roetung = false;
                Belegaktion = false;
            }
        }

        // Reached only after every check passed and both preselections ran, so input unlocks just
        // for a fully loaded sow.
        InputEnabled = "True";

        KeyboardHelper.HideKeyboard();

    }

    [RelayCommand]
    async Task ButtonSpeichernRausche()
    {

        // Speichern

        Console.WriteLine("Speichern");
        // Deleting first means each save replaces the heat row for this sow and control date
        // instead of adding another.
        Models.valtedor_vorgaenge vorgaenge = new Models.valtedor_vorgaenge();
        // Löschen event vorhandene Einträge
        vorgaengeDatabase.QueryAsync<Models.valtedor_vorgaenge>("DELETE from valtedor_vorgaenge WHERE Para4='" + _DsaId +
            "' AND Para1='brunst' AND Para5='"+ SqlText(Kontrolldatum)+"'");

        // The flags are checked in a fixed order, so if several are set the first wins:
        // KeinSymptom, then Duldung, then Roetung, then Belegaktion. If none is set, DEFAULT is
        // stored.
        string symptom_gefunden = DEFAULT;
        if (KeinSymptom) symptom_gefunden = OHNE;
        else if (Duldung) symptom_gefunden = DULDUNG;
        else if (Roetung)  symptom_gefunden = ROETUNG;
        else if (Belegaktion) symptom_gefunden = BELEGAKTION;
        else symptom_gefunden = DEFAULT;

        // An unparseable control date is stored as today's date.
        if (!DateTime.TryParse(Kontrolldatum, out DateTime kontrollDatum))
            kontrollDatum = DateTime.Now;

        vorgaenge.Para1 = "brunst";
        // Para2 holds the save time to the second and is the sort key when entries are read back.
        vorgaenge.Para2 = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
        vorgaenge.Para3 = "0";
        vorgaenge.Para4 = _DsaId.ToString();
        // Stored with the date only, the "dd.MM.yyyy" text that the delete above and the brunst
        // lookup in _LoadData compare Para5 against.
        vorgaenge.Para5 = kontrollDatum.ToString("dd.MM.yyyy");
        vorgaenge.Para6 = symptom_gefunden;

        vorgaengeDatabase.SaveItemAsync(vorgaenge);

        // Clears the sow and control flags and locks input; the heat flags keep their values for
        // the next sow.
        felderLeeren();

        MessageBox.SpeichernOK();

    }

    [RelayCommand]
    async Task ButtonSpeichern()
    {

        // Speichern

        Console.WriteLine("Speichern");
        Models.valtedor_vorgaenge vorgaenge = new Models.valtedor_vorgaenge();
        // Löschen event vorhandene Einträge
        vorgaengeDatabase.QueryAsync<Models.valtedor_vorgaenge>("DELETE from valtedor_vorgaenge WHERE Para4='" + _DsaId +
            "' AND Para1='TK_Kontrolle' AND Para5='"+ SqlText(Kontrolldatum)+"'");

        // With none of the three flags set, Para6 is stored empty, and a later load maps that to
        // all three flags off.
        string kontrolle_ergebnis = "";
        if (Positiv) kontrolle_ergebnis = "1";
        else if (Fraglich) kontrolle_ergebnis = "2";
        else if (Negativ) kontrolle_ergebnis = "3";

        if (!DateTime.TryParse(Kontrolldatum, out DateTime kontrollDatum))
            kontrollDatum = DateTime.Now;

        vorgaenge.Para1 = "TK_Kontrolle";
        vorgaenge.Para2 = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
        vorgaenge.Para3 = "0";
        vorgaenge.Para4 = _DsaId.ToString();
        vorgaenge.Para5 = kontrollDatum.ToString("dd.MM.yyyy");
        vorgaenge.Para6 = kontrolle_ergebnis;

        vorgaengeDatabase.SaveItemAsync(vorgaenge);

        felderLeeren();

        MessageBox.SpeichernOK();

    }
    /// <summary>
    /// Resets the form after a save or a failed lookup; the heat flags and display fields such as
    /// dates and age are left as they are.
    /// </summary>
    public void felderLeeren()
    {
        TierNrSelect = "";
        _DsaId = 0;
        Positiv = false;
        Fraglich = true;
        Negativ = false;
        InputEnabled = "False";
    }

    /// <summary>
    /// Logs the sow type and the entered number, then loads like the other two commands.
    /// </summary>
    [RelayCommand]
    public void BarcodeIcon()
    {


        Console.WriteLine(TierArtItems[SelectedSauArt].Name + ":" + TierNrSelect);
        _LoadData();

    }
}
