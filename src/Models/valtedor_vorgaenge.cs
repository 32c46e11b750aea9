namespace zaldeTec.Models
{
    /// <summary>
    /// Recorded action ("Vorgang") waiting for upload: Para1 is the kind, the other columns depend
    /// on it, and all of them are text. The same table exists in the farm database and, as the
    /// archive of uploaded actions, in the settings database.
    /// </summary>
    public class valtedor_vorgaenge
    {
        public valtedor_vorgaenge() { }

        /// <summary>
        /// Assigned by SQLite, so Insert leaves it out; SettingsVorgaengeDatabase.DeleteItem
        /// deletes by this key.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int ID { get; set; }
        public string Para1 { get; set; }
        public string Para2 { get; set; }
        public string Para3 { get; set; }
        public string Para4 { get; set; }
        public string Para5 { get; set; }
        public string Para6 { get; set; }
        public string Para7 { get; set; }
        public string Para8 { get; set; }
        public string Para9 { get; set; }
        public string Para10 { get; set; }
        public string Para11 { get; set; }
        public string Para12 { get; set; }
        public string Para13 { get; set; }
        public string Para14 { get; set; }
        public string Para15 { get; set; }
        public string Para16 { get; set; }
        public string Para17 { get; set; }
        public string Para18 { get; set; }
        public string Para19 { get; set; }
        public string Para20 { get; set; }
        public string Para21 { get; set; }
        public string Para22 { get; set; }
        public string Para23 { get; set; }
        public string Para24 { get; set; }
        public string Para25 { get; set; }
        public string Para26 { get; set; }
        public string Para27 { get; set; }
        public string Para28 { get; set; }
        public string Para29 { get; set; }
        public string Para30 { get; set; }
        public string Para31 { get; set; }
        public string Para32 { get; set; }
        public string Para33 { get; set; }
        public string Para34 { get; set; }
        public string Para35 { get; set; }
        public string Para36 { get; set; }
        public string Para37 { get; set; }
        public string Para38 { get; set; }
        public string Para39 { get; set; }
        public string Para40 { get; set; }
        public string Para41 { get; set; }
        public string Para42 { get; set; }
        public string Para43 { get; set; }
        public string Para44 { get; set; }
        public string Para45 { get; set; }
        public string Para46 { get; set; }
        public string Para47 { get; set; }
        public string Para48 { get; set; }
        public string Para49 { get; set; }
        public string Para50 { get; set; }
    }
}
