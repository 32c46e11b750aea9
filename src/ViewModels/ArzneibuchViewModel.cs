/*
 * Backs a drug-treatment entry page. Each animal number entered is checked, has duplicates
 * rejected and is added to a list. Up to three drug slots are filled, either from a chosen
 * treatment or one drug at a time, and the remaining stock of those drugs is shown. One save
 * stores everything as a single flat record. Animal input goes through _LoadData into Sauenliste
 * and tierListe, which are kept in step. Treatment input goes through Behandlung_eintragen,
 * ArzneiFuellen and ArzneiTextErstellen. ButtonSpeichern maps all fields to Para1–Para28 and then
 * felderLeeren resets the page. SelectedSauArt 4 switches to entry without an ident lookup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using zaldeTec.Models;
using zaldeTec.Services;
using zaldeTec.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using zaldeTec.Resources.Languages;

namespace zaldeTec.ViewModels
{
    public partial class ArzneibuchViewModel : BaseViewModel
    {
        /// <summary>
        /// Stored per-entry records; ButtonSpeichern writes one valtedor_vorgaenge here per save.
        /// </summary>
        VorgaengeDatabase vorgaengeDatabase;
        Arz1Database arz1Database;
        SkSauenItemDatabase skSauenItemDatabase;
        Arz2Database arz2Database;
        Arz3Database arz3Database;
        public ICommand DeleteCommand { get; set; }
        /// <summary>
        /// Holds the trimmed animal numbers in the same order as Sauenliste. It is used for the
        /// duplicate check in _LoadData and, joined with spaces, as Para6 on save.
        /// </summary>
        public List<string> tierListe = new List<string>();

        /// <summary>
        /// Id of the most recently looked-up animal; felderLeeren sets it back to 0.
        /// </summary>
        private int _DsaId = 0;

        /// <summary>
        /// The four picker lists are assigned as whole new lists in _LoadCombobox, so the generated
        /// property raises a change notification; adding items to an existing list would not
        /// notify.
        /// </summary>
        [ObservableProperty]
        List<string> arzneiItems = new List<string>();

        [ObservableProperty]
        List<string> standortItems = new List<string>();

        [ObservableProperty]
        List<string> behandlungItems = new List<string>();

        [ObservableProperty]
        List<string> anwenderItems = new List<string>();

        [ObservableProperty]
        string kontrolldatum = "";

        [ObservableProperty]
        string arzneiText = "";

        [ObservableProperty]
        string saunummern = "";

        [ObservableProperty]
        string anzahl = "";

        [ObservableProperty]
        string standort = "";

        [ObservableProperty]
        string bemerkung = "";

        [ObservableProperty]
        string behandlung = "";

        [ObservableProperty]
        string wartezeit = "";

        [ObservableProperty]
        string anwender = "";

        [ObservableProperty]
        string bemerkungStandort = "";

        [ObservableProperty]
        string anzahlInput = "";

        [ObservableProperty]
        bool anzahlVisible = false;

        [ObservableProperty]
        string arznei1 = "";

        [ObservableProperty]
        string mt1 = "";

        [ObservableProperty]
        string me1 = "";

        [ObservableProperty]
        string va1 = "";

        [ObservableProperty]
        string bel1 = "";

        [ObservableProperty]
        string bed1 = "";

        [ObservableProperty]
        string arznei2 = "";

        [ObservableProperty]
        string mt2 = "";

        [ObservableProperty]
        string me2 = "";

        [ObservableProperty]
        string va2 = "";

        [ObservableProperty]
        string bel2 = "";

        [ObservableProperty]
        string bed2 = "";

        [ObservableProperty]
        string arznei3 = "";

        [ObservableProperty]
        string mt3 = "";

        [ObservableProperty]
        string me3 = "";

        [ObservableProperty]
        string va3 = "";

        [ObservableProperty]
        string bel3 = "";

        [ObservableProperty]
        string bed3 = "";

        [ObservableProperty]
        string tierNrSelect = "";

        /// <summary>
        /// Each row's StatTag is its zero-based position at the time it was added. DeleteItem does
        /// not renumber the rows that remain.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<valtedor_skSauen> sauenliste = new ObservableCollection<valtedor_skSauen>();

        /// <summary>
        /// Whether the drug popup (PopUpArznei) is open.
        /// </summary>
        [ObservableProperty]
        bool arzneiPopupIsOpen = false;

        public ArzneibuchViewModel()
        {
            // This runs before the database fields are created and before the "ohne Ident" entry
            // is added. It uses whatever TierArtItems holds at this point.
            _LoadTierItems(TierArtItems[SelectedSauArt].Name, "");

            vorgaengeDatabase = new VorgaengeDatabase();
            skSauenItemDatabase = new SkSauenItemDatabase();
            arz2Database = new Arz2Database();
            arz3Database = new Arz3Database();

            DeleteCommand = new Command<valtedor_skSauen>(DeleteItem);

            // Starts the count label at 0. ButtonSpeichern later reads the text after its first
            // colon as Para7.
            Anzahl = string.Format(AppResources.Arzneibuch_Collum_Anzahl, 0);

            // Not awaited, so the constructor returns before the Standort and Anwender lists are
            // filled. They appear when the awaited calls complete.
            _LoadCombobox();

            // Der Eintrag noSauen an der letzten Stelle ist gesetzt
            TierArtItems.Add(new KeyValueCollection { Name = "ohne Ident", ID = 4});
        }

        /// <summary>
        /// Removes the row only if it is in the list, and removes its trimmed number from tierListe
        /// so that the number can be entered again. The label is reset to the list count even when
        /// it was showing a typed AnzahlInput.
        /// </summary>
        private void DeleteItem(valtedor_skSauen item)
        {
            if (Sauenliste.Contains(item))
            {
                Sauenliste.Remove(item);
                tierListe.Remove(item.Sau.Trim());
                Anzahl = string.Format(AppResources.Arzneibuch_Collum_Anzahl, Sauenliste.Count);
            }
        }

        /// <summary>
        /// SelectionChanged, Submit, BarcodeIcon and LoadScannedAnimal all route to _LoadData. That
        /// means a picker change, the Enter key and a scan each add the current TierNrSelect in the
        /// same way.
        /// </summary>
        [RelayCommand]
        private void SelectionChanged()
        {
            Console.WriteLine("SelectionChanged");
            _LoadData();
        }

        [RelayCommand]
        private void Submit()
        {
            Console.WriteLine("Submit");
            _LoadData();
        }

        [RelayCommand]
        private void ArzneiSpeichern()
        {
            Console.WriteLine("Arznei Speichern Command)");
        }

        /// <summary>
        /// Adds the animal in TierNrSelect to Sauenliste. In normal mode it resolves the number to
        /// a stored animal and shows the list count. In mode 4 it stores the raw number and shows
        /// the typed count instead. It is async void, so callers continue before the alerts are
        /// closed.
        /// </summary>
        private async void _LoadData()
        {
            // Only null stops here; an empty string goes on to the lookup or to the duplicate
            // check.
            if (TierNrSelect == null) return;
            
            CodeArt = TierArtItems[SelectedSauArt].Name;
            if (SelectedSauArt != 4)
            {
                // A DsaId of 0 means no animal matched the number for this code type. The method
                // reports it and clears the entry.
                int DsaId = Tier.GetDsaId(TierNrSelect, CodeArt);
                if (DsaId == 0)
                {
                    // The message names the entry that failed; the field is cleared after it.
                    MessageBox.FehlerKeineSau(CodeArt, TierNrSelect);
                    TierNrSelect = "";
                    return;
                }
                _DsaId = DsaId;
                
                // The result is used directly as the stored animal. A missing record, or one with
                // a blank Sau, is reported and the entry is cleared.
                var item = skSauenItemDatabase.GetItemAsync(_DsaId);
                if (item == null || (item.Sau == null) || (item.Sau.Trim().Length == 0))
                {
                    await Shell.Current.DisplayAlert(AppResources.Allgemein_Fehler, 
                                                     string.Format(AppResources.Allgemein_Info_KeineTierDaten, CodeArt, TierNrSelect),
                                                     AppResources.Allgemein_OK);
                    TierNrSelect = "";
                    return;
                }
                // Tiernummer ist schon vorhanden
                if (tierListe.Contains(item.Sau.Trim()))
                {
                    await Shell.Current.DisplayAlert(AppResources.Allgemein_Fehler, 
                                                     string.Format(AppResources.Allgemein_TierVorhanden, CodeArt, TierNrSelect),
                                                     AppResources.Allgemein_OK);
                    return;
                }
                // The trimmed Sau is stored so that a later entry with different padding is still
                // caught as a duplicate. A duplicate returns before the entry is cleared, so the
                // number stays in the field.
                tierListe.Add(item.Sau.Trim());
                // StatTag takes Count before the add. With two rows already present, the new row
                // gets 2.
                Sauenliste.Add(new valtedor_skSauen
                {
                    DSaID = item.DSaID,
                    Sau = item.Sau,
                    StatTag = Sauenliste.Count,
                    GebDat = item.GebDat,
                    IdentNr = item.IdentNr,
                    LieferOhrm = item.LieferOhrm,
                    Herk = item.Herk
                });
                Anzahl = string.Format(AppResources.Arzneibuch_Collum_Anzahl, Sauenliste.Count);
                AnzahlVisible = false;
            }
            else
            {
                // In mode 4 the typed number itself is the key. No lookup happens and DSaID is 0.
                if (tierListe.Contains(TierNrSelect))
                {
                    await Shell.Current.DisplayAlert(AppResources.Allgemein_Fehler, 
                                                     string.Format(AppResources.Allgemein_TierVorhanden, CodeArt, TierNrSelect),
                                                     AppResources.Allgemein_OK);
                    return;
                }
                tierListe.Add(TierNrSelect);
                Sauenliste.Add(new valtedor_skSauen
                {
                    DSaID = 0,
                    Sau = TierNrSelect,
                    StatTag = Sauenliste.Count,
                    GebDat = "",
                    IdentNr = "",
                    LieferOhrm = "",
                    Herk = ""
                });

                // Here the label shows AnzahlInput rather than the number of rows, and
                // AnzahlVisible is set to true. In normal mode it is set to false.
                Anzahl = string.Format(AppResources.Arzneibuch_Collum_Anzahl, AnzahlInput);
                AnzahlVisible = true;
            }
            // Reached only after a successful add, so the entry field is empty for the next
            // animal.
            TierNrSelect = "";
        }

        [RelayCommand]
        private void Arznei1Changed()
        {
            Console.WriteLine("Arznei1 changed");
            ArzneiFuellen(1);
        }

        [RelayCommand]
        private void Arznei2Changed()
        {
            Console.WriteLine("Arznei2 changed");
            ArzneiFuellen(2);
        }

        [RelayCommand]
        private void Arznei3Changed()
        {
            Console.WriteLine("Arznei3 changed");
            ArzneiFuellen(3);
        }

        /// <summary>
        /// number selects which of the three drug slots gets its unit, administration and withdrawal
        /// fields filled. The selected text is "Kurzname:…", and only the part before the first
        /// colon is looked up. Whichever slot is filled last sets Wartezeit.
        /// </summary>
        private void ArzneiFuellen(int number)
        {
            string Kurzname = "";
            switch (number)
            {
                // Only the text before the first colon is kept. "X:Y" gives "X", and an empty slot
                // gives "".
                case 1: Kurzname = Arznei1.Split(":")[0]; break;
                case 2: Kurzname = Arznei2.Split(":")[0]; break;
                case 3: Kurzname = Arznei3.Split(":")[0]; break;
            }
            // The result is used without a null check, so Kurzname must name a drug that getArznei
            // knows.
            Arzneimittel item = ComboboxItems.getArznei(Kurzname);

            switch (number)
            {
                case 1:
                    Me1 = item.ME;
                    Va1 = item.VA;
                    Wartezeit = item.WZ;
                    break;
                case 2:
                    Me2 = item.ME;
                    Va2 = item.VA;
                    Wartezeit = item.WZ;
                    break;
                case 3:
                    Me3 = item.ME;
                    Va3 = item.VA;
                    Wartezeit = item.WZ;
                    break;
            }
        }

        [RelayCommand]
        private void BehandlungChanged()
        {
            Behandlung_eintragen();
        }

        [RelayCommand]
        private void ArzneiButton()
        {
            // Builds the stock text shown in the drug popup. ArzneiText is cleared first, then one
            // line is appended for each non-empty slot. Each slot's totals start at 0.
            double menge1 = 0.0;
            double verbrauch1 = 0.0;
            double menge2 = 0.0;
            double verbrauch2 = 0.0;
            double menge3 = 0.0;
            double verbrauch3 = 0.0;

            string kurzname1 = Arznei1.Split(":")[0];
            string kurzname2 = Arznei2.Split(":")[0];
            string kurzname3 = Arznei3.Split(":")[0];

            // A non-numeric or empty amount counts as 0. "2", "" and "x" give 2 + 0 + 0 = 2, which
            // is only logged.
            int m1 = int.TryParse(Mt1, out int value1) ? value1 : 0;
            int m2 = int.TryParse(Mt2, out int value2) ? value2 : 0;
            int m3 = int.TryParse(Mt3, out int value3) ? value3 : 0;

            int ges_TM = m1 + m2 + m3;
            Console.WriteLine(ges_TM);
            ArzneiText = "";
            ArzneiTextErstellen(kurzname1, menge1, verbrauch1, out menge1, out verbrauch1);
            ArzneiTextErstellen(kurzname2, menge2, verbrauch2, out menge2, out verbrauch2);
            ArzneiTextErstellen(kurzname3, menge3, verbrauch3, out menge3, out verbrauch3);
        }

        /// <summary>
        /// wird in ArzneiButton und Behandlung_eintragen aufgerufen
        /// liest die Inhaltsstoffe der Arznei über arz3Database.GetItemAsync(arznei)
        /// und hängt Menge minus Verbrauch an ArzneiText an.
        /// Falls number grösser als "0", werden die Felder der Arznei über ArzneiFuellen vorbelegt.
        /// </summary>
        private void ArzneiTextErstellen(string arznei, double menge, double verbrauch, out double arzneiMenge, out double arzneiVerbrauch, int number = 0)
        {
            // An empty drug name adds no line and returns the totals unchanged.
            if (arznei.Length > 0)
            {
                // Returns every stock record for the shortcut. ArzneiFuellen runs before the count
                // check, so the slot fields are filled even when there is no stock.
                var items = arz3Database.GetItemAsync(arznei);
                if (number > 0) { ArzneiFuellen(number); }
                if (items.Count > 0)
                {
                    // Adds up Menge and Verbrauch over all records. Records (10, 3) and (5, 2)
                    // give 15 and 5, so the line reads 10.
                    items.ForEach(x =>
                    {
                        menge += x.Menge;
                        verbrauch += x.Verbrauch;
                    });
                    // The unit text comes from the first record's MengenEinh, looked up in code
                    // table "B_08". ButtonSpeichern converts unit text back to a code with the
                    // same table.
                    ArzneiText += $"{arznei}: {menge - verbrauch}" +
                    $"{ Codes.CodeToText(items.First().MengenEinh, "B_08")}";
                }
                else
                {
                    ArzneiText += $"{arznei}: {menge - verbrauch}";
                }
                ArzneiText += Environment.NewLine;
            }
            // The callers keep these totals in locals but do not use them further.
            arzneiMenge = menge;
            arzneiVerbrauch = verbrauch;
        }

        private void Behandlung_eintragen()
        {
            // Behandlung must contain a colon. The segment after the first colon is the lookup
            // key, while ButtonSpeichern stores the segment before it: "A:B" looks up "B" and
            // saves "A".
            var bh = arz2Database.GetItemAsync(Behandlung.Split(":")[1]);
            if (bh != null && bh.Count > 0)
            {
                // The treatment's waiting time is set first. It is then replaced by ArzneiFuellen
                // for each slot that holds a drug, so the last filled slot decides the value.
                Wartezeit = bh.First().Wartezeit.ToString();
                Arznei1 = bh.First().Arz1_Kuerzel ?? "";
                Arznei2 = bh.First().Arz2_Kuerzel ?? "";
                Arznei3 = bh.First().Arz3_Kuerzel ?? "";
                ArzneiText = "";
                double menge1 = 0.0;
                double verbrauch1 = 0.0;
                double menge2 = 0.0;
                double verbrauch2 = 0.0;
                double menge3 = 0.0;
                double verbrauch3 = 0.0;

                ArzneiText = "";
                // The numbers 1 to 3 make ArzneiTextErstellen fill that slot's unit and
                // administration fields as it builds the stock text.
                ArzneiTextErstellen(Arznei1, menge1, verbrauch1, out menge1, out verbrauch1, 1);
                ArzneiTextErstellen(Arznei2, menge2, verbrauch2, out menge2, out verbrauch2, 2);
                ArzneiTextErstellen(Arznei3, menge3, verbrauch3, out menge3, out verbrauch3, 3);
            }
        }

        partial void OnAnzahlInputChanged(string value)
        {
            // Whenever the typed count changes, the label is refreshed in either mode. In normal
            // mode this overwrites the row count until the next add or delete.
            Anzahl = string.Format(AppResources.Arzneibuch_Collum_Anzahl, AnzahlInput);
        }
        /// <summary>
        /// The "Arznei" button: opens the drug popup and shows the stock of the chosen drugs.
        /// </summary>
        public void OpenArzneiPopup(object sender, EventArgs e)
        {
            // The stock text is rebuilt from the current slots before the popup opens, so it
            // matches the drugs chosen at that moment.
            ArzneiButton();
            ArzneiPopupIsOpen = true;
        }

        /// <summary>
        /// The popup's close button (it also runs ArzneiButtonCommand): closes the drug popup, so the
        /// page's entries are open again.
        /// </summary>
        public void CloseArzneiPopup()
        {
            ArzneiPopupIsOpen = false;
        }

        /// <summary>
        /// The camera reader of the animal entry closed with a scanned number: the animal is added.
        /// </summary>
        public void LoadScannedAnimal()
        {
            _LoadData();
        }

        [RelayCommand]
        public void BarcodeIcon()
        {
            Console.WriteLine(TierArtItems[SelectedSauArt].Name + ":" + TierNrSelect);
            _LoadData();
        }
        [RelayCommand]
        async Task ButtonSpeichern()
        {
            Console.WriteLine("Speichern");
            // Flattens the page into one record: Para1–Para13 hold the animal, location and
            // treatment data, and Para14–Para28 hold three drug blocks of five fields each.
            valtedor_vorgaenge item = new valtedor_vorgaenge();
            item.Para1 = "Arznei";
            item.Para2 = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
            // "0" marks entry without ident lookup and "1" marks normal entry, following the
            // SelectedSauArt check used in _LoadData.
            item.Para3 = SelectedSauArt == 4 ? "0" : "1";
            item.Para4 = DateTime.Now.ToString("dd.MM.yyyy");
            item.Para5 = "2";
            // The animal numbers are joined with single spaces, so ["12", "34"] becomes "12 34".
            item.Para6 = string.Join(" ", tierListe);
            // Takes the text after the first colon of the count label. If Anzahl has no colon, the
            // index [1] throws; felderLeeren leaves it as the count label with 0.
            item.Para7 = Anzahl.Split(":")[1].Trim();
            // Keeps the part of the picker text before the first "-", trimmed. Para13 takes
            // Anwender the same way.
            item.Para8 = Standort.Split("-")[0].Trim();
            item.Para9 = BemerkungStandort;

            item.Para10 = Behandlung.Split(":")[0].Trim();
            item.Para11 = Wartezeit;

            item.Para12 = Bemerkung;
            item.Para13 = Anwender.Split("-")[0].Trim();
            // Stores only the shortcut before the colon. A blank slot gives "" rather than a split
            // of an empty string.
            item.Para14 = Arznei1.Trim().Length > 0 ? Arznei1.Split(":")[0] : "";
            item.Para15 = Mt1;
            // Unit text goes back to its code through table "B_08" and administration text through
            // "B_07". The code is stored as a string.
            item.Para16 = Codes.TextToCode(Me1, "B_08").ToString();
            item.Para17 = Codes.TextToCode(Va1, "B_07").ToString();
            item.Para18 = Bel1;
            item.Para19 = Arznei2.Trim().Length > 0 ? Arznei2.Split(":")[0] : "";
            item.Para20 = Mt2;
            item.Para21 = Codes.TextToCode(Me2, "B_08").ToString();
            item.Para22 = Codes.TextToCode(Va2, "B_07").ToString();
            item.Para23 = Bel2;
            item.Para24 = Arznei3.Trim().Length > 0 ? Arznei3.Split(":")[0] : "";
            item.Para25 = Mt3;
            item.Para26 = Codes.TextToCode(Me3, "B_08").ToString();
            item.Para27 = Codes.TextToCode(Va3, "B_07").ToString();
            item.Para28 = Bel3;

            // Not awaited, so the fields are cleared and the success message is shown without
            // waiting for the write to finish.
            vorgaengeDatabase.SaveItemAsync(item);
            felderLeeren();
            MessageBox.SpeichernOK();
        }



        private async void _LoadCombobox()
        {
            // The drug and treatment lists are assigned at once; the location and user lists are
            // filled only after their awaits complete.
            ArzneiItems = ComboboxItems.getArznei1Items();
            StandortItems = await ComboboxItems.getStandort();
            BehandlungItems = ComboboxItems.getBehandlung();
            AnwenderItems = await ComboboxItems.getAnwender();
        }

        /// <summary>
        /// Resets every input and both animal lists after a save. SelectedSauArt and the picker
        /// item lists are kept, so the next entry starts in the same mode.
        /// </summary>
        private void felderLeeren()
        {
            ArzneiText = "";
            Anzahl = string.Format(AppResources.Arzneibuch_Collum_Anzahl, 0);
            AnzahlInput = "";
            Standort = "";
            BemerkungStandort = "";
            Behandlung = "";
            Wartezeit = "";
            Anwender = "";
            Bemerkung = "";

            Arznei1 = "";
            Mt1 = "";
            Me1 = "";
            Va1 = "";
            Bel1 = "";
            Bed1 = "";

            Arznei2 = "";
            Mt2 = "";
            Me2 = "";
            Va2 = "";
            Bel2 = "";
            Bed2 = "";

            Arznei3 = "";
            Mt3 = "";
            Me3 = "";
            Va3 = "";
            Bel3 = "";
            Bed3 = "";

            TierNrSelect = "";

            // The id, the displayed rows and the duplicate list are cleared together, so no
            // earlier animal blocks a new entry.
            _DsaId = 0;
            Sauenliste.Clear();
            tierListe.Clear();
        }
    }
}
