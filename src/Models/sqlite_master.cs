namespace zaldeTec.Models
{
    /// <summary>
    /// Row of SQLite's own schema table, read by SqliteMasterDatabase to see whether a table
    /// exists. It is never passed to CreateTable.
    /// </summary>
    public class sqlite_master
    {
        public sqlite_master() { }

        public string type { get; set; }
        public string name { get; set; }
        public string tbl_name { get; set; }
        public int rootpage { get; set; }
        public string sql { get; set; }
    }
}
