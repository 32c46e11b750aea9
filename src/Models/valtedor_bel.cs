/*
 * Record for one DSaID with three fixed Eber slots, each holding Nr, BesSt, BesArt, Herk and Anz,
 * followed by Gruppe, KbTech, Bucht, two TK results and comment fields.
 */
using System;

namespace zaldeTec.Models
{
    public class valtedor_bel
    {
        public valtedor_bel() { }

        public int DSaID { get; set; }
        /// <summary>
        /// BelDat is a string while the TK, TrpR and DatDavor dates are DateTime values, so
        /// comparing them means converting one side.
        /// </summary>
        public string BelDat { get; set; }
        public string Eber1Nr { get; set; }
        public string Eber1BesSt { get; set; }
        public int Eber1BesArt { get; set; }
        public string Eber1Herk { get; set; }
        public int Eber1Anz { get; set; }
        public string Eber2Nr { get; set; }
        public string Eber2BesSt { get; set; }
        public int Eber2BesArt { get; set; }
        public string Eber2Herk { get; set; }
        public int Eber2Anz { get; set; }
        public string Eber3Nr { get; set; }
        public string Eber3BesSt { get; set; }
        public int Eber3BesArt { get; set; }
        public string Eber3Herk { get; set; }
        public int Eber3Anz { get; set; }
        public string Gruppe { get; set; }
        public string KbTech { get; set; }
        public string Bucht { get; set; }
        public DateTime TK1Dat { get; set; }
        /// <summary>
        /// TK1Erg is an int but TK2Erg is a string, so the two results are read and stored
        /// differently.
        /// </summary>
        public int TK1Erg { get; set; }
        public DateTime TK2Dat { get; set; }
        public string TK2Erg { get; set; }
        public DateTime TrpRDat { get; set; }
        public string BKom1 { get; set; }
        public string BKom2 { get; set; }
        public string BBem { get; set; }
        public DateTime DatDavor { get; set; }
        /// <summary>
        /// StatDavor is a string here, whereas valtedor_StammSau keeps Status_davor as an int.
        /// </summary>
        public string StatDavor { get; set; }
    }
}
