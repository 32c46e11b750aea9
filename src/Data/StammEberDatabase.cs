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
            StammEberDatabase.Init();

            return StammEberDatabase._connection.Table<valtedor_StammEber>().Where(x => x.Eber == EberNr).ToList<valtedor_StammEber>();
        }

        public List<valtedor_StammEber> QueryAsync(string sql)
        {
            StammEberDatabase.Init();

            return Database._connection.Query<valtedor_StammEber>(sql, new object[0]);
        }

        /// <summary>
        /// Despite the parameter name, it deletes the boar rows whose Eber column equals this
        /// number.
        /// </summary>
        public List<valtedor_StammEber> DeleteItem(int Dsaid)
        {
            StammEberDatabase.Init();

            return Database._connection.Query<valtedor_StammEber>("DELETE from valtedor_StammEber where Eber=" + Dsaid.ToString(), new object[0]);
        }


    }
}
