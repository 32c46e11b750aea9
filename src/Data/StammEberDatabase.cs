/*
 * Reads, queries and deletes valtedor_StammEber rows on the inherited connection, by Eber value or
 * by SQL text the caller supplies.
 */
using zaldeTec.Models;
using System.Collections.Generic;
using System.Linq;

namespace zaldeTec.Data
{
    public class StammEberDatabase : Database
    {
        public StammEberDatabase()
        {
        }

        public List<valtedor_StammEber> GetItemAsync(string EberNr)
        {
            Init();

            // Returns every row whose Eber equals the given text, or an empty list.
            return _connection.Table<valtedor_StammEber>().Where(x => x.Eber == EberNr).ToList();
        }

        public List<valtedor_StammEber> QueryAsync(string sql)
        {
            Init();

            return _connection.Query<valtedor_StammEber>(sql);
        }

        public List<valtedor_StammEber> DeleteItem(int Dsaid)
        {
            Init();

            // The number is written into the SQL as digits and compared with the Eber column. A
            // DELETE returns no rows, so the list comes back empty.
            return _connection.Query<valtedor_StammEber>("DELETE from valtedor_StammEber where Eber=" + Dsaid.ToString());
        }


    }
}
