/*
 * SQLite row keyed on Btrnr, which Constants.setBtrData reads to fill BtrNr and BtrName.
 */
using SQLite;

namespace zaldeTec.Models
{
    public class valtedor_Betrieb
    {
        public valtedor_Betrieb() { }

        [PrimaryKey]
        public int Btrnr { get; set; }
        public string Name { get; set; }        
    }
}
