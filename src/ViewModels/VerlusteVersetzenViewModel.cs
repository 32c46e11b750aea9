/*
 * Lets the user enter up to nine count and reason rows for one animal's losses, anomalies or
 * transfers, and writes them into a list of string rows that the calling screen owns. The
 * constructor takes that list from AbferkelnViewModel or AbsetzenViewModel, depending on sTyp. It
 * then fills the pick lists for the target and loads existing rows of the same target into the
 * first free fields. The Submit, Return and SelectionChanged commands only raise focus events,
 * which the view handles to move the user through the fields. ButtonSpeichern drops the target's
 * editable rows, re-adds the filled fields, hands the list back and navigates up one level.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using zaldeTec.Models;
using zaldeTec.Resources.Languages;
using zaldeTec.Services;

namespace zaldeTec.ViewModels;

public partial class VerlusteVersetzenViewModel : BaseViewModel
{
    #region "Variablen"
    /// <summary>
    /// The constructor sets these statics and every method reads them. sTyp picks the owning screen
    /// ("Abferkeln" or "Absetzen"), sTarget picks the row kind ("Verluste", "Versetzen" or
    /// "Anomalien"), and sTierNr only feeds the title. Because they are static, a newer instance
    /// overwrites them for any older one.
    /// </summary>
    public static string sTyp;
    public static string sTierNr = "";
    /// <summary>
    /// Each row holds six strings: [0] target, [1] count, [2] reason text or sow number, [3] code
    /// or the id from Tier.GetDsaId, [4] left empty here, and [5] the editable flag "True"/"False",
    /// which is read with Convert.ToBoolean.
    /// </summary>
    public static List<string[]> aAbgang;
    public static string sTarget;

    /// <summary>
    /// There is one focus event per count field, per reason field and for the save button; the view
    /// subscribes and moves keyboard focus. They are raised with ?., so with no subscriber nothing
    /// happens.
    /// </summary>
    public EventHandler Anzahl1Focus;

    public EventHandler Anzahl2Focus;

    public EventHandler Anzahl3Focus;

    public EventHandler Anzahl4Focus;

    public EventHandler Anzahl5Focus;

    public EventHandler Anzahl6Focus;

    public EventHandler Anzahl7Focus;

    public EventHandler Anzahl8Focus;

    public EventHandler Anzahl9Focus;

    public EventHandler SpeichernFocus;

    public EventHandler Grund1Focus;

    public EventHandler Grund2Focus;

    public EventHandler Grund3Focus;

    public EventHandler Grund4Focus;

    public EventHandler Grund5Focus;

    public EventHandler Grund6Focus;

    public EventHandler Grund7Focus;

    public EventHandler Grund8Focus;

    public EventHandler Grund9Focus;

    [ObservableProperty]
    public string titleText = "";

    [ObservableProperty]
    public string textGrund = "";

    //Anzahl
    [ObservableProperty]
    public string selectedAnzahlFerkel1 = "";

    [ObservableProperty]
    public string selectedAnzahlFerkel2 = "";

    [ObservableProperty]
    public string selectedAnzahlFerkel3 = "";

    [ObservableProperty]
    public string selectedAnzahlFerkel4 = "";

    [ObservableProperty]
    public string selectedAnzahlFerkel5 = "";

    [ObservableProperty]
    public string selectedAnzahlFerkel6 = "";

    [ObservableProperty]
    public string selectedAnzahlFerkel7 = "";

    [ObservableProperty]
    public string selectedAnzahlFerkel8 = "";

    [ObservableProperty]
    public string selectedAnzahlFerkel9 = "";

    //Grund
    [ObservableProperty]
    public string selectedGrundFerkel1 = "";

    [ObservableProperty]
    public string selectedGrundFerkel2 = "";

    [ObservableProperty]
    public string selectedGrundFerkel3 = "";

    [ObservableProperty]
    public string selectedGrundFerkel4 = "";

    [ObservableProperty]
    public string selectedGrundFerkel5 = "";

    [ObservableProperty]
    public string selectedGrundFerkel6 = "";

    [ObservableProperty]
    public string selectedGrundFerkel7 = "";

    [ObservableProperty]
    public string selectedGrundFerkel8 = "";

    [ObservableProperty]
    public string selectedGrundFerkel9 = "";

    //Enable
    [ObservableProperty]
    public string enabledFerkel1 = "True";

    [ObservableProperty]
    public string enabledFerkel2 = "True";

    [ObservableProperty]
    public string enabledFerkel3 = "True";

    [ObservableProperty]
    public string enabledFerkel4 = "True";

    [ObservableProperty]
    public string enabledFerkel5 = "True";

    [ObservableProperty]
    public string enabledFerkel6 = "True";

    [ObservableProperty]
    public string enabledFerkel7 = "True";

    [ObservableProperty]
    public string enabledFerkel8 = "True";

    [ObservableProperty]
    public string enabledFerkel9 = "True";

    /// <summary>
    /// Count choices are "1" to "19" for losses and anomalies, and "-19" to "19" for transfers.
    /// </summary>
    [ObservableProperty]
    List<string> anzahlItems = [];

    /// <summary>
    /// Reason choices are "code - text" strings, or the sow list for transfers.
    /// </summary>
    [ObservableProperty]
    List<string> grundItems = [];

    [ObservableProperty]
    Keyboard keyboardInput = Keyboard.Numeric;

    #endregion

    #region "Steuerung"

    #region "AutoComplete Fokus"

    /// <summary>
    /// After a count is picked in row n, focus goes to the count of row n+1. Row 9 moves on to the
    /// save button.
    /// </summary>
    [RelayCommand]
    void SelectionChanged1()
    {
        Anzahl2Focus?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    void SelectionChanged2()
    {
        Anzahl3Focus?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    void SelectionChanged3()
    {
        Anzahl4Focus?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    void SelectionChanged4()
    {
        Anzahl5Focus?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    void SelectionChanged5()
    {
        Anzahl6Focus?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    void SelectionChanged6()
    {
        Anzahl7Focus?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    void SelectionChanged7()
    {
        Anzahl8Focus?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    void SelectionChanged8()
    {
        Anzahl9Focus?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    void SelectionChanged9()
    {
        SpeichernFocus?.Invoke(this, EventArgs.Empty);
    }

    #endregion

    #region "Enter - Taste"

    /// <summary>
    /// Enter in the reason field of row 1 normalises the entry with datenPrüfen. It then advances
    /// to the next row's count only if this row's count is not blank, so an empty count keeps focus
    /// in the row. Rows 2 to 9 follow the same pattern, and row 9 ends at the save button.
    /// </summary>
    [RelayCommand]
    void Submit1()
    {
        SelectedGrundFerkel1 = datenPrüfen(SelectedGrundFerkel1);
        if (SelectedAnzahlFerkel1.Trim().Count() > 0)
        {
            Anzahl2Focus?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Enter in the count field returns focus to the same row's reason field.
    /// </summary>
    [RelayCommand]
    void Return1()
    {
        Grund1Focus?.Invoke(this, EventArgs.Empty);
    }


    [RelayCommand]
    void Submit2()
    {
        SelectedGrundFerkel2 = datenPrüfen(SelectedGrundFerkel2);
        if (SelectedAnzahlFerkel2.Trim().Count() > 0)
        {
            Anzahl3Focus?.Invoke(this, EventArgs.Empty);
        }
    }

    [RelayCommand]
    void Return2()
    {
        Grund2Focus?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    void Submit3()
    {
        SelectedGrundFerkel3 = datenPrüfen(SelectedGrundFerkel3);
        if (SelectedAnzahlFerkel3.Trim().Count() > 0)
        {
            Anzahl4Focus?.Invoke(this, EventArgs.Empty);
        }
    }

    [RelayCommand]
    void Return3()
    {
        Grund3Focus?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    void Submit4()
    {
        SelectedGrundFerkel4 = datenPrüfen(SelectedGrundFerkel4);
        if (SelectedAnzahlFerkel4.Trim().Count() > 0)
        {
            Anzahl5Focus?.Invoke(this, EventArgs.Empty);
        }
    }

    [RelayCommand]
    void Return4()
    {
        Grund4Focus?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    void Submit5()
    {
        SelectedGrundFerkel5 = datenPrüfen(SelectedGrundFerkel5);
        if (SelectedAnzahlFerkel5.Trim().Count() > 0)
        {
            Anzahl6Focus?.Invoke(this, EventArgs.Empty);
        }
    }

    [RelayCommand]
    void Return5()
    {
        Grund5Focus?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    void Submit6()
    {
        SelectedGrundFerkel6 = datenPrüfen(SelectedGrundFerkel6);
        if (SelectedAnzahlFerkel6.Trim().Count() > 0)
        {
            Anzahl7Focus?.Invoke(this, EventArgs.Empty);
        }
    }

    [RelayCommand]
    void Return6()
    {
        Grund6Focus?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    void Submit7()
    {
        SelectedGrundFerkel7 = datenPrüfen(SelectedGrundFerkel7);
        if (SelectedAnzahlFerkel7.Trim().Count() > 0)
        {
            Anzahl8Focus?.Invoke(this, EventArgs.Empty);
        }
    }

    [RelayCommand]
    void Return7()
    {
        Grund7Focus?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    void Submit8()
    {
        SelectedGrundFerkel8 = datenPrüfen(SelectedGrundFerkel8);
        if (SelectedAnzahlFerkel8.Trim().Count() > 0)
        {
            Anzahl9Focus?.Invoke(this, EventArgs.Empty);
        }
    }

    [RelayCommand]
    void Return8()
    {
        Grund8Focus?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    void Submit9()
    {
        SelectedGrundFerkel9 = datenPrüfen(SelectedGrundFerkel9);
        if (SelectedAnzahlFerkel9.Trim().Count() > 0)
        {
            SpeichernFocus?.Invoke(this, EventArgs.Empty);
        }
    }

    [RelayCommand]
    void Return9()
    {
        Grund9Focus?.Invoke(this, EventArgs.Empty);
    }

    #endregion

    #region "Speichern"

    [RelayCommand]
    async void ButtonSpeichern()
    {
        // The loop walks backwards so that RemoveAt(i) does not shift rows that are not yet
        // checked. Only rows of this target whose flag [5] is true are removed. Rows loaded as not
        // editable stay in the list, and they are not added twice because datenInGridSpeichern
        // skips disabled fields.
        for (int i = aAbgang.Count - 1; i > -1; i--)
        {
            if (aAbgang[i][0].Trim().ToLower() == sTarget.Trim().ToLower() && Convert.ToBoolean(aAbgang[i][5]))
            {
                aAbgang.RemoveAt(i);
            }
        }
        // Fields are written in order 1 to 9 and appended to the end of the list; a field with an
        // empty count adds nothing.
        datenInGridSpeichern(SelectedAnzahlFerkel1, SelectedGrundFerkel1, EnabledFerkel1);
        datenInGridSpeichern(SelectedAnzahlFerkel2, SelectedGrundFerkel2, EnabledFerkel2);
        datenInGridSpeichern(SelectedAnzahlFerkel3, SelectedGrundFerkel3, EnabledFerkel3);
        datenInGridSpeichern(SelectedAnzahlFerkel4, SelectedGrundFerkel4, EnabledFerkel4);
        datenInGridSpeichern(SelectedAnzahlFerkel5, SelectedGrundFerkel5, EnabledFerkel5);
        datenInGridSpeichern(SelectedAnzahlFerkel6, SelectedGrundFerkel6, EnabledFerkel6);
        datenInGridSpeichern(SelectedAnzahlFerkel7, SelectedGrundFerkel7, EnabledFerkel7);
        datenInGridSpeichern(SelectedAnzahlFerkel8, SelectedGrundFerkel8, EnabledFerkel8);
        datenInGridSpeichern(SelectedAnzahlFerkel9, SelectedGrundFerkel9, EnabledFerkel9);

        // Hands the list back to the owning screen's static field; any other sTyp leaves that
        // field as it is.
        switch (sTyp)
        {
            case "Abferkeln":
                AbferkelnViewModel.aAbgang = aAbgang;
                break;
            case "Absetzen":
                AbsetzenViewModel.aAbgang = aAbgang;
                break;
        }

        // ".." navigates one level back in the Shell navigation stack.
        await Shell.Current.GoToAsync("..");
    }

    /// <summary>
    /// Normalises a reason entry to the form "code - text" for Verluste (list V_01) and Anomalien
    /// (list A_01). "12" or "12 - anything" both give "12 - " plus the looked-up text. For any
    /// other input the result is " - ", which clears the field. For Versetzen the field holds a
    /// sow number, which is returned as typed.
    /// </summary>
    string datenPrüfen(string txt)
    {
        // The default " - " is also returned when sTarget matches none of the three cases, because
        // sListe then stays empty.
        string sListe = "", sSelected = " - ";

        switch (sTarget)
        {
            case "Verluste":
                sListe = "V_01";
                break;
            case "Anomalien":
                sListe = "A_01";
                break;
            case "Versetzen":
                return txt;
        }
        if (sListe != "")
        {
            int iCode = 0;

            // Example: "12" parses directly and becomes "12 - " plus the text that
            // Codes.CodeToText returns for code 12 in the chosen list.
            if (Int32.TryParse(txt, out iCode))
            {
                sSelected = $"{iCode} - {Codes.CodeToText(iCode, sListe)}";
            }
            else
            {
                // IndexOf > 0 requires a hyphen after the first character. For "12 - old text",
                // the part before the hyphen trims to "12", so the text is looked up again instead
                // of being kept.
                if (txt.IndexOf("-") > 0 && Int32.TryParse(txt.Split("-")[0].Trim(), out iCode))
                {
                    sSelected = $"{iCode} - {Codes.CodeToText(iCode, sListe)}";
                }
            }
        }

        return sSelected;
    }

    async void datenInGridSpeichern(string sAnzahl, string sGrund, string EnabledFerkel)
    {
        // The array is built fresh on each call, so each appended row is its own array.
        string[] row = new string[6];

        // Disabled fields (flag "False") are never written back. This keeps them from being
        // duplicated, since ButtonSpeichern removed only the editable rows.
        if (sAnzahl.Length > 0 && EnabledFerkel == "True")
        {
            row[0] = sTarget;
            row[1] = sAnzahl;
            if (sTarget == "Verluste")
            {
                // After normalising, Split gives the code in [0] and the text, hyphens included,
                // in [1]. For an unparsable reason, " - " yields empty strings for both.
                sGrund = datenPrüfen(sGrund);
                row[2] = sGrund.Split("-", 2)[1].Trim();
                row[3] = sGrund.Split("-")[0].Trim();
            }
            else if (sTarget == "Anomalien")
            {
                sGrund = datenPrüfen(sGrund);
                row[2] = sGrund.Split("-", 2)[1].Trim();
                row[3] = sGrund.Split("-")[0].Trim();
            }
            else if (sTarget == "Versetzen")
            {
                // For transfers, the reason field holds a sow number. It is stored unchanged in
                // [2], and the id that GetDsaId finds for it under "Saunummer" goes in [3].
                int iDsaIdx = Tier.GetDsaId(sGrund, "Saunummer");
                row[2] = sGrund;
                row[3] = iDsaIdx.ToString();
            }
            row[4] = "";
            // Because of the guard above, the flag is always "True" here, so every row saved from
            // this screen loads as editable next time.
            row[5] = EnabledFerkel;
            aAbgang.Add(row);
        }
    }
    #endregion
    #endregion

    #region "Daten"
    /// <summary>
    /// Order matters: the pick lists are filled first, and aAbgang must be assigned from the owning
    /// screen before vorhandeneDaten iterates it.
    /// </summary>
    public VerlusteVersetzenViewModel(string typ, string target, string saunr)
    {
        sTarget = target;
        sTierNr = saunr;
        sTyp = typ;
        // The localised title is formatted with the target as {0} and the sow number as {1}.
        TitleText = String.Format(LocalizationResourceManager.GetValue("VerVerlAno_Titel"), sTarget, sTierNr);

        switch (sTarget)
        {
            case "Verluste":
                setDataVerluste();
                break;
            case "Versetzen":
                setDataVersetzen();
                break;
            case "Anomalien":
                setDataAnomalien();
                break;
        }
        switch (sTyp)
        {
            case "Abferkeln":
                aAbgang = AbferkelnViewModel.aAbgang;
                break;
            case "Absetzen":
                aAbgang = AbsetzenViewModel.aAbgang;
                break;
        }
        vorhandeneDaten();
    }

    /// <summary>
    /// Daten bereitstellen
    /// </summary>
    void vorhandeneDaten()
    {
        // Only rows of the current target are loaded, compared case-insensitively after trimming.
        // For losses and anomalies, the "code - text" form is rebuilt from [3] and [2]; for
        // example, code "12" and text "X" give "12 - X". Transfers show [2], the sow number. The
        // flag is negated into bSave and negated back in eintragInLeeresFeld, so the field's
        // enabled state ends up equal to [5].
        foreach (var item1 in aAbgang)
        {
            if (item1[0].Trim().ToLower() == sTarget.Trim().ToLower())
            {
                if (sTarget == "Versetzen")
                {
                    eintragInLeeresFeld(item1[1], item1[2], item1[3], item1[4], !Convert.ToBoolean(item1[5]));
                }
                else
                {
                    eintragInLeeresFeld(item1[1], item1[3] + " - " + item1[2], item1[3], item1[4], !Convert.ToBoolean(item1[5]));
                }
            }
        }
    }

    /// <summary>
    /// Daten in leeres Feld schreiben
    /// </summary>
    void eintragInLeeresFeld(string EAnzahl, string EText, string EValue, string EPara, bool bSave)
    {
        // Fills the first row whose count and reason are both empty, then stops. When all nine
        // rows are already used, a further entry is not shown. EValue and EPara are not used.
        if (SelectedAnzahlFerkel1.Length == 0 && SelectedGrundFerkel1.Length == 0)
        {
            SelectedAnzahlFerkel1 = EAnzahl;
            SelectedGrundFerkel1 = EText;
            // The enabled state is stored as the string "True" or "False" from bool.ToString, the
            // same strings that datenInGridSpeichern compares against.
            EnabledFerkel1 = (!bSave).ToString();
            return;
        }
        if (SelectedAnzahlFerkel2.Length == 0 && SelectedGrundFerkel2.Length == 0)
        {
            SelectedAnzahlFerkel2 = EAnzahl;
            SelectedGrundFerkel2 = EText;
            EnabledFerkel2 = (!bSave).ToString();
            return;
        }
        if (SelectedAnzahlFerkel3.Length == 0 && SelectedGrundFerkel3.Length == 0)
        {
            SelectedAnzahlFerkel3 = EAnzahl;
            SelectedGrundFerkel3 = EText;
            EnabledFerkel3 = (!bSave).ToString();
            return;
        }
        if (SelectedAnzahlFerkel4.Length == 0 && SelectedGrundFerkel4.Length == 0)
        {
            SelectedAnzahlFerkel4 = EAnzahl;
            SelectedGrundFerkel4 = EText;
            EnabledFerkel4 = (!bSave).ToString();
            return;
        }
        if (SelectedAnzahlFerkel5.Length == 0 && SelectedGrundFerkel5.Length == 0)
        {
            SelectedAnzahlFerkel5 = EAnzahl;
            SelectedGrundFerkel5 = EText;
            EnabledFerkel5 = (!bSave).ToString();
            return;
        }
        if (SelectedAnzahlFerkel6.Length == 0 && SelectedGrundFerkel6.Length == 0)
        {
            SelectedAnzahlFerkel6 = EAnzahl;
            SelectedGrundFerkel6 = EText;
            EnabledFerkel6 = (!bSave).ToString();
            return;
        }
        if (SelectedAnzahlFerkel7.Length == 0 && SelectedGrundFerkel7.Length == 0)
        {
            SelectedAnzahlFerkel7 = EAnzahl;
            SelectedGrundFerkel7 = EText;
            EnabledFerkel7 = (!bSave).ToString();
            return;
        }
        if (SelectedAnzahlFerkel8.Length == 0 && SelectedGrundFerkel8.Length == 0)
        {
            SelectedAnzahlFerkel8 = EAnzahl;
            SelectedGrundFerkel8 = EText;
            EnabledFerkel8 = (!bSave).ToString();
            return;
        }
        if (SelectedAnzahlFerkel9.Length == 0 && SelectedGrundFerkel9.Length == 0)
        {
            SelectedAnzahlFerkel9 = EAnzahl;
            SelectedGrundFerkel9 = EText;
            EnabledFerkel9 = (!bSave).ToString();
            return;
        }
    }


    /// <summary>
    /// Daten für Verluste initialisieren
    /// </summary>
    void setDataVerluste()
    {
        TextGrund = LocalizationResourceManager.GetValue("VerVerlAno_Label_Grund");

        // Items are appended to the lists, which start empty from their initialisers.
        for (var i = 1; i <= 19; i++)
        {
            AnzahlItems.Add(i.ToString());
        }

        // Reason items use the same "code - text" form that datenPrüfen produces. A picked item
        // therefore normalises to itself, as long as CodeToText returns the same text for that
        // code.
        List<valtedor_Codes> aVerluste = Codes.GetCodesAsync("V_01");

        foreach (var item1 in aVerluste)
        {
            GrundItems.Add($"{item1.Code} - {item1.Text}");
        }
        KeyboardInput = Keyboard.Numeric;
    }

    /// <summary>
    /// Daten für Versetzen initialisieren
    /// </summary>
    void setDataVersetzen()
    {
        TextGrund = LocalizationResourceManager.GetValue("VerVerlAno_Label_Saunummer");

        // This float loop yields counts from -19 to 19, including 0, as "-19" through "19".
        for (float i = -19; i <= 19; i++)
        {
            AnzahlItems.Add(i.ToString());
        }
        // The sow list replaces GrundItems instead of being appended to it. A text keyboard is
        // used because sow numbers are typed rather than picked as codes.
        GrundItems = Tier.GetTierList("", Constants.Sort_Auswahl_Versetzen);
        KeyboardInput = Keyboard.Text;
    }

    /// <summary>
    /// Daten für Anomalien initialisieren
    /// </summary>
    void setDataAnomalien()
    {
        TextGrund = LocalizationResourceManager.GetValue("VerVerlAno_Label_Grund");

        for (var i = 1; i <= 19; i++)
        {
            AnzahlItems.Add(i.ToString());
        }

        // Works the same way as the losses setup, but uses code list A_01.
        List<valtedor_Codes> aVerluste = Codes.GetCodesAsync("A_01");

        foreach (var item1 in aVerluste)
        {
            GrundItems.Add($"{item1.Code} - {item1.Text}");
        }
        KeyboardInput = Keyboard.Numeric;
    }
    #endregion
}
