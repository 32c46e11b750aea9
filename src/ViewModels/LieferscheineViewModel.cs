/*
 * Collects animals one at a time by their number, lists them in Sauenliste, and saves them with
 * the header fields as records in the vorgaenge database. Entering or scanning a number runs
 * _LoadData through the Submit, BarcodeIcon or SelectionChanged commands. _LoadData resolves an
 * internal id, looks the animal up in the sk table and falls back to the AfE table, then appends a
 * row. tierListe holds the ids already added and must change together with Sauenliste, which
 * DeleteItem and felderLeeren both do. The chosen type in SelectedLieferscheinArtItems decides
 * which inputs are enabled and what is preset. ButtonSpeichern writes one header record, then one
 * record per listed animal, and resets the form.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using zaldeTec.Models;
using zaldeTec.Services;
using DevExpress.Maui.Controls;
using System.Collections.Generic;
using System.Linq;
using zaldeTec.Data;
using DevExpress.Maui.Editors;
using zaldeTec.Resources.Languages;
using Microsoft.Maui.Controls;
using System.Windows.Input;

namespace zaldeTec.ViewModels
{
    public partial class LieferscheineViewModel : BaseViewModel
    {

        VorgaengeDatabase vorgaengeDatabase;
        SkSauenItemDatabase skSauenItemDatabase;
        AfETierDatabase afETierDatabase;
        /// <summary>
        /// Ids of the rows in Sauenliste, kept as strings, used to reject an animal that is already
        /// listed. For AfE rows it holds ETierIntern, which is also stored as the row's DSaID, so
        /// DeleteItem can remove either kind of row by DSaID.
        /// </summary>
        private List<string> tierListe = new List<string>();
        /// <summary>
        /// Internal id from the most recent non-zero lookup in _LoadData; each such lookup
        /// overwrites it.
        /// </summary>
        public int _DsaId = 0;

        public LieferscheineViewModel()
        {
            LieferscheinView = true;

            // Datenbankverbindungen
            vorgaengeDatabase = new VorgaengeDatabase();
            skSauenItemDatabase = new SkSauenItemDatabase();
            afETierDatabase = new AfETierDatabase();

            // The entries keep the "code - text" form. ButtonSpeichern stores only the part before
            // the hyphen, and OnSelectedLieferscheinArtItemsChanged and felderLeeren compare
            // against the full "2 - Zuchttier" string, so these texts must stay identical.
            LieferscheinArtItems.AddRange(
            new List<string> { "1 - Ferkel", "2 - Zuchttier", "3 - Schlachttier" });
            ArtikelItems = ComboboxItems.getArtikelItems();
            
            _LoadTierItems(TierArtItems[SelectedSauArt].Name,"");
            Lieferdatum = System.DateTime.Now.ToString("dd.MM.yyyy");
            // _LoadCombobox is async void and is not awaited, so the autocomplete lists fill in
            // after the constructor has returned; each assignment raises a property change for the
            // bound list.
            _LoadCombobox();
            Anzahl = string.Format(LocalizationResourceManager.GetValue("Lieferschein_Tabelle_AnzahlTiere"), "0");
            DeleteCommand = new Command<valtedor_skSauen>(DeleteItem);
            // Assigning the empty string the field already holds raises no change, so the change
            // hook does not run here and the disabled input state comes from the field
            // initializers.
            SelectedLieferscheinArtItems = "";
            SelectedSauArt = 1;
            AbgangVisible = true;
            ArtikelVisible = false;
        }

        public ICommand DeleteCommand { get; set; }

        /// <summary>
        /// Bound to DeleteCommand; an item that is not in Sauenliste is ignored. The id is also
        /// removed from tierListe so the same animal can be added again, and the count label is
        /// rebuilt from the remaining rows.
        /// </summary>
        private void DeleteItem(valtedor_skSauen item)
        {
            if (Sauenliste.Contains(item))
            {
                Sauenliste.Remove(item);
                tierListe.Remove(item.DSaID.ToString());
                Anzahl = string.Format(LocalizationResourceManager.GetValue("Lieferschein_Tabelle_AnzahlTiere"), Sauenliste.Count);
            }
        }

        [ObservableProperty]
        private List<string> artikelItems = new List<string>();

        [ObservableProperty]
        private List<string> abnehmerItems = new List<string>();

        [ObservableProperty]
        private List<string> transporteurItems = new List<string>();

        [ObservableProperty]
        private List<string> rechnungsempfaengerItems = new List<string>();

        [ObservableProperty]
        private List<string> abgangscodeItems = new List<string>();

        [ObservableProperty]
        private List<string> kommentarabgangItems = new List<string>();

        [ObservableProperty]
        private List<string> lieferscheinArtItems = new List<string>();

        [ObservableProperty]
        private ObservableCollection<valtedor_skSauen> sauenliste = new ObservableCollection<valtedor_skSauen>();

        [ObservableProperty]
        private string tierNrSelect = "";

        [ObservableProperty]
        private string anzahl = "";

        [ObservableProperty]
        private string lieferdatum = "";

        [ObservableProperty]
        private string abnehmer = "";

        [ObservableProperty]
        private string transporteur = "";

        [ObservableProperty]
        private string rechnungsempfaenger = "";

        [ObservableProperty]
        private string abgangscode = "";

        [ObservableProperty]
        private string kommentar = "";

        [ObservableProperty]
        private string selectedLieferscheinArtItems = "";

        [ObservableProperty]
        private string artikel = "";

        [ObservableProperty]
        private string inputEnabled = "false";

        [ObservableProperty]
        private bool abgangVisible = true;
        /// <summary>
        /// Three cases. "2 - Zuchttier" enables input, hides the Abgang field, shows the Artikel
        /// field and presets Abgangscode. Any other non-empty choice enables input, shows the
        /// Abgang field and clears the code. An empty choice disables input again. The preset here
        /// must match the one felderLeeren restores after saving.
        /// </summary>
        partial void OnSelectedLieferscheinArtItemsChanged(string value)
        {
            
            if (SelectedLieferscheinArtItems == "2 - Zuchttier")
            {
                InputEnabled = "true";
                AbgangVisible=false;
                ArtikelVisible=true;
                Abgangscode = "96 - Verk.als Zucht";
            }
            else if (SelectedLieferscheinArtItems.Length > 0)
                {
                InputEnabled = "true";
                AbgangVisible = true;
                ArtikelVisible = false;
                Abgangscode = "";
            }
            else
            {
                InputEnabled = "false";
                AbgangVisible = true;
                ArtikelVisible = false;
                Abgangscode = "";
            }
        }

        [RelayCommand]
        private void SelectionChanged()
        {
            Console.WriteLine("SelectionChanged");
            _LoadData();
        }

        [ObservableProperty]
        private bool hasErrorTransporteur;

        /// <summary>
        /// Codes.CheckAutocomplete returns the text to keep in the field and sets error, which is
        /// copied into the flag bound to the field's error state. Abnehmer and Rechnungsempfaenger
        /// use the same "A__K" group; Abgang and Kommentar follow the same pattern with "T_11" and
        /// "T_KA".
        /// </summary>
        [RelayCommand]
        public void SubmitTransporteur()
        {
            bool error = false;
            Transporteur = Codes.CheckAutocomplete(Transporteur, "A__K", out error);
            HasErrorTransporteur = error;
        }

        [ObservableProperty]
        private bool hasErrorAbgang;

        [RelayCommand]
        public void SubmitAbgang()
        {
            bool error = false;
            Abgangscode = Codes.CheckAutocomplete(Abgangscode, "T_11", out error);
            HasErrorAbgang = error;
        }

        [ObservableProperty]
        private bool hasErrorKommentar;

        [RelayCommand]
        public void SubmitKommentar()
        {
            bool error = false;
            Kommentar=Codes.CheckAutocomplete(Kommentar,"T_KA",out error);
            HasErrorKommentar = error;
        }

        [ObservableProperty]
        private bool hasErrorAbnehmer;

        [RelayCommand]
        public void SubmitAbnehmer()
        {
            bool error = false;
            Abnehmer =Codes.CheckAutocomplete(Abnehmer,"A__K",out error);
            HasErrorAbnehmer = error;
        }

        [ObservableProperty]
        private bool hasErrorRechnungsempfaenger;

        [RelayCommand]
        public void SubmitRechnungsempfaenger()
        {
            bool error = false;
            Rechnungsempfaenger = Codes.CheckAutocomplete(Rechnungsempfaenger, "A__K", out error);
            HasErrorRechnungsempfaenger = error;
        }

        [ObservableProperty]
        private bool artikelVisible;

        [ObservableProperty]
        private bool buttonIsEnabled;

        /// <summary>
        /// Raised at the end of every _LoadData that adds a row, so the view can move focus back to
        /// the number entry.
        /// </summary>
        public EventHandler TierNrFocus;

        [RelayCommand]
        public void BarcodeIcon()
        {
            System.Console.WriteLine(TierArtItems[SelectedSauArt].Name+":"+TierNrSelect);
            _LoadData();
        }

        [RelayCommand]
        private void Submit()
        {
            System.Console.WriteLine("Submit");
            _LoadData();
        }

        /// <summary>
        /// async void so the three commands can start it without awaiting; any early return leaves
        /// Sauenliste unchanged. Every failure path clears TierNrSelect, except an unresolved id,
        /// where TierNrSelect becomes null.
        /// </summary>
        private async void _LoadData()
        {
            // Hier wird die neue Sau in die Liste Sauenliste geladen
            string tierTabelle = "sk";
            valtedor_AfETier sauitem = null;
            // The entered text is replaced by the resolved id, so the messages below show the
            // resolved value rather than the raw input.
            string tierId = Tier.GetTierId(TierNrSelect);
            TierNrSelect = tierId;
            if (tierId == null)
            {
                return;
            }
            CodeArt = TierArtItems[SelectedSauArt].Name;
            // A result of 0 means no animal matched for the selected kind in CodeArt; the error
            // box is shown and the entry is cleared.
            int iDsaId = Tier.GetDsaIdLieferschein(tierId, CodeArt);
            if (iDsaId == 0)
            {
                TierNrSelect = "";
                MessageBox.FehlerKeineSau(CodeArt, tierId);
                return;
            }
            _DsaId = iDsaId;
            valtedor_skSauen sau = skSauenItemDatabase.GetItemAsync(_DsaId);
            // A missing sk row, or one with a blank Sau, sends the lookup to the AfE table. The
            // animal is rejected only when that table also yields no row, or a row with
            // ETierIntern 0.
            if (sau == null || sau.Sau == null || sau.Sau.Trim().Length == 0)
            {
                sauitem = afETierDatabase.GetItemAsync(_DsaId).FirstOrDefault();
                if (sauitem == null || sauitem.ETierIntern==0)
                {
                    await Shell.Current.DisplayAlert(LocalizationResourceManager.GetValue("Allgemein_Fehler") + "!", string.Format(LocalizationResourceManager.GetValue("Allgemein_KeinTier"), CodeArt, TierNrSelect), LocalizationResourceManager.GetValue("Allgemein_OK"));
                    TierNrSelect = "";
                    return;
                }
                else
                {
                    tierTabelle = "afe";
                }
            }
            if (tierTabelle == "afe")
            {
                if (tierListe.Contains(sauitem.ETierIntern.ToString()))
                {
                    await Shell.Current.DisplayAlert(LocalizationResourceManager.GetValue("Allgemein_Fehler") + "!", string.Format(LocalizationResourceManager.GetValue("Allgemein_TierVorhanden"), CodeArt, TierNrSelect), LocalizationResourceManager.GetValue("Allgemein_OK"));
                    TierNrSelect = "";
                    return;
                }
                else
                {
                    tierListe.Add(sauitem.ETierIntern.ToString());
                }
                // Statdauer berechnen
                DateTime date;
                var statdauer = new TimeSpan(0);
                // Days since WurfDat, parsed by DateTime.TryParse in the current culture; an
                // unparsable date leaves 0. Example: a date ten and a half days ago gives 10,
                // because Days keeps whole days only.
                if (DateTime.TryParse(sauitem.WurfDat, out date))
                {
                    statdauer = (DateTime.Now - date);
                }
                 // WurfNr is the row count before the add, giving 0, 1, 2 in entry order. After a
                 // DeleteItem the next number can equal an existing one: with rows 0, 1, 2,
                 // deleting row 1 and adding again yields another 2. AfE rows get an empty Sau and
                 // HerkM converted to text with group "E_01".
                 Sauenliste.Add(new valtedor_skSauen
                {
                    DSaID = sauitem.ETierIntern,
                    Sau = "",
                    WurfNr = Sauenliste.Count,
                    StatTag = statdauer.Days,
                    GebDat = sauitem.WurfDat,
                    IdentNr = sauitem.IdentNr,
                    LieferOhrm = sauitem.VerkOhrm,
                    Herk = Codes.CodeToText(sauitem.HerkM, "E_01")
                });
                // Anzahl Tiere aktualisieren 
                Anzahl = string.Format(LocalizationResourceManager.GetValue("Lieferschein_Tabelle_AnzahlTiere"), Sauenliste.Count);
                TierNrSelect = "";
                
            }
            else
            {   
                // Same duplicate check and row building as the AfE branch, but every field is
                // copied from the sk row unchanged.
                if (tierListe.Contains(sau.DSaID.ToString()))
                {
                    await Shell.Current.DisplayAlert("Fehler!", $"Tier mit der {CodeArt} {TierNrSelect} bereits vorhanden.", "OK");
                    TierNrSelect = "";
                    return;
                }
                else
                {
                    tierListe.Add(sau.DSaID.ToString());
                }
                // Statdauer berechnen
                DateTime date;
                var statdauer = new TimeSpan(0);
                if (DateTime.TryParse(sau.GebDat, out date))
                {
                    statdauer = (DateTime.Now - date);
                }
                Sauenliste.Add(new valtedor_skSauen
                {
                    DSaID = sau.DSaID,
                    Sau = sau.Sau,
                    WurfNr = Sauenliste.Count,
                    StatTag = statdauer.Days,
                    GebDat = sau.GebDat,
                    IdentNr = sau.IdentNr,
                    LieferOhrm = sau.LieferOhrm,
                    Herk = sau.Herk
                });
                // Anzahl Tiere aktualisieren 
                Anzahl = string.Format(LocalizationResourceManager.GetValue("Lieferschein_Tabelle_AnzahlTiere"), Sauenliste.Count);
                TierNrSelect = "";
                
            }
            // Sortieren nach Wurfnummer
            SortObservableCollection(Sauenliste, i => i.WurfNr, true);
            // Focus auf TierNr setzen
            TierNrFocus?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Nothing is checked before writing: an empty list still produces a header record with
        /// Para7 "0" and no animal records.
        /// </summary>
        [RelayCommand]
        private async Task ButtonSpeichern()
        {
            System.Console.WriteLine("Speichern");
            // Lieferschein speichern 
            valtedor_vorgaenge vorgang = new valtedor_vorgaenge();
            vorgang.Para1 = "LieferS";
            vorgang.Para2 = System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
            // Each "code - text" field keeps only the trimmed part before the first hyphen, so "2
            // - Zuchttier" gives "2". An empty field gives an empty string, because Split returns
            // one empty element.
            vorgang.Para3 = SelectedLieferscheinArtItems.Split("-")[0].Trim();
            vorgang.Para4 = Lieferdatum;
            vorgang.Para5 = System.DateTime.Now.ToString("dd.MM.yyyy");
            vorgang.Para6 = Abnehmer.Split("-")[0].Trim();
            vorgang.Para7 = Sauenliste.Count.ToString();
            vorgang.Para8 = Artikel.Split("-")[0].Trim();
            // Para9 takes the text between the first and second hyphen. "12 - Abc" gives Para8
            // "12" and Para9 "Abc", "12 - A-B" gives Para9 "A", and text without a hyphen gives
            // "".
            vorgang.Para9 = Artikel.Split("-").Length > 1 ? Artikel.Split("-")[1].Trim() : "";
            vorgang.Para10 = Transporteur.Split("-")[0].Trim();
            vorgang.Para11 = Rechnungsempfaenger.Split("-")[0].Trim();
            // The header record is written first;
            // no link between header and animal rows is stored beyond shared date and buyer.
            vorgaengeDatabase.SaveItemAsync(vorgang);
            // Jede Sau einzeln speichern 
            foreach (var sau in Sauenliste)
            {
                // One record per listed animal, with DSaID in Para3; for AfE rows that is the
                // ETierIntern value. Para2 is read afresh for each record, so timestamps can
                // differ across the loop.
                vorgang = new valtedor_vorgaenge();
                vorgang.Para1 = "LiefETier";
                vorgang.Para2 = System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
                vorgang.Para3 = sau.DSaID.ToString();
                vorgang.Para4 = Lieferdatum;
                vorgang.Para5 = Abgangscode.Split("-")[0].Trim();
                vorgang.Para6 = Abnehmer.Split("-")[0].Trim();
                vorgang.Para7 = Kommentar.Split("-")[0].Trim();
                vorgaengeDatabase.SaveItemAsync(vorgang);
            }
            // Felder löschen 
            felderLeeren();
            MessageBox.SpeichernOK();


        }

        /// <summary>
        /// The five lists are fetched one after another, each await finishing before the next
        /// request starts.
        /// </summary>
        private async void _LoadCombobox()
        {
            AbnehmerItems = await ComboboxItems.getAbnehmerItems();
            TransporteurItems = await ComboboxItems.getTransporteurItems();
            RechnungsempfaengerItems = await ComboboxItems.getRechnungsempfaengerItems();
            AbgangscodeItems = await ComboboxItems.getAbgangscodeItems();
            KommentarabgangItems = await ComboboxItems.getKommentarAbgangItems();
        }

        /// <summary>
        /// Resets the date, the buyer fields, the comment, the number entry, the count, and both
        /// Sauenliste and tierListe together. Transporteur, Artikel and the chosen type keep their
        /// values. Abgangscode is restored to the value the type change hook would set for the
        /// current type.
        /// </summary>
        private void felderLeeren()
        {
            Lieferdatum = System.DateTime.Now.ToString("dd.MM.yyyy");
            Abnehmer = "";
            Rechnungsempfaenger = "";
            Kommentar = "";
            TierNrSelect = "";
            Sauenliste.Clear();
            tierListe.Clear();
            Anzahl = string.Format(LocalizationResourceManager.GetValue("Lieferschein_Tabelle_AnzahlTiere"), "0");
            if (SelectedLieferscheinArtItems == "2 - Zuchttier")
                Abgangscode = "96 - Verk.als Zucht";
            else
                Abgangscode = "";
        }
    }
}
