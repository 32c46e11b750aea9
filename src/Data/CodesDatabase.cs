using zaldeTec.Models;
using System.Collections.Generic;
using System.Linq;

namespace zaldeTec.Data
{
    internal class CodesDatabase : Database
    {
        public CodesDatabase()
        {
        }

        public List<valtedor_Codes> GetItemAsync(string CodeArt)
        {
            Init();
            return _connection.Table<valtedor_Codes>().Where(x => x.Ident == CodeArt).ToList();
        }

        /// <summary>
        /// Looks up a code row by its Ident group and numeric code. When nothing matches, it
        /// returns a new empty valtedor_Codes instead of null, so callers must check the fields, not
        /// test for null.
        /// </summary>
        public valtedor_Codes GetItemCodeToTextAsync(int CodeValue, string Ident)
        {
            Init();
            return _connection.Table<valtedor_Codes>().Where(x => x.Ident == Ident && x.Code == CodeValue).FirstOrDefault(new valtedor_Codes());
        }

        /// <summary>
        /// Same as the lookup by numeric code, but it matches on the string DaCode.
        /// </summary>
        public valtedor_Codes GetItemDaCodeToTextAsync(string CodeValue, string Ident)
        {
            Init();
            return _connection.Table<valtedor_Codes>().Where(x => x.Ident == Ident && x.DaCode == CodeValue).FirstOrDefault(new valtedor_Codes());
        }

        /// <summary>
        /// Reverse lookup from text to the code row; it returns an empty instance when nothing
        /// matches.
        /// </summary>
        public valtedor_Codes GetItemTextToCodeAsync(string CodeValue, string Ident)
        {
            Init();
            return _connection.Table<valtedor_Codes>().Where(x => x.Ident == Ident && x.Text == CodeValue).FirstOrDefault(new valtedor_Codes());
        }

        /// <summary>
        /// The query is the same as GetItemTextToCodeAsync; the caller reads DaCode from the row
        /// returned.
        /// </summary>
        public valtedor_Codes GetItemTextToDaCodeAsync(string CodeValue, string Ident)
        {
            Init();
            return _connection.Table<valtedor_Codes>().Where(x => x.Ident == Ident && x.Text == CodeValue).FirstOrDefault(new valtedor_Codes());
        }
    }
}
