/*
 * Fetches the single valtedor_SaKond row for a sow and date, or null when none matches. SauKoDat
 * must equal kondDate exactly.
 */
using zaldeTec.Models;
using System.Linq;

namespace zaldeTec.Data
{
    public class SaKondDatabase : Database
    {
        public SaKondDatabase()
        {
        }

        public valtedor_SaKond GetItemAsync(int Dsaid, string kondDate)
        {
            Init();
            return _connection.Table<valtedor_SaKond>().Where(x => x.DSaID == Dsaid && x.SauKoDat == kondDate).FirstOrDefault();
        }
    }
}
