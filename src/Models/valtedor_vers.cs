/*
 * Ten numbered slots for one DSaID, each pairing an Anz count with a SauIntern int instead of the
 * Code field used in valtedor_anom and valtedor_verl.
 */
namespace zaldeTec.Models
{
    public class valtedor_vers
    {        
        public valtedor_vers() { }

        public int DSaID { get; set; }
        /// <summary>
        /// Vers1Anz belongs with Vers1SauIntern. An unset slot reads 0 in both fields, because
        /// nothing here assigns or checks them.
        /// </summary>
        public int Vers1Anz { get; set; }
        public int Vers1SauIntern { get; set; }
        public int Vers2Anz { get; set; }
        public int Vers2SauIntern { get; set; }
        public int Vers3Anz { get; set; }
        public int Vers3SauIntern { get; set; }
        public int Vers4Anz { get; set; }
        public int Vers4SauIntern { get; set; }
        public int Vers5Anz { get; set; }
        public int Vers5SauIntern { get; set; }
        public int Vers6Anz { get; set; }
        public int Vers6SauIntern { get; set; }
        public int Vers7Anz { get; set; }
        public int Vers7SauIntern { get; set; }
        public int Vers8Anz { get; set; }
        public int Vers8SauIntern { get; set; }
        public int Vers9Anz { get; set; }
        public int Vers9SauIntern { get; set; }
        public int Vers10Anz { get; set; }
        public int Vers10SauIntern { get; set; }
        
    }
}
