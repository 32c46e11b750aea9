/*
 * Holds one litter record, with counts as ints and three nullable dates, so a missing date stays
 * null rather than taking a default value. The parameterless constructor leaves every field at
 * zero or null.
 */
namespace zaldeTec.Models
{
    public class WurfDatenModel
    {
        public int Count { get; set; }
        public int BelNr { get; set; }
        public DateTime? Datetime { get; set; }
        public int Lgf { get; set; }
        public int Agf { get; set; }
        public int Au { get; set; }
        public DateTime? Wurfdatum { get; set; }
        public DateTime? Absetzdatum { get; set; }


        public WurfDatenModel()
        {
        }

        /// <summary>
        /// Copies each argument in order: wurfdt goes to Wurfdatum and abdt to Absetzdatum.
        /// </summary>
        public WurfDatenModel(int count, int belNr, DateTime? datetime, int lgf, int agf, int au, DateTime? wurfdt, DateTime? abdt)
        {
            Count = count;
            BelNr = belNr;
            Datetime = datetime;
            Lgf = lgf;
            Agf = agf;
            Au = au;
            Wurfdatum = wurfdt;
            Absetzdatum = abdt;
        }
    }
}
