/*
 * Flat property bag for one animal, with no SQLite attributes and no primary key. Every weight
 * comes as a Kg and DT string pair, and every date and code is text, so nothing here parses,
 * checks or limits a value. Any conversion happens in the code that reads the fields. ZiLi and
 * ZiRe are strings here, whereas valtedor_SaKond holds them as ints. A new instance leaves all
 * strings null and all ints at 0.
 */
namespace zaldeTec.Models
{
    public class valtedor_AfETier
    {
        public valtedor_AfETier() { }

        public int ETierIntern { get; set; }
        public string Zuchtprogramm { get; set; }
        public string ZuchtZusatzId { get; set; }
        public string MutterId { get; set; }
        public string WurfDat { get; set; }
        public string IdentNr { get; set; }
        public string Irr_IdentNr { get; set; }
        public int ManaOhrm { get; set; }
        public string Transponder { get; set; }
        public int GebBetriebNr { get; set; }
        public string Sex { get; set; }
        public int SexZust { get; set; }
        public int HerkV { get; set; }
        public int HerkM { get; set; }
        public int SfAnom { get; set; }
        public int Anom { get; set; }
        public string FlagAnomImWurf { get; set; }
        public string AbstUnklar { get; set; }
        public string ZVerw { get; set; }
        public string Bemerkung_DEt_1 { get; set; }
        /// <summary>
        /// The pairs run in the same order from GebGew to PrKEGew. Each Kg value sits next to its
        /// DT partner, so adding a stage means adding both properties.
        /// </summary>
        public string GebGewKg { get; set; }
        public string GebGewDT { get; set; }
        public string LZwGewKg { get; set; }
        public string LZwGewDT { get; set; }
        public string AbsGewKg { get; set; }
        public string AbsGewDT { get; set; }
        public string EinstGewKg { get; set; }
        public string EinstGewDT { get; set; }
        public string FlEndGewKg { get; set; }
        public string FlEndGewDT { get; set; }
        public string PrBegGewKg { get; set; }
        public string PrBegGewDT { get; set; }
        public string PrKBGewKg { get; set; }
        public string PrKBGewDT { get; set; }
        public string PrKEGewKg { get; set; }
        public string PfKEGewDT { get; set; }
        /// <summary>
        /// The V and Z groups have the same three fields (Dat, Code, Abnehmer), all strings.
        /// </summary>
        public string VAbgDat { get; set; }
        public string VAbgCode { get; set; }
        public string VAbnehmer { get; set; }
        public string ZAbgDat { get; set; }
        public string ZAbgCode { get; set; }
        public string ZAbnehmer { get; set; }
        public string RegTestDT { get; set; }
        public string VorabTestDT { get; set; }
        public string VerkOhrm { get; set; }
        public string ZiLi { get; set; }
        public string ZiRe { get; set; }
    }
}
