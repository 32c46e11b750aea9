/*
 * One localized text row. Its ID is the primary key but is not auto-incremented, so callers must
 * set it.
 */
using zaldeTec.Resources.Languages;

namespace zaldeTec.Models
{
    public class T_Language
    {
        public T_Language()
        {
        }

        [SQLite.PrimaryKey]
        public int ID { get; set; }
        public int L_Index { get; set; }
        public string L_SprachVariable { get; set; }
        public string L_SprachWert { get; set; }
    }
}
