/*
 * sqlite-net mapping of the master sow table, holding both a current and a previous status
 * together with the production dates.
 */
using System;
using SQLite;

namespace zaldeTec.Models
{
    /// <summary>
    /// Master sow record keyed by DSaID; unlike valtedor_skSauen, Status is an int code here.
    /// </summary>
    public class valtedor_StammSau
    {
        [PrimaryKey]
        public int DSaID { get; set; }
        public string Sau { get; set; }
        public string Trp { get; set; }        
        public string Identnr { get; set; }
        public int Herk { get; set; }
        public int WurfNr { get; set; }
        public int Status { get; set; }

        public int BelNr { get; set; }
        /// <summary>
        /// Status_aktuell takes the codes listed on Constants.Status, for example 3 for traechtig.
        /// Status_davor is kept as an int in the same way.
        /// </summary>
        public int Status_aktuell { get; set; }
        public int Status_davor { get; set; }
        /// <summary>
        /// Wartedatum is a string while ProdDat_davor is a DateTime, so a comparison between them
        /// needs a conversion first.
        /// </summary>
        public string Wartedatum  { get; set; }
        public DateTime ProdDat_davor  { get; set; }
        public int Kennz_kue_Amme { get; set; }
        public int Standort_CodeNr { get; set; }


        public valtedor_StammSau() { }
    }
}
