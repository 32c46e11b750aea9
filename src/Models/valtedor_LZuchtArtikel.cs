/*
 * Plain record of three strings, which a new instance leaves null.
 */
namespace zaldeTec.Models
{
    public class valtedor_LZuchtArtikel
    {
        public string ArtikelNr { get; set; }
        public string Name { get; set; }
        public string KombiListe { get; set; }

        public valtedor_LZuchtArtikel() { }

    }
}
