/*
 * Reads valtedor_skProd rows for one animal, selected by DSaID, using the inherited Init and
 * _connection. The queries return one row, the rows ordered by BelNr, or one row for a given
 * BelNr.
 */
using zaldeTec.Models;
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace zaldeTec.Data
{
    public class SkProdItemDatabase : Database
    {
        public SkProdItemDatabase()
        {
        }

        public valtedor_skProd GetItemAsync(int Dsaid)
        {
            Init();
            return _connection.Table<valtedor_skProd>().Where(x => x.DSaID == Dsaid).FirstOrDefault();
        }

        public List<valtedor_skProd> GetWurfItemsAsync(int Dsaid)
        {
            Init();


            // Ordered by BelNr so that callers get the rows in ascending number order; an unknown
            // DSaID gives an empty list.
            return _connection.Table<valtedor_skProd>().Where
                (x => x.DSaID == Dsaid).OrderBy(y => y.BelNr).ToList();
        }

        /// <summary>
        /// Matches on both DSaID and BelNr, and returns null when there is no match.
        /// </summary>
        public valtedor_skProd GetWurfAsync(int Dsaid, int WurfNr)
        {
            Init();
            return _connection.Table<valtedor_skProd>().Where
                (x => x.DSaID == Dsaid && x.BelNr == WurfNr).FirstOrDefault();
        }

        public valtedor_skProd GetLastItem(int Dsaid)
        {
            Init();
            // Has no ORDER BY, so it returns the last matching row in the order the table yields
            // rows, or null if none match.
            return _connection.Table<valtedor_skProd>().Where
                (x => x.DSaID == Dsaid).LastOrDefault();
        }


    }
}
