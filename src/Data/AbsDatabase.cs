/*
 * Reads, queries and deletes valtedor_abs rows through the inherited static connection. Every
 * method calls Init first, so it works even when no other class has opened the database yet.
 * QueryAsync runs caller-supplied SQL text as is, while DeleteItem binds the ID as a parameter.
 */
using zaldeTec.Models;
using System.Collections.Generic;
using System.Linq;

namespace zaldeTec.Data
{
    /// <summary>
    /// Access to valtedor_abs rows by sow ID over the shared static connection.
    /// </summary>
    public class AbsDatabase : Database
    {
        public List<valtedor_abs> GetItemAsync(int Dsaid)
        {
            Init();
            return _connection.Table<valtedor_abs>().Where(x => x.DSaID == Dsaid).ToList();
        }

        public List<valtedor_abs> QueryAsync(string sql)
        {
            Init();
            return _connection.Query<valtedor_abs>(sql);
        }

        public List<valtedor_abs> DeleteItem(int Dsaid)
        {
            Init();
            return _connection.Query<valtedor_abs>("DELETE from valtedor_abs where DSaID=?", Dsaid);
        }

        public AbsDatabase()
        {
        }
    }
}
