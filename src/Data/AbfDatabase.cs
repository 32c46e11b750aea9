using zaldeTec.Models;
using System.Collections.Generic;
using System.Linq;

namespace zaldeTec.Data
{
    /// <summary>
    /// Access to valtedor_abf rows, keyed by sow ID DSaID, through the shared static connection.
    /// </summary>
    public class AbfDatabase : Database
    {

        public AbfDatabase()
        {

        }

        public List<valtedor_abf> GetItemAsync(int Dsaid)
        {
            Init();
            return _connection.Table<valtedor_abf>().Where(x => x.DSaID == Dsaid).ToList();
        }

        public List<valtedor_abf> QueryAsync(string sql)
        {
            Init();
            return _connection.Query<valtedor_abf>(sql);
        }

        /// <summary>
        /// Runs the DELETE through Query, so the returned list is always empty; success has to be
        /// checked by querying again.
        /// </summary>
        public List<valtedor_abf> DeleteItem(int Dsaid)
        {
            Init();
            return _connection.Query<valtedor_abf>("DELETE from valtedor_abf where DSaID=?", Dsaid);
        }

    }
}
