/*
 * Plain data class with an ID, three text fields and a save timestamp, and no SQLite key
 * attributes.
 */
using System;

namespace zaldeTec.Models
{
    public class T_BetriebsEber
    {
        public T_BetriebsEber()
        {
        }

        public int ID { get; set; }
        public string EberBezeichnung { get; set; }
        public string EberHerkunft { get; set; }
        public string EberBesamungsart { get; set; }
        public System.DateTime SpeicherDatum { get; set; }
    }
}
