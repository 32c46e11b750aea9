/*
 * Checks whether a table exists by reading SQLite's built-in sqlite_master catalogue over the
 * inherited connection.
 */
using zaldeTec.Models;
using System.Collections.Generic;


namespace zaldeTec.Data
{
    public class SqliteMasterDatabase : Database
    {
        public SqliteMasterDatabase()
        {
        }

        public List<sqlite_master> GetITableInfoAsync(string TableName)
        {
            Init();

                // The table name is a bound parameter; an empty list means no table of that name
                // exists.
                return _connection.Query<sqlite_master>(
                    "SELECT * FROM sqlite_master WHERE type='table' AND name=?", TableName);
            
            
        }


    }
}
