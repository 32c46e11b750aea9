/*
 * Inserts and deletes valtedor_vorgaenge rows through its own static connection to the settings
 * database file, which is separate from SettingsDatabase's. Init opens the connection on first
 * use, and it is reused after that.
 */
using zaldeTec.Models;
using SQLite;

namespace zaldeTec.Data
{
    public class SettingsVorgaengeDatabase
    {

        public static SQLiteConnection _connection;
        public SettingsVorgaengeDatabase() { }

        public static void Init()
        {
            if (_connection is not null)
            {
                return;
            }

            _connection = new SQLiteConnection(Constants.DatabaseSettingsPath, Constants.FlagsSettings, true);
        }


        public int SaveItem(valtedor_vorgaenge item)
        {
            Init();
            // Returns the inserted-row count reported by sqlite-net.
            return (_connection.Insert(item));
        }

        public int DeleteItem(valtedor_vorgaenge item)
        {
            Init();

            // Deletes by the item's primary key.
            return (_connection.Delete(item));
        }

    }
}
