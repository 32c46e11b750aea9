/*
 * Entry with its own Kuerzel, Text and Wartezeit plus three fixed slots. Each slot carries a
 * Kuerzel, a float MengeT and the same MengenEinh and VerabrArt ints that valtedor_arz1 holds.
 */
namespace zaldeTec.Models
{
    public class valtedor_arz2
    {
        public valtedor_arz2() { }

        public string Kuerzel { get; set; }
        public string Text { get; set; }
        public int Wartezeit { get; set; }
        public string Arz1_Kuerzel { get; set; }
        /// <summary>
        /// MengeT is a float, so fractional amounts such as 0.5 fit without rounding.
        /// </summary>
        public float Arz1_MengeT { get; set; }
        public int Arz1_MengenEinh { get; set; }
        public int Arz1_VerabrArt { get; set; }
        public string Arz2_Kuerzel { get; set; }
        public float Arz2_MengeT { get; set; }
        public int Arz2_MengenEinh { get; set; }
        public int Arz2_VerabrArt { get; set; }
        public string Arz3_Kuerzel { get; set; }
        public float Arz3_MengeT { get; set; }
        public int Arz3_MengenEinh { get; set; }
        public int Arz3_VerabrArt { get; set; }
    }
}
