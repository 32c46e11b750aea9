/*
 * Holds up to ten Anz/Code pairs for one DSaID as flat numbered properties rather than a list. Any
 * code that fills or reads them must address each slot by its name.
 */
namespace zaldeTec.Models
{
    public class valtedor_anom
    {
        public valtedor_anom() { }

        public int DSaID { get; set; }
        /// <summary>
        /// Slot 1 pairs Anom1Anz with Anom1Code. A slot that is never set keeps 0 in both fields,
        /// because the constructor assigns nothing.
        /// </summary>
        public int Anom1Anz { get; set; }
        public int Anom1Code { get; set; }
        public int Anom2Anz { get; set; }
        public int Anom2Code { get; set; }
        public int Anom3Anz { get; set; }
        public int Anom3Code { get; set; }
        public int Anom4Anz { get; set; }
        public int Anom4Code { get; set; }
        public int Anom5Anz { get; set; }
        public int Anom5Code { get; set; }
        public int Anom6Anz { get; set; }
        public int Anom6Code { get; set; }
        public int Anom7Anz { get; set; }
        public int Anom7Code { get; set; }
        public int Anom8Anz { get; set; }
        public int Anom8Code { get; set; }
        public int Anom9Anz { get; set; }
        public int Anom9Code { get; set; }
        public int Anom10Anz { get; set; }
        public int Anom10Code { get; set; }
    }
}
