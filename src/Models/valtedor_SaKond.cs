/*
 * Condition record per DSaID without a SQLite key. Gewicht, the three Speck readings and both
 * temperatures are strings, while BCS and the teat counts ZiLi and ZiRe are ints.
 */
namespace zaldeTec.Models
{
    public class valtedor_SaKond
    {
        public valtedor_SaKond() { }

        public int DSaID { get; set; }
        public string SauKoDat { get; set; }
        public string Gewicht { get; set; }
        public int BCS { get; set; }
        public string Speck1 { get; set; }
        public string Speck2 { get; set; }
        public string Speck3 { get; set; }
        public int ZiLi { get; set; }
        public int ZiRe { get; set; }
        public string KTemperatur1 { get; set; }
        public string KTemperatur2 { get; set; }
    }
}
