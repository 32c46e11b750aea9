/*
 * Maps between numeric or string codes and their display texts within a code group named by an
 * Ident string, with each lookup done through a new CodesDatabase. The constants name those groups
 * for callers. Blank input returns an empty result without querying. CheckAutocomplete turns typed
 * input back into a checked "code - text" entry.
 */
using zaldeTec.Data;
using zaldeTec.Models;
using System;
using System.Collections.Generic;

namespace zaldeTec.Services
{
    public class Codes
    {
        #region Code Texts
        //Kommentarkuerzel
        public const string KommentarAbsetzen = "K_40";
        public const string KommentarAbferkeln = "K_30";
        public const string KommentarBelegen = "K_20";
        //Code Abgangsurs
        public const string KommentarAbgang = "T_KA";
        public const string Verlust = "V_01";
        public const string Annomalie = "A_01";
        //Code Besamungsart
        public const string Eber = "B_01";
        public const string Bucht = "B_02";
        public const string KBTech = "B_03";
        public const string BesStat = "B_01";
        public const string BesArt = "X_BA";
        public const string Herkunft = "E_01";
        public const string BCS = "B_CS";
        public const string Kunde = "A__K";
        public const string Abgang = "T_01";
        public const string AbgangSau = "S_05";
        public const string ZuchtTech = "T_03";
        public const string Standort = "B_BX";
        public const string Mengeneinheiten = "B_08";
        public const string Verabreichungsart = "B_07";
        public const string Anwender = "B_03";
        public const string AbgangLieferschein = "T_11";
        #endregion
        public Codes()
        {
        }

        /// <summary>
        /// Returns an empty string for code 0 or a whitespace-only Ident without touching the
        /// database; otherwise it returns the Text of the matching entry.
        /// </summary>
        public static string CodeToText(int Code, string Ident)
        {
            if (Code == 0) return "";
            if (Ident.Trim().Length == 0) return "";
            CodesDatabase cdb = new CodesDatabase();
            valtedor_Codes found = cdb.GetItemCodeToTextAsync(Code, Ident);
            return found.Text;
        }

        public static string DaCodeToText(string Code, string Ident)
        {
            if (Code.Trim().Length == 0) return "";
            if (Ident.Trim().Length == 0) return "";
            CodesDatabase cdb = new CodesDatabase();
            valtedor_Codes found = cdb.GetItemDaCodeToTextAsync(Code, Ident);
            return found.Text;
        }

        public static int TextToCode(string Text, string Ident)
        {
            if (Text.Trim().Length == 0) return 0;
            if (Ident.Trim().Length == 0) return 0;
            CodesDatabase cdb = new CodesDatabase();
            valtedor_Codes found = cdb.GetItemTextToCodeAsync(Text, Ident);
            return found.Code;
        }

        /// <summary>
        /// Runs the same text-to-code lookup as TextToCode but returns the entry's DaCode string
        /// instead of its numeric Code.
        /// </summary>
        public static string TextToDaCode(string Text, string Ident)
        {
            if (Text.Trim().Length == 0) return "";
            if (Ident.Trim().Length == 0) return "";
            CodesDatabase cdb = new CodesDatabase();
            valtedor_Codes found = cdb.GetItemTextToCodeAsync(Text, Ident);
            return found.DaCode;
        }
        public static List<valtedor_Codes> GetCodesAsync(string CodeArt)
        {
            if (CodeArt.Trim().Length == 0) return new List<valtedor_Codes>();
            CodesDatabase cdb = new CodesDatabase();
            return  cdb.GetItemAsync(CodeArt);
        }

        /// <summary>
        /// Split always yields at least one element, so the part before any hyphen is always used:
        /// "12 - X" gives "12 ", which int.TryParse accepts despite the space, and a found text
        /// yields "12 - &lt;text&gt;".
        /// </summary>
        public static string CheckAutocomplete(string inputtext, string texttype, out bool haserror)
        {
            if (inputtext.Split("-").Length > 0)
            {
                inputtext = inputtext.Split("-")[0];
            }
            if(int.TryParse(inputtext, out int result))
            {
                var code = CodeToText(result, texttype);
                if (code.Length > 0)
                {
                    haserror = false;
                    return $"{result} - {code}";
                }
            }
            // Reached when that part is not an integer or the code has no text in the group; input
            // "-5" leaves an empty first part and ends here.
            haserror = true;
            return "";
        }
    }
}
