/*
 * Record per DSaID in which AbsDat and DatDavor are DateTime values. AKom1, AKom2 and StartDavor
 * are ints, unlike the string comment fields of valtedor_abf.
 */
using System;

namespace zaldeTec.Models
{
    public class valtedor_abs
    {
        public valtedor_abs() { }

        public int DSaID { get; set; }
        public DateTime AbsDat { get; set; }
        public int abs { get; set; }
        public int absw { get; set; }
        public int AKom1 { get; set; }
        public int AKom2 { get; set; }
        public string ABem { get; set; }
        public DateTime DatDavor { get; set; }
        public int StartDavor { get; set; }
    }
}
