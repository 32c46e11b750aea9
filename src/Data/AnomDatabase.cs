/*
 * Reads, queries and deletes valtedor_anom rows over the shared static connection. Each method
 * calls Init before touching it, so it works whether or not the connection was already open.
 */
using zaldeTec.Models;
using System.Collections.Generic;
using System.Linq;

namespace zaldeTec.Data
{
    /// <summary>
    /// Access to valtedor_anom rows by sow ID over the shared static connection.
    /// </summary>
    public class AnomDatabase : Database
    {
        public AnomDatabase()
        {
        }

        public List<valtedor_anom> GetItemAsync(int Dsaid)
        {
            Init();
            return _connection.Table<valtedor_anom>().Where(x => x.DSaID == Dsaid).ToList();
        }

        public List<valtedor_anom> QueryAsync(string sql)
        {
            Init();
            return _connection.Query<valtedor_anom>(sql);
        }

        public List<valtedor_anom> DeleteItem(int Dsaid)
        {
            Init();
            // The ID is bound to the ? placeholder, so it is passed as a parameter rather than
            // spliced into the SQL text.
            return _connection.Query<valtedor_anom>("DELETE from valtedor_anom where DSaID=?", Dsaid);
        }
    }
}
