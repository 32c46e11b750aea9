/*
 * Reads valtedor_AfETier rows over the shared connection, calling Init first. GetItemAsync matches
 * its int argument against ETierIntern, and QueryAsync maps the rows of any caller-supplied SQL.
 */
using zaldeTec.Models;
using System.Collections.Generic;
using System.Linq;

namespace zaldeTec.Data
{
    public class AfETierDatabase : Database
    {
        public AfETierDatabase()
        {
        }

        public List<valtedor_AfETier> GetItemAsync(int Dsaid)
        {
            Init();
            return _connection.Table<valtedor_AfETier>().Where(x => x.ETierIntern == Dsaid).ToList();
        }

        public List<valtedor_AfETier> QueryAsync(string sql)
        {
            Init();
            return _connection.Query<valtedor_AfETier>(sql);
        }
    }
}
