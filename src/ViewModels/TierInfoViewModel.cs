/*
 * Backs a page that shows one sow's record and her litter history. A lookup starts in the
 * constructor when the static TierNrInfo is set, or later through the submit, selection or barcode
 * commands. Each of these runs _LoadData, which turns the entered number into an id, fills the
 * header fields from three databases, builds the litter list for table and chart, and computes
 * per-litter averages. Setting WurfInfoShown to a mating number then loads that litter's details
 * for the sow whose id _LoadData last stored in _DsaId, so that load must come first. IconCliked
 * switches between table and chart and saves the choice, which later loads reuse.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using zaldeTec.Data;
using zaldeTec.Models;
using zaldeTec.Platforms;
using zaldeTec.Services;
using zaldeTec.ViewModels;
using zaldeTec.Views;

namespace zaldeTec.ViewModels
{
    public partial class TierInfoViewModel : BaseViewModel
    {
        public const string ViewName = "Tier Info";
        /// <summary>
        /// Id of the sow from the last lookup that succeeded; OnWurfInfoShownChanged uses it, so
        /// litter details always belong to that sow even if the input field has changed since.
        /// </summary>
        private int _DsaId;
        /// <summary>
        /// The three database handles are created once in the constructor and read on every
        /// _LoadData call.
        /// </summary>
        private SkSauenItemDatabase skSauen;
        private SkProdItemDatabase skProd;
        private StammSauDatabase skStamm;


        /// <summary>
        /// WurfDatenVisible (chart) and TableIsVisible (table) are always set as opposites while
        /// litters exist, so IconCliked's toggle keeps exactly one of them visible.
        /// </summary>
        [ObservableProperty] bool wurfDatenVisible;
        public ObservableCollection<WurfDatenModel> WurfDaten { get; set; }
        [ObservableProperty] bool tableIsVisible;
        [ObservableProperty] bool iconVisible;
        [ObservableProperty] bool buttonIsEnabled;
        /// <summary>
        /// X-axis range for the chart, set half a mating number outside the shown litters so the
        /// outer bars are not cut off.
        /// </summary>
        [ObservableProperty] private double minValue;
        [ObservableProperty] private double maxValue;
        [ObservableProperty] private double averageLGF;
        [ObservableProperty] private double averageAGF;
        [ObservableProperty] private double averageAU;
        /// <summary>
        /// TierNrSelect holds what the user entered or scanned; TierNr shows the number read back
        /// from the sow record.
        /// </summary>
        [ObservableProperty] string tierNr = "";
        [ObservableProperty] string tierNrSelect = "";
        [ObservableProperty] string herkunft = "";
        [ObservableProperty] string ident = "";
        [ObservableProperty] string testOhm = "";
        [ObservableProperty] string status = "";
        [ObservableProperty] string tage = "";
        [ObservableProperty] string index = "";
        [ObservableProperty] string zW = "";
        [ObservableProperty] string zitzen = "";
        [ObservableProperty] string alter = "";
        [ObservableProperty] string gruppe = "";
        [ObservableProperty] string ampelSource = "ampel_aus.png";
        [ObservableProperty] string standort = "";
        [ObservableProperty] string sourceIcon = "table.png";
        /// <summary>
        /// Mating number of the litter whose details are shown; only a change made through the
        /// generated property runs OnWurfInfoShownChanged.
        /// </summary>
        [ObservableProperty]public string wurfInfoShown = "";
        [ObservableProperty] public string belegungnummer = "";
        [ObservableProperty] public string belegdatum = "";
        [ObservableProperty] public string wurfdatum = "";
        [ObservableProperty] public string eber1 = "";
        [ObservableProperty] public string eberHerkunft1 = "";
        [ObservableProperty] public string eber2 = "";
        [ObservableProperty] public string eberHerkunft2 = "";
        [ObservableProperty] public string lebendGeborene = "";
        [ObservableProperty] public string totGeborene = "";
        [ObservableProperty] public string verluste = "";
        [ObservableProperty] public string absetzdatum = "";
        [ObservableProperty] public string abgesetzteFerkel = "";
        [ObservableProperty] public string zugesetzteFerkel = "";
        [ObservableProperty] public string weggesetzteFerkel = "";
        [ObservableProperty] public string anomalien = "";
        [ObservableProperty] public string wurfInfoVerluste = "";
        [ObservableProperty] public string kommentarBelegen1 = "";
        [ObservableProperty] public string kommentarAbferkeln1 = "";
        [ObservableProperty] public string kommentarAbsetzen1 = "";
        [ObservableProperty] public string kommentarBelegen2 = "";
        [ObservableProperty] public string kommentarAbferkeln2 = "";
        [ObservableProperty] public string kommentarAbsetzen2 = "";

        public TierInfoViewModel()
        {
            skSauen = new SkSauenItemDatabase();
            skProd = new SkProdItemDatabase();
            skStamm = new StammSauDatabase();
            
            WurfDaten = new ObservableCollection<WurfDatenModel>();

            TierNr = "";
            Herkunft = "";
            Ident = "";
            TestOhm = "";
            Status = "";
            Tage = "";
            Index = "";
            ZW = "";
            Zitzen = "";
            Gruppe = "";
            Alter = "";
            AmpelSource = "ampel_aus.png";

            // Loads the item list for the currently selected animal type, with an empty second
            // argument, before any lookup happens.
            _LoadTierItems(TierArtItems[SelectedSauArt].Name, "");

            // Direkter Modus ->  TierNr schon bekannt (z.B. von anderer Seite ausgelöst)
            if (TierNrInfo.Length > 0)
            {
                // Another page can set the static TierNrInfo before this view model is built; the
                // number is copied into the input field and loaded at once.
                TierNrSelect = TierNrInfo;
                _LoadData();
            }
            
            // Seite fokussieren
            Microsoft.Maui.Controls.Application.Current?.Dispatcher.Dispatch(() =>
            {
                // Queued on the dispatcher, so the focus request runs after the constructor has
                // returned and not during construction.
                Microsoft.Maui.Controls.Shell.Current?.CurrentPage?.Focus();
            });
            
        }

        /// <summary>
        /// Both this command and Submit only reload from the current TierNrSelect; they differ only
        /// in what they log.
        /// </summary>
        [RelayCommand]
        private void SelectionChanged()
        {
            Console.WriteLine(@"SelectionChanged");
            _LoadData();
        }

        [RelayCommand]
        private void Submit()
        {
            Console.WriteLine(@"Submit");
            _LoadData();
        }

        /// <summary>
        /// Switches between chart and table and saves the mode both in settings and in the static
        /// ViewModeTierInfo, so the next _LoadData opens in the same mode.
        /// </summary>
        [RelayCommand]
        void IconCliked()
        {
            TableIsVisible = !TableIsVisible;
            WurfDatenVisible = !WurfDatenVisible;
            // The icon shows table.png while the table is hidden, as the target of the next click.
            if (TableIsVisible==false)
                SourceIcon = "table.png";
            else
                SourceIcon = "graph.png";
            
            var tabViewEinstellungModel = new TabViewEinstellungModel();
            tabViewEinstellungModel.saveEinstellung("ViewModeTierInfo", WurfDatenVisible?"Grafik":"Tabelle");
            TabViewEinstellungModel.ViewModeTierInfo = WurfDatenVisible?"Grafik":"Tabelle";
        }

        /// <summary>
        /// Runs synchronously up to the await on the main thread; the averages and visibility flags
        /// are set after that await, while the early returns skip both them and the keyboard
        /// hiding.
        /// </summary>
        async void _LoadData()
        {
            // The result of GetTierId is written back to the input field before the null check, so
            // a number that cannot be resolved leaves TierNrSelect as whatever GetTierId returned.
            string kennNr = Tier.GetTierId(TierNrSelect);
            TierNrSelect = kennNr;
            if (kennNr is null)
                return;
            
            CodeArt = TierArtItems[SelectedSauArt].Name;
            int dsaId = Tier.GetDsaId(kennNr, CodeArt);
            // An id of 0 means no sow of this type has the number: all header fields are cleared
            // and an error is shown, and _DsaId keeps the previous sow's id.
            if (dsaId == 0)
            {
                felderLeeren();
                MessageBox.FehlerKeineSau(CodeArt, kennNr);
                return;
            }
            
            _DsaId = dsaId;
            // Another sow: the next tap on any litter reads that litter's details anew.
            wurfInfoShown = "";
            valtedor_skSauen skSauItem = skSauen.GetItemAsync(dsaId);
            valtedor_skProd prodItem = skProd.GetLastItem(dsaId);
            valtedor_StammSau stammItem = skStamm.GetItemAsync(dsaId);
            
            DateTime parsedDate = new DateTime(1900,1,1);
            // If parsing fails, TryParse sets parsedDate to DateTime.MinValue and not to 1900;
            // either way the check against 1950 below then leaves Alter empty.
            DateTime.TryParse(skSauItem.GebDat, out parsedDate);
            

            TierNr = skSauItem.Sau;
            Herkunft = skSauItem.Herk;
            Ident = skSauItem.IdentNr;
            TestOhm = skSauItem.LieferOhrm;
            Status = skSauItem.Status;
            Tage = skSauItem.StatTag.ToString();
            Index = skSauItem.IndexSK.ToString();
            ZW = skSauItem.ZWAktuell != null ? skSauItem.ZWAktuell.ToString() : " ";
            // Shows left and right counts separated by a space, e.g. "7 7"; stays empty when both
            // add up to 0.
            Zitzen = (skSauItem.ZitzenLinks + skSauItem.ZitzenRechts > 0) ? $"{skSauItem.ZitzenLinks} {skSauItem.ZitzenRechts}" : "";
            // A sow without any production record gets a single space as her group.
            Gruppe = prodItem != null ? prodItem.Gruppe : " ";
            Standort = stammItem.Standort_CodeNr > 0 ? Codes.CodeToText(stammItem.Standort_CodeNr, "B_BX") : "";
            
            if (parsedDate > DateTime.Parse("01.01.1950"))
            {
                TimeSpan span = DateTime.Now - parsedDate;
                // More than 365 days is shown in years to one decimal, e.g. 500 days gives 500/365
                // = 1.37, shown as "1.4 Jahre"; 365 days or fewer are shown as "365 Tage".
                Alter = span.Days > 365 ? Math.Round(span.Days / 365f, 1) + " Jahre" : span.Days + " Tage";
            }
            else
                Alter = "";

            // Values 1 to 7 each select a different image with one, two or three lamps lit; 0 and
            // any other value select the image with all lamps off.
            switch (skSauItem.Ampelwert) // Ampel auf rot/gelb/gruen setzen, sonst aus
            {
                case 7: AmpelSource = "ampel_ro_ge_gr.png"; break;
                case 6: AmpelSource = "ampel_ge_gr.png"; break;
                case 5: AmpelSource = "ampel_ro_gr.png"; break;
                case 4: AmpelSource = "ampel_ro_ge.png"; break;
                case 3: AmpelSource = "ampel_gr.png"; break;
                case 2: AmpelSource = "ampel_ge.png"; break;
                case 1: AmpelSource = "ampel_ro.png"; break;
                default: AmpelSource = "ampel_aus.png"; break;
            }
            List<valtedor_skProd> items = skProd.GetWurfItemsAsync(dsaId);
            // Newest mating first, so the running index i below is 1 for the litter with the
            // highest BelNr.
            items = items.OrderByDescending(prod => prod.BelNr).ToList();
            if (items.Count > 0)
            {
                // Initialisierung Grafik
                MaxValue = 1;
                MinValue = 0;
                AverageLGF = 0;
                AverageAGF = 0;
                AverageAU = 0;
                // These sums cover every litter of the sow, not only the three shown in the chart.
                double countlgf = 0;
                double countagf = 0;
                double countau = 0;

                var litters = new List<WurfDatenModel>();
                int i = 0;
                foreach (var item in items)
                {
                    DateTime parsedDatum;
                    DateTime? belDat = DateTime.TryParse(item.BelDat, out parsedDatum) ? parsedDatum : null;
                    DateTime? wurfDat = DateTime.TryParse(item.WurfDat, out parsedDatum) ? parsedDatum : null;
                    DateTime? absDat = DateTime.TryParse(item.AbsDat, out parsedDatum) ? parsedDatum : null;
                    // TryParse leaves 0 when a value does not parse, so an empty or non-numeric
                    // weaned or au field counts as 0 in the sums and in the model.
                    int.TryParse(item.leb.ToString(), out var leb); // Lebend
                    int.TryParse(item.abg, out var abg); // Abgesetzt
                    int.TryParse(item.ABT_URT, out var au);

                    countlgf += leb;
                    countagf += abg;
                    countau += au;
                    
                    i +=1;
                    
                    // Arguments: 1-based position, mating number, mating date, born alive, weaned,
                    // au, farrowing date and weaning date; dates that cannot be parsed become
                    // null.
                    litters.Add(new WurfDatenModel(i, item.BelNr, belDat, leb, abg, au, wurfDat, absDat));
                }

                await MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        // Initialisierung Grafik
                        MinValue = double.NaN;
                        // The axis range is set to NaN before the collection is refilled and only
                        // set to the new range after the refill.
                        MaxValue = double.NaN;

                        WurfDaten.Clear();
                        foreach (var litter in litters)
                        {
                            WurfDaten.Add(litter);
                        }
               
                        // Anzuzeigende Würfe filtern (die letzten drei)
                        var littersByBelNr = litters.OrderBy(x => x.BelNr).ToList();
                        int take = Math.Min(3, littersByBelNr.Count);
                        // Keeps the three highest mating numbers: with BelNr 1 to 5, the litters
                        // 3, 4 and 5 are shown, so MinValue = 2.5 and MaxValue = 5.5.
                        var shownLitters = littersByBelNr.Skip(littersByBelNr.Count - take).ToList();
                        // At this point shownLitters always has at least one element, because this branch
                        // runs only when items.Count > 0.
                        MinValue = shownLitters.First().BelNr-0.5;   
                        MaxValue = shownLitters.Last().BelNr+0.5;
                    
                    }
                );
                // A single litter gives its own values as averages; only a mated sow's single
                // litter, not yet born, gives 0.
                if (WurfDaten.Count > 1 || skSauItem.Status != "belegt")
                {

                    // The sums are doubles, so e.g. 23 live piglets over 2 litters gives 11.5.
                    // When the status is "belegt", the newest litter is left out of the divisor
                    // but its values (not yet born: 0) stay in the sum.
                    AverageLGF = skSauItem.Status == "belegt" ? countlgf / (WurfDaten.Count - 1) : countlgf / WurfDaten.Count;
                    AverageAGF = skSauItem.Status == "belegt" ? countagf / (WurfDaten.Count - 1) : countagf / WurfDaten.Count;
                    AverageAU = skSauItem.Status == "belegt" ? countau / (WurfDaten.Count - 1) : countau / WurfDaten.Count;
                }
                else
                {
                    AverageLGF = 0;
                    AverageAGF = 0;
                    AverageAU = 0;
                }
                
                // Each new load opens in the mode last saved by IconCliked; any value other than
                // "Grafik" shows the table.
                if (TabViewEinstellungModel.ViewModeTierInfo == "Grafik")
                {
                    WurfDatenVisible = true;
                    IconVisible = true;
                    TableIsVisible = false;                    
                }
                else
                {
                    WurfDatenVisible = false;
                    IconVisible = true;
                    TableIsVisible = true;                  
                }
            }
            else
            {
                // With no litters, the toggle icon is hidden as well, since there is nothing to
                // switch between.
                WurfDatenVisible = false;
                IconVisible = false;    
                TableIsVisible = false;
            }
            // Runs only after a lookup that succeeded.
            KeyboardHelper.HideKeyboard();
        }

        /// <summary>
        /// Clears the header fields and hides the litter views; WurfDaten, the averages, the axis
        /// range and the litter detail fields keep their previous values.
        /// </summary>
        void felderLeeren()
        {
            TierNr = "";
            Herkunft = "";
            Ident = "";
            TestOhm = "";
            Status = "";
            Tage = "";
            Index = "";
            ZW = "";
            Zitzen = "";
            Gruppe = "";
            Alter = "";
            Standort = "";
            AmpelSource = "ampel_aus.png";
            WurfDatenVisible = false;
            IconVisible = false;
            TableIsVisible = false;
        }
        
        /// <summary>
        /// Reloads with whatever is now in TierNrSelect, for example a number just scanned into it.
        /// </summary>
        [RelayCommand]
        public void BarcodeIcon()
        {
            Console.WriteLine(TierArtItems[SelectedSauArt].Name + ":" + TierNrSelect);          
            _LoadData();
        }
        
        /// <summary>
        /// Generated hook that runs when the displayed TierNr changes; it logs the selected type
        /// and the input field, not the new value.
        /// </summary>
        partial void OnTierNrChanged(string value)
        {
            Console.WriteLine(TierArtItems[SelectedSauArt].Name + ":" + TierNrSelect);          
        }   
        
        partial void OnTierNrSelectChanged(string value)
        {
        }

        /// <summary>
        /// Generated hook with both values; newValue must be an integer string, because int.Parse
        /// throws on anything else, including an empty string.
        /// </summary>
        partial void OnWurfInfoShownChanged(string oldValue, string newValue)
        {
            Console.WriteLine("WurfInfoShown: " + oldValue + " -> " + newValue);

            valtedor_skProd item = Tier.GetWurfDaten(_DsaId, int.Parse(newValue));
            // When no litter is found or its BelNr is 0 or below, every detail field keeps the
            // previous litter's values.
            if (item != null && item.BelNr > 0)
            {
                string gestationDays = "";
                string sucklingDays = "";
                if (item.BelDat != null && item.WurfDat != null)
                    gestationDays = " (" + (DateTime.Parse(item.WurfDat)-DateTime.Parse(item.BelDat)).Days.ToString() + ")";
                if (item.WurfDat != null && item.AbsDat != null)
                    sucklingDays = " (" + (DateTime.Parse(item.AbsDat)-DateTime.Parse(item.WurfDat)).Days.ToString() + ")";
                
                Belegungnummer = item.BelNr.ToString() ;
                Belegdatum = item.BelDat == null ? "" : DateTime.Parse(item.BelDat).ToString("dd.MM.yyyy");
                Wurfdatum = item.WurfDat != null ? DateTime.Parse(item.WurfDat).ToString("dd.MM.yyyy") + gestationDays : "";
                Absetzdatum = item.AbsDat != null ? DateTime.Parse(item.AbsDat).ToString("dd.MM.yyyy") + sucklingDays : "";
                Eber1 = item.Eber1Nr;
                EberHerkunft1 = item.Eber1Herk;
                Eber2 = item.Eber2Nr;
                EberHerkunft2 = item.Eber2Herk;
                LebendGeborene = item.leb.ToString();
                TotGeborene = item.tot.ToString();
                Verluste = item.Verl.ToString();
                AbgesetzteFerkel = item.abg;
                ZugesetzteFerkel = item.zuges;
                WeggesetzteFerkel = item.wegges;
                Anomalien = item.Anom;
                // Empty strings count as 0 piglets.
                int abgFerkel = item.abg.Length > 0 ? int.Parse(item.abg) : 0;
                int zugesFerkel = item.zuges.Length > 0 ? int.Parse(item.zuges) : 0;
                int weggesFerkel = item.wegges.Length > 0 ? int.Parse(item.wegges) : 0;
                // With weaned piglets recorded, losses are worked out from the counts: 12 born
                // alive, 10 weaned, 1 added, 0 moved out gives 12 - 10 + 1 - 0 = 3; without any
                // weaned piglets the stored Verl value is shown instead.
                WurfInfoVerluste = abgFerkel > 0 ? (item.leb-abgFerkel + zugesFerkel - weggesFerkel).ToString() : item.Verl.ToString();
                // Each of the six comment fields is turned into text from its own code table only
                // when its stored value parses as an integer; otherwise the field is shown empty.
                KommentarBelegen1 = (int.TryParse(item.Belkom1, out var n1))? Codes.CodeToText(n1, "K_20") : "";
                KommentarAbferkeln1 = (int.TryParse(item.Abfkom1, out var n2))? Codes.CodeToText(n2, "K_30") : "";
                KommentarAbsetzen1 = (int.TryParse(item.Abskom1, out var n3))? Codes.CodeToText(n3, "K_40") : "";
                KommentarBelegen2 = (int.TryParse(item.Belkom2, out var n4))? Codes.CodeToText(n4, "K_20") : "";
                KommentarAbferkeln2 = (int.TryParse(item.Abfkom2, out var n5))? Codes.CodeToText(n5, "K_30") : "";
                KommentarAbsetzen2 = (int.TryParse(item.Abskom2, out var n6))? Codes.CodeToText(n6, "K_40") : "";
            }
        }
        
        /// <summary>
        /// Shared by all instances; the constructor reads it, but nothing in this class clears it,
        /// so each new instance loads the same number again while it stays set.
        /// </summary>
        public static string TierNrInfo = "";
    }
}
