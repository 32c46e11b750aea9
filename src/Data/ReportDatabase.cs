/*
 * Builds three sow reports that differ only in the date measured: BelDat, AbsDat or WurfDat. Each
 * joins a sow to its skProd row with the highest BelNr whose chosen date is set. It counts the
 * whole days since that date as StatusTage and keeps sows at or past a threshold, largest count
 * first.
 */
using zaldeTec.Models;
using System.Collections.Generic;
using System.Linq;

namespace zaldeTec.Data
{
    public class ReportDatabase : Database
    {
        public ReportDatabase()
        {
        }

        public List<valtedor_Report> GetItemsBelegtAsync(string StatusAktuell, string AnzahlTage)
        {
            Init();
            // StatusAktuell is pasted into IN (...) as raw SQL, so the caller must pass a ready
            // list such as 1,2, while AnzahlTage goes through the ? parameter. Rows whose
            // Kennz_kue_Amme is neither '0' nor NULL are left out. Because WHERE tests
            // valtedor_skProd.BelNr, a sow without a matching skProd row drops out despite the
            // left join.
            string sql = "select valtedor_StammSau.DSaID, Sau, Status_aktuell, " +
                "cast((JULIANDAY(DATETIME('now')) - JULIANDAY(DATETIME(BelDat))) as int) StatusTage, Gruppe " +
                "from valtedor_StammSau " +
                "left join valtedor_skProd on valtedor_StammSau.DSaID = valtedor_skProd.DSaID " +
                "where Status_aktuell in (" + StatusAktuell + ") and (Kennz_kue_Amme == '0' or Kennz_kue_Amme is Null) " + 
                "and valtedor_skProd.BelNr = (select max(valtedor_skProd.BelNr) from valtedor_skProd where valtedor_skProd.DSaID = valtedor_StammSau.DSaID and BelDat is not null) " +
                "and StatusTage >= cast(? as int) order by StatusTage desc, Sau";
            // Example: with AnzahlTage "21" and a BelDat 25.7 days before now, the cast truncates
            // StatusTage to 25, so the row is kept; a date 20 days back would be excluded.
            // DATETIME('now') is UTC.
            return _connection.Query<valtedor_Report>(sql, AnzahlTage);
        }

        public List<valtedor_Report> GetItemsAbgesetztAsync(string StatusAktuell, string AnzahlTage)
        {
            Init();
            string sql = "select valtedor_StammSau.DSaID, Sau, Status_aktuell, " +
                "cast((JULIANDAY(DATETIME('now')) - JULIANDAY(DATETIME(AbsDat))) as int) StatusTage, Gruppe " +
                "from valtedor_StammSau " +
                "left join valtedor_skProd on valtedor_StammSau.DSaID = valtedor_skProd.DSaID " +
                "where Status_aktuell in (" + StatusAktuell + ") and (Kennz_kue_Amme == '0' or Kennz_kue_Amme is Null) " + 
                "and valtedor_skProd.BelNr = (select max(valtedor_skProd.BelNr) from valtedor_skProd where valtedor_skProd.DSaID = valtedor_StammSau.DSaID and AbsDat is not null) " +
                "and StatusTage >= cast(? as int) order by StatusTage desc, Sau";
            return _connection.Query<valtedor_Report>(sql, AnzahlTage);
        }

        public List<valtedor_Report> GetItemsFerkelAsync(string StatusAktuell, string AnzahlTage)
        {
            Init();
            string sql = "select valtedor_StammSau.DSaID, Sau, Status_aktuell, " +
                "cast((JULIANDAY(DATETIME('now')) - JULIANDAY(DATETIME(WurfDat))) as int) StatusTage, Gruppe " +
                "from valtedor_StammSau " +
                "left join valtedor_skProd on valtedor_StammSau.DSaID = valtedor_skProd.DSaID " +
                "where Status_aktuell in (" + StatusAktuell + ") and (Kennz_kue_Amme == '0' or Kennz_kue_Amme is Null) " + 
                "and valtedor_skProd.BelNr = (select max(valtedor_skProd.BelNr) from valtedor_skProd where valtedor_skProd.DSaID = valtedor_StammSau.DSaID and WurfDat is not null) " +
                "and StatusTage >= cast(? as int) order by StatusTage desc, Sau";
            return _connection.Query<valtedor_Report>(sql, AnzahlTage);
        }
    }
}
