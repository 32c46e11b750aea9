using zaldeTec.Models;

namespace zaldeTec.Data
{
    /// <summary>
    /// Exposes only the generic members inherited from Database.
    /// </summary>
    public class LZuchtArtikelDatabase : Database
    {
        public LZuchtArtikelDatabase()
        {
        }
    }
}
