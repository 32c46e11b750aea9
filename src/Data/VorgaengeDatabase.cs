/*
 * Reads and deletes valtedor_vorgaenge rows, where Para1 names the kind of entry and the animal ID
 * sits in Para4, or in Para3 for ElETier entries. The methods run on the inherited connection, and
 * most bind their values as parameters.
 */
using System.Collections.Generic;
using System.Linq;
using zaldeTec.Models;

namespace zaldeTec.Data
{
    public class VorgaengeDatabase : Database
    {
        public VorgaengeDatabase()
        {
        }

        public List<valtedor_vorgaenge> GetItemAsync(string vorgang, string Dsaid)
        {
            Init();

            // Matches on the entry kind in Para1 and the ID text in Para4, and returns an empty
            // list when nothing matches.
            return  _connection.Table<valtedor_vorgaenge>().Where(x =>x.Para1 == vorgang && x.Para4 == Dsaid).ToList();
        }

        public List<valtedor_vorgaenge> DeleteVorgang(string vorgang, string DsaID)
        {
            Init();

            // The arguments follow the order of the placeholders, DsaID for Para4 and then vorgang
            // for Para1. The result list is empty, because a DELETE yields no rows.
            return _connection.Query<valtedor_vorgaenge>("DELETE from valtedor_vorgaenge WHERE Para4 = ? AND Para1 = ?", DsaID, vorgang);
        }

        public List<valtedor_vorgaenge> GetItemAsyncELT(int DsaID)
        {
            Init();

            // Returns the ElETier entries whose Para3 equals the ID, sorted by Para2.
            return _connection.Query<valtedor_vorgaenge>("select * from valtedor_vorgaenge where Para1 = 'ElETier' and Para3 = " + DsaID.ToString() + " order by Para2");
        }

        public List<valtedor_vorgaenge> GetItemsByPara(string vorgang, string para, string comparison, string value)
        {
            Init();

            // The column name and operator become part of the SQL text, while vorgang and value
            // are bound. For example, "Para5", ">=" and "10" give "where Para1 = ? and Para5 >=
            // ?".
            return _connection.Query<valtedor_vorgaenge>("select * from valtedor_vorgaenge where Para1 = ? and " + para + " " + comparison + " ?;", vorgang, value);
        }

        public List<valtedor_vorgaenge> DeleteVorgangELT(string vorgang, string DsaID)
        {
            Init();

            // Like DeleteVorgang, but it matches the ID in Para3, the column that holds it for
            // ElETier entries.
            return _connection.Query<valtedor_vorgaenge>("DELETE from valtedor_vorgaenge WHERE Para3 = ? AND Para1 = ?", DsaID, vorgang);
        }
    }
}
