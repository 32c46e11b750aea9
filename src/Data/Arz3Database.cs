/*
 * Finds valtedor_arz3 rows whose ArzKuerzel equals the given string exactly, after Init ensures
 * the shared connection exists.
 */
using zaldeTec.Models;
using System.Collections.Generic;
using System.Linq;

namespace zaldeTec.Data
{
    public class Arz3Database : Database
    {
        public List<valtedor_arz3> GetItemAsync(string ArzKuerzel)
        {
            Init();
            return _connection.Table<valtedor_arz3>().Where(x => x.ArzKuerzel == ArzKuerzel).ToList();
        }
    }
}
