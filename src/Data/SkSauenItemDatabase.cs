/*
 * Finds and updates sow records in valtedor_skSauen and turns a scanned or typed animal number
 * into an internal ID. GetDsaId searches the sow table by the column that CodeArt selects.
 * GetDsaIdLieferschein falls back to valtedor_AfETier when no sow is found. GetDsaIdZucht searches
 * AfETier, or ElETier entries in valtedor_vorgaenge, and accepts an animal only if its WurfDat age
 * in days lies inside the configured window. Every lookup returns 0 when nothing is found, so 0
 * serves as the "not found" value.
 */
using zaldeTec.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace zaldeTec.Data
{
    public class SkSauenItemDatabase : Database
    {
        public SkSauenItemDatabase()
        {
        }

        public int UpdateItemAsync(valtedor_skSauen skSauen)
        {
            Init();

            // Updates the row by primary key and returns the number of rows sqlite-net reports as
            // changed.
            return _connection.Update(skSauen);
        }
        /// <summary>
        /// The column name is built into the SQL text, so item must be a real column of
        /// valtedor_sksauen. An UPDATE returns no rows, so the count read back here is normally 0.
        /// </summary>
        public int UpdateItemAsync(int DSaID, string item, string newValue)
        {
            Init();

            // DSaID is written into the SQL as digits, while newValue is passed as a bound
            // parameter.
            List<valtedor_skSauen>  changedItems = _connection.Query<valtedor_skSauen>
                ("update valtedor_sksauen set " + item + " = ? where DSaID = " + DSaID.ToString(), newValue).ToList();
            return changedItems.Count();
        }

        public List<valtedor_skSauen> GetItemAsync(List<int> AuswahlStatus)
        {
            Init();

            // The status numbers are joined with commas into the IN list, so the list {3, 4} gives
            // "in (3,4)".
            return _connection.Query<valtedor_skSauen>
                ("select * from valtedor_sksauen sk " +
                     "left join valtedor_stammsau s on sk.DSaID = s.DSaID " +
                     " where s.status_aktuell in (" + string.Join(",", AuswahlStatus) + ")", "");
        }

        public valtedor_skSauen GetItemAsync(int Dsaid)
        {
            Init();
            // Returns null when no sow has this DSaID.
            return _connection.Table<valtedor_skSauen>().Where(x => x.DSaID == Dsaid).FirstOrDefault();
        }

        public int GetDsaIdLieferschein(string TierNr, string CodeArt="")
        {
            int DsaID = 0;
            Init();

            // When a sow is found, its DSaID is returned and AfETier is never searched.
            DsaID = GetDsaId(TierNr, CodeArt);       // erstmal Zuchttiere abholen!
            if (DsaID == 0)
            {
                valtedor_AfETier atierinfo=null;
                // The AfETier fallback handles only "Transponder", "Ident" and "Ohrmarke"; any
                // other CodeArt leaves atierinfo null, and the method returns 0.
                if (CodeArt == "Transponder")
                {
                    atierinfo = _connection.Table<valtedor_AfETier>().Where(x => x.Transponder == TierNr).FirstOrDefault();
                }
                else if (CodeArt == "Ident")
                {
                    atierinfo = _connection.Table<valtedor_AfETier>().Where(x => x.IdentNr == TierNr).FirstOrDefault();
                }
                else if (CodeArt == "Ohrmarke")
                {
                    int iOhrmarke = 0;
                    // ManaOhrm is numeric, so the typed number must parse as an int. For example,
                    // "A12" returns 0 without a query, while "0042" parses to 42.
                    if (int.TryParse(TierNr, out iOhrmarke))
                    {
                        atierinfo = _connection.Table<valtedor_AfETier>().Where(x => x.ManaOhrm == iOhrmarke).FirstOrDefault();
                    }
                    else
                    {
                        return 0;
                    }
                }
                if (atierinfo != null)
                {
                    // The fallback returns the AfETier internal ID (ETierIntern), not a sow DSaID.
                    return atierinfo.ETierIntern;
                }
                else return 0;
            }
            else return DsaID;

        }

        /// <summary>
        /// Picks the AfETier column to search from CodeArt. An empty or unknown CodeArt searches
        /// IdentNr, and "VK-Ohrmarke" searches ElETier entries in valtedor_vorgaenge instead.
        /// </summary>
        public int GetDsaIdZucht(string TierNr, string CodeArt = "")
        {
            int DsaID = 0;
            Init();
            string spalte = "IdentNr";
            switch (CodeArt)
            {
                case "Transponder":
                    spalte = "Transponder"; break;
                case "Managment-Ohrmarke":
                    spalte = "ManaOhrm"; break;
                case "VK-Ohrmarke":
                    spalte = "VerkOhrm";
                    break;
                case "IdentNr":
                default:
                    spalte = "IdentNr";
                    break;
            }
            if (spalte == "VerkOhrm")
            {
                VorgaengeDatabase qs = new VorgaengeDatabase();
                // TierNr is compared with Para8, and single quotes are doubled so that the number
                // forms a valid SQL string literal.
                List<valtedor_vorgaenge> liste = qs.QueryAsync<valtedor_vorgaenge>(
                     "select * from valtedor_vorgaenge where Para1 = 'ElETier' and Para8 = '" + TierNr?.Replace("'", "''") + "';");
                if (liste != null && liste.Count > 0)
                {
                    // Takes Para3 of the first matching entry as the ID; a Para3 that is not
                    // numeric throws here.
                    DsaID = Convert.ToInt32(liste.First().Para3.ToString());
                }
            }
            else
            {
                AfETierDatabase db = new AfETierDatabase();
                List<valtedor_AfETier> Liste = db.QueryAsync(
                    "select * from valtedor_AfETier where " + spalte + " = '" + TierNr?.Replace("'", "''") + "'");

                // With several matches, the loop checks every animal and keeps overwriting DsaID,
                // so the last one inside the age window wins.
                if (Liste.Count > 1)
                {
                    Liste.ForEach(x => {
                        // Animals without a WurfDat are skipped and cannot be chosen.
                        if (x.WurfDat != null && x.WurfDat.Trim().Length > 0)
                        {
                            DateTime d = DateTime.Parse(x.WurfDat);
                            TimeSpan ts = DateTime.Now - d;
                            // Both bounds are exclusive, and AlterStart and AlterEnde are parsed
                            // as short on each check. With bounds "30" and "200", an animal born
                            // 100 days ago is accepted, while one exactly 30 days old is not.
                            if (ts.TotalDays > short.Parse(TabViewEinstellungModel.AlterStart) && ts.TotalDays < short.Parse(TabViewEinstellungModel.AlterEnde))
                            {
                                DsaID = x.ETierIntern;
                            }
                        }
                    });
                }
                else if (Liste.Count() == 1)
                {
                    valtedor_AfETier tier = Liste.First();
                    if (tier.WurfDat != null && tier.WurfDat.Trim().Length > 0)
                    {
                        DateTime d = DateTime.Parse(tier.WurfDat);
                        TimeSpan ts = DateTime.Now - d;
                        if (ts.TotalDays > short.Parse(TabViewEinstellungModel.AlterStart) && ts.TotalDays < short.Parse(TabViewEinstellungModel.AlterEnde))
                        {
                            DsaID = tier.ETierIntern;
                        }
                    }
                }
                else
                {
                    // No match, or a single match outside the window, leaves the result at 0.
                    DsaID = 0;
                }
            }
            return DsaID;
        }

        /// <summary>
        /// Searches the sow table by the column that CodeArt selects and returns the first match's
        /// DSaID, or 0.
        /// </summary>
        public int GetDsaId(string TierNr, string CodeArt = "")
        {
            Init();
            valtedor_skSauen skSauen = null;

            if (CodeArt == "Transponder")
            {
                skSauen = _connection.Table<valtedor_skSauen>().Where(x => x.Trp == TierNr).FirstOrDefault();
            }
            else if (CodeArt == "Ident")
            {
                skSauen = _connection.Table<valtedor_skSauen>().Where(x => x.IdentNr == TierNr).FirstOrDefault();
            }
            else if (CodeArt == "Ohrmarke")
            {
                skSauen = _connection.Table<valtedor_skSauen>().Where(x => x.Ohrm == TierNr).FirstOrDefault();
            }
            else
            {
                // An empty or unknown CodeArt compares TierNr with the Sau column.
                skSauen = _connection.Table<valtedor_skSauen>().Where(x => x.Sau == TierNr).FirstOrDefault();
            }
            if(skSauen!=null)
            {
                return skSauen.DSaID;
            }
            else return 0;

        }
    }

}
