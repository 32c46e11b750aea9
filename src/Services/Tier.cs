/*
 * Supplies animal identifiers for the app's lookups and pick lists. It trims scanned RFID codes to
 * a configured slice, maps animal numbers to internal ids through database classes, and builds
 * lists of identifier strings from the herd, status, event and rearing tables. It also derives a
 * group label from a date and fetches litter records. Every method is static and creates its own
 * database object per call, so the only shared inputs are the status table below and the settings
 * read from TabViewEinstellungModel. The list builders choose which identifier column to emit from
 * a code-type string, and unknown code types fall back to a default column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zaldeTec.Models;
using SQLite;

namespace zaldeTec.Services
{
    public class Tier
    {
        /// <summary>
        /// Status codes compared against Status_aktuell in the filtered GetTierList; that filter
        /// checks only the first four of these five codes.
        /// </summary>
        public const int ZUCHTLÄUFER = 1;
        public const int ABGESETZT = 2;
        public const int BELEGT = 3;
        public const int FERKELFÜHREND = 4;
        public const int KÜNSTLICHEAMME = 5;
        /// <summary>
        /// Returns the same dictionary instance on every call, mapping display labels to the status
        /// codes above.
        /// </summary>
        public static Dictionary<string, int> TIER_STATUS
        {
            get {
                return _Tier_Status;
            }
        }

        private static Dictionary<string, int> _Tier_Status = new Dictionary<string, int>
        {
            {"Zuchtläufer", ZUCHTLÄUFER },
            {"Abgesetzt", ABGESETZT },
            {"Belegt", BELEGT },
            {"Ferkelführend", FERKELFÜHREND },
            {"Künstliche Amme", KÜNSTLICHEAMME },
        };

        /// <summary>
        /// Only input whose length equals RFIDStellen is cut; any other length is returned
        /// unchanged. RFIDBeginn counts from 1, hence the minus one. With RFIDStellen 15,
        /// RFIDBeginn 4 and RFIDLaenge 12, "123000000004567" becomes "000000004567", and then
        /// "4567" when vorNullen is false.
        /// </summary>
        public static string GetTierId(string tierId)
        {
            if (tierId.Length == TabViewEinstellungModel.RFIDStellen)
            {
                tierId = tierId.Substring(TabViewEinstellungModel.RFIDBeginn - 1, TabViewEinstellungModel.RFIDLaenge);
                tierId = TabViewEinstellungModel.vorNullen ? tierId : tierId.TrimStart('0');
            }
            return tierId;
        }

        /// <summary>
        /// This and the next two methods only create a SkSauenItemDatabase and return its id lookup
        /// for the given number and code type.
        /// </summary>
        public static int GetDsaId(string TierNr, string CodeArt)
        {
            Data.SkSauenItemDatabase database = new Data.SkSauenItemDatabase();
            return database.GetDsaId(TierNr, CodeArt);
        }

        public static int GetDsaIdZucht(string TierNr, string CodeArt)
        {
            Data.SkSauenItemDatabase database = new Data.SkSauenItemDatabase();
            return database.GetDsaIdZucht(TierNr, CodeArt);
        }

        public static int GetDsaIdLieferschein(string TierNr, string CodeArt)
        {
            Data.SkSauenItemDatabase database = new Data.SkSauenItemDatabase();
            return database.GetDsaIdLieferschein(TierNr, CodeArt);
        }

        /// <summary>
        /// With an empty Filter every herd record is listed. Otherwise Filter is read as flag
        /// characters, where positions 0 to 3 enable ZUCHTLÄUFER, ABGESETZT, BELEGT and
        /// FERKELFÜHREND, so "0110" keeps only ABGESETZT and BELEGT animals. A position is read
        /// unless an earlier one already matched, so Filter needs four characters.
        /// </summary>
        public static List<string> GetTierList(string CodeArt, string Filter = "")
        {
            Data.SkSauenItemDatabase database = new Data.SkSauenItemDatabase();
            Data.StammSauDatabase datastammsau = new Data.StammSauDatabase();
            List<valtedor_skSauen> items = database.GetItemsAsync<valtedor_skSauen>();
            // The result begins with one empty entry ahead of the animal values.
            List<string> tierliste = new List<string> { "" };
            List<valtedor_StammSau> Stammsauliste = datastammsau.GetItemsAsync<valtedor_StammSau>();
            foreach (var item in items)
            {
                if (Filter.Length > 0)
                {
                    // Takes the first master record with the same DSaID, found by a linear search
                    // per animal. Animals with no such record or a status of zero or below are
                    // left out.
                    valtedor_StammSau stamm = Stammsauliste.Where(t => t.DSaID == item.DSaID).FirstOrDefault();
                    if (stamm != null)
                    {
                        if (stamm.Status_aktuell > 0)
                        {
                            if ((Filter.Substring(0, 1) == "1" && stamm.Status_aktuell == ZUCHTLÄUFER) ||
                                (Filter.Substring(1, 1) == "1" && stamm.Status_aktuell == ABGESETZT) ||
                                (Filter.Substring(2, 1) == "1" && stamm.Status_aktuell == BELEGT) ||
                                (Filter.Substring(3, 1) == "1" && stamm.Status_aktuell == FERKELFÜHREND))
                            {
                                // "Managment-Ohrmarke" emits the same Ohrm column as "Ohrmarke",
                                // and any unlisted code type emits Sau.
                                switch (CodeArt)
                                {
                                    case "Saunummer":
                                        tierliste.Add(item.Sau);
                                        break;
                                    case "Ident":
                                        tierliste.Add(item.IdentNr);
                                        break;
                                    case "Ohrmarke":
                                        tierliste.Add(item.Ohrm);
                                        break;
                                    case "Managment-Ohrmarke":
                                        tierliste.Add(item.Ohrm);
                                        break;
                                    case "Transponder":
                                        tierliste.Add(item.Trp);
                                        break;
                                    default:
                                        tierliste.Add(item.Sau);
                                        break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    switch (CodeArt)
                    {
                        case "Saunummer":
                            tierliste.Add(item.Sau);
                            break;
                        case "Ident":
                            tierliste.Add(item.IdentNr);
                            break;
                        case "Ohrmarke":
                            tierliste.Add(item.Ohrm);
                            break;
                        case "Managment-Ohrmarke":
                            tierliste.Add(item.Ohrm);
                            break;
                        case "Transponder":
                            tierliste.Add(item.Trp);
                            break;
                        default:
                            tierliste.Add(item.Sau);
                            break;
                    }
                }
            }
            return tierliste;
        }

        /// <summary>
        /// For "VK-Ohrmarke" the values come from the event table instead of the rearing table. The
        /// call's arguments select "ElETier" entries whose Para8 is not empty, and Para8 is
        /// emitted.
        /// </summary>
        public static List<string> GetTierListZucht(string CodeArt)
        {
            List<string> tierlisteZucht = new();
            if (CodeArt == "VK-Ohrmarke")
            {
                Data.VorgaengeDatabase dataVorgaenge = new Data.VorgaengeDatabase();
                List<valtedor_vorgaenge> EartagTiereVorgaenge = dataVorgaenge.GetItemsByPara("ElETier", "Para8", "!=", "");
                foreach (valtedor_vorgaenge vorgang in EartagTiereVorgaenge)
                {
                    tierlisteZucht.Add(vorgang.Para8);
                }
            }
            else
            {
                Data.AfETierDatabase database = new Data.AfETierDatabase();

                // mit Alter
                string sql = "select *, cast(julianday(date('now')) - julianday(SUBSTR(WurfDat, 7,4)||'-'||substr(WurfDat, 4,2)||'-'||substr(WurfDat, 1,2)) as INTEGER) as 'Tage' from valtedor_AfETier";
                // The select above turns WurfDat, stored as dd.mm.yyyy text, into yyyy-mm-dd so
                // julianday can read it. For example, "05.03.2024" becomes "2024-03-05", and Tage
                // is the whole number of days from that date to today. This filter keeps rows with
                // an empty RegTestDT.
                sql += " where RegTestDT = ''";

                // Upper-cases the configured sex and doubles any single quote, so the value stays
                // inside the quoted SQL literal.
                string SexStr = TabViewEinstellungModel.Sex.ToUpper().Replace("'", "''");

                sql += " and Sex = '" + SexStr + "'";
                // Both age bounds are exclusive: with AlterStart 100 and AlterEnde 200, animals
                // aged 101 to 199 days are kept.
                sql += " and Tage > " + TabViewEinstellungModel.AlterStart.ToString() + " and Tage < " + TabViewEinstellungModel.AlterEnde.ToString();

                List<valtedor_AfETier> EartagTiere = database.QueryAsync(sql);
                EartagTiere.ForEach(x => {

                    switch (CodeArt)
                    {
                        case "IdentNr":
                            tierlisteZucht.Add(x.IdentNr);
                            break;
                        case "Transponder":
                            tierlisteZucht.Add(x.Transponder);
                            break;
                        case "Managment-Ohrmarke":
                            // ManaOhrm is converted with ToString before it is added, unlike the
                            // other columns.
                            tierlisteZucht.Add(x.ManaOhrm.ToString());
                            break;
                        case "VK-Ohrmarke":
                            tierlisteZucht.Add(x.VerkOhrm);
                            break;
                        default:
                            tierlisteZucht.Add(x.IdentNr);
                            break;
                    }
                });
            }
            return tierlisteZucht;
        }

        /// <summary>
        /// Status selection is done by the database call. This list has no leading empty entry and
        /// no "Managment-Ohrmarke" case, so that code type emits Sau.
        /// </summary>
        public static List<string> GetTierList(string CodeArt, List<int> AuswahlStatus)
        {
            Data.SkSauenItemDatabase database = new Data.SkSauenItemDatabase();
            List<valtedor_skSauen> items = database.GetItemAsync(AuswahlStatus);
            List<string> tierliste = new List<string>();
            foreach (var item in items)
            {
                switch (CodeArt)
                {
                    case "Saunummer":
                        tierliste.Add(item.Sau);
                        break;
                    case "Ident":
                        tierliste.Add(item.IdentNr);
                        break;
                    case "Ohrmarke":
                        tierliste.Add(item.Ohrm);
                        break;
                    case "Transponder":
                        tierliste.Add(item.Trp);
                        break;
                    default:
                        tierliste.Add(item.Sau);
                        break;
                }
            }
            return tierliste;
        }

        /// <summary>
        /// DsaId is parsed with Convert.ToInt32. An empty string is returned when no record is
        /// found or its Sau is empty. Only "Transponder" and "IdentNr" pick other columns; every
        /// other code type yields Sau.
        /// </summary>
        public static string getSauNr(string DsaId, string TierCodeArt)
        {
            Data.SkSauenItemDatabase database = new Data.SkSauenItemDatabase();
            string TierNr = "";

            valtedor_skSauen skSauen = database.GetItemAsync(Convert.ToInt32(DsaId));
            if (skSauen != null && skSauen.Sau.Length > 0)
            {
                if (TierCodeArt == "Transponder")
                {
                    TierNr = skSauen.Trp.ToString();
                }
                else if (TierCodeArt == "IdentNr")
                {
                    TierNr = skSauen.IdentNr.ToString();
                }
                else
                {
                    TierNr = skSauen.Sau.ToString();
                }
            }
            return TierNr;
        }

        public static string SauGruppeErmitteln(DateTime datum)
        {
            string Gruppe = "";
            DayOfWeek ersterTag = DayOfWeek.Monday;
            // German weekday names pick the first day of the week; a null or unknown setting means
            // Monday.
            if (TabViewEinstellungModel.ErsterWochenTag != null)
            {
                switch (TabViewEinstellungModel.ErsterWochenTag)
                {
                    case "Montag":
                        ersterTag = DayOfWeek.Monday;
                        break;
                    case "Dienstag":
                        ersterTag = DayOfWeek.Tuesday;
                        break;
                    case "Mittwoch":
                        ersterTag = DayOfWeek.Wednesday;
                        break;
                    case "Donnerstag":
                        ersterTag = DayOfWeek.Thursday;
                        break;
                    case "Freitag":
                        ersterTag = DayOfWeek.Friday;
                        break;
                    case "Samstag":
                        ersterTag = DayOfWeek.Saturday;
                        break;
                    case "Sonntag":
                        ersterTag = DayOfWeek.Sunday;
                        break;
                    default:
                        ersterTag = DayOfWeek.Monday;
                        break;
                }
            }
            // The week number is not zero-padded, so 2024 week 5 gives "20245" under setting "1",
            // "245" under "2" and "5" under "3".
            // Week and year are taken from the week's fourth day, which lies in the year the week
            // belongs to, so 30.12.2024 gives "20251" and 01.01.2021 gives "202053".
            DateTime wochenTag4 = datum.AddDays(3 - (7 + (int)datum.DayOfWeek - (int)ersterTag) % 7);
            // Uses the current culture's calendar with the FirstFourDayWeek rule and the chosen
            // first day, applied to the fourth day, so the week number matches the year taken from
            // wochenTag4.
            int Woche = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(wochenTag4, System.Globalization.CalendarWeekRule.FirstFourDayWeek, ersterTag);
            // An unrecognised BelegenGruppe setting falls back to the full four-digit year format.
            switch (TabViewEinstellungModel.BelegenGruppe)
            {
                case TabViewEinstellungModel.JahrVollWoche:
                    Gruppe = $"{wochenTag4.ToString("yyyy")}{Woche}";
                    break;
                case TabViewEinstellungModel.JahrWoche:
                    Gruppe = $"{wochenTag4.ToString("yy")}{Woche}";
                    break;
                case TabViewEinstellungModel.Woche:
                    Gruppe = $"{Woche}";
                    break;
                default:
                    Gruppe = $"{wochenTag4.ToString("yyyy")}{Woche}";
                    break;
            }
            return Gruppe;
        }

        /// <summary>
        /// When no litter matches the id and number, a new empty skProd is returned, so callers
        /// always receive an object.
        /// </summary>
        public static valtedor_skProd GetWurfDaten(int DSaId, int WurfNr)
        {
            Data.SkProdItemDatabase database = new Data.SkProdItemDatabase();
            valtedor_skProd Wurf = database.GetWurfAsync(DSaId, WurfNr);
            if (Wurf != null)
            {
                return Wurf;
            }
            return new valtedor_skProd();
        }
    }
}
