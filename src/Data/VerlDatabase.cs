/*
 * Reads, queries and deletes valtedor_verl rows keyed by DSaID on the inherited connection.
 */
using zaldeTec.Models;
using System.Collections.Generic;
using System.Linq;

namespace zaldeTec.Data
{
    public class VerlDatabase : Database
    {
        public VerlDatabase()
        {
        }

        public List<valtedor_verl> GetItemAsync(int Dsaid)
        {
            Init();

            // Returns all rows for the DSaID, or an empty list.
            return _connection.Table<valtedor_verl>().Where(x => x.DSaID == Dsaid).ToList();
        }

        public List<valtedor_verl> QueryAsync(string sql)
        {
            Init();

            return _connection.Query<valtedor_verl>(sql);
        }

        public List<valtedor_verl> DeleteItem(int Dsaid)
        {
            Init();

            // Removes every row for the DSaID; the returned list is empty, because a DELETE yields
            // no rows.
            return _connection.Query<valtedor_verl>("DELETE from valtedor_verl where DSaID=" + Dsaid.ToString());
        }

        
    }
}
