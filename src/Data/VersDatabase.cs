/*
 * Reads, queries and deletes valtedor_vers rows keyed by DSaID, and adds a static check that looks
 * for duplicate "Versetzen" entries in an in-memory list.
 */
using zaldeTec.Models;
using System.Collections.Generic;
using System.Linq;

namespace zaldeTec.Data
{
    public class VersDatabase : Database
    {
        public VersDatabase()
        {
        }

        public List<valtedor_vers> GetItemAsync(int Dsaid)
        {
            Init();

            // Returns all rows for the DSaID, or an empty list.
            return _connection.Table<valtedor_vers>().Where(x => x.DSaID == Dsaid).ToList();
        }

        public List<valtedor_vers> QueryAsync(string sql)
        {
            Init();

            return _connection.Query<valtedor_vers>(sql);
        }

        public List<valtedor_vers> DeleteItem(int Dsaid)
        {
            Init();

            // Removes every row for the DSaID; the returned list is empty.
            return _connection.Query<valtedor_vers>("DELETE from valtedor_vers where DSaID=" + Dsaid.ToString());
        }

        /// <summary>
        /// Returns true if any "Versetzen" entry has the same count and DSaID, compared as trimmed
        /// strings. For example, nAnzahl 12 and "345" match the entry {"Versetzen", "12", date,
        /// "345 "}.
        /// </summary>
        public static bool checkVersetzenDoppelt(int nAnzahl, string sDSaId, List<string[]> aAbgang)
        {
            bool blResult = false;

            foreach (string[] item in aAbgang)
            {
                // Each "Versetzen" entry must have at least four elements, in the order type,
                // count, date and DSaID.
                if (item[0].Trim() == "Versetzen")                          // Das aktuell versetzte Tier muss als letzter Datensatz in aAbgang geschrieben sein!
                {
                    string anz = item[1];
                    string absdatum = item[2];
                    string dsaid = item[3];

                    if (anz.Trim() == nAnzahl.ToString().Trim() &&
                         dsaid.Trim() == sDSaId.Trim())
                    {
                        blResult = true;
                    }
                }
            }
            // The loop does not stop at the first match, but once the result is true it stays
            // true.
            return blResult;

        }
    }
}
