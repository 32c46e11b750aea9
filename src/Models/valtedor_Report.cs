/*
 * Display row for one DSaID where Status_aktuell and StatusTage are strings, while
 * valtedor_StammSau holds the status as an int code.
 */
namespace zaldeTec.Models
{
    public class valtedor_Report
    {
        public int DSaID { get; set; }
        public string Sau { get; set; }
        public string Status_aktuell { get; set; }
        public string StatusTage { get; set; }
        public string Gruppe { get; set; }

        public valtedor_Report() { }
    }
}
