/*
 * Loads, shows, balances and saves the data of one DsaId for the Abferkeln screen. TierNrSelect is
 * resolved to a DsaId, saved rows from the abf, verl, vers and anom tables are read, and pending
 * valtedor_vorgaenge records for the same DsaId are laid over them. Each Verluste, Versetzen and
 * Anomalien entry is kept as a string array in the static aAbgang list, which BerechnungFerkel
 * sums into the balance shown in Ferkelberechnung. ButtonSpeichern replaces the pending records of
 * the loaded DsaId with new ones built from the bound fields and aAbgang, then clears the screen.
 * Saving writes under whatever _DsaId holds, so _DsaId has to be set by a successful _LoadData
 * first.
 */
using System;
using System.Collections.Generic;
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

public partial class AbferkelnViewModel : BaseViewModel
{
    /// <summary>
    /// Static, so all instances share it. Each entry is the six-element array built by
    /// abgangEintragen: [0] kind (Verluste, Versetzen or Anomalien), [1] count as text, [2] display
    /// text, [3] the code or id that is saved, [4] a flag, [5] "False" for rows from the saved
    /// tables and "True" for rows from pending records. felderLeeren and felderLeerenDaten assign a
    /// new list instead of clearing this one.
    /// </summary>
    public static List<String[]> aAbgang = new List<String[]>();
    
    [ObservableProperty]
    private string tierNr = "";

    /// <summary>
    /// Holds the typed or scanned number until _LoadData replaces it with the id from
    /// Services.Tier.GetTierId. The error messages and BarcodeIcon use it, and felderLeeren empties
    /// it.
    /// </summary>
    [ObservableProperty]
    private String tierNrSelect = "";

    [ObservableProperty]
    private string bemerkung = "";
    
    /// <summary>
    /// The counts are bound as text; BerechnungFerkel and ButtonSpeichern take them as strings, and
    /// only SelectedLebend is parsed for the balance.
    /// </summary>
    [ObservableProperty]
    private string selectedLebend = "";

    /// <summary>
    /// The toolkit calls this after SelectedLebend is set to a new value. A blank or
    /// whitespace-only value skips the recalculation, so the "" set by felderLeeren and
    /// felderLeerenDaten does not call BerechnungFerkel.
    /// </summary>
    partial void OnSelectedLebendChanged(string value)
    {
        if (value.Trim().Length > 0)
        {
            BerechnungFerkel();
        }
    }

    [ObservableProperty]
    private string selectedTot = "";
    
    [ObservableProperty]
    private string selectedMumien = "";
    
    [ObservableProperty]
    private string selectedKommentar1 = "";
    
    [ObservableProperty]
    private string selectedKommentar2 = "";
    
    /// <summary>
    /// Display text from the localized Abferkeln_Text_Ferkelbilanz format, filled with the totals
    /// in the order Ferkel, Verluste, Versetzen.
    /// </summary>
    [ObservableProperty]
    private string ferkelberechnung = "";
    
    /// <summary>
    /// Text in dd.MM.yyyy form. It starts as today's date and is stored in Para5 of the Abferkeln
    /// record on save. Neither reset method touches it.
    /// </summary>
    [ObservableProperty]
    private string abfDatum = "";
    
    /// <summary>
    /// Set by _LoadData to 115 days after the first BelDat of the belegung rows. Only shown, not
    /// saved by this class.
    /// </summary>
    [ObservableProperty]
    private string sollAbfDatum = "";
    
    /// <summary>
    /// FerkelGesamt, VerlusteGesamt and VersetzenGesamt are written as text by BerechnungFerkel
    /// only.
    /// </summary>
    [ObservableProperty]
    private string ferkelGesamt = "";
    
    [ObservableProperty]
    private string verlusteGesamt = "";

    [ObservableProperty]
    private string versetzenGesamt = "";

    /// <summary>
    /// Filled asynchronously by _LoadCombobox, possibly after the constructor has returned.
    /// </summary>
    [ObservableProperty]
    private List<String> kommentarItems = new List<String>();

    /// <summary>
    /// Choice list "0" to "19", filled once in the constructor.
    /// </summary>
    [ObservableProperty]
    private List<String> anzahlItems = new List<String>();

    /// <summary>
    /// Kept as the text "True" or "False". The constructor, felderLeeren and the end of a
    /// successful _LoadData switch it.
    /// </summary>
    [ObservableProperty]
    private string inputEnabled = "False";
    
    /// <summary>
    /// Hand-over value: when it is non-empty at construction, the new instance preselects it and
    /// loads it at once. Nothing in this class clears it, so each later instance loads the same
    /// value again.
    /// </summary>
    public static string TierNrAbferkeln = "";
    
    /// <summary>
    /// One helper per table, created in the constructor. Their GetItemAsync calls return lists or
    /// items directly, so _LoadData reads them without awaiting.
    /// </summary>
    private VorgaengeDatabase vorgaengeDatabase;
    private AbfDatabase abfDatabase;
    private VerlDatabase verlDatabase;
    private VersDatabase versDatabase;
    private AnomDatabase anomDatabase;
    private BelegungDatabase belDatabase;
    private StammSauDatabase stammSauDatabase;
    
    /// <summary>
    /// Id of the loaded record, set by _LoadData only when the lookup gives a non-zero id.
    /// ButtonSpeichern deletes and writes all records under this value, and felderLeeren resets it
    /// to 0.
    /// </summary>
    public int _DsaId;

    public AbferkelnViewModel()
    {
        InputEnabled = "True";
        // _LoadTierItems comes from BaseViewModel and is given the name of the currently selected
        // TierArtItems entry and Constants.Sort_Auswahl_Abferkeln.
        _LoadTierItems(TierArtItems[SelectedSauArt].Name, Constants.Sort_Auswahl_Abferkeln);
        
        vorgaengeDatabase = new VorgaengeDatabase();
        abfDatabase = new AbfDatabase();
        verlDatabase = new VerlDatabase();
        versDatabase = new VersDatabase();
        anomDatabase = new AnomDatabase();
        belDatabase = new BelegungDatabase();
        stammSauDatabase = new StammSauDatabase();
        
        // _LoadCombobox is async void, so the constructor goes on as soon as it reaches its first
        // await.
        _LoadCombobox();
        
        Ferkelberechnung = string.Format(LocalizationResourceManager.GetValue("Abferkeln_Text_Ferkelbilanz"), "0", "0", "0");
        
        AbfDatum = System.DateTime.Now.ToString("dd.MM.yyyy");
        
        // The float counter yields "0" through "19" through ToString. Add changes the existing
        // list, so no property-changed notification is raised for AnzahlItems.
        for(float i = 0;i <= 19; i++){
            AnzahlItems.Add(i.ToString());
        }
        
        InputEnabled = "False";
        // Loading comes last because _LoadData needs every database helper created above.
        if(TierNrAbferkeln.Length > 0){
            TierNrSelect = TierNrAbferkeln;
            _LoadData();
        }

    }
    
    //--> Button
    [RelayCommand]
    private void SelectionChanged()
    {
        // SelectionChanged, Submit and BarcodeIcon all reload through _LoadData, which reads
        // TierNrSelect for the lookup.
        System.Console.WriteLine("SelectionChanged");
        _LoadData();
    }

    [RelayCommand]
    private void Submit()
    {
        System.Console.WriteLine("Submit");
        _LoadData();
    }

    [RelayCommand]
    public void SubmitKommentar1()
    {
        Boolean check = false;
        // Codes.CheckAutocomplete with list K_30 returns the text to show and reports through
        // check, which is passed on to HasErrorKommentar1 for the view.
        SelectedKommentar1 = Codes.CheckAutocomplete(SelectedKommentar1, "K_30", out check);
        HasErrorKommentar1 = check;
    }
    
    /// <summary>
    /// Set only by SubmitKommentar1; loading and clearing the fields do not reset it.
    /// </summary>
    [ObservableProperty]
    private bool hasErrorKommentar1 = false;

    [RelayCommand]
    public void SubmitKommentar2()
    {
        Boolean check = false;
        // Same handling as SubmitKommentar1, with the result going to SelectedKommentar2 and
        // HasErrorKommentar2.
        SelectedKommentar2 = Codes.CheckAutocomplete(SelectedKommentar2, "K_30", out check);
        HasErrorKommentar2 = check;
    }
    
    [ObservableProperty]
    private bool hasErrorKommentar2 = false;
    
    [RelayCommand]
    public void BarcodeIcon()
    {
        System.Console.WriteLine(TierArtItems[SelectedSauArt].Name + ":" + TierNrSelect);
        _LoadData();
    }
    //<-- Button

    private async void _LoadData(){
        
        // Callers of this async void method do not wait for it. Every database call below returns
        // its result directly, so the method runs synchronously up to the Absetzen alert, the only
        // await.
        String tierId = Services.Tier.GetTierId(TierNrSelect);
        // TierNrSelect is overwritten before the null check, so an unknown number leaves the field
        // null and loading stops without a message.
        TierNrSelect = tierId;
        if (tierId == null) {
            return;
        }

        CodeArt = TierArtItems[SelectedSauArt].Name;
        int DsaId = Services.Tier.GetDsaId(tierId, CodeArt);
        // An id of 0 means nothing was found for this id and CodeArt. felderLeeren then also
        // empties TierNrSelect, aAbgang and _DsaId before the error message.
        if(DsaId == 0)
        {
            felderLeeren();
            Services.MessageBox.FehlerKeineSau(CodeArt, tierId);
            return;
        }
        // felderLeerenDaten keeps TierNrSelect but starts a fresh aAbgang, so entries from the
        // previous id never mix with the ones loaded now.
        felderLeerenDaten();

        _DsaId = DsaId;
        // Only the first abf row is used. Each value is copied only when it is non-zero or
        // non-empty, so a zero count keeps the "" set by felderLeerenDaten.
        List<valtedor_abf> abfItem = abfDatabase.GetItemAsync(DsaId);
        if(abfItem.Count > 0)
        {
            valtedor_abf abf = abfItem.First();
            if(abf != null){
                
                if(abf.WurfDat.Length > 0)
                {
                    // An unparseable WurfDat makes AbfDatum empty instead of throwing; a parsed
                    // one is shown as dd.MM.yyyy.
                    AbfDatum = DateTime.TryParse(abf.WurfDat, out DateTime myDatum) ? myDatum.ToString("dd.MM.yyyy") : "" ;
                }
                if(abf.leb > 0)
                {
                    SelectedLebend = abf.leb.ToString();
                }
                if(abf.tot > 0)
                {
                    SelectedTot = abf.tot.ToString();
                }
                if(abf.Mumien > 0)
                {
                    SelectedMumien = abf.Mumien.ToString();
                }
                if(abf.WKom1.Length > 0)
                {
                    SelectedKommentar1 = abf.WKom1;
                }
                if(abf.WKom2.Length > 0)
                {
                    SelectedKommentar2 = abf.WKom2;
                }
                if(abf.WBem.Length > 0)
                {
                    Bemerkung = abf.WBem;
                }
            }
        
            // The verl, vers and anom tables are read only when an abf row exists. Each row has
            // ten count/code slots; a slot is taken when its count text is not "0", and the true
            // bSave argument puts "False" into [5].
            List<valtedor_verl> verlItems = verlDatabase.GetItemAsync(DsaId);
            if(verlItems.Count > 0)
            {
                foreach (valtedor_verl itemCurrent in verlItems)
                {
                    if(itemCurrent.Verl1Anz.ToString().Trim() != "0")
                    {
                        // The shown text comes from Codes.CodeToText with list V_01, while the raw
                        // code goes to [3] so that ButtonSpeichern can store it again.
                        abgangEintragen("Verluste", itemCurrent.Verl1Anz.ToString(), Codes.CodeToText(itemCurrent.Verl1Code, "V_01"), itemCurrent.Verl1Code.ToString(), "", true);
                    }
                    if(itemCurrent.Verl2Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Verluste", itemCurrent.Verl2Anz.ToString(), Codes.CodeToText(itemCurrent.Verl2Code, "V_01"), itemCurrent.Verl2Code.ToString(), "", true);
                    }
                    if(itemCurrent.Verl3Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Verluste", itemCurrent.Verl3Anz.ToString(), Codes.CodeToText(itemCurrent.Verl3Code, "V_01"), itemCurrent.Verl3Code.ToString(), "", true);
                    }
                    if(itemCurrent.Verl4Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Verluste", itemCurrent.Verl4Anz.ToString(), Codes.CodeToText(itemCurrent.Verl4Code, "V_01"), itemCurrent.Verl4Code.ToString(), "", true);
                    }
                    if(itemCurrent.Verl5Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Verluste", itemCurrent.Verl5Anz.ToString(), Codes.CodeToText(itemCurrent.Verl5Code, "V_01"), itemCurrent.Verl5Code.ToString(), "", true);
                    }
                    if(itemCurrent.Verl6Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Verluste", itemCurrent.Verl6Anz.ToString(), Codes.CodeToText(itemCurrent.Verl6Code, "V_01"), itemCurrent.Verl6Code.ToString(), "", true);
                    }
                    if(itemCurrent.Verl7Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Verluste", itemCurrent.Verl7Anz.ToString(), Codes.CodeToText(itemCurrent.Verl7Code, "V_01"), itemCurrent.Verl7Code.ToString(), "", true);
                    }
                    if(itemCurrent.Verl8Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Verluste", itemCurrent.Verl8Anz.ToString(), Codes.CodeToText(itemCurrent.Verl8Code, "V_01"), itemCurrent.Verl8Code.ToString(), "", true);
                    }
                    if(itemCurrent.Verl9Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Verluste", itemCurrent.Verl9Anz.ToString(), Codes.CodeToText(itemCurrent.Verl9Code, "V_01"), itemCurrent.Verl9Code.ToString(), "", true);
                    }
                    if(itemCurrent.Verl10Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Verluste", itemCurrent.Verl10Anz.ToString(), Codes.CodeToText(itemCurrent.Verl10Code, "V_01"), itemCurrent.Verl10Code.ToString(), "", true);
                    }
                }
            }
        
            List<valtedor_vers> versItems = versDatabase.GetItemAsync(DsaId);
            if(versItems.Count > 0)
            {
                foreach (valtedor_vers itemCurrent in versItems)
                {
                    if(itemCurrent.Vers1Anz.ToString().Trim() != "0")
                    {
                        // The SauIntern value is passed as both display text and value;
                        // abgangEintragen turns only the display copy into a number through
                        // Services.Tier.getSauNr.
                        abgangEintragen("Versetzen", itemCurrent.Vers1Anz.ToString(), 
                            Convert.ToString(itemCurrent.Vers1SauIntern), 
                            Convert.ToString(itemCurrent.Vers1SauIntern), "", true);
                    }
                    if(itemCurrent.Vers2Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Versetzen", itemCurrent.Vers2Anz.ToString(), 
                            Convert.ToString(itemCurrent.Vers2SauIntern), 
                            Convert.ToString(itemCurrent.Vers2SauIntern), "", true);
                    }
                    if(itemCurrent.Vers3Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Versetzen", itemCurrent.Vers3Anz.ToString(), 
                            Convert.ToString(itemCurrent.Vers3SauIntern), 
                            Convert.ToString(itemCurrent.Vers3SauIntern), "", true);
                    }
                    if(itemCurrent.Vers4Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Versetzen", itemCurrent.Vers4Anz.ToString(), 
                            Convert.ToString(itemCurrent.Vers4SauIntern), 
                            Convert.ToString(itemCurrent.Vers4SauIntern), "", true);
                    }
                    if(itemCurrent.Vers5Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Versetzen", itemCurrent.Vers5Anz.ToString(), 
                            Convert.ToString(itemCurrent.Vers5SauIntern), 
                            Convert.ToString(itemCurrent.Vers5SauIntern), "", true);
                    }
                    if(itemCurrent.Vers6Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Versetzen", itemCurrent.Vers6Anz.ToString(), 
                            Convert.ToString(itemCurrent.Vers6SauIntern), 
                            Convert.ToString(itemCurrent.Vers6SauIntern), "", true);
                    }
                    if(itemCurrent.Vers7Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Versetzen", itemCurrent.Vers7Anz.ToString(), 
                            Convert.ToString(itemCurrent.Vers7SauIntern), 
                            Convert.ToString(itemCurrent.Vers7SauIntern), "", true);
                    }
                    if(itemCurrent.Vers8Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Versetzen", itemCurrent.Vers8Anz.ToString(), 
                            Convert.ToString(itemCurrent.Vers8SauIntern), 
                            Convert.ToString(itemCurrent.Vers8SauIntern), "", true);
                    }
                    if(itemCurrent.Vers9Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Versetzen", itemCurrent.Vers9Anz.ToString(), 
                            Convert.ToString(itemCurrent.Vers9SauIntern), 
                            Convert.ToString(itemCurrent.Vers9SauIntern), "", true);
                    }
                    if(itemCurrent.Vers10Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Versetzen", itemCurrent.Vers10Anz.ToString(), 
                            Convert.ToString(itemCurrent.Vers10SauIntern), 
                            Convert.ToString(itemCurrent.Vers10SauIntern), "", true);
                    }
                }
            }
        
            List<valtedor_anom> anomItems = anomDatabase.GetItemAsync(DsaId);
            if(anomItems.Count > 0)
            {
                foreach (valtedor_anom itemCurrent in anomItems)
                {
                    if(itemCurrent.Anom1Anz.ToString().Trim() != "0")
                    {
                        // Anomalien use list A_01. BerechnungFerkel ignores this kind, so these
                        // entries change no total.
                        abgangEintragen("Anomalien", itemCurrent.Anom1Anz.ToString(), Codes.CodeToText(itemCurrent.Anom1Code, "A_01"), itemCurrent.Anom1Code.ToString(), "", true);
                    }
                    if(itemCurrent.Anom2Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Anomalien", itemCurrent.Anom2Anz.ToString(), Codes.CodeToText(itemCurrent.Anom2Code, "A_01"), itemCurrent.Anom2Code.ToString(), "", true);
                    }
                    if(itemCurrent.Anom3Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Anomalien", itemCurrent.Anom3Anz.ToString(), Codes.CodeToText(itemCurrent.Anom3Code, "A_01"), itemCurrent.Anom3Code.ToString(), "", true);
                    }
                    if(itemCurrent.Anom4Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Anomalien", itemCurrent.Anom4Anz.ToString(), Codes.CodeToText(itemCurrent.Anom4Code, "A_01"), itemCurrent.Anom4Code.ToString(), "", true);
                    }
                    if(itemCurrent.Anom5Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Anomalien", itemCurrent.Anom5Anz.ToString(), Codes.CodeToText(itemCurrent.Anom5Code, "A_01"), itemCurrent.Anom5Code.ToString(), "", true);
                    }
                    if(itemCurrent.Anom6Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Anomalien", itemCurrent.Anom6Anz.ToString(), Codes.CodeToText(itemCurrent.Anom6Code, "A_01"), itemCurrent.Anom6Code.ToString(), "", true);
                    }
                    if(itemCurrent.Anom7Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Anomalien", itemCurrent.Anom7Anz.ToString(), Codes.CodeToText(itemCurrent.Anom7Code, "A_01"), itemCurrent.Anom7Code.ToString(), "", true);
                    }
                    if(itemCurrent.Anom8Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Anomalien", itemCurrent.Anom8Anz.ToString(), Codes.CodeToText(itemCurrent.Anom8Code, "A_01"), itemCurrent.Anom8Code.ToString(), "", true);
                    }
                    if(itemCurrent.Anom9Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Anomalien", itemCurrent.Anom9Anz.ToString(), Codes.CodeToText(itemCurrent.Anom9Code, "A_01"), itemCurrent.Anom9Code.ToString(), "", true);
                    }
                    if(itemCurrent.Anom10Anz.ToString().Trim() != "0")
                    {
                        abgangEintragen("Anomalien", itemCurrent.Anom10Anz.ToString(), Codes.CodeToText(itemCurrent.Anom10Code, "A_01"), itemCurrent.Anom10Code.ToString(), "", true);
                    }
                }
            }
        }
            
        // The first belegung row's BelDat is parsed by Convert.ToDateTime with the current
        // culture, moved forward 115 days and shown as dd.MM.yyyy. When there is no row,
        // SollAbfDatum is not changed.
        List<valtedor_bel> bels = belDatabase.GetItemAsync(DsaId);
        if (bels.Count > 0) {
            String belDat = bels.First().BelDat;
            DateTime myDat = Convert.ToDateTime(belDat);
            myDat = myDat.AddDays(115);
            SollAbfDatum = myDat.ToString("dd.MM.yyyy");
        }
        
        // The pending Abferkeln record is the one written by ButtonSpeichern: Para5 date, Para6 to
        // Para8 the three counts, Para9 and Para10 comment codes, Para11 Bemerkung. It is read
        // after the abf table, so any non-blank field here overrides the saved value.
        List<valtedor_vorgaenge> vorAbfItem = vorgaengeDatabase.GetItemAsync("Abferkeln", DsaId.ToString());
        if(vorAbfItem.Count > 0)
        {
            valtedor_vorgaenge item = vorAbfItem[0];
            if(item.Para5 != null && item.Para5.Trim().Length > 0)
            {
                DateTime myDat = Convert.ToDateTime(item.Para5.Trim());
                AbfDatum = myDat.ToString("dd.MM.yyyy");
            }
            if(item.Para6 != null && item.Para6.Trim().Length > 0)
            {
                SelectedLebend = item.Para6.Trim();
            }
            if(item.Para7 != null && item.Para7.Trim().Length > 0)
            {
                SelectedTot = item.Para7.Trim();
            }
            if(item.Para8 != null && item.Para8.Trim().Length > 0)
            {
                SelectedMumien = item.Para8.Trim();
            }
            if(item.Para9 != null && item.Para9.Trim().Length > 0)
            {
                // The comment is shown as "code - text". ButtonSpeichern splits at the first "-"
                // to store only the code, so "12 - text" is saved as "12" again.
                SelectedKommentar1 = item.Para9.Trim() + " - " + Codes.CodeToText(Convert.ToUInt16(item.Para9.Trim()), "K_30");
            }
            if(item.Para10 != null && item.Para10.Trim().Length > 0)
            {
                SelectedKommentar2 = item.Para10.Trim() + " - " + Codes.CodeToText(Convert.ToInt16(item.Para10.Trim()), "K_30"); 
            }
            if(item.Para11 != null && item.Para11.Trim().Length > 0)
            {
                Bemerkung = item.Para11.Trim();
            }
        }
        
        // Pending Verluste records use the layout of ButtonSpeichern: counts in Para5, Para7 and
        // so on up to Para23, each followed by its V_01 code. Passing false for bSave puts "True"
        // into [5] of these entries.
        List<valtedor_vorgaenge> vorVerlItem = vorgaengeDatabase.GetItemAsync("Verluste", DsaId.ToString());
        if(vorVerlItem.Count > 0)
        {
            foreach(valtedor_vorgaenge item in vorVerlItem)
            {
                // An empty or "0" count ends nothing. Each of the ten slots is checked
                // separately, so gaps are allowed.
                if(item.Para5.Trim().Length > 0 && item.Para5.Trim() != "0"){
                    abgangEintragen("Verluste", item.Para5, Codes.CodeToText(Convert.ToInt16(item.Para6), "V_01"), item.Para6, "", false);
                }
                if(item.Para7.Trim().Length > 0 && item.Para7.Trim() != "0"){
                    abgangEintragen("Verluste", item.Para7, Codes.CodeToText(Convert.ToInt16(item.Para8), "V_01"), item.Para8, "", false);
                }
                if(item.Para9.Trim().Length > 0 && item.Para9.Trim() != "0"){
                    abgangEintragen("Verluste", item.Para9, Codes.CodeToText(Convert.ToInt16(item.Para10), "V_01"), item.Para10, "", false);
                }
                if(item.Para11.Trim().Length > 0 && item.Para11.Trim() != "0"){
                    abgangEintragen("Verluste", item.Para11, Codes.CodeToText(Convert.ToInt16(item.Para12), "V_01"), item.Para12, "", false);
                }
                if(item.Para13.Trim().Length > 0 && item.Para13.Trim() != "0"){
                    abgangEintragen("Verluste", item.Para13, Codes.CodeToText(Convert.ToInt16(item.Para14), "V_01"), item.Para14, "", false);
                }
                if(item.Para15.Trim().Length > 0 && item.Para15.Trim() != "0"){
                    abgangEintragen("Verluste", item.Para15, Codes.CodeToText(Convert.ToInt16(item.Para16), "V_01"), item.Para16, "", false);
                }
                if(item.Para17.Trim().Length > 0 && item.Para17.Trim() != "0"){
                    abgangEintragen("Verluste", item.Para17, Codes.CodeToText(Convert.ToInt16(item.Para18), "V_01"), item.Para18, "", false);
                }
                if(item.Para19.Trim().Length > 0 && item.Para19.Trim() != "0"){
                    abgangEintragen("Verluste", item.Para19, Codes.CodeToText(Convert.ToInt16(item.Para20), "V_01"), item.Para20, "", false);
                }
                if(item.Para21.Trim().Length > 0 && item.Para21.Trim() != "0"){
                    abgangEintragen("Verluste", item.Para21, Codes.CodeToText(Convert.ToInt16(item.Para22), "V_01"), item.Para22, "", false);
                }
                if(item.Para23 != null && item.Para23.Trim().Length > 0 && item.Para23.Trim() != "0"){
                    abgangEintragen("Verluste", item.Para23, Codes.CodeToText(Convert.ToInt16(item.Para24), "V_01"), item.Para24, "", false);
                }
            }
        }
        
        // Pending Versetzen records of this id: each count is paired with a target id, which is
        // used both as display text and as the stored value.
        List<valtedor_vorgaenge> vorVersItem = vorgaengeDatabase.GetItemAsync("Versetzen", DsaId.ToString());
        if(vorVersItem.Count > 0)
        {
            foreach(valtedor_vorgaenge item in vorVersItem)
            {
                if(item.Para5.Trim().Length > 0 && item.Para5.Trim() != "0"){
                    abgangEintragen("Versetzen", item.Para5, 
                        item.Para6, 
                        item.Para6, "", false);
                }
                if(item.Para7.Trim().Length > 0 && item.Para7.Trim() != "0"){
                    abgangEintragen("Versetzen", item.Para7, 
                        item.Para8, 
                        item.Para8, "", false);
                }
                if(item.Para9.Trim().Length > 0 && item.Para9.Trim() != "0"){
                    abgangEintragen("Versetzen", item.Para9, 
                        item.Para10, 
                        item.Para10, "", false);
                }
                if(item.Para11.Trim().Length > 0 && item.Para11.Trim() != "0"){
                    abgangEintragen("Versetzen", item.Para11, 
                        item.Para12, 
                        item.Para12, "", false);
                }
                if(item.Para13.Trim().Length > 0 && item.Para13.Trim() != "0"){
                    abgangEintragen("Versetzen", item.Para13, 
                        item.Para14, 
                        item.Para14, "", false);
                }
                if(item.Para15.Trim().Length > 0 && item.Para15.Trim() != "0"){
                    abgangEintragen("Versetzen", item.Para15, 
                        item.Para16, 
                        item.Para16, "", false);
                }
                if(item.Para17.Trim().Length > 0 && item.Para17.Trim() != "0"){
                    abgangEintragen("Versetzen", item.Para17, 
                        item.Para18, 
                        item.Para18, "", false);
                }
                if(item.Para19.Trim().Length > 0 && item.Para19.Trim() != "0"){
                    abgangEintragen("Versetzen", item.Para19, 
                        item.Para20, 
                        item.Para20, "", false);
                }
                if(item.Para21.Trim().Length > 0 && item.Para21.Trim() != "0"){
                    abgangEintragen("Versetzen", item.Para21, 
                        item.Para22, 
                        item.Para22, "", false);
                }
                if(item.Para23 != null && item.Para23.Trim().Length > 0 && item.Para23.Trim() != "0"){
                    abgangEintragen("Versetzen", item.Para23, 
                        item.Para24, 
                        item.Para24, "", false);
                }
            }
        }
        
        //IN-Versetzen
        List<valtedor_vorgaenge> vorVersItemIn = vorgaengeDatabase.QueryAsync<valtedor_vorgaenge>("SELECT Para5,Para6,Para4 FROM valtedor_vorgaenge where Para1='Versetzen' and Para6='" + DsaId.ToString() + "';");
        // Finds pending Versetzen records of other ids whose first target field, Para6, holds this
        // DsaId. Only Para4, Para5 and Para6 are selected, so every other field of these items
        // stays unset.
        if (vorVersItemIn.Count > 0)
        {
            foreach (valtedor_vorgaenge item in vorVersItemIn)
            {
                int iAnzahl = Convert.ToInt16(item.Para5);
                // The count is negated for a transfer that targets this id. Example: a record with
                // Para4 "17" and Para5 "3" adds ("Versetzen", "-3", getSauNr of "17", "17") unless
                // checkVersetzenDoppelt returns true for -3, "17" and the current aAbgang.
                iAnzahl = iAnzahl * -1;

                // The same pattern repeats for each of the first nine count/target column pairs
                // of a pending "Versetzen" record (Para5/6 through Para21/22).
                if (zaldeTec.Data.VersDatabase.checkVersetzenDoppelt(iAnzahl, item.Para4, aAbgang) == false)
                {
                    abgangEintragen("Versetzen", iAnzahl.ToString(), item.Para4, item.Para4, "", false);
                }
            }
        }
        
        //IN-Versetzen
        List<valtedor_vorgaenge> vorVersItemIn2 = vorgaengeDatabase.QueryAsync<valtedor_vorgaenge>("SELECT Para7,Para8,Para4 FROM valtedor_vorgaenge where Para1='Versetzen' and Para8='" + DsaId.ToString() + "';");
        // Same lookup on the second pair, Para7 as count and Para8 as target; each following block
        // moves one pair further.
        if (vorVersItemIn2.Count > 0)
        {
            foreach (valtedor_vorgaenge item in vorVersItemIn2)
            {
                // Convert.ToInt16 throws on a count that is not a number in Int16 range, which
                // would end the load at this point.
                int iAnzahl = Convert.ToInt16(item.Para7);
                iAnzahl *= -1;

                if (zaldeTec.Data.VersDatabase.checkVersetzenDoppelt(iAnzahl, item.Para4, aAbgang) == false)
                {
                    abgangEintragen("Versetzen", iAnzahl.ToString(), item.Para4, item.Para4, "", false);
                }
            }
        }

        //IN-Versetzen
        List<valtedor_vorgaenge> vorVersItemIn3 = vorgaengeDatabase.QueryAsync<valtedor_vorgaenge>("SELECT Para9,Para10,Para4 FROM valtedor_vorgaenge where Para1='Versetzen' and Para10='" + DsaId.ToString() + "';");
        if (vorVersItemIn3.Count > 0)
        {
            foreach (valtedor_vorgaenge item in vorVersItemIn3)
            {
                int iAnzahl = Convert.ToInt16(item.Para9);
                iAnzahl *= -1;

                if (zaldeTec.Data.VersDatabase.checkVersetzenDoppelt(iAnzahl, item.Para4, aAbgang) == false)
                {
                    abgangEintragen("Versetzen", iAnzahl.ToString(), item.Para4, item.Para4, "", false);
                }
            }
        }

        //IN-Versetzen
        List<valtedor_vorgaenge> vorVersItemIn4 = vorgaengeDatabase.QueryAsync<valtedor_vorgaenge>("SELECT Para11,Para12,Para4 FROM valtedor_vorgaenge where Para1='Versetzen' and Para12='" + DsaId.ToString() + "';");
        if (vorVersItemIn4.Count > 0)
        {
            foreach (valtedor_vorgaenge item in vorVersItemIn4)
            {
                int iAnzahl = Convert.ToInt16(item.Para11);
                iAnzahl *= -1;

                if (zaldeTec.Data.VersDatabase.checkVersetzenDoppelt(iAnzahl, item.Para4, aAbgang) == false)
                {
                    abgangEintragen("Versetzen", iAnzahl.ToString(), item.Para4, item.Para4, "", false);
                }
            }
        }

        //IN-Versetzen
        List<valtedor_vorgaenge> vorVersItemIn5 = vorgaengeDatabase.QueryAsync<valtedor_vorgaenge>("SELECT Para13,Para14,Para4 FROM valtedor_vorgaenge where Para1='Versetzen' and Para14='" + DsaId.ToString() + "';");
        if (vorVersItemIn5.Count > 0)
        {
            foreach (valtedor_vorgaenge item in vorVersItemIn5)
            {
                int iAnzahl = Convert.ToInt16(item.Para13);
                iAnzahl *= -1;

                if (zaldeTec.Data.VersDatabase.checkVersetzenDoppelt(iAnzahl, item.Para4, aAbgang) == false)
                {
                    abgangEintragen("Versetzen", iAnzahl.ToString(), item.Para4, item.Para4, "", false);
                }
            }
        }

        //IN-Versetzen
        List<valtedor_vorgaenge> vorVersItemIn6 = vorgaengeDatabase.QueryAsync<valtedor_vorgaenge>("SELECT Para15,Para16,Para4 FROM valtedor_vorgaenge where Para1='Versetzen' and Para16='" + DsaId.ToString() + "';");
        if (vorVersItemIn6.Count > 0)
        {
            foreach (valtedor_vorgaenge item in vorVersItemIn6)
            {
                int iAnzahl = Convert.ToInt16(item.Para15);
                iAnzahl *= -1;

                if (zaldeTec.Data.VersDatabase.checkVersetzenDoppelt(iAnzahl, item.Para4, aAbgang) == false)
                {
                    abgangEintragen("Versetzen", iAnzahl.ToString(), item.Para4, item.Para4, "", false);
                }
            }
        }

        //IN-Versetzen
        List<valtedor_vorgaenge> vorVersItemIn7 = vorgaengeDatabase.QueryAsync<valtedor_vorgaenge>("SELECT Para17,Para18,Para4 FROM valtedor_vorgaenge where Para1='Versetzen' and Para18='" + DsaId.ToString() + "';");
        if (vorVersItemIn7.Count > 0)
        {
            foreach (valtedor_vorgaenge item in vorVersItemIn7)
            {
                int iAnzahl = Convert.ToInt16(item.Para17);
                iAnzahl *= -1;

                if (zaldeTec.Data.VersDatabase.checkVersetzenDoppelt(iAnzahl, item.Para4, aAbgang) == false)
                {
                    abgangEintragen("Versetzen", iAnzahl.ToString(), item.Para4, item.Para4, "", false);
                }
            }
        }

        //IN-Versetzen
        List<valtedor_vorgaenge> vorVersItemIn8 = vorgaengeDatabase.QueryAsync<valtedor_vorgaenge>("SELECT Para19,Para20,Para4 FROM valtedor_vorgaenge where Para1='Versetzen' and Para20='" + DsaId.ToString() + "';");
        if (vorVersItemIn8.Count > 0)
        {
            foreach (valtedor_vorgaenge item in vorVersItemIn8)
            {
                int iAnzahl = Convert.ToInt16(item.Para19);
                iAnzahl *= -1;

                if (zaldeTec.Data.VersDatabase.checkVersetzenDoppelt(iAnzahl, item.Para4, aAbgang) == false)
                {
                    abgangEintragen("Versetzen", iAnzahl.ToString(), item.Para4, item.Para4, "", false);
                }
            }
        }

        //IN-Versetzen
        List<valtedor_vorgaenge> vorVersItemIn9 = vorgaengeDatabase.QueryAsync<valtedor_vorgaenge>("SELECT Para21,Para22,Para4 FROM valtedor_vorgaenge where Para1='Versetzen' and Para22='" + DsaId.ToString() + "';");
        if (vorVersItemIn9.Count > 0)
        {
            foreach (valtedor_vorgaenge item in vorVersItemIn9)
            {
                int iAnzahl = Convert.ToInt16(item.Para21);
                iAnzahl *= -1;

                if (zaldeTec.Data.VersDatabase.checkVersetzenDoppelt(iAnzahl, item.Para4, aAbgang) == false)
                {
                    abgangEintragen("Versetzen", iAnzahl.ToString(), item.Para4, item.Para4, "", false);
                }
            }
        }
        
        // Pending Anomalien records use the same ten pairs; each code is converted to UInt16
        // before its A_01 text is looked up.
        List<valtedor_vorgaenge> vorAnomItem = vorgaengeDatabase.GetItemAsync("Anomalien", DsaId.ToString());
        if(vorAnomItem.Count > 0)
        {
            foreach(valtedor_vorgaenge item in vorAnomItem)
            {
                if(item.Para5.Trim().Length > 0 && item.Para5.Trim() != "0"){
                    abgangEintragen("Anomalien", item.Para5, Codes.CodeToText(Convert.ToUInt16(item.Para6), "A_01"), item.Para6, "", false);
                }
                if(item.Para7.Trim().Length > 0 && item.Para7.Trim() != "0"){
                    abgangEintragen("Anomalien", item.Para7, Codes.CodeToText(Convert.ToUInt16(item.Para8), "A_01"), item.Para8, "", false);
                }
                if(item.Para9.Trim().Length > 0 && item.Para9.Trim() != "0"){
                    abgangEintragen("Anomalien", item.Para9, Codes.CodeToText(Convert.ToUInt16(item.Para10), "A_01"), item.Para10, "", false);
                }
                if(item.Para11.Trim().Length > 0 && item.Para11.Trim() != "0"){
                    abgangEintragen("Anomalien", item.Para11, Codes.CodeToText(Convert.ToUInt16(item.Para12), "A_01"), item.Para12, "", false);
                }
                if(item.Para13.Trim().Length > 0 && item.Para13.Trim() != "0"){
                    abgangEintragen("Anomalien", item.Para13, Codes.CodeToText(Convert.ToUInt16(item.Para14), "A_01"), item.Para14, "", false);
                }
                if(item.Para15.Trim().Length > 0 && item.Para15.Trim() != "0"){
                    abgangEintragen("Anomalien", item.Para15, Codes.CodeToText(Convert.ToUInt16(item.Para16), "A_01"), item.Para16, "", false);
                }
                if(item.Para17.Trim().Length > 0 && item.Para17.Trim() != "0"){
                    abgangEintragen("Anomalien", item.Para17, Codes.CodeToText(Convert.ToUInt16(item.Para18), "A_01"), item.Para18, "", false);
                }
                if(item.Para19.Trim().Length > 0 && item.Para19.Trim() != "0"){
                    abgangEintragen("Anomalien", item.Para19, Codes.CodeToText(Convert.ToUInt16(item.Para20), "A_01"), item.Para20, "", false);
                }
                if(item.Para21.Trim().Length > 0 && item.Para21.Trim() != "0"){
                    abgangEintragen("Anomalien", item.Para21, Codes.CodeToText(Convert.ToUInt16(item.Para22), "A_01"), item.Para22, "", false);
                }
                if(item.Para23 != null && item.Para23.Trim().Length > 0 && item.Para23.Trim() != "0"){
                    abgangEintragen("Anomalien", item.Para23, Codes.CodeToText(Convert.ToUInt16(item.Para24), "A_01"), item.Para24, "", false);
                }
            }
        }
        
        // Abgang Prüfung - StammSaeuJson
        valtedor_StammSau stammSauItem = stammSauDatabase.GetItemAsync(DsaId);
        // The status checks run after every field and entry is already loaded. The Zuchtlaeufer,
        // abgesetzt and Abgang cases show a message and return before BerechnungFerkel and before
        // InputEnabled is set to "True". A missing StammSau row or a null Sau skips all checks.
        if (stammSauItem != null)
        {
            if (stammSauItem.Sau != null)
            {
                if (stammSauItem.Status_aktuell == (int)Constants.Status.Zuchtlaeufer)
                {
                    Services.MessageBox.FehlerZuchtlaufer(CodeArt, TierNrSelect);
                    return;
                }
                else
                {
                    if (stammSauItem.Status_aktuell == (int)Constants.Status.abgesetzt)
                    {
                        Services.MessageBox.FehlerAbgesetzt(CodeArt, TierNrSelect);
                        return;
                    }
                    else
                    {
                        // traechtig, Beruecksichtigung and Deckbereit need no action, and any
                        // status not named in these checks passes through as well.
                        if (stammSauItem.Status_aktuell == (int)Constants.Status.traechtig ||
                            stammSauItem.Status_aktuell == (int)Constants.Status.Beruecksichtigung ||
                            stammSauItem.Status_aktuell == (int)Constants.Status.Deckbereit)
                        {

                        }
                        else
                        {
                            if (stammSauItem.Status_aktuell == (int)Constants.Status.Abgang)
                            {
                                Services.MessageBox.FehlerAbgang(CodeArt, TierNrSelect);
                                return;
                            }
                        }
                    }
                }
            }
        }
        
        // A pending Absetzen record only brings up a warning; loading goes on once the alert is
        // closed.
        List<valtedor_vorgaenge> vorAbsItem = vorgaengeDatabase.GetItemAsync("Absetzen", DsaId.ToString());
        if (vorAbsItem != null && vorAbsItem.Count > 0)
        {
            await Shell.Current.DisplayAlert(LocalizationResourceManager.GetValue("Allgemein_Fehler") + "!", String.Format(LocalizationResourceManager.GetValue("Abferkeln_Info_Vorgang"), CodeArt, TierNrSelect),
                LocalizationResourceManager.GetValue("Allgemein_OK"));
        }

        // The balance is worked out once all entries are in, and only after that is input switched
        // on and the keyboard hidden.
        BerechnungFerkel();
        InputEnabled = "True";
        KeyboardHelper.HideKeyboard();
    }

    public void OnAppearing()
    {
        // Recalculates from the static aAbgang without reloading, so entries added to that shared
        // list since the last calculation are counted.
        BerechnungFerkel();
    }

    /// <summary>
    /// Sums the [1] counts of Verluste and Versetzen entries, matching the kind without regard to
    /// case, and skips Anomalien. Ferkel = Lebend + Versetzen - Verluste, or 0 when SelectedLebend
    /// is not an integer. Example: Lebend "12", Verluste 1 and 2, Versetzen "2" and "-3" give 12 +
    /// (-1) - 3 = 8.
    /// </summary>
    private void BerechnungFerkel(){
        int iVerlust = 0;
        int iVersetzen = 0;
        int iFerkel = 0;
        
        foreach (String[] myAbgang in aAbgang)
        {
            if (myAbgang[0].Trim().ToLower() == "verluste")
            {
                // Convert.ToInt16 throws on a count that is not a number in Int16 range, so every
                // [1] has to hold an integer.
                iVerlust = iVerlust + Convert.ToInt16(myAbgang[1].Trim());
            }
            
            if (myAbgang[0].Trim().ToLower() == "versetzen")
            {
                iVersetzen = iVersetzen + Convert.ToInt16(myAbgang[1].Trim());
            }
        }

        int value;
        // A blank or non-numeric SelectedLebend leaves iFerkel at 0, while the other two totals
        // are still shown.
        if (int.TryParse(SelectedLebend.Trim(), out value))
        {
            iFerkel = value + iVersetzen - iVerlust;
        }

        FerkelGesamt = iFerkel.ToString();
        VerlusteGesamt = iVerlust.ToString();
        VersetzenGesamt = iVersetzen.ToString();
        
        Ferkelberechnung = string.Format(LocalizationResourceManager.GetValue("Abferkeln_Text_Ferkelbilanz"), iFerkel, iVerlust, iVersetzen);
    }

    //-->Send Button
    [RelayCommand]
    private async Task ButtonSpeichern()
    {
        Console.WriteLine("Speichern");
        
        valtedor_vorgaenge vorgang = new valtedor_vorgaenge();
        
        // All pending records of the four kinds and the saved abf row for _DsaId are removed
        // first, so saving replaces the earlier data instead of adding a second set.
        vorgaengeDatabase.DeleteVorgang("Abferkeln", _DsaId.ToString());
        vorgaengeDatabase.DeleteVorgang("Anomalien", _DsaId.ToString());
        vorgaengeDatabase.DeleteVorgang("Verluste", _DsaId.ToString());
        vorgaengeDatabase.DeleteVorgang("Versetzen", _DsaId.ToString());
        abfDatabase.DeleteItem(_DsaId);

        vorgang.Para1 = "Abferkeln";
        // Para1 kind, Para2 save time, Para3 "0" and Para4 the id are the shared header of every
        // record written here; _LoadData looks records up by kind and id.
        vorgang.Para2 = System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
        vorgang.Para3 = "0";
        vorgang.Para4 = _DsaId.ToString();
        vorgang.Para5 = AbfDatum.ToString();
        vorgang.Para6 = SelectedLebend;
        vorgang.Para7 = SelectedTot;
        vorgang.Para8 = SelectedMumien;
        // Keeps the trimmed text before the first "-"; a value without a dash is stored whole, and
        // "" stays "".
        vorgang.Para9 = SelectedKommentar1.Split("-")[0].Trim();
        vorgang.Para10 = SelectedKommentar2.Split("-")[0].Trim();
        vorgang.Para11 = Bemerkung;

        vorgaengeDatabase.SaveItemAsync(vorgang);
        
        //--> Abgang - Verluste
        if(aAbgang.Count > 0){
            // Entries are picked by kind only, so rows from the saved tables, pending rows and
            // negated incoming Versetzen rows are all written, in aAbgang order, with [1] as count
            // and [3] as code or id.
            List<String[]> itemsVerluste = aAbgang.Where(x => x[0].Trim().ToLower() =="verluste").ToList();
            if(itemsVerluste.Count > 0)
            {
                // The saved verl row is deleted only when at least one Verluste entry exists; with
                // none, it stays.
                verlDatabase.DeleteItem(_DsaId);
                valtedor_vorgaenge vorgangVerluste = new valtedor_vorgaenge();
                vorgangVerluste.Para1 = "Verluste";
                vorgangVerluste.Para2 = System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
                vorgangVerluste.Para3 = "0";
                vorgangVerluste.Para4 = _DsaId.ToString();
                // Ten entries per kind fit, as in the saved tables, in the count/code pairs
                // Para5/6 through Para23/24. An eleventh or later entry of the same kind is not
                // written.
                vorgangVerluste.Para5 = itemsVerluste.Count > 0 ? itemsVerluste[0][1] : "";
                vorgangVerluste.Para6 = itemsVerluste.Count > 0 ? itemsVerluste[0][3] : "";
                vorgangVerluste.Para7 = itemsVerluste.Count > 1 ? itemsVerluste[1][1] : "";
                vorgangVerluste.Para8 = itemsVerluste.Count > 1 ? itemsVerluste[1][3] : "";
                vorgangVerluste.Para9 = itemsVerluste.Count > 2 ? itemsVerluste[2][1] : "";
                vorgangVerluste.Para10 = itemsVerluste.Count > 2 ? itemsVerluste[2][3] : "";
                vorgangVerluste.Para11 = itemsVerluste.Count > 3 ? itemsVerluste[3][1] : "";
                vorgangVerluste.Para12 = itemsVerluste.Count > 3 ? itemsVerluste[3][3] : "";
                vorgangVerluste.Para13 = itemsVerluste.Count > 4 ? itemsVerluste[4][1] : "";
                vorgangVerluste.Para14 = itemsVerluste.Count > 4 ? itemsVerluste[4][3] : "";
                vorgangVerluste.Para15 = itemsVerluste.Count > 5 ? itemsVerluste[5][1] : "";
                vorgangVerluste.Para16 = itemsVerluste.Count > 5 ? itemsVerluste[5][3] : "";
                vorgangVerluste.Para17 = itemsVerluste.Count > 6 ? itemsVerluste[6][1] : "";
                vorgangVerluste.Para18 = itemsVerluste.Count > 6 ? itemsVerluste[6][3] : "";
                vorgangVerluste.Para19 = itemsVerluste.Count > 7 ? itemsVerluste[7][1] : "";
                vorgangVerluste.Para20 = itemsVerluste.Count > 7 ? itemsVerluste[7][3] : "";
                vorgangVerluste.Para21 = itemsVerluste.Count > 8 ? itemsVerluste[8][1] : "";
                vorgangVerluste.Para22 = itemsVerluste.Count > 8 ? itemsVerluste[8][3] : "";
                vorgangVerluste.Para23 = itemsVerluste.Count > 9 ? itemsVerluste[9][1] : "";
                vorgangVerluste.Para24 = itemsVerluste.Count > 9 ? itemsVerluste[9][3] : "";
                
                vorgaengeDatabase.SaveItemAsync(vorgangVerluste);      
            }
        //<-- Abgang - Vertluste

            //--> Abgang - Versetzen
            List<String[]> itemsVersetzen = aAbgang.Where(x => x[0].Trim().ToLower() =="versetzen").ToList();
            if(itemsVersetzen.Count > 0){         
                // As with Verluste, the saved vers row is deleted only when at least one Versetzen
                // entry is present.
                versDatabase.DeleteItem(_DsaId);
                valtedor_vorgaenge vorgangVersetzen = new valtedor_vorgaenge();
                vorgangVersetzen.Para1 = "Versetzen";
                vorgangVersetzen.Para2 = System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
                vorgangVersetzen.Para3 = "0";
                vorgangVersetzen.Para4 = _DsaId.ToString();
                vorgangVersetzen.Para5 = itemsVersetzen.Count > 0 ? itemsVersetzen[0][1] : "";
                vorgangVersetzen.Para6 = itemsVersetzen.Count > 0 ? itemsVersetzen[0][3] : "";
                vorgangVersetzen.Para7 = itemsVersetzen.Count > 1 ? itemsVersetzen[1][1] : "";
                vorgangVersetzen.Para8 = itemsVersetzen.Count > 1 ? itemsVersetzen[1][3] : "";
                vorgangVersetzen.Para9 = itemsVersetzen.Count > 2 ? itemsVersetzen[2][1] : "";
                vorgangVersetzen.Para10 = itemsVersetzen.Count > 2 ? itemsVersetzen[2][3] : "";
                vorgangVersetzen.Para11 = itemsVersetzen.Count > 3 ? itemsVersetzen[3][1] : "";
                vorgangVersetzen.Para12 = itemsVersetzen.Count > 3 ? itemsVersetzen[3][3] : "";
                vorgangVersetzen.Para13 = itemsVersetzen.Count > 4 ? itemsVersetzen[4][1] : "";
                vorgangVersetzen.Para14 = itemsVersetzen.Count > 4 ? itemsVersetzen[4][3] : "";
                vorgangVersetzen.Para15 = itemsVersetzen.Count > 5 ? itemsVersetzen[5][1] : "";
                vorgangVersetzen.Para16 = itemsVersetzen.Count > 5 ? itemsVersetzen[5][3] : "";
                vorgangVersetzen.Para17 = itemsVersetzen.Count > 6 ? itemsVersetzen[6][1] : "";
                vorgangVersetzen.Para18 = itemsVersetzen.Count > 6 ? itemsVersetzen[6][3] : "";
                vorgangVersetzen.Para19 = itemsVersetzen.Count > 7 ? itemsVersetzen[7][1] : "";
                vorgangVersetzen.Para20 = itemsVersetzen.Count > 7 ? itemsVersetzen[7][3] : "";
                vorgangVersetzen.Para21 = itemsVersetzen.Count > 8 ? itemsVersetzen[8][1] : "";
                vorgangVersetzen.Para22 = itemsVersetzen.Count > 8 ? itemsVersetzen[8][3] : "";
                vorgangVersetzen.Para23 = itemsVersetzen.Count > 9 ? itemsVersetzen[9][1] : "";
                vorgangVersetzen.Para24 = itemsVersetzen.Count > 9 ? itemsVersetzen[9][3] : "";
                
                vorgaengeDatabase.SaveItemAsync(vorgangVersetzen);
            }
        //<-- Abgang - Versetzen

            //--> Abgang - Anomalien
            List<String[]> itemsAnomalien = aAbgang.Where(x => x[0].Trim().ToLower() =="anomalien").ToList();
            if(itemsAnomalien.Count > 0){     
                // The saved anom row is removed under the same rule, only when at least one
                // Anomalien entry exists.
                anomDatabase.DeleteItem(_DsaId);
                valtedor_vorgaenge vorgangAnomalien = new valtedor_vorgaenge();
                vorgangAnomalien.Para1 = "Anomalien";
                vorgangAnomalien.Para2 = System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
                vorgangAnomalien.Para3 = "0";
                vorgangAnomalien.Para4 = _DsaId.ToString();
                vorgangAnomalien.Para5 = itemsAnomalien.Count > 0 ? itemsAnomalien[0][1] : "";
                vorgangAnomalien.Para6 = itemsAnomalien.Count > 0 ? itemsAnomalien[0][3] : "";
                vorgangAnomalien.Para7 = itemsAnomalien.Count > 1 ? itemsAnomalien[1][1] : "";
                vorgangAnomalien.Para8 = itemsAnomalien.Count > 1 ? itemsAnomalien[1][3] : "";
                vorgangAnomalien.Para9 = itemsAnomalien.Count > 2 ? itemsAnomalien[2][1] : "";
                vorgangAnomalien.Para10 = itemsAnomalien.Count > 2 ? itemsAnomalien[2][3] : "";
                vorgangAnomalien.Para11 = itemsAnomalien.Count > 3 ? itemsAnomalien[3][1] : "";
                vorgangAnomalien.Para12 = itemsAnomalien.Count > 3 ? itemsAnomalien[3][3] : "";
                vorgangAnomalien.Para13 = itemsAnomalien.Count > 4 ? itemsAnomalien[4][1] : "";
                vorgangAnomalien.Para14 = itemsAnomalien.Count > 4 ? itemsAnomalien[4][3] : "";
                vorgangAnomalien.Para15 = itemsAnomalien.Count > 5 ? itemsAnomalien[5][1] : "";
                vorgangAnomalien.Para16 = itemsAnomalien.Count > 5 ? itemsAnomalien[5][3] : "";
                vorgangAnomalien.Para17 = itemsAnomalien.Count > 6 ? itemsAnomalien[6][1] : "";
                vorgangAnomalien.Para18 = itemsAnomalien.Count > 6 ? itemsAnomalien[6][3] : "";
                vorgangAnomalien.Para19 = itemsAnomalien.Count > 7 ? itemsAnomalien[7][1] : "";
                vorgangAnomalien.Para20 = itemsAnomalien.Count > 7 ? itemsAnomalien[7][3] : "";
                vorgangAnomalien.Para21 = itemsAnomalien.Count > 8 ? itemsAnomalien[8][1] : "";
                vorgangAnomalien.Para22 = itemsAnomalien.Count > 8 ? itemsAnomalien[8][3] : "";
                vorgangAnomalien.Para23 = itemsAnomalien.Count > 9 ? itemsAnomalien[9][1] : "";
                vorgangAnomalien.Para24 = itemsAnomalien.Count > 9 ? itemsAnomalien[9][3] : "";
                
                vorgaengeDatabase.SaveItemAsync(vorgangAnomalien);
            }
            //<-- Abgang - Anomalien
        }

        // felderLeeren also sets _DsaId to 0 and replaces aAbgang, so another id has to be loaded
        // before the next save.
        felderLeeren();
        Services.MessageBox.SpeichernOK();
    }
    //<-- Send Button

    private void abgangEintragen(String sArt, String sAnzahl, String sGrund, String sValue, String sFlag, Boolean bSave){
        // For Versetzen, the display text [2] is the result of Services.Tier.getSauNr on sGrund,
        // while [3] keeps the raw id. [5] holds the inverted bSave as "True" or "False", so bSave
        // true gives "False"; every call here passes "" as sFlag.
        String[] mySg = new string[6];
        mySg[0] = sArt;
        mySg[1] = sAnzahl;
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
        // KommentarItems is assigned whenever ComboboxItems.getKommentarAbferkeln completes, and
        // nothing waits for that.
        KommentarItems = await ComboboxItems.getKommentarAbferkeln();
    }

    /// <summary>
    /// Full reset after a failed lookup and after saving: besides the inputs it empties
    /// TierNrSelect, disables input, sets _DsaId to 0 and replaces aAbgang.
    /// </summary>
    private void felderLeeren()
    {
        SelectedLebend = "";
        SelectedTot = "";
        SelectedMumien = "";
        SelectedKommentar1 = ""; 
        SelectedKommentar2 = ""; 
        Bemerkung = "";
        TierNrSelect = "";
        Ferkelberechnung = string.Format(LocalizationResourceManager.GetValue("Abferkeln_Text_Ferkelbilanz"), 0, 0, 0);
        InputEnabled = "False"; //Man muss auf die Sau klicken
        _DsaId = 0;
        // A new list is assigned instead of calling Clear, so code still holding the old list
        // keeps its entries.
        aAbgang = new List<String[]>();
    }

    /// <summary>
    /// Partial reset before loading a new id: it clears the inputs, the balance text and aAbgang,
    /// but keeps TierNrSelect, _DsaId and InputEnabled.
    /// </summary>
    private void felderLeerenDaten()
    {
        SelectedLebend = "";
        SelectedTot = "";
        SelectedMumien = "";
        SelectedKommentar1 = ""; 
        SelectedKommentar2 = ""; 
        Bemerkung = "";
        Ferkelberechnung = string.Format(LocalizationResourceManager.GetValue("Abferkeln_Text_Ferkelbilanz"), 0, 0, 0);
        aAbgang = new List<String[]>();
    }
}
