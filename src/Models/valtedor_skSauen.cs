/*
 * sqlite-net row of a sow list keyed by DSaID, combining identity fields with figures stored as
 * floats and ints.
 */
using SQLite;

namespace zaldeTec.Models
{
    public class valtedor_skSauen
    {
        public valtedor_skSauen() { }

        [PrimaryKey]
        public int DSaID { get; set; }
        public string Sau  { get; set; }        
        public string Trp  { get; set; }
        public string IdentNr { get; set; }
        /// <summary>
        /// Herk is a string here but an int in valtedor_StammSau.
        /// </summary>
        public string Herk  { get; set; }        
        public string Ohrm  { get; set; }        
        public int WurfNr  { get; set; }       
        public int Ampelwert  { get; set; }       
        public float IndexSK  { get; set; }
        public int UmrAnz  { get; set; }       
        public float PRT_W  { get; set; }      
        public float leb_W  { get; set; }      
        public float leb_J  { get; set; }      
        public int Eurex  { get; set; }
        public float abg_J  { get; set; }       
        /// <summary>
        /// Status is text, unlike the int codes of valtedor_StammSau, so a value must be converted
        /// before it is compared with Constants.Status.
        /// </summary>
        public string Status  { get; set; }       
        public int StatTag  { get; set; }
        /// <summary>
        /// GebDat is a string, so date ordering relies on its text format.
        /// </summary>
        public string GebDat  { get; set; }       
        public string LieferOhrm  { get; set; }

        /// <summary>
        /// Teat counts are ints here and in valtedor_SaKond, but strings in valtedor_AfETier.
        /// </summary>
        public int ZitzenLinks { get; set; }
        public int ZitzenRechts { get; set; }

        /// <summary>
        /// ZWAktuell is stored as text with no numeric checks.
        /// </summary>
        public string ZWAktuell { get; set; }

    }
}
