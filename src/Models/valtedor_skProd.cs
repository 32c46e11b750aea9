 
/*
 * Flat row for one DSaID and BelNr that gathers, in one shape, fields also found in valtedor_bel,
 * valtedor_abf and valtedor_abs. It keeps only Nr and Herk for each of the three Eber.
 */
namespace zaldeTec.Models
{
    public class valtedor_skProd
    {
        public valtedor_skProd() { }

        public int DSaID { get; set; }
        public int BelNr { get; set; }
        /// <summary>
        /// All dates here are strings, including AbsDat, which valtedor_abs holds as a DateTime.
        /// </summary>
        public string BelDat { get; set; }
        public string Eber1Nr { get; set; }
        public string Eber1Herk { get; set; }
        public string Eber2Nr { get; set; }
        public string Eber2Herk { get; set; }
        public string Eber3Nr { get; set; }
        public string Eber3Herk { get; set; }
        public string Gruppe { get; set; }
        public string KbTech { get; set; }
        public string TKErg_Akt { get; set; }
        public string WurfDat { get; set; }
        public int leb { get; set; }
        public int tot { get; set; }
        public int Verl { get; set; }
        /// <summary>
        /// Anom is a single string, while valtedor_anom spreads the same kind of data over ten
        /// numeric Anz/Code pairs.
        /// </summary>
        public string Anom { get; set; }
        public string zuges { get; set; }
        public string wegges { get; set; }
        public string AbsDat { get; set; }
        public string abg { get; set; }
        public string ABT_URT { get; set; }
        public string TRT_ABO { get; set; }
        public string ST_Amm { get; set; }
        /// <summary>
        /// The Belkom, Abfkom and Abskom fields are strings, while valtedor_abs stores AKom1 and
        /// AKom2 as ints, so copying between them needs conversion.
        /// </summary>
        public string Belkom1 { get; set; }
        public string Belkom2 { get; set; }
        public string BelBem { get; set; }
        public string Abfkom1 { get; set; }
        public string Abfkom2 { get; set; }
        public string AbfBem { get; set; }
        public string Abskom1 { get; set; }
        public string Abskom2 { get; set; }
        public string AbsBem { get; set; }
    }
}
