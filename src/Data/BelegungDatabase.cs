/*
 * Returns every valtedor_bel row for one DSaID as a list, which is empty when none match, after
 * Init opens the shared connection.
 */
using zaldeTec.Models;
using System.Collections.Generic;
using System.Linq;


namespace zaldeTec.Data
{
    public class BelegungDatabase : Database
    {
        public BelegungDatabase()
        {
        }

        public List<valtedor_bel> GetItemAsync(int Dsaid)
        {
            Init();
            return _connection.Table<valtedor_bel>().Where(x => x.DSaID == Dsaid).ToList();
        }
    }
}
