/*
 * Boar entry whose Herk is an int here but a string in valtedor_kbeber.
 */
namespace zaldeTec.Models
{
    public class valtedor_StammEber
    {
        public valtedor_StammEber() { }

        public string Eber { get;set; }
        public int Herk { get; set; }
        public int BesArt { get; set; }
    }
}
