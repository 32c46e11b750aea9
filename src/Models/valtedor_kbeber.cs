/*
 * Boar entry with string Herk and two scan codes, all left null by the constructor.
 */
namespace zaldeTec.Models
{
    public class valtedor_kbeber
    {
        public valtedor_kbeber() { }

        public string Eber { get; set; }
        public string Herk { get; set; }
        public string BesStation { get; set; }
        public string Scancode { get; set; }
        public string Scancode_valtedor { get; set; }
    }
}
