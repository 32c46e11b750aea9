/*
 * One numbered line (LfdNr) of a Beleg, with a DateTime BelegDat and float Menge and Verbrauch for
 * one ArzKuerzel.
 */
using System;

namespace zaldeTec.Models
{
    public class valtedor_arz3
    {
        public valtedor_arz3() { }

        public string BelegNr { get; set; }
        public DateTime BelegDat { get; set; }
        public int LfdNr { get; set; }
        public string ArzKuerzel { get; set; }
        public int MengenEinh { get; set; }
        public float Menge { get; set; }
        public float Verbrauch { get; set; }
    }
}
