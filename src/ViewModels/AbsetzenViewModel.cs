/*
 * Backs the weaning screen of a sow. A typed or scanned number is resolved to the sow's key, and
 * _LoadData fills the fields from the downloaded tables, then lets pending records in
 * VorgaengeDatabase override them. Losses, transfers and anomalies are gathered as rows in the
 * static aAbgang; BerechnungFerkel builds the piglet balance from these rows, and
 * BerechnungSaeugetage counts the days from litter to weaning. Input is switched on at the end of
 * a load that passes the status checks. ButtonSpeichern replaces this sow's pending records and
 * saved weaning with new pending records keyed by _DsaId, so a load must come first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using zaldeTec.Data;
using zaldeTec.Models;
using zaldeTec.Platforms;
using zaldeTec.Resources.Languages;
using zaldeTec.Services;

namespace zaldeTec.ViewModels;

public partial class AbsetzenViewModel : BaseViewModel
{
    /// <summary>
    /// Shared with the VerlusteVersetzen screen, rows as in AbferkelnViewModel.aAbgang: kind
    /// ("Verluste", "Versetzen" or "Anomalien"), count, display text, code or sow id, flag, and
    /// "True" when the row is not yet saved.
    /// </summary>
    public static List<String[]> aAbgang = new List<String[]>();

    /// <summary>
    /// Holds the typed number until _LoadData replaces it with the id from Tier.GetTierId; an
    /// unknown number sets it to null and ends the load with no message from this class.
    /// </summary>
    [ObservableProperty]
    private String tierNrSelect = "";

    /// <summary>
    /// The page's remark field; a loaded record's remark is shown in it and saved with the record.
    /// </summary>
    [ObservableProperty]
    private string bemerkung = "";

    /// <summary>
    /// Text in dd.MM.yyyy. Every change recomputes Saeugetage through OnAbsDatumChanged, which the
    /// toolkit calls only when the value actually changes.
    /// </summary>
    [ObservableProperty]
    private string absDatum = "";

    partial void OnAbsDatumChanged(string value)
    {
        BerechnungSaeugetage();
    }

    /// <summary>
    /// Also feeds Saeugetage but has no change hook, so a new WurfDt is counted only at the next
    /// AbsDatum change or at the end of _LoadData.
    /// </summary>
    [ObservableProperty]
    private string wurfDt = "";

    /// <summary>
    /// Kept as typed text and saved unparsed to Para6; SelectedWeiblich likewise goes to Para7.
    /// </summary>
    [ObservableProperty]
    private string selectedAbgFerkel = "";

    [ObservableProperty]
    private string selectedWeiblich = "";

    /// <summary>
    /// Whole days from WurfDt to AbsDatum, e.g. "21" when weaning is three weeks after the litter;
    /// empty while either date does not parse.
    /// </summary>
    [ObservableProperty]
    private string saeugetage = "";

    /// <summary>
    /// Holds a "code - text" item. Saving keeps only the part before the first hyphen, so "12 -
    /// text" is stored as "12" and an empty value as "".
    /// </summary>
    [ObservableProperty]
    private string selectedKommentar1 = "";

    [ObservableProperty]
    private string selectedKommentar2 = "";

    /// <summary>
    /// Localized balance text, filled with total piglets, losses and transfers in that order.
    /// </summary>
    [ObservableProperty]
    private string ferkelberechnung = "";

    [ObservableProperty]
    private string ferkelGesamt = "";

    [ObservableProperty]
    private string verlusteGesamt = "";

    [ObservableProperty]
    private string versetzenGesamt = "";

    /// <summary>
    /// Suggestions for both comment fields, filled later by _LoadCombobox.
    /// </summary>
    [ObservableProperty]
    private List<String> kommentarItems = new List<String>();

    /// <summary>
    /// A string, not a bool. The constructor leaves it "False" unless the preselected animal loads;
    /// _LoadData sets "True" only at its end, after the status checks.
    /// </summary>
    [ObservableProperty]
    private string inputEnabled = "False";

    /// <summary>
    /// Static hand-over of an animal number. When it is non-empty at construction, the screen opens
    /// with that animal loaded; nothing in this class clears it.
    /// </summary>
    public static string TierNrAbsetzen = "";

    /// <summary>
    /// One access object per table; each is used here with the sow key.
    /// </summary>
    private VorgaengeDatabase vorgaengeDatabase;
    private AbfDatabase abfDatabase;
    private AbsDatabase absDatabase;
    private VerlDatabase verlDatabase;
    private VersDatabase versDatabase;
    private AnomDatabase anomDatabase;
    private StammSauDatabase stammSauDatabase;

    // Born alive of the current litter (downloaded or pending farrowing), the base of the balance.
    private string lebend = "";

    /// <summary>
    /// Key of the loaded sow, used by ButtonSpeichern for every delete and as Para4 of every
    /// record. It is set before the status checks, so a sow stopped there still holds it;
    /// felderLeeren resets it to 0.
    /// </summary>
    public int _DsaId;

    public AbsetzenViewModel()
    {
        InputEnabled = "True";
        _LoadTierItems(TierArtItems[SelectedSauArt].Name, Constants.Sort_Auswahl_Absetzen);

        vorgaengeDatabase = new VorgaengeDatabase();
        abfDatabase = new AbfDatabase();
        absDatabase = new AbsDatabase();
        verlDatabase = new VerlDatabase();
        versDatabase = new VersDatabase();
        anomDatabase = new AnomDatabase();
        stammSauDatabase = new StammSauDatabase();

        // _LoadCombobox is async void and not awaited, so KommentarItems may still be empty when
        // the constructor returns.
        _LoadCombobox();

        // Shows zeros until a sow is loaded.
        Ferkelberechnung = string.Format(LocalizationResourceManager.GetValue("Absetzen_Text_Ferkelbilanz"), "0", "0", "0");

        // This change runs BerechnungSaeugetage against the still empty WurfDt, so Saeugetage
        // stays empty.
        AbsDatum = System.DateTime.Now.ToString("dd.MM.yyyy");

        InputEnabled = "False";
        // A preselected number goes through the same checks and messages as a typed one.
        if(TierNrAbsetzen.Length > 0){
            TierNrSelect = TierNrAbsetzen;
            _LoadData();
        }
    }

    //--> Button
    [RelayCommand]
    private void SelectionChanged()
    {
        // SelectionChanged, Submit and BarcodeIcon all do the same thing: reload the animal now in
        // TierNrSelect.
        _LoadData();
    }

    [RelayCommand]
    private void Submit()
    {
        _LoadData();
    }

    [RelayCommand]
    public void SubmitKommentar1()
    {
        Boolean check = false;
        // CheckAutocomplete against list K_40 may rewrite the text; its out flag goes to
        // HasErrorKommentar1 for the field's error display.
        SelectedKommentar1 = Codes.CheckAutocomplete(SelectedKommentar1, "K_40", out check);
        HasErrorKommentar1 = check;
    }

    [ObservableProperty]
    private bool hasErrorKommentar1 = false;

    [RelayCommand]
    public void SubmitKommentar2()
    {
        Boolean check = false;
        SelectedKommentar2 = Codes.CheckAutocomplete(SelectedKommentar2, "K_40", out check);
        HasErrorKommentar2 = check;
    }

    [ObservableProperty]
    private bool hasErrorKommentar2 = false;

    [RelayCommand]
    public void BarcodeIcon()
    {
        _LoadData();
    }
    //<-- Button

    private void _LoadData(){

        String tierId = Services.Tier.GetTierId(TierNrSelect);
        TierNrSelect = tierId;
        if (tierId == null) {
            return;
        }

        CodeArt = TierArtItems[SelectedSauArt].Name;
        int DsaId = Services.Tier.GetDsaId(tierId, CodeArt);
        // 0 means no sow of the selected kind has this id; everything, including the number, is
        // cleared before the error is shown.
        if(DsaId == 0)
        {
            felderLeeren();
            Services.MessageBox.FehlerKeineSau(CodeArt, tierId);
            return;
        }
        // Clearing first, aAbgang included, keeps a reload from adding the same rows twice; it
        // also resets AbsDatum to today.
        felderLeerenDaten();

        _DsaId = DsaId;

        // Farrowing of the current litter: the downloaded one, overridden by a pending record.
        List<valtedor_abf> abfItem = abfDatabase.GetItemAsync(DsaId);
        if(abfItem.Count > 0)
        {
            valtedor_abf abf = abfItem.First();
            // WurfDat is parsed with the device culture and stored as dd.MM.yyyy for
            // BerechnungSaeugetage; an unparseable value leaves WurfDt empty.
            WurfDt = DateTime.TryParse(abf.WurfDat, out DateTime myDatum) ? myDatum.ToString("dd.MM.yyyy") : "";
            lebend = abf.leb.ToString();
        }
        // Only the first pending farrowing record is read: its Para5 becomes the litter date and
        // its Para6 the born-alive count.
        List<valtedor_vorgaenge> vorAbfItem = vorgaengeDatabase.GetItemAsync("Abferkeln", DsaId.ToString());
        if(vorAbfItem.Count > 0)
        {
            valtedor_vorgaenge item = vorAbfItem[0];
            if(item.Para5 != null && item.Para5.Trim().Length > 0)
            {
                WurfDt = item.Para5.Trim();
            }
            if(item.Para6 != null && item.Para6.Trim().Length > 0)
            {
                lebend = item.Para6.Trim();
            }
        }

        // Saved weaning values are set only when they hold a value.
        List<valtedor_abs> absItem = absDatabase.GetItemAsync(DsaId);
        if(absItem.Count > 0)
        {
            valtedor_abs abs = absItem.First();
            // DateTime.MinValue, and zero counts or codes, count as not set and leave the cleared
            // defaults in place.
            if(abs.AbsDat > DateTime.MinValue)
            {
                AbsDatum = abs.AbsDat.ToString("dd.MM.yyyy");
            }
            if(abs.abs > 0)
            {
                SelectedAbgFerkel = abs.abs.ToString();
            }
            if(abs.absw > 0)
            {
                SelectedWeiblich = abs.absw.ToString();
            }
            if(abs.AKom1 > 0)
            {
                // Built in the same "code - text" shape as the suggestions, so SubmitKommentar1
                // and saving can split the code back out.
                SelectedKommentar1 = abs.AKom1 + " - " + Codes.CodeToText(abs.AKom1, "K_40");
            }
            if(abs.AKom2 > 0)
            {
                SelectedKommentar2 = abs.AKom2 + " - " + Codes.CodeToText(abs.AKom2, "K_40");
            }
            if(abs.ABem != null && abs.ABem.Length > 0)
            {
                Bemerkung = abs.ABem;
            }
        }

        // Losses, transfers and anomalies saved in the downloaded tables are locked (true).
        foreach (valtedor_verl v in verlDatabase.GetItemAsync(DsaId))
        {
            // Each saved row has ten fixed slots. A slot with count 0 is empty, and every filled
            // slot becomes its own locked row.
            int[] anz = { v.Verl1Anz, v.Verl2Anz, v.Verl3Anz, v.Verl4Anz, v.Verl5Anz, v.Verl6Anz, v.Verl7Anz, v.Verl8Anz, v.Verl9Anz, v.Verl10Anz };
            int[] code = { v.Verl1Code, v.Verl2Code, v.Verl3Code, v.Verl4Code, v.Verl5Code, v.Verl6Code, v.Verl7Code, v.Verl8Code, v.Verl9Code, v.Verl10Code };
            for (int i = 0; i < anz.Length; i++)
            {
                if(anz[i] != 0)
                {
                    abgangEintragen("Verluste", anz[i].ToString(), Codes.CodeToText(code[i], "V_01"), code[i].ToString(), "", true);
                }
            }
        }
        foreach (valtedor_vers v in versDatabase.GetItemAsync(DsaId))
        {
            int[] anz = { v.Vers1Anz, v.Vers2Anz, v.Vers3Anz, v.Vers4Anz, v.Vers5Anz, v.Vers6Anz, v.Vers7Anz, v.Vers8Anz, v.Vers9Anz, v.Vers10Anz };
            int[] sau = { v.Vers1SauIntern, v.Vers2SauIntern, v.Vers3SauIntern, v.Vers4SauIntern, v.Vers5SauIntern, v.Vers6SauIntern, v.Vers7SauIntern, v.Vers8SauIntern, v.Vers9SauIntern, v.Vers10SauIntern };
            for (int i = 0; i < anz.Length; i++)
            {
                if(anz[i] != 0)
                {
                    // The sow id serves as the display value, which abgangEintragen turns into a
                    // sow number, and as the stored value.
                    abgangEintragen("Versetzen", anz[i].ToString(), sau[i].ToString(), sau[i].ToString(), "", true);
                }
            }
        }
        foreach (valtedor_anom v in anomDatabase.GetItemAsync(DsaId))
        {
            int[] anz = { v.Anom1Anz, v.Anom2Anz, v.Anom3Anz, v.Anom4Anz, v.Anom5Anz, v.Anom6Anz, v.Anom7Anz, v.Anom8Anz, v.Anom9Anz, v.Anom10Anz };
            int[] code = { v.Anom1Code, v.Anom2Code, v.Anom3Code, v.Anom4Code, v.Anom5Code, v.Anom6Code, v.Anom7Code, v.Anom8Code, v.Anom9Code, v.Anom10Code };
            for (int i = 0; i < anz.Length; i++)
            {
                if(anz[i] != 0)
                {
                    abgangEintragen("Anomalien", anz[i].ToString(), Codes.CodeToText(code[i], "A_01"), code[i].ToString(), "", true);
                }
            }
        }

        // Pending records are read after the saved tables, so their values overwrite them.
        List<valtedor_vorgaenge> vorAbsItem = vorgaengeDatabase.GetItemAsync("Absetzen", DsaId.ToString());
        if(vorAbsItem.Count > 0)
        {
            valtedor_vorgaenge item = vorAbsItem[0];
            if(item.Para5 != null && item.Para5.Trim().Length > 0)
            {
                AbsDatum = item.Para5.Trim();
            }
            if(item.Para6 != null && item.Para6.Trim().Length > 0)
            {
                SelectedAbgFerkel = item.Para6.Trim();
            }
            if(item.Para7 != null && item.Para7.Trim().Length > 0)
            {
                SelectedWeiblich = item.Para7.Trim();
            }
            if(item.Para8 != null && item.Para8.Trim().Length > 0)
            {
                // The stored code must be numeric: Convert.ToInt16 turns it into the key for its
                // text and throws on anything else.
                SelectedKommentar1 = item.Para8.Trim() + " - " + Codes.CodeToText(Convert.ToInt16(item.Para8.Trim()), "K_40");
            }
            if(item.Para9 != null && item.Para9.Trim().Length > 0)
            {
                SelectedKommentar2 = item.Para9.Trim() + " - " + Codes.CodeToText(Convert.ToInt16(item.Para9.Trim()), "K_40");
            }
            if(item.Para10 != null && item.Para10.Trim().Length > 0)
            {
                Bemerkung = item.Para10.Trim();
            }
        }

        // Pending rows are not yet saved (false).
        foreach (valtedor_vorgaenge item in vorgaengeDatabase.GetItemAsync("Verluste", DsaId.ToString()))
        {
            abgangAusVorgang("Verluste", item, "V_01");
        }
        foreach (valtedor_vorgaenge item in vorgaengeDatabase.GetItemAsync("Versetzen", DsaId.ToString()))
        {
            abgangAusVorgang("Versetzen", item, "");
        }
        foreach (valtedor_vorgaenge item in vorgaengeDatabase.GetItemAsync("Anomalien", DsaId.ToString()))
        {
            abgangAusVorgang("Anomalien", item, "A_01");
        }

        //IN-Versetzen: pending transfers of other sows to this one, in any of the first nine
        // count/target pairs (Para5/6 through Para21/22), with the count negated.
        for (int p = 5; p <= 21; p += 2)
        {
            // Aliasing the matched count column as Para5 puts each row's count in the same
            // property, whichever pair matched; Para4 carries the sending sow's id. For p = 9 the
            // query reads Para9 where Para10 equals this sow's key.
            List<valtedor_vorgaenge> vorVersItemIn = vorgaengeDatabase.QueryAsync<valtedor_vorgaenge>("SELECT Para" + p + " AS Para5,Para4 FROM valtedor_vorgaenge where Para1='Versetzen' and Para" + (p + 1) + "='" + DsaId.ToString() + "';");
            foreach (valtedor_vorgaenge item in vorVersItemIn)
            {
                // 3 piglets moved in from another sow become -3 here.
                int iAnzahl = Convert.ToInt16(item.Para5) * -1;
                // A row is added only when checkVersetzenDoppelt returns false for this count, the
                // sending sow and the rows gathered so far.
                if (zaldeTec.Data.VersDatabase.checkVersetzenDoppelt(iAnzahl, item.Para4, aAbgang) == false)
                {
                    abgangEintragen("Versetzen", iAnzahl.ToString(), item.Para4, item.Para4, "", false);
                }
            }
        }

        // Only a suckling sow can be weaned. The other states stop here with their message and
        // leave the input disabled.
        valtedor_StammSau stammSauItem = stammSauDatabase.GetItemAsync(DsaId);
        // With no master record, or one without Sau, the checks are skipped and the load goes on.
        // All fields and rows are already filled before these checks, so the data of a stopped sow
        // stays on screen.
        if (stammSauItem != null && stammSauItem.Sau != null)
        {
            if (stammSauItem.Status_aktuell == (int)Constants.Status.Zuchtlaeufer)
            {
                Services.MessageBox.FehlerZuchtlaufer(CodeArt, TierNrSelect);
                return;
            }
            if (stammSauItem.Status_aktuell == (int)Constants.Status.abgesetzt)
            {
                Services.MessageBox.FehlerAbgesetzt(CodeArt, TierNrSelect);
                return;
            }
            if (stammSauItem.Status_aktuell == (int)Constants.Status.traechtig)
            {
                Services.MessageBox.FehlerBelegt(CodeArt, TierNrSelect);
                return;
            }
            if (stammSauItem.Status_aktuell == (int)Constants.Status.Abgang)
            {
                Services.MessageBox.FehlerAbgang(CodeArt, TierNrSelect);
                return;
            }
        }

        // Saeugetage is recomputed here because WurfDt may have changed while AbsDatum did not.
        BerechnungSaeugetage();
        BerechnungFerkel();
        InputEnabled = "True";
        KeyboardHelper.HideKeyboard();
    }

    /// <summary>
    /// Recounts the balance when the page shows again, so rows that another screen changed in the
    /// static aAbgang are included.
    /// </summary>
    public void OnAppearing()
    {
        BerechnungFerkel();
    }

    /// <summary>
    /// A weaning date before the litter date gives a negative count.
    /// </summary>
    private void BerechnungSaeugetage()
    {
        // Both dates are held as "dd.MM.yyyy", whatever the device's culture.
        Saeugetage = DateTime.TryParseExact(WurfDt, "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime wurf)
            && DateTime.TryParseExact(AbsDatum, "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime abs) ? (abs - wurf).Days.ToString() : "";
    }

    // The balance as Abferkeln computes it: born alive + transfers - losses.
    private void BerechnungFerkel(){
        // Worked example: lebend "12", loss rows 1 and 2, and transfer rows 3 and -2 give losses
        // 3, transfers 1 and a total of 12 + 1 - 3 = 10. Anomaly rows are not counted, and kinds
        // match case-insensitively after trimming. A non-numeric lebend leaves the total at 0
        // while both sums are still shown.
        int iVerlust = 0;
        int iVersetzen = 0;
        int iFerkel = 0;

        foreach (String[] myAbgang in aAbgang)
        {
            if (myAbgang[0].Trim().ToLower() == "verluste")
            {
                iVerlust = iVerlust + Convert.ToInt16(myAbgang[1].Trim());
            }

            if (myAbgang[0].Trim().ToLower() == "versetzen")
            {
                iVersetzen = iVersetzen + Convert.ToInt16(myAbgang[1].Trim());
            }
        }

        int value;
        if (int.TryParse(lebend.Trim(), out value))
        {
            iFerkel = value + iVersetzen - iVerlust;
        }

        FerkelGesamt = iFerkel.ToString();
        VerlusteGesamt = iVerlust.ToString();
        VersetzenGesamt = iVersetzen.ToString();

        Ferkelberechnung = string.Format(LocalizationResourceManager.GetValue("Absetzen_Text_Ferkelbilanz"), iFerkel, iVerlust, iVersetzen);
    }

    //-->Send Button
    [RelayCommand]
    private async Task ButtonSpeichern()
    {
        valtedor_vorgaenge vorgang = new valtedor_vorgaenge();

        // Pending records and the saved weaning of this sow are replaced by the screen's state.
        vorgaengeDatabase.DeleteVorgang("Absetzen", _DsaId.ToString());
        vorgaengeDatabase.DeleteVorgang("Anomalien", _DsaId.ToString());
        vorgaengeDatabase.DeleteVorgang("Verluste", _DsaId.ToString());
        vorgaengeDatabase.DeleteVorgang("Versetzen", _DsaId.ToString());
        absDatabase.DeleteItem(_DsaId);

        // Para2 is the save time; Para3 is "0" in every record written here.
        vorgang.Para1 = "Absetzen";
        vorgang.Para2 = System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
        vorgang.Para3 = "0";
        vorgang.Para4 = _DsaId.ToString();
        vorgang.Para5 = AbsDatum;
        vorgang.Para6 = SelectedAbgFerkel;
        vorgang.Para7 = SelectedWeiblich;
        vorgang.Para8 = SelectedKommentar1.Split("-")[0].Trim();
        vorgang.Para9 = SelectedKommentar2.Split("-")[0].Trim();
        vorgang.Para10 = Bemerkung;

        vorgaengeDatabase.SaveItemAsync(vorgang);

        // Losses, transfers and anomalies as Abferkeln writes them; a saved table is cleared only
        // when entries of its kind exist.
        List<String[]> itemsVerluste = aAbgang.Where(x => x[0].Trim().ToLower() == "verluste").ToList();
        if(itemsVerluste.Count > 0)
        {
            // The new record takes every row of the kind, including locked ones read from the
            // saved table, so the deleted table's entries carry over; rows after the tenth are not
            // written by vorgangAbgang.
            verlDatabase.DeleteItem(_DsaId);
            vorgaengeDatabase.SaveItemAsync(vorgangAbgang("Verluste", itemsVerluste));
        }
        List<String[]> itemsVersetzen = aAbgang.Where(x => x[0].Trim().ToLower() == "versetzen").ToList();
        if(itemsVersetzen.Count > 0)
        {
            versDatabase.DeleteItem(_DsaId);
            // Incoming rows from other sows are written too, with their negative count and the
            // sending sow's id.
            vorgaengeDatabase.SaveItemAsync(vorgangAbgang("Versetzen", itemsVersetzen));
        }
        List<String[]> itemsAnomalien = aAbgang.Where(x => x[0].Trim().ToLower() == "anomalien").ToList();
        if(itemsAnomalien.Count > 0)
        {
            anomDatabase.DeleteItem(_DsaId);
            vorgaengeDatabase.SaveItemAsync(vorgangAbgang("Anomalien", itemsAnomalien));
        }

        // Resets the number, key and input switch, and replaces aAbgang with an empty list.
        felderLeeren();
        Services.MessageBox.SpeichernOK();
    }
    //<-- Send Button

    /// <summary>
    /// One record of a loss kind: at most ten (count, code or sow id) pairs, as in the saved
    /// tables, in Para5/6 through Para23/24.
    /// </summary>
    private valtedor_vorgaenge vorgangAbgang(String sArt, List<String[]> items)
    {
        valtedor_vorgaenge vorgang = new valtedor_vorgaenge();
        vorgang.Para1 = sArt;
        vorgang.Para2 = System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
        vorgang.Para3 = "0";
        vorgang.Para4 = _DsaId.ToString();
        // Column 1 of a row is the count and column 3 the code or sow id. Unused pairs become "",
        // which abgangAusVorgang skips on reload. Three rows fill Para5 through Para10.
        vorgang.Para5 = items.Count > 0 ? items[0][1] : "";
        vorgang.Para6 = items.Count > 0 ? items[0][3] : "";
        vorgang.Para7 = items.Count > 1 ? items[1][1] : "";
        vorgang.Para8 = items.Count > 1 ? items[1][3] : "";
        vorgang.Para9 = items.Count > 2 ? items[2][1] : "";
        vorgang.Para10 = items.Count > 2 ? items[2][3] : "";
        vorgang.Para11 = items.Count > 3 ? items[3][1] : "";
        vorgang.Para12 = items.Count > 3 ? items[3][3] : "";
        vorgang.Para13 = items.Count > 4 ? items[4][1] : "";
        vorgang.Para14 = items.Count > 4 ? items[4][3] : "";
        vorgang.Para15 = items.Count > 5 ? items[5][1] : "";
        vorgang.Para16 = items.Count > 5 ? items[5][3] : "";
        vorgang.Para17 = items.Count > 6 ? items[6][1] : "";
        vorgang.Para18 = items.Count > 6 ? items[6][3] : "";
        vorgang.Para19 = items.Count > 7 ? items[7][1] : "";
        vorgang.Para20 = items.Count > 7 ? items[7][3] : "";
        vorgang.Para21 = items.Count > 8 ? items[8][1] : "";
        vorgang.Para22 = items.Count > 8 ? items[8][3] : "";
        vorgang.Para23 = items.Count > 9 ? items[9][1] : "";
        vorgang.Para24 = items.Count > 9 ? items[9][3] : "";
        return vorgang;
    }

    /// <summary>
    /// Adds the (count, code or sow id) pairs of a pending record; an empty or "0" count is
    /// skipped. sListe is the code list of the display text ("" for Versetzen: the sow id).
    /// </summary>
    private void abgangAusVorgang(String sArt, valtedor_vorgaenge item, String sListe)
    {
        String[] p = { item.Para5, item.Para6, item.Para7, item.Para8, item.Para9, item.Para10, item.Para11, item.Para12, item.Para13,
            item.Para14, item.Para15, item.Para16, item.Para17, item.Para18, item.Para19, item.Para20, item.Para21, item.Para22, item.Para23, item.Para24 };
        // The twenty columns form ten pairs: p[i] is a count and p[i + 1] its code or sow id.
        for (int i = 0; i < p.Length; i += 2)
        {
            if(p[i] != null && p[i].Trim().Length > 0 && p[i].Trim() != "0")
            {
                // With a list name the code is turned into its text. For Versetzen the raw id is
                // passed on, and abgangEintragen looks up the sow number.
                String sGrund = sListe.Length > 0 ? Codes.CodeToText(Convert.ToInt16(p[i + 1]), sListe) : p[i + 1];
                abgangEintragen(sArt, p[i], sGrund, p[i + 1], "", false);
            }
        }
    }

    /// <summary>
    /// abgangEintragen("Verluste", "2", text, "5", "", true) appends ["Verluste", "2", text, "5",
    /// "", "False"]; column 5 is the negation of bSave.
    /// </summary>
    private void abgangEintragen(String sArt, String sAnzahl, String sGrund, String sValue, String sFlag, Boolean bSave){
        String[] mySg = new string[6];
        mySg[0] = sArt;
        mySg[1] = sAnzahl;
        // For transfers, the display text is the sow number looked up from the id.
        if(sArt == "Versetzen"){
            mySg[2] = Services.Tier.getSauNr(sGrund, "Saunummer");
        }
        else{
            mySg[2] = sGrund;
        }
        mySg[3] = sValue;
        mySg[4] = sFlag;
        mySg[5] = (!bSave).ToString();

        aAbgang.Add(mySg);
    }

    private async void _LoadCombobox()
    {
        // Assigning the awaited list raises the change notice, so the comment fields get their
        // items once the list arrives.
        KommentarItems = await ComboboxItems.getKommentarAbsetzen();
    }

    /// <summary>
    /// Full reset: felderLeerenDaten plus the number, the input switch and the key.
    /// felderLeerenDaten alone keeps those three for a reload.
    /// </summary>
    private void felderLeeren()
    {
        felderLeerenDaten();
        TierNrSelect = "";
        InputEnabled = "False";
        _DsaId = 0;
    }

    private void felderLeerenDaten()
    {
        WurfDt = "";
        SelectedAbgFerkel = "";
        SelectedWeiblich = "";
        Saeugetage = "";
        SelectedKommentar1 = "";
        SelectedKommentar2 = "";
        Bemerkung = "";
        lebend = "";
        // AbsDatum is set after WurfDt was cleared, so any recompute it triggers leaves Saeugetage
        // empty.
        AbsDatum = System.DateTime.Now.ToString("dd.MM.yyyy");
        FerkelGesamt = "";
        VerlusteGesamt = "";
        VersetzenGesamt = "";
        Ferkelberechnung = string.Format(LocalizationResourceManager.GetValue("Absetzen_Text_Ferkelbilanz"), 0, 0, 0);
        // A new list is assigned rather than the old one cleared, so a reference taken earlier
        // keeps its rows.
        aAbgang = new List<String[]>();
    }
}
