/*
 * Keeps app settings as key/value rows in T_Einstellungen, on one static SQLite connection that
 * every instance shares and that Init opens lazily on first use. setSettings is the entry point:
 * it builds the tables and writes the default values through the same upsert that SaveItemAsync
 * offers callers. The other methods read, insert, upsert or delete rows on that shared connection.
 * Despite their names, all of them run synchronously and return their results directly.
 */
using SQLite;
using System;
using System.Collections.Generic;
using zaldeTec.Models;
using System.Linq;

namespace zaldeTec.Data
{
    public class SettingsDatabase
    {
        /// <summary>
        /// Static, so every SettingsDatabase instance and static call uses this one connection; it
        /// stays null until Init runs.
        /// </summary>
        public static SQLiteConnection _connection;
        public SettingsDatabase() { }

        /// <summary>
        /// Opens the connection only on the first call and later calls return at once, so every
        /// method can call Init first without cost or reopening.
        /// </summary>
        public static void Init()
        {
            if (_connection != null)
            {
                return;
            }

            _connection = new SQLiteConnection(Constants.DatabaseSettingsPath, Constants.FlagsSettings, true);
        }

        /// <summary>
        /// Runs the setup and logs any failure to the console instead of throwing, so a caller
        /// cannot tell from here whether setup worked. The SQLiteException catch comes before the
        /// general one so that SQLite errors get their own prefix.
        /// </summary>
        public static void setSettings()
        {
            SettingsDatabase database = new SettingsDatabase();
            try
            {
                database.GenerateFileAsync();
             }
            catch (SQLiteException sqLiteException)
            {
                Console.WriteLine("SQLite error: " + sqLiteException.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("General error: " + ex.Message);
             }

        }

        /// <summary>
        /// Creates the four tables (sqlite-net's CreateTable creates a missing table and adds
        /// missing columns to an existing one), then writes the default settings.
        /// </summary>
        public void GenerateFileAsync()
        {
            Init();
            _connection.CreateTable<T_Einstellungen>();
            _connection.CreateTable<T_Language>();
            _connection.CreateTable<T_BetriebsEber>();
            _connection.CreateTable<valtedor_vorgaenge>();

            // Each default goes through the upsert, so running this again writes these values over
            // any stored ones, for example a changed WindowBGColor_R goes back to "192". Colour
            // parts are R, G and B components stored as strings.
            SaveItemAsync("WindowBGColor_R", "192");
            SaveItemAsync("WindowBGColor_G", "192");
            SaveItemAsync("WindowBGColor_B", "192");

            SaveItemAsync("PanelBGColor_R", "169");
            SaveItemAsync("PanelBGColor_G", "169");
            SaveItemAsync("PanelBGColor_B", "16");

            SaveItemAsync("ButtonBGColor_R", "201");
            SaveItemAsync("ButtonBGColor_G", "220");
            SaveItemAsync("ButtonBGColor_B", "233");

            SaveItemAsync("Sort_Tierinformation", "1111");
            SaveItemAsync("Sort_Belegen", "1110");
            SaveItemAsync("Sort_Absetzen", "0001");
            SaveItemAsync("Sort_Abferkeln", "0010");
            SaveItemAsync("Sort_TK_Kontrolle", "0010");
            SaveItemAsync("Sort_Arzneibuch", "1111");
            SaveItemAsync("Sort_Rauschekontrolle", "1110");

            SaveItemAsync("BarcodeEberBeginn", "1");
            SaveItemAsync("BarcodeEberStelligkeit", "16");
            SaveItemAsync("BarcodeEberTiernrLaenge ", "8");

            SaveItemAsync("ButtonBGColor_R", "201");
            SaveItemAsync("ButtonBGColor_G", "220");
            SaveItemAsync("ButtonBGColor_B", "233");

            SaveItemAsync("Benutzername", "");
            SaveItemAsync("Passwort", "");
            SaveItemAsync("DBVersion", "1");
            SaveItemAsync("email", "");
        }

       /// <summary>
       /// Reads every row of table T into memory; an empty table gives an empty list.
       /// </summary>
       public List<T> GetItemsAsync<T>() where T : new()
        {
            Init();
            return _connection.Table<T>().ToList();
        }

        /// <summary>
        /// Returns the number of rows that sqlite-net reports as inserted.
        /// </summary>
        public int InsertItem<T>(T item) where T : new()
        {
            Init();
            return (_connection.Insert(item));
        }

        /// <summary>
        /// Returns null when no row has this Bezeichnung; with duplicates, the first row found is
        /// returned.
        /// </summary>
        public T_Einstellungen GetItemAsync(string bezeichnung)
        {
            Init();
            return _connection.Table<T_Einstellungen>().Where(x => x.Bezeichnung == bezeichnung).FirstOrDefault();
        }

        /// <summary>
        /// Only Bezeichnung and Wert are used, and a null item throws before any database access.
        /// </summary>
        public int SaveItemAsync(T_Einstellungen item)
        {
            Init();
            return (SaveItemAsync(item.Bezeichnung, item.Wert));
        }

        /// <summary>
        /// Upsert keyed on Bezeichnung. The return value is the number of rows that matched before
        /// the write: 0 means a new row was inserted, and 1 or more means the existing rows were
        /// updated.
        /// </summary>
        public int SaveItemAsync(string sKey, string sValue)
        {
            Init();

            List<T_Einstellungen> liste = _connection.Table<T_Einstellungen>().Where(x => x.Bezeichnung == sKey).ToList();

            if (liste.Count > 0)
            {
                // The parameters go in placeholder order, value first and then key. Every row with
                // this key is updated, so duplicates all get the same value.
                _connection.Query<T_Einstellungen>
                    ("Update T_Einstellungen set Wert = ? where Bezeichnung = ?;",
                    sValue,
                    sKey);
            }
            else
            {
                _connection.Query<T_Einstellungen>
                    ("insert into T_Einstellungen (Wert, Bezeichnung) values (?, ?);",
                    sValue,
                    sKey);
            }

            return (liste.Count);
        }

        /// <summary>
        /// sqlite-net deletes by the item's primary key, not by Bezeichnung.
        /// </summary>
        public int DeleteItemAsync(T_Einstellungen item)
        {
            Init();

            return (_connection.Delete(item));
        }
    }
}
