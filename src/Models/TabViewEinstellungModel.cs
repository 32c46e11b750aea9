/*
 * Keeps the app's settings in static fields that start at built-in defaults, and loads stored
 * values over them. setEinstellungen reads every T_Einstellungen row through an instance-owned
 * SettingsDatabase and switches on Bezeichnung against the DB_ key constants. It copies each Wert
 * into the matching static, parsing numbers and booleans where the field needs them.
 * saveEinstellung writes one key and value back, and generateDatenbank creates the settings file
 * when it does not exist. Because the fields are static, every reader sees the values last loaded,
 * and keys absent from the table leave the defaults in place.
 */
using System;
using System.Collections.Generic;

using zaldeTec.Data;
using zaldeTec.Resources.Languages;
using static SQLite.SQLite3;
using zaldeTec.Views;

namespace zaldeTec.Models
{
    public class TabViewEinstellungModel
    {
        /// <summary>
        /// The DB_ constants are the exact Bezeichnung texts that setEinstellungen matches, so
        /// changing one means rows stored under the old text are no longer read. LANGUAGE has the
        /// same text as DB_language, and the switch uses only DB_language.
        /// </summary>
        public const string DB_Benutzername = "Benutzername";
        public const string DB_Passwort = "Passwort";
        public const string DB_Sort_Tierinformation = "Sort_Tierinformation";
        public const string DB_Sort_Belegen = "Sort_Belegen";
        public const string DB_Sort_Absetzen = "Sort_Absetzen";
        public const string DB_Sort_Abferkeln = "Sort_Abferkeln";
        public const string DB_Sort_TK_Kontrolle = "Sort_TK_Kontrolle";
        public const string DB_Sort_Arzneibuch = "Sort_Arzneibuch";
        public const string DB_Sort_Rauschekontrolle = "Sort_Rauschekontrolle";
        public const string DB_BarcodeEberBeginn = "BarcodeEberBeginn";
        public const string DB_BarcodeEberStelligkeit = "BarcodeEberStelligkeit";
        public const string DB_BarcodeEberTiernrLaenge = "BarcodeEberTiernrLaenge";
        public const string DB_RFIDBeginn = "RFIDBeginn";
        public const string DB_RFIDStelligkeit = "RFIDStelligkeit";
        public const string DB_RFIDTiernrLaenge = "RFIDTiernrLaenge";
        public const string DB_AnzahlTage = "AnzahlTage";
        public const string DB_AnzahlTageBelegt = "AnzahlTageBelegt";
        public const string DB_AnzahlTageFerkel = "AnzahlTageFerkel";
        public const string DB_AnzahlTageAbgesetzt = "AnzahlTageAbgesetzt";
        public const string DB_AnzahlTageTK = "AnzahlTageTK";
        public const string DB_AnzahlTageTKBis = "AnzahlTageTKBis";
        public const string DB_BelegenGruppe = "BelegenGruppe";
        public const string DB_ErsterWochenTag = "ErsterWochenTag";
        public const string DB_AnsichtZucht = "AnsichtZucht";
        public const string DB_language = "language";
        public const string DB_email = "email";
        public const string DB_vornullen = "vornullen";
        public const string DB_vornullenbarcode = "vornullenbarcode";
        public const string DB_SelectBoxTierArt = "SelectBoxTierArt";
        public const string DB_SelectBoxTierArtZucht = "SelectBoxTierArtZucht";
        public const string DB_btDevice = "btDevice";
        public const string DB_ExterneTastatur = "ExterneTastatur";
        public const string DB_feldZucht = "feldZucht";
        public const string DB_letzteVKOhrm = "letzteVKOhrm";
        public const string DB_VKLaenge = "VKLaenge";
        public const string DB_VKAuto = "VKAuto";
        public const string DB_AlterStart = "AlterStart";
        public const string DB_AlterEnde = "AlterEnde";
        public const string DB_Sex = "Sex";
        public const string DB_StorageUri = "StorageUri";
        /// <summary>
        /// setEinstellungen matches rows on this exact text. It is spelled AurichtungZucht, unlike
        /// the constant name, so rows must carry that spelling to be read.
        /// </summary>
        public const string DB_AusrichtungZucht = "AurichtungZucht";
        public const string DB_SelectedBarcodeType = "SelectedBarcodeType";
        public const string DB_SelectedEberBarcode = "SelectedEberBarcode";
        public const string LANGUAGE = "language";
        public const string DB_ViewModeTierInfo = "ViewModeTierInfo";

        /// <summary>
        /// These are the default eber barcode settings. setEinstellungen overwrites each one from
        /// its row through Convert.ToInt16, so the stored text must be a whole number within the
        /// Int16 range: "40000" throws OverflowException, while a null Wert gives 0.
        /// </summary>
        public static int BarcodeEberStelligkeit = 16;
        public static int BarcodeEberBeginn = 1;
        public static int BarcodeEberTiernrLaenge = 8;
        /// <summary>
        /// vorNullenBarcode is read with bool.Parse, so its row must hold True or False in any
        /// letter case; any other text throws FormatException.
        /// </summary>
        public static bool vorNullenBarcode = true;
        /// <summary>
        /// Maps each barcode label to three ints. The defaults of 16, 1 and 8 above equal one
        /// entry's array, and the Benutzerdefiniert entry holds zeros. setEinstellungen never loads
        /// this table, so it stays as written in code.
        /// </summary>
        public static Dictionary<string, int[]> EberBarcodes = new Dictionary<string, int[]>()
        {
            { "DRATENOR", new int[] { 16, 4, 5 } },
            { "BVN", new int[] { 10, 3, 6 } },
            { "Suisag", new int[] { 13, 1, 13 } },
            { "GFS", new int[] { 16, 1, 8 } },
            { "Benutzerdefiniert", new int[] { 0, 0, 0 } }
        };
        /// <summary>
        /// Default key into EberBarcodes. A stored DB_SelectedEberBarcode value replaces it without
        /// any check, so code that indexes EberBarcodes with it must allow for a label that is not
        /// a key.
        /// </summary>
        public static string EberBarcode = "DRATENOR";

        /// <summary>
        /// RFID defaults. RFIDStellen loads from DB_RFIDStelligkeit and RFIDLaenge from
        /// DB_RFIDTiernrLaenge, each through Convert.ToInt16.
        /// </summary>
        public static int RFIDStellen = 31;
        public static int RFIDBeginn = 21;
        public static int RFIDLaenge = 4;
        /// <summary>
        /// vorNullen is parsed with bool.Parse from DB_vornullen, under the same True/False rule as
        /// vorNullenBarcode.
        /// </summary>
        public static bool vorNullen = true;

        /// <summary>
        /// Each Sort_Auswahl value is a five-character string of 0 and 1. A stored value of exactly
        /// four characters is replaced by the default shown here, both in memory and in the table.
        /// The Belegen_Alle, Belegen_Zucht and Belegen_Alt presets are never loaded from settings.
        /// </summary>
        public static string Sort_Auswahl_Tierinformation = "11111";
        public static string Sort_Auswahl_Belegen = "11100";
        public static string Sort_Auswahl_Belegen_Alle = "11100";
        public static string Sort_Auswahl_Belegen_Zucht = "10000";
        public static string Sort_Auswahl_Belegen_Alt = "01000";
        public static string Sort_Auswahl_Absetzen = "00011";
        public static string Sort_Auswahl_Abferkeln = "00100";
        public static string Sort_Auswahl_TK_Kontrolle = "00100";
        public static string Sort_Auswahl_Arzneibuch = "11110";
        public static string Sort_Auswahl_Rauschekontrolle = "00100";
        /// <summary>
        /// Culture name. On load its first two characters go to SetCulture, so "de-DE" sets "de". A
        /// stored value shorter than two characters makes Substring throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static string Sprache = "de-DE";
        public static string dbVersion = "";
        public static string eMailBestaetigung = "";
        public static string btDevice = "";
        /// <summary>
        /// Day thresholds are kept as text and copied without parsing. ReportDatabase's queries
        /// likewise take a day threshold as a string and cast it to int inside SQL, so nothing here
        /// rejects non-numeric text.
        /// </summary>
        public static string AnzahlTage = "50";
        public static string AnzahlTageBelegt = "21";
        public static string AnzahlTageFerkel = "21";
        public static string AnzahlTageAbgesetzt = "3";
        public static string AnzahlTageTK = "20";
        public static string AnzahlTageTKBis = "50";
        public static string BelegenGruppe = "1";
        /// <summary>
        /// This default is read from the resource string when the type's statics are initialized.
        /// That happens before setEinstellungen can reach its SetCulture call, so the value
        /// reflects the culture current at that moment until a stored ErsterWochenTag replaces it.
        /// </summary>
        public static string ErsterWochenTag = AppResources.Einstellung_Wochentage_Montag;
        public static string AnsichtZucht = "1";
        /// <summary>
        /// ExterneTastatur and VKAuto hold "true" or "false" as strings and are copied unparsed,
        /// unlike vorNullen, which is a bool.
        /// </summary>
        public static string ExterneTastatur = "false";
        public static string feldZucht = "0";
        public static string letzteVKOhrm = "1";
        public static string VKLaenge = "3";
        public static string VKAuto = "true";
        public static string AlterStart = "140";
        public static string AlterEnde = "170";
        /// <summary>
        /// Loaded values pass through ToLower, so a stored "W" becomes "w"; a null Wert would throw
        /// NullReferenceException.
        /// </summary>
        public static string Sex = "w";
        /// <summary>
        /// Benutzername and Passwort are copied from their settings rows as text with no
        /// transformation.
        /// </summary>
        public static string Benutzername = "";
        public static string Passwort = "";
        public static string AusrichtungZucht = "0";

        public static string SelectBoxTierArt = "Saunummer";
        public static string SelectBoxTierArtZucht = "Managment-Ohrmarke";

        public static string BarcodeType = "Strichcode";

        /// <summary>
        /// Fixed text codes "1", "2" and "3"; as constants they are never loaded from settings.
        /// </summary>
        public const string JahrVollWoche = "1";
        public const string JahrWoche = "2";
        public const string Woche = "3";

        /// <summary>
        /// Platform codes as ints; they are constants, not stored settings.
        /// </summary>
        public const int ANDROID = 1;
        public const int IOS = 2;

        /// <summary>
        /// DemoUser and DemoPaswd are fixed statics that setEinstellungen never assigns.
        /// </summary>
        public static string DemoUser = "demodownload@company.example";
        public static string DemoPaswd = "";

        /// <summary>
        /// Created in the constructor, so each instance has its own SettingsDatabase. All loading,
        /// saving and file creation in this class go through it.
        /// </summary>
        private SettingsDatabase settingsDatabase;
        public static string ViewModeTierInfo = "Grafik";

        public TabViewEinstellungModel()
        {
            settingsDatabase = new SettingsDatabase();
        }

        /// <summary>
        /// Walks every row in the order returned and assigns by key. Unmatched keys are ignored, a
        /// key that appears twice keeps the later row's value, and keys missing from the table keep
        /// the current static value. A parse failure in Convert.ToInt16, bool.Parse, Substring or
        /// Length on a null Wert throws out of the loop, so rows after the failing one are not
        /// applied.
        /// </summary>
        public void setEinstellungen()
        {
            List<T_Einstellungen> einstellungen = settingsDatabase.GetItemsAsync<T_Einstellungen>();

            foreach (T_Einstellungen einstellung in einstellungen)
            {
                switch (einstellung.Bezeichnung)
                {
                    case (DB_Benutzername):
                        TabViewEinstellungModel.Benutzername = einstellung.Wert;
                        break;

                    case (DB_Passwort):
                        TabViewEinstellungModel.Passwort = einstellung.Wert;
                        break;

                    case (DB_Sort_Tierinformation):
                        // Example: a stored "1111" has length 4, so "11111" is used and written
                        // back. "11111", or any other length such as "111", is taken unchanged. A
                        // null Wert throws here.
                        if (einstellung.Wert.Length == 4)
                        {
                            // saveEinstellung updates the stored row, so the five-character
                            // value is read on the next load.
                            saveEinstellung(TabViewEinstellungModel.DB_Sort_Tierinformation, "11111");
                            TabViewEinstellungModel.Sort_Auswahl_Tierinformation = "11111";
                        }
                        else
                            TabViewEinstellungModel.Sort_Auswahl_Tierinformation = einstellung.Wert;
                        break;

                    case (DB_Sort_Belegen):
                        // Wert is already a string, so ToString() returns it unchanged and this
                        // check behaves like the other Sort cases.
                        if (einstellung.Wert.ToString().Length == 4)
                        {
                            saveEinstellung(TabViewEinstellungModel.DB_Sort_Belegen, "11100");
                            TabViewEinstellungModel.Sort_Auswahl_Belegen = "11100";
                        }
                        else
                            TabViewEinstellungModel.Sort_Auswahl_Belegen = einstellung.Wert;
                        break;

                    case (DB_Sort_Absetzen):
                        if (einstellung.Wert.ToString().Length == 4)
                        {
                            saveEinstellung(TabViewEinstellungModel.DB_Sort_Absetzen, "00011");
                            TabViewEinstellungModel.Sort_Auswahl_Absetzen = "00011";
                        }
                        else
                            TabViewEinstellungModel.Sort_Auswahl_Absetzen = einstellung.Wert;
                        break;

                    case (DB_Sort_Abferkeln):
                        if (einstellung.Wert.Length == 4)
                        {
                            saveEinstellung(TabViewEinstellungModel.DB_Sort_Abferkeln, "00100");
                            TabViewEinstellungModel.Sort_Auswahl_Abferkeln = "00100";
                        }
                        else
                            TabViewEinstellungModel.Sort_Auswahl_Abferkeln = einstellung.Wert;
                        break;

                    case (DB_Sort_TK_Kontrolle):
                        if (einstellung.Wert.Length == 4)
                        {
                            saveEinstellung(TabViewEinstellungModel.DB_Sort_TK_Kontrolle, "00100");
                            TabViewEinstellungModel.Sort_Auswahl_TK_Kontrolle = "00100";
                        }
                        else
                            TabViewEinstellungModel.Sort_Auswahl_TK_Kontrolle = einstellung.Wert;
                        break;

                    case (DB_Sort_Arzneibuch):
                        if (einstellung.Wert.Length == 4)
                        {
                            saveEinstellung(TabViewEinstellungModel.DB_Sort_Arzneibuch, "11110");
                            TabViewEinstellungModel.Sort_Auswahl_Arzneibuch = "11110";
                        }
                        else
                            TabViewEinstellungModel.Sort_Auswahl_Arzneibuch = einstellung.Wert;
                        break;

                    case (DB_Sort_Rauschekontrolle):
                        if (einstellung.Wert.Length == 4)
                        {
                            saveEinstellung(TabViewEinstellungModel.DB_Sort_Rauschekontrolle, "00100");
                            TabViewEinstellungModel.Sort_Auswahl_Rauschekontrolle = "00100";
                        }
                        else
                            TabViewEinstellungModel.Sort_Auswahl_Rauschekontrolle = einstellung.Wert;
                        break;

                    case DB_BarcodeEberBeginn:
                        // Convert.ToInt16 returns a short, which widens into the int field.
                        TabViewEinstellungModel.BarcodeEberBeginn = Convert.ToInt16(einstellung.Wert);
                        break;

                    case DB_BarcodeEberStelligkeit:
                        TabViewEinstellungModel.BarcodeEberStelligkeit = Convert.ToInt16(einstellung.Wert);
                        break;

                    case DB_BarcodeEberTiernrLaenge:
                        TabViewEinstellungModel.BarcodeEberTiernrLaenge = Convert.ToInt16(einstellung.Wert);
                        break;

                    case DB_SelectedBarcodeType:
                        TabViewEinstellungModel.BarcodeType = einstellung.Wert;
                        break;

                    case DB_SelectedEberBarcode:
                        TabViewEinstellungModel.EberBarcode = einstellung.Wert;
                        break;

                    case DB_RFIDBeginn:
                        TabViewEinstellungModel.RFIDBeginn = Convert.ToInt16(einstellung.Wert);
                        break;

                    case DB_RFIDStelligkeit:
                        TabViewEinstellungModel.RFIDStellen = Convert.ToInt16(einstellung.Wert);
                        break;

                    case DB_RFIDTiernrLaenge:
                        TabViewEinstellungModel.RFIDLaenge = Convert.ToInt16(einstellung.Wert);
                        break;

                    case DB_AnzahlTage:
                        TabViewEinstellungModel.AnzahlTage = einstellung.Wert;
                        break;

                    case DB_AnzahlTageBelegt:
                        TabViewEinstellungModel.AnzahlTageBelegt = einstellung.Wert;
                        break;

                    case DB_AnzahlTageFerkel:
                        TabViewEinstellungModel.AnzahlTageFerkel = einstellung.Wert;
                        break;

                    case DB_AnzahlTageAbgesetzt:
                        TabViewEinstellungModel.AnzahlTageAbgesetzt = einstellung.Wert;
                        break;

                    case DB_AnzahlTageTK:
                        TabViewEinstellungModel.AnzahlTageTK = einstellung.Wert;
                        break;

                    case DB_AnzahlTageTKBis:
                        TabViewEinstellungModel.AnzahlTageTKBis = einstellung.Wert;
                        break;

                    case DB_BelegenGruppe:
                        TabViewEinstellungModel.BelegenGruppe = einstellung.Wert;
                        break;

                    case DB_ErsterWochenTag:
                        TabViewEinstellungModel.ErsterWochenTag = einstellung.Wert;
                        break;

                    case DB_AnsichtZucht:
                        TabViewEinstellungModel.AnsichtZucht = einstellung.Wert;
                        break;

                    case DB_language:
                        TabViewEinstellungModel.Sprache = einstellung.Wert;
                        // Sprache is assigned before SetCulture, so a throwing Substring leaves
                        // the new text stored but the culture unchanged.
                        Resources.Languages.LocalizationResourceManager.SetCulture(TabViewEinstellungModel.Sprache.Substring(0, 2));
                        break;

                    case DB_email:
                        TabViewEinstellungModel.eMailBestaetigung = einstellung.Wert;
                        break;

                    case DB_vornullen:
                        TabViewEinstellungModel.vorNullen = bool.Parse(einstellung.Wert);
                        break;

                    case DB_vornullenbarcode:
                        TabViewEinstellungModel.vorNullenBarcode = bool.Parse(einstellung.Wert);
                        break;
                    case DB_SelectBoxTierArt:
                        TabViewEinstellungModel.SelectBoxTierArt = einstellung.Wert;
                        break;
                    case DB_SelectBoxTierArtZucht:
                        TabViewEinstellungModel.SelectBoxTierArtZucht = einstellung.Wert;
                        break;
                    case DB_btDevice:
                        TabViewEinstellungModel.btDevice = einstellung.Wert;
                        break;
                    case DB_ExterneTastatur:
                        TabViewEinstellungModel.ExterneTastatur = einstellung.Wert;
                        break;
                    case DB_feldZucht:
                        TabViewEinstellungModel.feldZucht = einstellung.Wert;
                        break;
                    case DB_letzteVKOhrm:
                        TabViewEinstellungModel.letzteVKOhrm = einstellung.Wert;
                        break;
                    case DB_VKLaenge:
                        TabViewEinstellungModel.VKLaenge = einstellung.Wert;
                        break;
                    case DB_VKAuto:
                        TabViewEinstellungModel.VKAuto = einstellung.Wert;
                        break;
                    case DB_AlterStart:
                        TabViewEinstellungModel.AlterStart = einstellung.Wert;
                        break;
                    case DB_AlterEnde:
                        TabViewEinstellungModel.AlterEnde = einstellung.Wert;
                        break;
                    case DB_Sex:
                        TabViewEinstellungModel.Sex = einstellung.Wert.ToLower();
                        break;
                    case DB_AusrichtungZucht:
                        TabViewEinstellungModel.AusrichtungZucht = einstellung.Wert;
                        break;
                    case DB_ViewModeTierInfo:
                        TabViewEinstellungModel.ViewModeTierInfo = einstellung.Wert;
                        break;
                }
            }
        }

        /// <summary>
        /// Updates the row with the same key, or inserts it when there is none.
        /// </summary>
        public void saveEinstellung(string sKey, string sValue)
        {
            // Only Bezeichnung and Wert are set, and ID keeps its default of 0.
            T_Einstellungen t_Einstellungen = new T_Einstellungen();
            t_Einstellungen.Bezeichnung = sKey;
            t_Einstellungen.Wert = sValue;

            settingsDatabase.SaveItemAsync(t_Einstellungen);
        }

        public void generateDatenbank()
        {
            // Generation runs only when no file exists at Constants.DatabaseSettingsPath, so an
            // existing settings file is left untouched.
            if (!System.IO.File.Exists(Constants.DatabaseSettingsPath))
            {
                settingsDatabase.GenerateFileAsync();
            }
        }

        public void updateDatenbank()
        {
        }
    }
}
