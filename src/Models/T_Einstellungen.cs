/*
 * Stores one setting: Bezeichnung holds the key and Wert its text, under an auto-increment primary
 * key.
 */
namespace zaldeTec.Models
{
    public class T_Einstellungen
    {
        public T_Einstellungen()
        {

        }

        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int ID { get; set; }
        public string Bezeichnung { get; set; }
        public string Wert { get; set; }

    }
}
