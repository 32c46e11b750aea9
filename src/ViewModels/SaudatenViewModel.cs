/*
 * Backs a multi-tab screen for a single sow: it looks the animal up by its entered number, shows
 * stored master, condition and location data, and records pending changes for departure,
 * transponder, relocation and health checks. Each load command calls _LoadData, which resolves the
 * animal's database id into _DsaId, fills the bound fields and then overlays any pending "Sau"
 * records. The save commands rely on that _DsaId, so a successful load must come first. After a
 * save, felderLeeren resets every field and sets _DsaId back to 0.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Networking;
using System.Security.AccessControl;
using System.Threading.Tasks;
using zaldeTec.Data;
using zaldeTec.Models;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using zaldeTec.Services;


namespace zaldeTec.ViewModels
{
    public partial class SaudatenViewModel : BaseViewModel
    {
        
        /// <summary>
        /// Tab identifiers passed to _LoadData; they pick which focus event is raised after a
        /// successful load, and the location tab has none.
        /// </summary>
        private const int TABID_ABGANG = 0;
        private const int TABID_TRANSPONDER = 1;
        private const int TABID_STANDORT = 2;
        private const int TABID_GESUNDHEIT = 3;

        public const string ViewName = "Tier Info";

        /// <summary>
        /// Database accessors are created once in the constructor and shared by the load and save
        /// methods.
        /// </summary>
        readonly SkSauenItemDatabase skSauen;
        readonly SkProdItemDatabase skProd;
        readonly SaKondDatabase saKond;
        readonly VorgaengeDatabase vorgaengeDatabase;
        readonly StammSauDatabase sauStamm;
        /// <summary>
        /// Database id of the currently loaded animal; _LoadData sets it, and felderLeeren resets
        /// it to 0, so saving works on the last successfully loaded animal.
        /// </summary>
        private int _DsaId;

        /// <summary>
        /// TierNrSelect holds the user's input, which _LoadData replaces with the normalised id,
        /// while TierNr shows the Sau value stored for the found animal.
        /// </summary>
        [ObservableProperty]
        string tierNr = "";
        [ObservableProperty]
        string tierNrSelect = "";

        [ObservableProperty]
        string abgDat = "";
        [ObservableProperty]
        string abgGrund = "";
        [ObservableProperty]
        string abgAbnehmer = "";
        /// <summary>
        /// Kept as the text "True" or "False", not a bool; set to "True" after a successful load
        /// and back to "False" on reset.
        /// </summary>
        [ObservableProperty]
        string inputEnabled = "False";
        [ObservableProperty]
        bool hasErrorAbgang;
        [ObservableProperty]
        bool hasErrorAbnehmer;

        [ObservableProperty]
        string transponder = "";

        /// <summary>
        /// Health-check fields are edited as plain text and written unchanged into the "SaKond"
        /// record, except the temperatures, which get a decimal comma added.
        /// </summary>
        [ObservableProperty]
        string konDat = "";
        [ObservableProperty]
        string gewicht = "";
        [ObservableProperty]
        string bCS = "";
        [ObservableProperty]
        string speck1 = "";
        [ObservableProperty]
        string speck2 = "";
        [ObservableProperty]
        string ziLi = "";
        [ObservableProperty]
        string ziRe = "";
        [ObservableProperty]
        string temp1 = "";
        [ObservableProperty]
        string temp2 = "";

        [ObservableProperty]
        string kennung = "";
        [ObservableProperty]
        string standort = "";
        [ObservableProperty]
        string umstallDat = "";
        [ObservableProperty]
        string bemerkung = "";

        [ObservableProperty]
        string alter = "";
        [ObservableProperty]
        string status = "";

        [ObservableProperty]
        bool hasErrorStandort;

        /// <summary>
        /// Stored in Para31 of the departure record as "1" or "0".
        /// </summary>
        [ObservableProperty]
        bool checkboxSaugferkel;

        /// <summary>
        /// Picker sources filled by _LoadCombobox in the constructor.
        /// </summary>
        [ObservableProperty]
        List<string> itemsGrund = new List<string>();
        [ObservableProperty]
        List<string> itemsAbnehmer = new List<string>();
        [ObservableProperty]
        List<string> itemsKennung = new List<string>();
        [ObservableProperty]
        List<string> itemsStandort = new List<string>();


        #region Focus
        /// <summary>
        /// Raised so the view can move keyboard focus to the matching input.
        /// </summary>
        public event EventHandler GrundFocus;
        public event EventHandler AbnehmerFocus;
        public event EventHandler TransponderFocus;
        public event EventHandler GewichtFocus;
        #endregion


        #region Events
        /// <summary>
        /// Selection and submit commands of the departure and transponder tabs only reload the
        /// animal, each for its own tab.
        /// </summary>
        [RelayCommand]
        void SelectionChanged()
        {
            Console.WriteLine("SelectionChanged");

            _LoadData(TABID_ABGANG);

        }

        [RelayCommand]
        void Submit()
        {
            Console.WriteLine("Submit");
            _LoadData(TABID_ABGANG);
        }

        [RelayCommand]
        void SelectionChangedTransponder()
        {
            Console.WriteLine("SelectionChanged");
            _LoadData(TABID_TRANSPONDER);
        }

        [RelayCommand]
        void SubmitTransponder()
        {
            Console.WriteLine("Submit");
            _LoadData(TABID_TRANSPONDER);
        }


        /// <summary>
        /// Writes the departure as a "Sau" record keyed by _DsaId, after replacing any earlier one
        /// for the same animal.
        /// </summary>
        [RelayCommand]
        async Task ButtonSpeichernAbgang()
        {
            Console.WriteLine("Speichern");

            valtedor_vorgaenge newVorgang = new valtedor_vorgaenge();
            string AbgGrundId = "";
            string AbgAbnehmerId = "";
            string AbgDatWrite = "";

            // Reason, recipient and date must all be non-blank, otherwise nothing is written.
            if (AbgGrund.Trim().Length == 0 || AbgAbnehmer.Trim().Length == 0 || AbgDat.Trim().Length == 0)
            {
                MessageBox.SpeichernFehler("Keine gültigen Daten ausgewählt");
                return;
            }


            if (AbgDat.Trim().Length > 0)
            {
                AbgDatWrite = AbgDat;
                // Picker entries look like "12 - text", so only the code before the first hyphen
                // is kept, e.g. "12".
                AbgGrundId = AbgGrund.Split("-")[0].Trim();
                AbgAbnehmerId = AbgAbnehmer.Split("-")[0].Trim();
            }

            // Vorhandene Einträge löschen; a pending transponder of the animal is kept in the new one
            valtedor_vorgaenge vorher = vorgaengeDatabase.GetItemAsync("Sau", this._DsaId.ToString()).LastOrDefault();
            // The last existing record is read before deleting, so its transponder and remark
            // survive in the replacement.
            vorgaengeDatabase.DeleteVorgang("Sau", this._DsaId.ToString());

            newVorgang.Para1 = "Sau";
            newVorgang.Para2 = System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
            newVorgang.Para3 = "0";
            newVorgang.Para4 = this._DsaId.ToString();
            newVorgang.Para7 = vorher?.Para7 ?? "";
            newVorgang.Para14 = AbgDatWrite;
            newVorgang.Para15 = AbgGrundId;
            newVorgang.Para18 = vorher?.Para18 ?? "";
            newVorgang.Para20 = AbgAbnehmerId;
            // A checked Saugferkel box becomes "1", otherwise "0".
            newVorgang.Para31 = CheckboxSaugferkel ? "1" : "0";
            vorgaengeDatabase.SaveItemAsync(newVorgang);

            // Clearing sets _DsaId to 0, so the next save needs a fresh load.
            felderLeeren();

            MessageBox.SpeichernOK();

        }

        [RelayCommand]
        void SubmitGrund()
        {
            bool _hasError;
            // Checks the typed reason against the "S_05" code group; the returned text replaces
            // the input and the flag drives the error state.
            AbgGrund = Codes.CheckAutocomplete(AbgGrund, "S_05", out _hasError);
            HasErrorAbgang = _hasError;

            if (!_hasError)
            {
                // Only a valid reason moves focus on to the recipient field.
                AbnehmerFocus?.Invoke(this, EventArgs.Empty);
            }
        }

        [RelayCommand]
        void SubmitAbnehmer()
        {
            bool _hasError;
            // The recipient is checked against the "A__K" code group in the same way, but focus is
            // not moved.
            AbgAbnehmer = Codes.CheckAutocomplete(AbgAbnehmer, "A__K", out _hasError);
            HasErrorAbnehmer = _hasError;

        }

        [RelayCommand]
        void SubmitStandort()
        {
            bool _hasError;
            // The location is checked against the "B_BX" code group.
            Standort = Codes.CheckAutocomplete(Standort, "B_BX", out _hasError);
            HasErrorStandort = _hasError;
        }

        /// <summary>
        /// Shares the "Sau" record with the departure tab: it writes the transponder and remark and
        /// copies the departure fields from the previous record.
        /// </summary>
        [RelayCommand]
        async Task ButtonSpeichernTransponder()
        {
            Console.WriteLine("Speichern");

            valtedor_vorgaenge newVorgang = new valtedor_vorgaenge();

            // Vorhandene Einträge löschen; a pending departure of the animal is kept in the new one
            valtedor_vorgaenge vorher = vorgaengeDatabase.GetItemAsync("Sau", this._DsaId.ToString()).LastOrDefault();
            // Reading the previous record before deleting keeps a pending departure from being
            // lost.
            vorgaengeDatabase.DeleteVorgang("Sau", this._DsaId.ToString());
            //Trp in Tierdaten speichern
            valtedor_skSauen tier = skSauen.GetItemAsync(this._DsaId);
            // The normalised transponder id is also written directly into the animal's skSauen
            // row, not only into the pending record.
            tier.Trp = Tier.GetTierId(Transponder);
            skSauen.UpdateItemAsync(tier);

            newVorgang.Para1 = "Sau";
            newVorgang.Para2 = System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
            newVorgang.Para3 = "0";
            newVorgang.Para4 = this._DsaId.ToString();
            newVorgang.Para7 = Tier.GetTierId(Transponder);
            newVorgang.Para14 = vorher?.Para14 ?? "";
            newVorgang.Para15 = vorher?.Para15 ?? "";
            newVorgang.Para18 = Bemerkung;
            newVorgang.Para20 = vorher?.Para20 ?? "";
            // Unlike the other carried-over fields, this has no "" fallback, so it stays null when
            // there was no previous record.
            newVorgang.Para31 = vorher?.Para31;
            vorgaengeDatabase.SaveItemAsync(newVorgang);

            felderLeeren();

            MessageBox.SpeichernOK();

        }

        /// <summary>
        /// Records a relocation as an "Umstallen" record, which is kept separately from the "Sau"
        /// record.
        /// </summary>
        [RelayCommand]
        private async Task ButtonSpeichernStandort()
        {
            // Validierung mit Messages, bei fehlenden Daten return
            if (Standort.Trim().Length == 0 || Kennung.Trim().Length == 0)
            {
                MessageBox.SpeichernFehler("Keine gültigen Daten ausgewählt");
                return;
            }
            // A hyphen is required because the save splits the location into code and text;
            // without it the [1] index below would fail.
            if (Standort.IndexOf("-") < 0)
            {
                MessageBox.SpeichernFehler("Keinen gültigen Standort ausgewählt");
                return;
            }


            Console.WriteLine("Speichern");
            // Vorhandene Einträge löschen
            vorgaengeDatabase.DeleteVorgang("Umstallen", this._DsaId.ToString());

            // Any earlier relocation of this animal was deleted just above, so at most one remains
            // per animal.
            valtedor_vorgaenge newVorgang = new valtedor_vorgaenge();

            newVorgang.Para1 = "Umstallen";
            newVorgang.Para2 = System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
            newVorgang.Para3 = "0";
            newVorgang.Para4 = this._DsaId.ToString();
            newVorgang.Para5 = UmstallDat;
            // Only the first letter of the pen type is stored, e.g. "Deckstall" gives "D".
            newVorgang.Para6 = Kennung.Substring(0, 1);
            // For "5 - Box" Para7 gets the text "Box" and Para8 the code "5".
            newVorgang.Para7 = Standort.Split("-")[1].Trim();
            newVorgang.Para8 = Standort.Split("-")[0].Trim();


            vorgaengeDatabase.SaveItemAsync(newVorgang);

            felderLeeren();

            MessageBox.SpeichernOK();

        }



        /// <summary>
        /// Saves a condition check as a "SaKond" record, replacing earlier ones for this animal.
        /// </summary>
        [RelayCommand]
        private async Task ButtonSpeichernGesundheit()
        {
            Console.WriteLine("Speichern");
            // Vorhandene Einträge löschen
            vorgaengeDatabase.DeleteVorgang("SaKond", this._DsaId.ToString());

            valtedor_vorgaenge newVorgang = new valtedor_vorgaenge();

            DateTime dat;
            // The control date must be non-blank and parse as a DateTime; otherwise an error is
            // shown and no new record is written.
            if (KonDat.Trim().Length > 0 && DateTime.TryParse(KonDat, out dat))
            {  // Vaid Date
                newVorgang.Para1 = "SaKond";
                newVorgang.Para2 = System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
                newVorgang.Para3 = "0";
                newVorgang.Para4 = this._DsaId.ToString();
                newVorgang.Para5 = KonDat;
                newVorgang.Para6 = Gewicht;
                newVorgang.Para7 = BCS;
                newVorgang.Para8 = Speck1;
                newVorgang.Para9 = Speck2;
                newVorgang.Para10 = "";
                newVorgang.Para11 = ZiLi;
                newVorgang.Para12 = ZiRe;
                // A three-digit entry gets a decimal comma, e.g. "385" becomes "38,5"; any other
                // length is stored as typed.
                newVorgang.Para13 = Temp1.Length == 3 ? Temp1.Substring(0, 2) + "," + Temp1.Substring(2, 1) : Temp1;
                newVorgang.Para14 = Temp2.Length == 3 ? Temp2.Substring(0, 2) + "," + Temp2.Substring(2, 1) : Temp2;
                vorgaengeDatabase.SaveItemAsync(newVorgang);

                felderLeeren();


                MessageBox.SpeichernOK();
            }
            else
            {  // Not valid Date
                MessageBox.SpeichernFehler("Keine gültiges Datum ausgewählt");
            }
        }

        /// <summary>
        /// Barcode buttons log the selected species and number, then load the animal for their own
        /// tab.
        /// </summary>
        [RelayCommand]
        public void BarcodeIconAbgang()
        {

            Console.WriteLine(TierArtItems[SelectedSauArt].Name + ":" + TierNrSelect);
            _LoadData(TABID_ABGANG);
        }

        [RelayCommand]
        public void BarcodeIconRFID()
        {
            Console.WriteLine(TierArtItems[SelectedSauArt].Name + ":" + TierNrSelect);
            _LoadData(TABID_TRANSPONDER);
        }

        [RelayCommand]
        public void BarcodeIconStandort()
        {
            Console.WriteLine(TierArtItems[SelectedSauArt].Name + ":" + TierNrSelect);
            _LoadData(TABID_STANDORT);
        }

        [RelayCommand]
        public void BarcodeIconBCS()
        {
            Console.WriteLine(TierArtItems[SelectedSauArt].Name + ":" + TierNrSelect);
            _LoadData(TABID_GESUNDHEIT);
        }

        #endregion


        /// <summary>
        /// Resolves TierNrSelect and the selected species to a database id and fills all tabs from
        /// it. An unknown animal clears the form and ends there. Otherwise, after loading, focus is
        /// sent to the departure, transponder or weight field according to tabId.
        /// </summary>
        private async void _LoadData(int tabId)
        {
            string TierId = Tier.GetTierId(TierNrSelect);
            // The input field is overwritten with the normalised id, so the user sees the form
            // that was actually looked up.
            TierNrSelect = TierId;
            CodeArt = TierArtItems[SelectedSauArt].Name;

            //Id ermitteln
            int DsaId = Tier.GetDsaId(TierId, CodeArt);

            // Id 0 means no animal was found; the form is cleared and no focus event is raised.
            if (DsaId == 0)
            {
                felderLeeren();
                MessageBox.FehlerKeineSau(CodeArt, TierId);
                return;
            }
            else
            {
                this._DsaId = DsaId;
                InputEnabled = "True";

                // Daten holen
                valtedor_skSauen SkSau = this.skSauen.GetItemAsync(DsaId);
                // The condition lookup uses whatever date KonDat holds at this point: today after
                // construction or reset, or the date of the last loaded check.
                valtedor_SaKond SaKond = this.saKond.GetItemAsync(DsaId, KonDat);
                valtedor_StammSau StammSau = this.sauStamm.GetItemAsync(DsaId);

                TierNr = SkSau.Sau;
                Transponder = SkSau.Trp;

                DateTime GebDat = new DateTime(1900, 1, 1);
                // If parsing fails, TryParse sets GebDat to DateTime.MinValue, which falls below
                // the 1950 limit and leaves the age empty.
                DateTime.TryParse(SkSau.GebDat, out GebDat);
                if (GebDat > DateTime.Parse("01.01.1950"))
                {
                    TimeSpan DiffGeb = DateTime.Now - GebDat;
                    if (DiffGeb.Days > 365)
                    {
                        // Over a year the age is shown in years to one decimal, e.g. 730 days
                        // gives 2; up to 365 days it is shown in days.
                        Alter = Math.Round(DiffGeb.Days / 365f, 1).ToString() + " Jahre";
                    }
                    else
                    {
                        Alter = DiffGeb.Days.ToString() + " Tage";
                    }
                }
                else
                {
                    Alter = "";
                }

                Status = SkSau.Status;

                if (SaKond != null)
                {
                    KonDat = SaKond.SauKoDat;
                    Gewicht = SaKond.Gewicht;
                    // BCS is shown as "code - text" from the "B_CS" code group, the same format
                    // the pickers use.
                    BCS = SaKond.BCS.ToString() + " - " + Codes.CodeToText(SaKond.BCS, "B_CS");
                    Speck1 = SaKond.Speck1;
                    Speck2 = SaKond.Speck2;
                    // A zero teat count is shown as empty.
                    ZiLi = SaKond.ZiLi > 0 ? SaKond.ZiLi.ToString() : "";
                    ZiRe = SaKond.ZiRe > 0 ? SaKond.ZiRe.ToString() : "";
                    Temp1 = SaKond.KTemperatur1;
                    Temp2 = SaKond.KTemperatur2;
                }

                // The location is only filled when the master record has a positive location code.
                if (StammSau != null && StammSau.Standort_CodeNr > 0)
                {
                    Standort = StammSau.Standort_CodeNr.ToString() + " - " + Codes.CodeToText(StammSau.Standort_CodeNr, "B_BX");
                }

                //Vorgänge lesen, ggf. Inhalt Felder überschreiben
                List<valtedor_vorgaenge> vorgaenge;
                // Pending "Sau" records override the stored values; they are taken in list order,
                // so later records win, but only for fields that are non-empty.
                vorgaenge = this.vorgaengeDatabase.GetItemAsync("Sau", this._DsaId.ToString());
                if (vorgaenge.Count > 0)
                {

                    vorgaenge.ForEach(v =>
                    {
                        if (v.Para14.Length > 0)
                        {
                            AbgDat = v.Para14;
                        }
                        if (v.Para15.Length > 0)
                        {
                            // This assumes Para15 holds only an integer code and throws otherwise.
                            AbgGrund = v.Para15 + " - " + Codes.CodeToText(int.Parse(v.Para15), "S_05");
                        }
                        if (v.Para20.Length > 0)
                        {
                            AbgAbnehmer = v.Para20 + " - " + Codes.CodeToText(int.Parse(v.Para20), "A__K");
                        }
                        if (v.Para7.Length > 0)
                        {
                            Transponder = v.Para7;
                        }

                    });
                }

            }

            // Focus auf richtiges Feld setzen
            if (tabId == TABID_ABGANG) { GrundFocus?.Invoke(this, EventArgs.Empty); }
            else if (tabId == TABID_TRANSPONDER) { TransponderFocus?.Invoke(this, EventArgs.Empty); }
            else if (tabId == TABID_GESUNDHEIT) { GewichtFocus?.Invoke(this, EventArgs.Empty); }

        }

        /// <summary>
        /// Sets up the databases and pickers and pre-fills all date fields with today. If the
        /// static TierNrAbgang is set, that animal is loaded at once on the departure tab.
        /// </summary>
        public SaudatenViewModel()
        {
            this.vorgaengeDatabase = new VorgaengeDatabase();
            this.skSauen = new SkSauenItemDatabase();
            this.skProd = new SkProdItemDatabase();
            this.saKond = new SaKondDatabase();
            this.sauStamm = new StammSauDatabase();

            // Loads the animal list for the species selected at start, with an empty filter.
            _LoadTierItems(TierArtItems[this.SelectedSauArt].Name, "");
            _LoadCombobox();

            // vorbelegen Abgangsdatum
            this.AbgDat = System.DateTime.Now.ToString("dd.MM.yyyy");

            // vorbelegen Umstallungsdatum
            this.UmstallDat = System.DateTime.Now.ToString("dd.MM.yyyy");
            // vorbelegen Kontrolldatum
            this.KonDat = System.DateTime.Now.ToString("dd.MM.yyyy");


            if(TierNrAbgang.Length > 0)
            {
                TierNrSelect = TierNrAbgang;
                _LoadData(TABID_ABGANG);
            }
        }

        /// <summary>
        /// Declared async void and not awaited by the constructor, so the picker lists may be
        /// filled after construction has finished.
        /// </summary>
        async void _LoadCombobox()
        {
            ItemsGrund = await ComboboxItems.getAbgangsSaucodeItems();
            ItemsAbnehmer = await ComboboxItems.getAbnehmerItems();
            ItemsStandort = await ComboboxItems.getStandort();
            // Fixed pen types; their first letters become the stored code in
            // ButtonSpeichernStandort.
            ItemsKennung.AddRange(new string[] {
                "Deckstall",
                "Wartestall",
                "Abferkelung",
                "Sonstiges"
            });
        }

        /// <summary>
        /// Resets every input to its start state after a save or failed lookup: dates become today,
        /// other fields become empty, input is disabled and _DsaId is 0.
        /// </summary>
        void felderLeeren()
        {
            AbgDat = System.DateTime.Now.ToString("dd.MM.yyyy");
            this._DsaId = 0;
            AbgGrund = "";
            AbgAbnehmer = "";
            Transponder = "";
            Bemerkung = "";
            InputEnabled = "False";
            TierNrSelect = "";
            TierNr = "";
            Alter = "";
            Status = "";
            Standort = "";
            CheckboxSaugferkel = false;
            KonDat = System.DateTime.Now.ToString("dd.MM.yyyy");
            Gewicht = "";
            BCS= "";
            Speck1 = "";
            Speck2 = "";
            ZiLi = "";
            ZiRe = "";
            Temp1 = "";
            Temp2 = "";
        }

        /// <summary>
        /// Static, so it is shared by all instances; the constructor reads it but does not reset
        /// it.
        /// </summary>
        public static string TierNrAbgang = "";
    }
}
