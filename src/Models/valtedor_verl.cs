/*
 * Ten numbered Anz/Code pairs for one DSaID, laid out the same way as valtedor_anom, so a change
 * to one layout usually needs the same change in the other.
 */
namespace zaldeTec.Models
{
    public class valtedor_verl
    {
        public valtedor_verl() { }

        public int DSaID { get; set; }
        /// <summary>
        /// Verl1Anz belongs with Verl1Code. An unset slot reads 0 in both fields, since int
        /// defaults apply and the constructor sets nothing.
        /// </summary>
        public int Verl1Anz { get; set; }
        public int Verl1Code { get; set; }
        public int Verl2Anz { get; set; }
        public int Verl2Code { get; set; }
        public int Verl3Anz { get; set; }
        public int Verl3Code { get; set; }
        public int Verl4Anz { get; set; }
        public int Verl4Code { get; set; }
        public int Verl5Anz { get; set; }
        public int Verl5Code { get; set; }
        public int Verl6Anz { get; set; }
        public int Verl6Code { get; set; }
        public int Verl7Anz { get; set; }
        public int Verl7Code { get; set; }
        public int Verl8Anz { get; set; }
        public int Verl8Code { get; set; }
        public int Verl9Anz { get; set; }
        public int Verl9Code { get; set; }
        public int Verl10Anz { get; set; }
        public int Verl10Code { get; set; }
    }
}
