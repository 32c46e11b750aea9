/*
 * Holds the sow status numbers as constants and reads one valtedor_StammSau row by DSaID over the
 * inherited connection.
 */
using zaldeTec.Models;
using System.Linq;

namespace zaldeTec.Data
{
    public class StammSauDatabase : Database
    {
        /* Status:
             1 = Zuchtläufer
             2 = abgesetzt
             3 = belegt
             4 = ferkelführend
             5 = Abgang
         */
        public const int ZUCHTLAEUFER = 1;
        public const int ABGESETZT = 2;
        public const int BELEGT = 3;
        public const int FERKELFUEHREND = 4;
        public const int ABGANG = 5;


        public StammSauDatabase()
        {
        }

        public valtedor_StammSau GetItemAsync(int Dsaid)
        {
            Init();

            // Returns null when no sow has this DSaID.
            return _connection.Table<valtedor_StammSau>().Where(x => x.DSaID == Dsaid).FirstOrDefault();
        }

    }
}
