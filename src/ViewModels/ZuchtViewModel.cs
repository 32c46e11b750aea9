/*
 * Backs a data-entry screen that records a test for one breeding animal. The user enters an animal
 * number, the view model checks and fills in that animal's stored data, the user types
 * measurements, and a save writes them as one "ElETier" row in the vorgaenge table. _LoadData
 * resolves the number to a DsaId and reads the AfETier row plus any earlier ElETier row for it,
 * and ButtonSpeichern checks required fields and error flags before writing the row. The generated
 * properties run their On...Changed handlers whenever a value changes, and these raise the
 * ...Focus events, in an order set by Testmaske and the feldZucht setting. _DsaId ties these
 * together: only a successful load sets it, felderLeeren resets it, and saving is refused while it
 * is 0.
 */
using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using zaldeTec.Data;
using zaldeTec.Models;
using zaldeTec.Platforms;
using zaldeTec.Resources.Languages;
using zaldeTec.Services;

namespace zaldeTec.ViewModels
{
    public partial class ZuchtViewModel : BaseViewModelZucht
    {
        /// <summary>
        /// Type keys for pruefeGrenzwerte. Only GRENZWERT_TYP_GEWICHT is used there as a case
        /// label; the speck, muscle, LB and linear ranges are selected by literal keys such as
        /// "SP1" or "LBV".
        /// </summary>
        public const string GRENZWERT_TYP_GEWICHT = "Gewicht";
        public const string GRENZWERT_TYP_SPECK = "Speck";
        public const string GRENZWERT_TYP_MUSKEL = "Muskel";
        public const string GRENZWERT_TYP_LB = "LB";
        public const string GRENZWERT_TYP_LINEAR = "Linaer";

        /// <summary>
        /// Inclusive bounds used by pruefeGrenzwerte. For example, a Gewicht of 60 or 200 passes,
        /// while 59 or 201 throws.
        /// </summary>
        public const int GRENZWERT_GEWICHT_MIN = 60;
        public const int GRENZWERT_GEWICHT_MAX = 200;
        public const int GRENZWERT_SPECK_MIN = 4;
        public const int GRENZWERT_SPECK_MAX = 50;
        public const int GRENZWERT_MUSKEL_MIN = 40;
        public const int GRENZWERT_MUSKEL_MAX = 99;
        public const int GRENZWERT_LB_MIN = 3;
        public const int GRENZWERT_LB_MAX = 5;
        public const int GRENZWERT_LINEAR_MIN = 1;
        public const int GRENZWERT_LINEAR_MAX = 5;

        /// <summary>
        /// Testmaske values that the focus handlers compare against to pick the next field.
        /// STANDART ("1") is also the single-character value that keeps focus in the Speck and
        /// Zitzen fields, so that a second digit can follow.
        /// </summary>
        public const String MINIMAL = "0";
        public const String STANDART = "1";
        public const String VERMEHREER = "2";
        public const String BASIS = "3";
        public const String LPA = "4";
        public const String TOPIGS = "5";
        public const String VORABTEST = "vorab";
        public const String REGULAERTEST = "regulär";

        /// <summary>
        /// Decides Para4 on save: VORABTEST writes "3" and any other value writes "1".
        /// </summary>
        public string testArt = REGULAERTEST;
        /// <summary>
        /// An empty mask matches none of the mask constants, so every handler takes its fallback
        /// branch. For example, Speck3 moves on to GD2.
        /// </summary>
        public String Testmaske = "";

        /// <summary>
        /// Raised so the view can move keyboard focus. Every call uses ?.Invoke, so a field with no
        /// subscriber is simply skipped. Most of these events are raised from the On...Changed
        /// handlers, which means focus follows typing.
        /// </summary>
        public EventHandler TierNrFocus;
        public EventHandler GewichtFocus;
        public EventHandler VkOhrmFocus;
        public EventHandler TechnikerFocus;
        public EventHandler ZiLiFocus;
        public EventHandler ZiReFocus;
        public EventHandler ZiVdnFocus;
        public EventHandler StülpFocus;
        public EventHandler AbgeschFocus;
        public EventHandler Speck1Focus;
        public EventHandler Speck2Focus;
        public EventHandler Speck3Focus;
        public EventHandler Speck4Focus;
        public EventHandler GD2Focus;
        public EventHandler GD4Focus;
        public EventHandler StVFocus;
        public EventHandler FeVFocus;
        public EventHandler LbVFocus;
        public EventHandler StHFocus;
        public EventHandler FeHFocus;
        public EventHandler LbHFocus;
        public EventHandler KlHFocus;
        public EventHandler KuHFocus;
        public EventHandler BemRFocus;
        public EventHandler BemSFocus;
        public EventHandler BemGFocus;
        public EventHandler RahHFocus;
        public EventHandler RahLFocus;
        public EventHandler RahGFocus;
        public EventHandler SaveFocus;

        /// <summary>
        /// The DsaId of the loaded animal, where 0 means none is loaded. Only _LoadData sets it to
        /// a found id, and felderLeeren sets it back to 0. ButtonSpeichern refuses to save while it
        /// is 0 and writes it into Para3.
        /// </summary>
        public int _DsaId;
        /// <summary>
        /// Written by tierTesten only when a check fails; _LoadData shows it right after tierTesten
        /// returns false.
        /// </summary>
        private String _ErrorMessage = "";
        private int _Tiere = 0;
        /// <summary>
        /// Composite format for the animal count; anzahlTiereAktualisieren fills it with
        /// getAnzahlTiere and publishes the result through AnzahlTiere.
        /// </summary>
        private String _AnzahlTiere = AppResources.Zucht_Label_AnzahlTiere;
        private AfETierDatabase afetierDatabase;
        private VorgaengeDatabase vorgaengeDatabase;
        /// <summary>
        /// The toolkit generates a public property for each field. Its setter calls the matching
        /// On...Changed partial method only when the new value differs, so assigning an unchanged
        /// value moves no focus.
        /// </summary>
        [ObservableProperty]
        private string tierNrSelect = "";
        [ObservableProperty]
        private string testdatum = "";
        [ObservableProperty]
        private string alter = "";
        [ObservableProperty]
        private string lTZ = "";
        [ObservableProperty]
        private string ident = "";
        [ObservableProperty]
        private string manaOhrm = "";
        [ObservableProperty]
        private string herkunft = "";
        [ObservableProperty]
        private string mutter = "";
        [ObservableProperty]
        private string wurf = "";
        [ObservableProperty]
        private string vKOhrm = "";
        [ObservableProperty]
        private string bucht = "";
        [ObservableProperty]
        private string speck1 = "";
        [ObservableProperty]
        private string speck2 = "";
        [ObservableProperty]
        private string speck3 = "";
        [ObservableProperty]
        private string speck4 = "";
        [ObservableProperty]
        private string gewicht = "";
        [ObservableProperty]
        private string gd2 = "";
        [ObservableProperty]
        private string gd4 = "";
        [ObservableProperty]
        private string ziLi = "";
        [ObservableProperty]
        private string ziRe = "";
        [ObservableProperty]
        private string ziVdN = "";
        [ObservableProperty]
        private string stV = "";
        [ObservableProperty]
        private string feV = "";
        [ObservableProperty]
        private string lbV = "";
        [ObservableProperty]
        private string stülp = "";
        [ObservableProperty]
        private string stH = "";
        [ObservableProperty]
        private string feH = "";
        [ObservableProperty]
        private string lbH = "";
        [ObservableProperty]
        private string klH = "";
        [ObservableProperty]
        private string kuH = "";
        [ObservableProperty]
        private string abgesch = "";
        [ObservableProperty]
        private string bemR = "";
        [ObservableProperty]
        private string bemS = "";
        [ObservableProperty]
        private string bemG = "";
        [ObservableProperty]
        private string anomalienSelected = "";
        [ObservableProperty]
        private string rahH = "";
        [ObservableProperty]
        private string rahL = "";
        [ObservableProperty]
        private string rahG = "";
        [ObservableProperty]
        private string ausfall1Selected = "";
        [ObservableProperty]
        private string ausfall2Selected = "";
        [ObservableProperty]
        private string ausfKommSelected = "";
        [ObservableProperty]
        private string kommSelected = "";
        [ObservableProperty]
        private string bemerkung = "";
        [ObservableProperty]
        private string zuchttechnikerSelected = "";
        [ObservableProperty]
        private string anzahlTiere = "";
        [ObservableProperty]
        private string transponder = "";
        /// <summary>
        /// Set to true once an animal has loaded; nothing in this class sets it back to false.
        /// </summary>
        [ObservableProperty]
        private bool inputEnabled;
        [ObservableProperty]
        private List<String> technikerItems = new List<string>();
        [ObservableProperty]
        private List<String> anomalienItems = new List<string>();
        [ObservableProperty]
        private List<String> ausfallItems = new List<string>();
        /// <summary>
        /// Each flag is taken from the out value of Codes.CheckAutocomplete. ButtonSpeichern
        /// refuses to save while any of them is true, and the two clearing methods reset them.
        /// </summary>
        [ObservableProperty]
        private bool anomalieHasError;
        [ObservableProperty]
        private bool ausfall1HasError;
        [ObservableProperty]
        private bool ausfallKomHasError;
        [ObservableProperty]
        private bool ausfall2HasError;
        [ObservableProperty]
        private bool technikerHasError;

        /// <summary>
        /// The kind list has to be filled before it is indexed with SelectedSauArt. _LoadCombobox
        /// is not awaited, so the technician, anomaly and failure lists can arrive after the
        /// constructor returns. The count label is filled from the database at construction.
        /// </summary>
        public ZuchtViewModel()
        {
            afetierDatabase = new AfETierDatabase();
            vorgaengeDatabase = new VorgaengeDatabase();
            TierArtItemsZucht = ComboboxItems.getTierArtItemsZucht();
            _LoadTierItems(TierArtItemsZucht[SelectedSauArt].Name!);
            _LoadCombobox();
            anzahlTiereAktualisieren();
            TierNrFocus?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs fire-and-forget as async void. Each list is assigned in turn, so each raises its
        /// own change notification when it arrives.
        /// </summary>
        private async void _LoadCombobox()
        {
            TechnikerItems = await ComboboxItems.getZuchtTechnikerItems();
            AnomalienItems = await ComboboxItems.getAnomalienItems();
            AusfallItems = await ComboboxItems.getAusfallItems();
        }

        /// <summary>
        /// Runs when the anomaly selection changes. It puts the text through the "A_01" code check
        /// and stores the out result as AnomalieHasError, which blocks saving while it is true.
        /// </summary>
        [RelayCommand]
        void SelectionChangedAnomalie()
        {
            Console.WriteLine("SelectionChangedAnomalie");

            bool eintrag = false;
            // CheckAutocomplete returns the text to show in place of what was typed, and its out
            // value becomes the error flag.
            AnomalienSelected = Codes.CheckAutocomplete(AnomalienSelected, "A_01", out eintrag);
            AnomalieHasError = eintrag;
        }

        [RelayCommand]
        void SelectionChangedAusfall1()
        {
            Console.WriteLine("SelectionChangedAnomalie");
            bool eintrag = false;
            // Both failure fields and the failure comment are checked against the same "T_01" code
            // list.
            Ausfall1Selected = Codes.CheckAutocomplete(Ausfall1Selected, "T_01", out eintrag);
            Ausfall1HasError = eintrag;
        }

        [RelayCommand]
        void SelectionChangedAusfall2()
        {
            Console.WriteLine("SelectionChangedAnomalie");
            bool eintrag = false;
            Ausfall2Selected = Codes.CheckAutocomplete(Ausfall2Selected, "T_01", out eintrag);
            Ausfall2HasError = eintrag;
        }

        [RelayCommand]
        void SelectionChangedAusfallKom()
        {
            Console.WriteLine("SelectionChangedAnomalie");
            bool eintrag = false;
            AusfKommSelected = Codes.CheckAutocomplete(AusfKommSelected, "T_01", out eintrag);
            AusfallKomHasError = eintrag;
        }

        /// <summary>
        /// The checks run in a fixed order: a loaded animal, Testdatum, VK number or a failure
        /// cause, Gewicht, a duplicate VK number, then the five error flags. The first check that
        /// fails shows an alert and returns, and nothing is written.
        /// </summary>
        [RelayCommand]
        private async Task ButtonSpeichern()
        {
            Console.WriteLine("Speichern");

            valtedor_vorgaenge vorgaenge = new valtedor_vorgaenge();

            // Testen ob etwas gespeichert werden kann
            if (_DsaId == 0)
            {
                await Shell.Current.DisplayAlert(AppResources.Allgemein_Fehler, String.Format(AppResources.Allgemein_KeinTier, CodeArt, TierNrSelect), AppResources.Allgemein_OK);
                return;
            }
            // Anything shorter than two characters after trimming is rejected, so a single
            // character fails as well.
            if (Testdatum.Trim().Length <= 1)
            {
                await Shell.Current.DisplayAlert(AppResources.Allgemein_Fehler, AppResources.Zucht_MessageBox_KeinTestdatum, AppResources.Allgemein_OK);
                return;
            }
            // At least one of the VK number, failure cause 1 or failure cause 2 must be non-blank.
            // A row with only failure causes and no VK number is accepted.
            if (VKOhrm.Trim().Length < 1 && Ausfall1Selected.Trim().Length < 1 && Ausfall2Selected.Trim().Length < 1)
            {
                await Shell.Current.DisplayAlert(AppResources.Allgemein_Fehler, AppResources.Zucht_MessageBox_VKoderAusfall, AppResources.Allgemein_OK);
                if (VKOhrm.Trim().Length == 0)
                {
                    VkOhrmFocus?.Invoke(this, EventArgs.Empty);
                }
                return;
            }
            // At least two characters are required, so "9" is rejected and "95" passes. No range
            // check happens here.
            if (Gewicht.Trim().Length <= 1)
            {
                await Shell.Current.DisplayAlert(AppResources.Allgemein_Fehler, AppResources.Zucht_MessageBox_KeinGewicht, AppResources.Allgemein_OK);
                return;
            }

            // Compares the VK number against the ElETier rows of other animals; the current
            // animal's own earlier row does not count as a duplicate.
            if (doppelteVKOhrm(_DsaId.ToString(), VKOhrm.Trim()))
            {
                await Shell.Current.DisplayAlert(AppResources.Allgemein_Fehler, AppResources.Zucht_MessageBox_VKvorhanden, AppResources.Allgemein_OK);
                return;
            }

            // The flags are checked in the order technician, failure 1, failure 2, failure
            // comment, anomaly, and only the first flag set is reported.
            if (TechnikerHasError)
            {
                await Shell.Current.DisplayAlert(AppResources.Allgemein_Fehler, AppResources.Zucht_MessageBox_KeinZuchttechniker, AppResources.Allgemein_OK);
                return;
            }

            if (Ausfall1HasError)
            {
                await Shell.Current.DisplayAlert(AppResources.Allgemein_Fehler, AppResources.Zucht_MessageBox_Ausfall1Unbekannt, AppResources.Allgemein_OK);
                return;
            }

            if (Ausfall2HasError)
            {
                await Shell.Current.DisplayAlert(AppResources.Allgemein_Fehler, AppResources.Zucht_MessageBox_Ausfall2Unbekannt, AppResources.Allgemein_OK);
                return;
            }

            if (AusfallKomHasError)
            {
                await Shell.Current.DisplayAlert(AppResources.Allgemein_Fehler, AppResources.Zucht_MessageBox_KommentarUnbekannt, AppResources.Allgemein_OK);
                return;
            }

            if (AnomalieHasError)
            {
                await Shell.Current.DisplayAlert(AppResources.Allgemein_Fehler, AppResources.Zucht_MessageBox_AnomalieUnbekannt, AppResources.Allgemein_OK);
                return;
            }

            // Called before the save with the same Para1 and Para3 values that the new row
            // receives.
            vorgaengeDatabase.DeleteVorgangELT("ElETier", _DsaId.ToString());

            // The row is positional: _LoadData reads the same Para numbers back, so any change to
            // this mapping must also be made there. doppelteVKOhrm and getAnzahlTiere filter on
            // this Para1 value.
            vorgaenge.Para1 = "ElETier";
            // Save time as text in dd.MM.yyyy HH:mm:ss format.
            vorgaenge.Para2 = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
            vorgaenge.Para3 = _DsaId.ToString();
            vorgaenge.Para4 = (testArt == VORABTEST) ? "3" : "1";
            vorgaenge.Para5 = Testdatum;
            // Keeps only the text before the first "-", trimmed. For example, "12 - Name" gives
            // "12", text with no dash is kept whole after trimming, and an empty selection gives
            // "".
            vorgaenge.Para6 = ZuchttechnikerSelected.Split("-")[0].Trim();
            vorgaenge.Para7 = Constants.BtrNr;
            vorgaenge.Para8 = VKOhrm;
            vorgaenge.Para9 = Transponder;
            vorgaenge.Para10 = AnomalienSelected;
            // Para11, Para24, Para44 and Para46 are always written as empty strings.
            vorgaenge.Para11 = ""; //UVW
            vorgaenge.Para12 = Bucht;
            vorgaenge.Para13 = Gewicht; //Gewicht
            vorgaenge.Para14 = Speck1; //Speck1
            vorgaenge.Para15 = Speck2; //Speck2
            vorgaenge.Para16 = Speck3; //Speck3
            vorgaenge.Para17 = Speck4; //Speck4
            vorgaenge.Para18 = Gd2; //GD2
            vorgaenge.Para19 = Gd4; //GD4
            vorgaenge.Para20 = ZiLi; //ZiLi
            vorgaenge.Para21 = ZiRe; //ZiRe
            vorgaenge.Para22 = Stülp; //Stülp
            vorgaenge.Para23 = Abgesch; //Abgesch
            vorgaenge.Para24 = ""; //Sauber
            vorgaenge.Para25 = ZiVdN; //ZiVdN
            vorgaenge.Para26 = StV; //StV
            vorgaenge.Para27 = FeV; //Fe
            vorgaenge.Para28 = LbV; //LbV
            vorgaenge.Para29 = StH; //StH
            vorgaenge.Para30 = FeH; //FeH
            vorgaenge.Para31 = LbH; //LbH
            vorgaenge.Para32 = KlH; //KlH
            vorgaenge.Para33 = KuH; //KuH
            vorgaenge.Para34 = BemR; //BemR
            vorgaenge.Para35 = BemS; //BemS
            vorgaenge.Para36 = BemG; //BemG
            vorgaenge.Para37 = RahH; //RahH
            vorgaenge.Para38 = RahL; //RahL
            vorgaenge.Para39 = RahG;  //RahG
            // The failure and comment selections are stored by their code part only, using the
            // same split as the technician.
            vorgaenge.Para40 = Ausfall1Selected.Split("-")[0].Trim(); //UrsAusf1
            vorgaenge.Para41 = Ausfall2Selected.Split("-")[0].Trim(); //UrsAusf2
            vorgaenge.Para42 = AusfKommSelected.Split("-")[0].Trim(); //AusfKomm
            vorgaenge.Para43 = KommSelected.Split("-")[0].Trim(); //Komm
            vorgaenge.Para44 = ""; //ZW
            vorgaenge.Para45 = Bemerkung; // Bemerkung
            vorgaenge.Para46 = ""; // MutterSchwein

            vorgaengeDatabase.SaveItemAsync(vorgaenge);

            // UVW merken
            if (VKOhrm.Trim().Length > 0)
            {
                TabViewEinstellungModel einstellung = new TabViewEinstellungModel();
                einstellung.saveEinstellung(TabViewEinstellungModel.DB_letzteVKOhrm, VKOhrm);
                TabViewEinstellungModel.letzteVKOhrm = VKOhrm;
            }

            await Toast.ShowSaved();

            // The count is refreshed after the save so that it includes the new row.
            anzahlTiereAktualisieren();

            // felderLeeren also resets _DsaId, so the next save first needs a new animal to be
            // loaded.
            felderLeeren();

        }

        /// <summary>
        /// SelectionChanged, Submit and Return all do the same thing: they reload the animal for
        /// the current TierNrSelect and selected kind.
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

        [RelayCommand]
        void Return()
        {
            Console.WriteLine("Return");
            _LoadData();
        }

        /// <summary>
        /// Checks the technician against the "T_03" code list and then moves focus to the first
        /// measurement field.
        /// </summary>
        [RelayCommand]
        void TechnikerSelect()
        {
            Console.WriteLine("TechnikerSelect");
            bool eintrag = false;
            ZuchttechnikerSelected = Codes.CheckAutocomplete(ZuchttechnikerSelected, "T_03", out eintrag);
            TechnikerHasError = eintrag;

            // With feldZucht "1", focus goes to the VK number when it is still blank and to
            // Gewicht otherwise. Both "0" and any other value go to Gewicht.
            switch (TabViewEinstellungModel.feldZucht)
            {
                case "0":
                    GewichtFocus?.Invoke(this, EventArgs.Empty);
                    break;
                case "1":
                    // Springe ins VK Ohrmarke wenn noch nichts eingegeben wurde
                    if (VKOhrm.Trim().Length > 0)
                        GewichtFocus?.Invoke(this, EventArgs.Empty);
                    else
                        VkOhrmFocus?.Invoke(this, EventArgs.Empty);

                    break;
                default:
                    GewichtFocus?.Invoke(this, EventArgs.Empty);
                    break;
            }
        }

        /// <summary>
        /// Looks up the number, resolves the DsaId, loads the AfETier row, and fills the fields.
        /// Values from an existing ElETier row override the master data. Every assignment that
        /// changes a value runs its On...Changed handler, which can raise focus events. The focus
        /// decision at the end runs last and so sets the final focus.
        /// </summary>
        private async void _LoadData()
        {
            String TierId = TierNrSelect;

            // Replaces what was typed with the id returned by Tier.GetTierId. A null result ends
            // the load without clearing anything.
            TierId = Tier.GetTierId(TierNrSelect);

            TierNrSelect = TierId;
            if (TierId == null)
            {
                return;
            }

            // CodeArt comes from the selected kind and is used both for the DsaId lookup and in
            // the not-found message.
            CodeArt = TierArtItemsZucht[SelectedSauArt].Name!;

            int DSaId = Tier.GetDsaIdZucht(TierId, CodeArt);

            // No DsaId found: the form is cleared first, so stale data from the previous animal is
            // not left showing behind the alert.
            if (DSaId == 0)
            {
                felderLeeren();
                await Shell.Current.DisplayAlert(AppResources.Allgemein_Fehler, String.Format(AppResources.Allgemein_KeinTier, CodeArt, TierId), AppResources.Allgemein_OK);
                return;
            };

            _DsaId = DSaId;

            List<valtedor_AfETier> AfETier = afetierDatabase.GetItemAsync(DSaId);

            if (AfETier.Count > 0)
            {
                // A failed check only shows a hint. Loading goes on, so an animal that fails a
                // check can still be edited and saved.
                if (!tierTesten(AfETier))
                {
                    await Shell.Current.DisplayAlert(AppResources.Allgemein_Hinweis, _ErrorMessage, AppResources.Allgemein_OK);
                }

                // Clears the measurement fields before filling them, so the previous animal's
                // values are not carried over when this one has no earlier row.
                felderLeerenDaten();

                Testdatum = DateTime.Now.ToString("dd.MM.yyyy");
                // Alter is the number of days from WurfDat to today. Testdatum is parsed back with
                // the current culture, and an animal born 160 days ago gives "160".
                Alter = Convert.ToInt16((Convert.ToDateTime(Testdatum) - Convert.ToDateTime(AfETier.First().WurfDat)).TotalDays).ToString();
                LTZ = "";
                Ident = AfETier.First().IdentNr;
                ManaOhrm = AfETier.First().ManaOhrm.ToString();
                // Joins the two origin codes with an "x"; for example, HerkV 3 and HerkM 5 give
                // "3x5".
                Herkunft = ($"{AfETier.First().HerkV}x{AfETier.First().HerkM}");
                Mutter = AfETier.First().MutterId;
                Wurf = AfETier.First().WurfDat;
                VKOhrm = AfETier.First().VerkOhrm;
                // A null Zitzen value from the master data becomes "", because the female default
                // check below reads ZiLi.Length.
                ZiLi = ((AfETier.First().ZiLi) != null) ? AfETier.First().ZiLi : "";
                ZiRe = ((AfETier.First().ZiRe) != null) ? AfETier.First().ZiRe : "";
                Transponder = AfETier.First().Transponder;

                // When the animal has no VK number, the last saved one is offered. With
                // letzteVKOhrm "1234" and VKAuto true the field shows "1235"; with VKAuto false it
                // shows "1234". A value that is not an integer leaves the field empty.
                if (VKOhrm.Trim().Length == 0)
                {
                    int lastVKOhrm = 0;
                    if (Int32.TryParse(TabViewEinstellungModel.letzteVKOhrm, out lastVKOhrm))
                    {
                        if (Boolean.Parse(TabViewEinstellungModel.VKAuto))
                        {
                            VKOhrm = (lastVKOhrm + 1).ToString();

                        }
                        else
                        {
                            VKOhrm = lastVKOhrm.ToString();
                        }
                    }
                }

                // Only the first returned row is used. Its Para mapping mirrors ButtonSpeichern
                // and overrides the master data values set above, including ZiLi, ZiRe and VKOhrm.
                List<valtedor_vorgaenge> vorgaenge = vorgaengeDatabase.GetItemAsyncELT(DSaId);
                if (vorgaenge.Count > 0)
                {
                    valtedor_vorgaenge actualVorgang = vorgaenge.First();
                    Gewicht = actualVorgang.Para13;
                    ZiLi = actualVorgang.Para20;
                    ZiRe = actualVorgang.Para21;
                    ZiVdN = actualVorgang.Para25;
                    Stülp = actualVorgang.Para22;
                    Abgesch = actualVorgang.Para23;
                    VKOhrm = actualVorgang.Para8;
                    Bucht = actualVorgang.Para12;
                    Speck1 = actualVorgang.Para14;
                    Speck2 = actualVorgang.Para15;
                    Speck3 = actualVorgang.Para16;
                    Speck4 = actualVorgang.Para17;
                    Gd2 = actualVorgang.Para18;
                    Gd4 = actualVorgang.Para19;
                    StV = actualVorgang.Para26;
                    FeV = actualVorgang.Para27;
                    LbV = actualVorgang.Para28;
                    StH = actualVorgang.Para29;
                    FeH = actualVorgang.Para30;
                    KlH = actualVorgang.Para32;
                    LbH = actualVorgang.Para31;
                    KuH = actualVorgang.Para33;
                    BemR = actualVorgang.Para34;
                    BemS = actualVorgang.Para35;
                    BemG = actualVorgang.Para36;
                    RahG = actualVorgang.Para39;
                    RahH = actualVorgang.Para37;
                    RahL = actualVorgang.Para38;
                    AnomalienSelected = actualVorgang.Para10;
                    Ausfall1Selected = actualVorgang.Para40;
                    Ausfall2Selected = actualVorgang.Para41;
                    AusfKommSelected = actualVorgang.Para42;
                    KommSelected = actualVorgang.Para43;
                    Bemerkung = actualVorgang.Para45;
                }


                // For a female with both Zitzen fields empty, origin HerkM 6 or HerkV 8 presets
                // both sides to "6".
                if (ZiLi.Length == 0 && ZiRe.Length == 0 && AfETier.First().Sex == "W")
                {
                    if (AfETier.First().HerkM == 6 || AfETier.First().HerkV == 8)
                    {
                        ZiLi = "6";
                        ZiRe = "6";
                    }
                }

                InputEnabled = true;

                // With a technician already chosen, focus goes to the first measurement field: VK
                // number for feldZucht "1", Gewicht otherwise. Without one, focus goes to the
                // technician field.
                if (ZuchttechnikerSelected != null && ZuchttechnikerSelected.Trim().Length > 0)
                {
                    switch (TabViewEinstellungModel.feldZucht)
                    {
                        case "0":
                            GewichtFocus?.Invoke(this, EventArgs.Empty);
                            break;
                        case "1":
                            VkOhrmFocus?.Invoke(this, EventArgs.Empty);
                            break;
                        default:
                            GewichtFocus?.Invoke(this, EventArgs.Empty);
                            break;
                    }
                }
                else
                {
                    TechnikerFocus?.Invoke(this, EventArgs.Empty);
                }
            }

            else
            {
                // A DsaId was found but there is no AfETier row for it. The form is cleared and
                // the same not-found message is shown.
                felderLeeren();
                await Shell.Current.DisplayAlert(AppResources.Allgemein_Fehler, String.Format(AppResources.Allgemein_KeinTier, CodeArt, TierId), AppResources.Allgemein_OK);
            }

        }

        /// <summary>
        /// Checks only the first record and stops at the first rule that fails, which leaves its
        /// message in _ErrorMessage. An empty list returns true. The order matters because only one
        /// message is reported.
        /// </summary>
        public bool tierTesten(List<valtedor_AfETier> tier)
        {
            if (tier.Count() > 0)
            {
                valtedor_AfETier t = tier.First();
                // The sex is compared without regard to case against the sex set in the settings.
                // The message shows "weiblich" only when Sex is exactly "W".
                if (t.Sex.ToLower() != TabViewEinstellungModel.Sex.ToLower()) //Tier auf richtiges geschlecht prüfen
                {
                    _ErrorMessage = String.Format(AppResources.Zucht_MessageBox_GeschlechtFalsch, ((t.Sex == "W") ? "weiblich" : "männlich"));
                    return false;
                }

                //Prüfe ob abgang vorgesehn ist
                if (t.VAbgDat.Trim().Length != 0 || t.VAbgCode.Trim().Length != 0 || t.VAbnehmer.Trim().Length != 0)
                {
                    _ErrorMessage = String.Format(AppResources.Zucht_MessageBox_AbgangVorgsehen, t.VAbgDat, t.VAbgCode, t.VAbnehmer);
                    return false;
                }

                if (t.ZAbgDat.Trim().Length != 0 || t.ZAbgCode.Trim().Length != 0 || t.ZAbnehmer.Trim().Length != 0)
                {
                    _ErrorMessage = String.Format(AppResources.Zucht_MessageBox_ZuchtvorgabeAbgang, t.ZAbgDat, t.ZAbgCode, t.ZAbnehmer);
                    return false;
                }

                if (t.ZVerw.Trim().Length > 0)
                {
                    if (t.ZVerw.Trim().ToUpper() == "S")
                    {
                        _ErrorMessage = AppResources.Zucht_MessageBox_ZuchtvorgabeSchlachten;
                        return false;
                    }
                }


                // Any nonzero anomaly code fails the check, and the code itself is put into the
                // message.
                if (t.SfAnom != 0)
                {
                    _ErrorMessage = String.Format(AppResources.Zucht_MessageBox_SaugferkelAnomalie, t.SfAnom);
                    return false;
                }
                if (t.Anom != 0)
                {
                    _ErrorMessage = String.Format(AppResources.Zucht_MessageBox_Anomalie, t.Anom);
                    return false;
                }

                if (t.FlagAnomImWurf.ToUpper() == "AW")
                {
                    _ErrorMessage = AppResources.Zucht_MessageBox_FlagAnomalie;
                    return false;
                }

                // Fails only when AbstUnklar is exactly "?".
                if (t.AbstUnklar == "?")
                {
                    _ErrorMessage = AppResources.Zucht_MessageBox_FlagAbstammung;
                    return false;
                }

                if (t.ZVerw.ToUpper() == "S")
                {
                    _ErrorMessage = AppResources.Zucht_MessageBox_ZuchtvorgabeSchlachten;
                    return false;
                }

                // An animal that already carries a VK number fails this check. Since _LoadData
                // only warns, the existing number is still shown and can be saved again.
                if (t.VerkOhrm.Trim().Length > 0)
                {
                    _ErrorMessage = AppResources.Zucht_MessageBox_VKvorhanden;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true when some ElETier row with the same VK number belongs to another DsaId. A
        /// blank VK number always returns false without a query.
        /// </summary>
        private bool doppelteVKOhrm(String DsaId, String VKOhrm)
        {
            bool gefunden = false;
            if (VKOhrm.Trim().Length > 0)
            {
                // Single quotes in the VK number are doubled so the value stays inside the SQL
                // string literal; "A'1" becomes "A''1".
                String query = "select * from valtedor_vorgaenge where Para1 = 'ElETier' and Para8 = '" + VKOhrm.Replace("'", "''") + "';";
                IEnumerable<valtedor_vorgaenge> result = vorgaengeDatabase.QueryAsync<valtedor_vorgaenge>(query);
                if (result.Count() > 0)
                {
                    foreach (valtedor_vorgaenge vorgang in result)
                    {
                        // Para3 is compared as text with DsaId.ToString(). With DsaId "17", a row
                        // for "17" is the animal's own and is ignored, while a row for "42" sets
                        // gefunden.
                        if (vorgang.Para3 != DsaId)
                        {
                            gefunden = true;
                        }
                    }
                }
            }
            return gefunden;
        }

        /// <summary>
        /// Throws an Exception with a range message when Wert is outside the inclusive bounds for
        /// the key. It returns true otherwise, including for any key that matches no case. For
        /// example, ("SP1", 3) throws and ("LBH", 5) passes.
        /// </summary>
        public bool pruefeGrenzwerte(String GrenzwertTyp, int Wert)
        {
            switch (GrenzwertTyp)
            {
                case GRENZWERT_TYP_GEWICHT:
                    if (Wert < GRENZWERT_GEWICHT_MIN || Wert > GRENZWERT_GEWICHT_MAX)
                    {
                        throw new Exception("Grenzwert Gewicht nicht eingehalten");
                    }
                    break;
                case "SP1":
                case "SP2":
                case "SP3":
                case "SP4":
                    if (Wert < GRENZWERT_SPECK_MIN || Wert > GRENZWERT_SPECK_MAX)
                    {
                        throw new Exception("Grenzwert Speckmaß nicht eingehalten");
                    }
                    break;
                case "GD2":
                case "GD4":
                    if (Wert < GRENZWERT_MUSKEL_MIN || Wert > GRENZWERT_MUSKEL_MAX)
                    {
                        throw new Exception("Grenzwert Muskeldicke nicht eingehalten");
                    }
                    break;
                case "LBV":
                case "LBH":
                    if (Wert < GRENZWERT_LB_MIN || Wert > GRENZWERT_LB_MAX)
                    {
                        throw new Exception("Grenzwert Liegebeulen nicht eingehalten");
                    }
                    break;
                case "VHS":
                case "HHS":
                case "VFe":
                case "HFe":
                case "HKl":
                case "HKh":
                case "BemS":
                case "BemR":
                case "RahH":
                case "RahL":
                    if (Wert < GRENZWERT_LINEAR_MIN || Wert > GRENZWERT_LINEAR_MAX)
                    {
                        throw new Exception("Grenzwert Lineare Beurteilung nicht eingehalten");
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Clears only the measurement and selection fields with their error flags. Animal identity
        /// and the technician with its error flag are kept, unlike felderLeeren.
        /// </summary>
        private void felderLeerenDaten()
        {
            Gewicht = "";
            ZiLi = "";
            ZiRe = "";
            ZiVdN = "";
            Stülp = "";
            Abgesch = "";
            VKOhrm = "";
            Speck1 = "";
            Speck2 = "";
            Speck3 = "";
            Speck4 = "";
            Gd2 = "";
            Gd4 = "";
            StV = "";
            FeV = "";
            LbV = "";
            StH = "";
            FeH = "";
            KlH = "";
            LbH = "";
            KuH = "";
            BemR = "";
            BemS = "";
            BemG = "";
            RahG = "";
            RahH = "";
            RahL = "";
            AnomalienSelected = "";
            Ausfall1Selected = "";
            Ausfall2Selected = "";
            AusfKommSelected = "";
            KommSelected = "";
            Bemerkung = "";
            Ausfall1HasError = false;
            Ausfall2HasError = false;
            AusfallKomHasError = false;
            AnomalieHasError = false;
        }

        /// <summary>
        /// Resets the whole form for the next animal, including the identity fields, every error
        /// flag and _DsaId. Testdatum and the selected technician stay set.
        /// </summary>
        private void felderLeeren()
        {
            TierNrSelect = "";
            Alter = "";
            LTZ = "";
            Ident = "";
            ManaOhrm = "";
            Herkunft = "";
            Mutter = "";
            Wurf = "";
            VKOhrm = "";
            Speck1 = "";
            Speck2 = "";
            Speck3 = "";
            Speck4 = "";
            Gewicht = "";
            Gd2 = "";
            Gd4 = "";
            ZiLi = "";
            ZiRe = "";
            ZiVdN = "";
            StV = "";
            FeV = "";
            LbV = "";
            Stülp = "";
            StH = "";
            FeH = "";
            KlH = "";
            LbH = "";
            KuH = "";
            Abgesch = "";
            BemR = "";
            BemS = "";
            BemG = "";
            AnomalienSelected = "";
            RahG = "";
            RahH = "";
            RahL = "";
            Ausfall1Selected = "";
            Ausfall2Selected = "";
            AusfKommSelected = "";
            KommSelected = "";
            Bemerkung = "";


            Ausfall1HasError = false;
            Ausfall2HasError = false;
            AusfallKomHasError = false;
            AnomalieHasError = false;
            TechnikerHasError = false;

            _DsaId = 0;

            // Raised last, because the assignments above run change handlers that raise other
            // focus events; this one has to win.
            TierNrFocus?.Invoke(this, EventArgs.Empty);
        }
        private void anzahlTiereAktualisieren()
        {
            AnzahlTiere = String.Format(_AnzahlTiere, getAnzahlTiere());
        }
        /// <summary>
        /// Counts every ElETier row in the table, not only the rows for the current animal. Full
        /// rows are loaded just to be counted.
        /// </summary>
        public int getAnzahlTiere()
        {
            String query = "select * from valtedor_vorgaenge where Para1 = 'ElETier';";
            IEnumerable<valtedor_vorgaenge> result = vorgaengeDatabase.QueryAsync<valtedor_vorgaenge>(query);

            return result.Count();
        }

        /// <summary>
        /// VKLaenge is parsed on every change. When the text reaches exactly that length (for
        /// example 5 characters for "12345"), focus moves on: to Gewicht when the VK number comes
        /// first (feldZucht "1"), otherwise to the Zitzen field. This also runs when code assigns a
        /// full-length value.
        /// </summary>
        partial void OnVKOhrmChanged(string value)
        {
            var interval = int.Parse(TabViewEinstellungModel.VKLaenge);
            if (value.Length == interval)
            {
                if (TabViewEinstellungModel.feldZucht == "1")
                {
                    GewichtFocus?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    ZiLiFocus?.Invoke(this, EventArgs.Empty);
                }
                return;
            }
        }

        /// <summary>
        /// Two characters always move on. A single character moves on unless it is "1", so "7"
        /// advances, "1" waits, and "12" then advances.
        /// </summary>
        partial void OnSpeck1Changed(String value)
        {
            if (value.Length == 2 || (value.Length == 1 && value != STANDART))
            {
                Speck2Focus?.Invoke(this, EventArgs.Empty);
            }
        }

        partial void OnSpeck2Changed(String value)
        {
            if (value.Length == 2 || (value.Length == 1 && value != STANDART))
            {
                Speck3Focus?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// After Speck3 the mask decides the next field: LPA and TOPIGS go to Speck4, VERMEHREER
        /// goes to StV, and any other mask goes to GD2.
        /// </summary>
        partial void OnSpeck3Changed(String value)
        {
            if (value.Length == 2 || (value.Length == 1 && value != STANDART))
            {
                if (Testmaske == LPA || Testmaske == TOPIGS)
                {
                    Speck4Focus?.Invoke(this, EventArgs.Empty);
                    return;
                }
                if (Testmaske == VERMEHREER)
                {
                    StVFocus?.Invoke(this, EventArgs.Empty);
                    return;
                }
                GD2Focus?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// With TOPIGS a finished Speck4 moves focus nowhere; every other mask goes on to GD2.
        /// </summary>
        partial void OnSpeck4Changed(String value)
        {

            if (value.Length == 2 || (value.Length == 1 && value != STANDART))
            {
                if (Testmaske != TOPIGS)
                {
                    GD2Focus?.Invoke(this, EventArgs.Empty);
                    return;
                }
            }
        }

        /// <summary>
        /// LTZ is Gewicht divided by Alter times 1000, rounded by Convert.ToInt16. For example, 110
        /// and 160 give 687.5, which becomes "688". LTZ is unchanged if either value fails to
        /// parse. An Alter of 0 gives infinity, which Convert.ToInt16 rejects with an
        /// OverflowException.
        /// </summary>
        partial void OnGewichtChanged(String value)
        {
            double Gew;
            double Alt;
            if (Double.TryParse(value, out Gew) && Double.TryParse(Alter, out Alt))
            {
                LTZ = Convert.ToInt16(Gew / Alt * 1000).ToString();
            }
            // Focus moves only at three characters, so "95" stays in the field. When Gewicht comes
            // first (feldZucht "0"), a blank VK number gets focus before ZiLi.
            if (value.Length == 3)
            {
                if (TabViewEinstellungModel.feldZucht == "0")
                {
                    if (VKOhrm.Trim().Length > 0)
                    {
                        ZiLiFocus?.Invoke(this, EventArgs.Empty);
                    }
                    else
                    {
                        VkOhrmFocus?.Invoke(this, EventArgs.Empty);
                    }
                }
                else
                {
                    ZiLiFocus?.Invoke(this, EventArgs.Empty);
                }
                return;
            }
        }

        /// <summary>
        /// Two digits finish GD2. Only LPA goes on to GD4; every other mask skips to StV.
        /// </summary>
        partial void OnGd2Changed(String value)
        {
            if (value.Length == 2)
            {
                if (Testmaske == LPA)
                {
                    GD4Focus?.Invoke(this, EventArgs.Empty);
                    return;
                }

                StVFocus?.Invoke(this, EventArgs.Empty);
            }
        }

        partial void OnGd4Changed(String value)
        {
            if (value.Length == 2)
            {
                StVFocus?.Invoke(this, EventArgs.Empty);
                return;
            }
        }

        /// <summary>
        /// A non-blank value other than "1" moves focus to ZiRe, so "1" waits for a possible second
        /// digit.
        /// </summary>
        partial void OnZiLiChanged(String value)
        {
            if (value.Trim().Length > 0 && value != STANDART)
            {
                ZiReFocus?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The BASIS mask goes on to ZiVdN; every other mask skips to Stülp.
        /// </summary>
        partial void OnZiReChanged(String value)
        {
            if (value.Trim().Length > 0 && value != STANDART)
            {
                if (Testmaske == BASIS)
                {
                    ZiVdnFocus?.Invoke(this, EventArgs.Empty);
                    return;
                }

                StülpFocus?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Any value other than "1" moves focus, including an empty string, so clearing ZiVdN also
        /// sends focus to Stülp.
        /// </summary>
        partial void OnZiVdNChanged(String value)
        {
            if (value != STANDART)
            {
                StülpFocus?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The rating handlers advance only on an integer from 1 to 5, so "0", "6" or text leave
        /// focus where it is. VERMEHREER skips FeV.
        /// </summary>
        partial void OnStVChanged(String value)
        {
            int Wert;
            if (Int32.TryParse(value, out Wert) && Wert > 0 && Wert <= 5)
            {
                if (Testmaske == VERMEHREER)
                {
                    LbVFocus?.Invoke(this, EventArgs.Empty);
                    return;
                }

                FeVFocus?.Invoke(this, EventArgs.Empty);
            }

        }

        partial void OnFeVChanged(String value)
        {
            int Wert;
            if (Int32.TryParse(value, out Wert) && Wert > 0 && Wert <= 5)
            {
                LbVFocus?.Invoke(this, EventArgs.Empty);
            }
        }

        partial void OnLbVChanged(String value)
        {
            int Wert;
            if (Int32.TryParse(value, out Wert) && Wert > 0 && Wert <= 5)
            {
                if (Testmaske == VERMEHREER)
                {
                    StHFocus?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    StHFocus?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Runs on any change, including being cleared, and always moves focus to Abgesch.
        /// </summary>
        partial void OnStülpChanged(String value)
        {
            AbgeschFocus?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// VERMEHREER goes StH, LbH, BemG, RahG, then save. Other masks go StH, FeH, KlH, LbH, KuH,
        /// BemR, BemS, RahH, RahL, then save.
        /// </summary>
        partial void OnStHChanged(String value)
        {
            int Wert;
            if (Int32.TryParse(value, out Wert) && Wert > 0 && Wert <= 5)
            {
                if (Testmaske == VERMEHREER)
                {
                    LbHFocus?.Invoke(this, EventArgs.Empty);
                    return;
                }
                FeHFocus?.Invoke(this, EventArgs.Empty);
            }
        }

        partial void OnFeHChanged(String value)
        {
            int Wert;
            if (Int32.TryParse(value, out Wert) && Wert > 0 && Wert <= 5)
            {
                KlHFocus?.Invoke(this, EventArgs.Empty);
            }
        }

        partial void OnLbHChanged(String value)
        {
            int Wert;
            if (Int32.TryParse(value, out Wert) && Wert > 0 && Wert <= 5)
            {
                if (Testmaske == VERMEHREER)
                {
                    BemGFocus?.Invoke(this, EventArgs.Empty);
                    return;
                }
                KuHFocus?.Invoke(this, EventArgs.Empty);
            }
        }

        partial void OnKlHChanged(String value)
        {
            int Wert;
            if (Int32.TryParse(value, out Wert) && Wert > 0 && Wert <= 5)
            {
                LbHFocus?.Invoke(this, EventArgs.Empty);
            }
        }

        partial void OnKuHChanged(String value)
        {
            int Wert;
            if (Int32.TryParse(value, out Wert) && Wert > 0 && Wert <= 5)
            {
                BemRFocus?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Runs on any change. The MINIMAL mask ends here: the keyboard is hidden and focus goes to
        /// save. Every other mask goes on to Speck1.
        /// </summary>
        partial void OnAbgeschChanged(String value)
        {
            if (Testmaske == MINIMAL)
            {
                KeyboardHelper.HideKeyboard();
                SaveFocus?.Invoke(this, EventArgs.Empty);
                return;
            }
            Speck1Focus?.Invoke(this, EventArgs.Empty);
        }
        partial void OnBemRChanged(String value)
        {
            int Wert;
            if (Int32.TryParse(value, out Wert) && Wert > 0 && Wert <= 5)
            {
                BemSFocus?.Invoke(this, EventArgs.Empty);
            }
        }

        partial void OnBemSChanged(String value)
        {
            int Wert;
            if (Int32.TryParse(value, out Wert) && Wert > 0 && Wert <= 5)
            {
                RahHFocus?.Invoke(this, EventArgs.Empty);
            }
        }

        partial void OnBemGChanged(String value)
        {
            int Wert;
            if (Int32.TryParse(value, out Wert) && Wert > 0 && Wert <= 5)
            {
                RahGFocus?.Invoke(this, EventArgs.Empty);
            }
        }

        partial void OnRahHChanged(String value)
        {
            int Wert;
            if (Int32.TryParse(value, out Wert) && Wert > 0 && Wert <= 5)
            {
                RahLFocus?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// RahL ends the longer rating sequence, and RahG ends the VERMEHREER one. Both hide the
        /// keyboard and hand focus to save.
        /// </summary>
        partial void OnRahLChanged(String value)
        {
            int Wert;
            if (Int32.TryParse(value, out Wert) && Wert > 0 && Wert <= 5)
            {
                KeyboardHelper.HideKeyboard();
                SaveFocus?.Invoke(this, EventArgs.Empty);
            }
        }

        partial void OnRahGChanged(String value)
        {
            int Wert;
            if (Int32.TryParse(value, out Wert) && Wert > 0 && Wert <= 5)
            {
                KeyboardHelper.HideKeyboard();
                SaveFocus?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
