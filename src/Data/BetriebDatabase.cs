using zaldeTec.Models;
using CommunityToolkit.Mvvm.ComponentModel;

namespace zaldeTec.Data
{
    public class BetriebDatabase : Database
    {
        public BetriebDatabase()
        {
        }

        /// <summary>
        /// Closes the static connection that every Database subclass shares, so finalizing any
        /// instance closes it for all of them. The next Init reopens it.
        /// </summary>
        ~BetriebDatabase()
        {
            ConnectionClose();
        }
    }
}
