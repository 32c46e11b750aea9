/*
 * Reads and deletes valtedor_kbeber rows over the shared static connection. The lookups take the
 * number as text and compare it exactly. DeleteItem takes an int and binds it to the Eber
 * placeholder. The two-argument GetItemAsync chooses which column to match.
 */
using zaldeTec.Models;
using System.Collections.Generic;
using System.Linq;


namespace zaldeTec.Data
{
    public class KBEberDatabase : Database
    {
        public KBEberDatabase()
        {
        }

        public List<valtedor_kbeber> GetItemAsync(string EberNr)
        {
            Init();
            return _connection.Table<valtedor_kbeber>().Where(x => x.Eber == EberNr).ToList();
        }

        public List<valtedor_kbeber> DeleteItem(int EberNr)
        {
            Init();
            return _connection.Query<valtedor_kbeber>("DELETE from valtedor_kbeber where Eber=?", EberNr);
        }

        public List<valtedor_kbeber> GetItemAsync(string EberNr, string Suchfeld)
        {
            Init();
            // Suchfeld must be one of the exact column names. Any other text, including null or
            // "scancode" in lower case, falls to default and searches Eber.
            switch (Suchfeld)
            {
                case "Eber":
                    return _connection.Table<valtedor_kbeber>().Where(x => x.Eber == EberNr).ToList();
                case "Scancode_valtedor":
                    return _connection.Table<valtedor_kbeber>().Where(x => x.Scancode_valtedor == EberNr).ToList();
                case "Scancode":
                    return _connection.Table<valtedor_kbeber>().Where(x => x.Scancode == EberNr).ToList();
                default:
                    return _connection.Table<valtedor_kbeber>().Where(x => x.Eber == EberNr).ToList();
            };
        }
    }
}
