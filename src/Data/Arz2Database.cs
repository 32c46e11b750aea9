/*
 * Finds valtedor_arz2 rows whose Text equals the argument exactly, after Init opens the shared
 * connection if needed.
 */
using zaldeTec.Models;
using System.Collections.Generic;
using System.Linq;

namespace zaldeTec.Data
{
    public class Arz2Database : Database
    {
        public List<valtedor_arz2> GetItemAsync(string ArzneiText)
        {
            Init();
            return _connection.Table<valtedor_arz2>().Where(x => x.Text == ArzneiText).ToList();
        }
    }
}
