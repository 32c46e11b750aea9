/*
 * Adds nothing to Database and only inherits the shared-connection helpers.
 */
using zaldeTec.Models;
using CommunityToolkit.Mvvm.ComponentModel;

namespace zaldeTec.Data
{
    public class BetriebDatabase : Database
    {
        public BetriebDatabase()
        {
        }
    }
}
