/*
 * Code-table entry whose constructor sets every int to 0 and every string to "". A new instance
 * therefore never holds null strings, unlike most other models here.
 */
namespace zaldeTec.Models
{
    public class valtedor_Codes
    {
        public valtedor_Codes()
        {
            DSaID = 0;
            Ident = "";
            Code = 0;
            Text = "";
            DaCode = "";
            Kenn = "";
        }

        public int DSaID { get; set; }
        public string Ident { get; set; }
        public int Code { get; set; }
        public string Text { get; set; }
        public string DaCode { get; set; }
        public string Kenn { get; set; }
    }
}
