/*
 * Looks up valtedor_arz1 rows whose Kuerzel equals the given text exactly, opening the shared
 * connection first if needed.
 */
using zaldeTec.Models;
using System.Collections.Generic;
using System.Linq;

namespace zaldeTec.Data
{
    public class Arz1Database : Database
    {
        public List<valtedor_arz1> GetItemAsync(string ArzneiKuerzel)
        {
            Init();
            return _connection.Table<valtedor_arz1>().Where(x => x.Kuerzel == ArzneiKuerzel).ToList();
        }
    }
}
