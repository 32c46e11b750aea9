/*
 * Record for one DSaID with int counts leb, tot and Mumien. WurfDat and Startdavor are strings,
 * but DatDavor is a DateTime, so the dates need different handling.
 */
using System;
using SQLite;

namespace zaldeTec.Models
{
    /// <summary>
    /// The date fields are strings, not DateTime.
    /// </summary>
    public class valtedor_abf
    {
        public valtedor_abf() { }

        public int DSaID { get; set; }
        public string WurfDat { get; set; }
        public int leb { get; set; }
        public int tot { get; set; }
        public int Mumien { get; set; }
        public string WKom1 { get; set; }
        public string WKom2 { get; set; }
        public string WBem { get; set; }
        public DateTime DatDavor { get; set; }
        public string Startdavor { get; set; }
    }
}
