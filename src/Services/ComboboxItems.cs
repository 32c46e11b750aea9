/*
 * Builds the string lists that fill pickers and combo boxes. The animal-identifier choices are
 * fixed KeyValueCollection sets. Most other lists come from code groups: each public getter hands
 * a group key to getItems, which reads the group through Codes.GetCodesAsync and labels every
 * entry "code - text", and ObservableCollectionToList then keeps only those labels. Article, boar
 * and medicine lists instead read their own database classes directly and format entries
 * themselves.
 */
using zaldeTec.Data;
using DevExpress.Maui.Core.Internal;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace zaldeTec.Services
{
    public class ComboboxItems
    {
        public ComboboxItems()
        {

        }
      
        /// <summary>
        /// IDs run 0 to 3 in list order, so a selected index and its ID coincide.
        /// </summary>
        public static ObservableCollection<KeyValueCollection> getTierArtItems()
        {
            return new ObservableCollection<KeyValueCollection>
                {
                new KeyValueCollection{Name="Saunummer", ID=0},
                new KeyValueCollection{Name="Ident",ID=1},
                new KeyValueCollection{Name="Ohrmarke",ID=2},
                new KeyValueCollection{Name="Transponder",ID=3}
            };
        }
        /// <summary>
        /// Same 0 to 3 numbering as getTierArtItems, with breeding-side identifier kinds.
        /// </summary>
        public static ObservableCollection<KeyValueCollection> getTierArtItemsZucht()
        {
            return new ObservableCollection<KeyValueCollection>
                {
                new KeyValueCollection{Name="IdentNr", ID=0},
                new KeyValueCollection{Name="Transponder",ID=1},
                new KeyValueCollection{Name="Managment-Ohrmarke",ID=2},
                new KeyValueCollection{Name="VK-Ohrmarke",ID=3}
            };
        }
        /// <summary>
        /// Every getter of this form awaits getItems, which contains no await of its own and so
        /// completes synchronously; only the group key passed in decides the content.
        /// </summary>
        public static async Task<List<string>> getKommentarBelegenItems()
        {
            var items = await getItems("K_20"); //Kommentare LZucht
            return ObservableCollectionToList(items); 
        }
        public static async Task<List<string>> getKommentarAbferkeln()
        {
            var items = await getItems("K_30"); //Kommentare LZucht
            return ObservableCollectionToList(items);
        }
        public static async Task<List<string>> getKommentarAbsetzen()
        {
            var items = await getItems("K_40"); //Kommentare LZucht
            return ObservableCollectionToList(items);
        }
        public static async Task<List<string>> getBesArtItems()
        {
            var items = await getItems("X_BA");
            return ObservableCollectionToList(items);
        }

        public static async Task<List<string>> getEberArtItems()
        {
            // B_01 is the same key as Codes.Eber and Codes.BesStat.
            var items = await getItems("B_01"); //Eber
            return ObservableCollectionToList(items);
        }

        public static async Task<List<string>> getHerkunftItems()
        {
            var items = await getItems("E_01"); //Herkunft LZucht
            return ObservableCollectionToList(items);
        }

        public static async  Task<List<string>>  getKBTechnikerItems()
        {
            // Uses the same B_03 group as getAnwender, so both lists are identical.
            var items = await getItems("B_03"); //KBTechniker Lzucht
            return ObservableCollectionToList(items);
        }

        public static async Task<List<string>>  getZuchtTechnikerItems()
        {
            var items = await getItems("T_03");
            return ObservableCollectionToList(items);
        }

        public static async Task<List<string>>  getBuchtItems()
        {
            var items = await getItems("B_02"); //Buchten Lzucht
            return ObservableCollectionToList(items);
        }

        public static async Task<List<string>>  getAbnehmerItems()
        {
            // getAbnehmerItems, getTransporteurItems and getRechnungsempfaengerItems all read the
            // A__K group and return the same list.
            var items = await getItems("A__K");
            return ObservableCollectionToList(items);
        }

        public static async Task<List<string>>  getStandort()
        {
            var items = await getItems("B_BX");
            return ObservableCollectionToList(items);
        }

        public static async Task<List<string>>  getTransporteurItems()
        {
            var items = await getItems("A__K");
            return ObservableCollectionToList(items);
        }
        
        public static async Task<List<string>>  getRechnungsempfaengerItems()
        {
            var items = await getItems("A__K");
            return ObservableCollectionToList(items);
        }
        public static async Task<List<string>>  getAbgangscodeItems()
        {
            var items = await getItems("T_11"); //Abgang LZucht
            return ObservableCollectionToList(items);
        }
        public static async Task <List<string>> getAbgangsSaucodeItems()
        {
            var items = await getItems("S_05");
            return ObservableCollectionToList(items);
        }
        public static async Task <List<string>>  getKommentarAbgangItems()
        {
            var items = await getItems("T_KA"); //Abgang Kommentare LZucht
            return ObservableCollectionToList(items);
        }

        public static async Task<List<string>>  getAnomalienItems()
        {
            var items = await getItems("A_01"); //Anomalien LZucht
            return ObservableCollectionToList(items);
        }

        public static async Task<List<string>>  getAusfallItems()
        {
            var items = await getItems("T_01"); //Ausfall LZucht
            return ObservableCollectionToList(items);
        }

        public static async Task<List<string>> getAnwender()
        {
            var items = await getItems("B_03"); //Anwender Lzucht
            return ObservableCollectionToList(items);
        }
        /// <summary>
        /// Entries read "ArtikelNr - Name"; any exception during loading is swallowed, so the
        /// caller gets whatever entries were added before the failure, possibly none.
        /// </summary>
        public static List<string> getArtikelItems()
        {
            List<string> items = new List<string>();

            LZuchtArtikelDatabase cdb = new LZuchtArtikelDatabase();
            try
            {
                List<Models.valtedor_LZuchtArtikel> artikel = cdb.GetItemsAsync<Models.valtedor_LZuchtArtikel>();
                artikel.ForEach(item => items.Add(item.ArtikelNr + " - " + item.Name));
            }
            catch (Exception)
            {

            }

            return items;
        }

        /// <summary>
        /// Combines two sources into one list: stamm boar numbers converted with ToString first,
        /// then the KB boar strings; duplicates across the two are kept.
        /// </summary>
        public static List<string> getStammEber()
        {

            StammEberDatabase cdb = new StammEberDatabase();

            List<Models.valtedor_StammEber> eber = cdb.GetItemsAsync<Models.valtedor_StammEber>();
            List<string> eberitems = new List<string>();
            eber.ForEach(eber => eberitems.Add(eber.Eber.ToString()));

            KBEberDatabase cdbkb = new KBEberDatabase();

            List<Models.valtedor_kbeber> kbkb = cdbkb.GetItemsAsync<Models.valtedor_kbeber>();

            kbkb.ForEach(kb => eberitems.Add(kb.Eber));
            return eberitems;

        }
        /// <summary>
        /// Entries use a colon, "Kuerzel:Text", unlike the " - " separator of the code-group lists.
        /// </summary>
        public static List<string> getArznei1Items() //LZucht
        {
            Arz1Database cdb = new Arz1Database();

            List<Models.valtedor_arz1> arzneien = cdb.GetItemsAsync<Models.valtedor_arz1>();
            List<string> erg = new List<string>();
            arzneien.ForEach(arz => erg.Add(arz.Kuerzel + ":" + arz.Text));
            return erg; 
        }
        /// <summary>
        /// Builds a medicine record for kurz from the first matching entry. Quantity unit and
        /// administration route become texts from groups B_08 and B_07 (Codes.Mengeneinheiten and
        /// Codes.Verabreichungsart), and the waiting time becomes a string. All three stay empty
        /// when nothing matches. Name echoes kurz, and MT, Bel and Bed are always empty.
        /// </summary>
        public static Models.Arzneimittel getArznei(string kurz)
        {
            Arz1Database cdb = new Arz1Database();

            List<Models.valtedor_arz1> arzneien = cdb.GetItemAsync(kurz);
            Models.Arzneimittel arz = new Models.Arzneimittel();

            arz.Name = kurz;
            arz.MT = "";
            // A stored unit code of 0 also yields an empty text, because CodeToText returns "" for
            // code 0.
            arz.ME = arzneien.Count > 0 ? Codes.CodeToText(arzneien.First().MengenEinh,"B_08") : "";
            arz.VA = arzneien.Count > 0 ? Codes.CodeToText(arzneien.First().VerabrArt, "B_07") : "";
            arz.Bel = "";
            arz.Bed = "";
            arz.WZ = arzneien.Count > 0 ? arzneien.First().Wartezeit.ToString() : "";
            return arz;
        }
        /// <summary>
        /// Same "Kuerzel:Text" format as getArznei1Items, read from Arz2Database.
        /// </summary>
        public static List<string> getBehandlung()
        {
            Arz2Database cdb = new Arz2Database();
            List<Models.valtedor_arz2> arzneien = cdb.GetItemsAsync<Models.valtedor_arz2>();
            List<string> erg = new List<string>();
            arzneien.ForEach(arz => erg.Add(arz.Kuerzel + ":" + arz.Text));
            return erg;
        }
        /// <summary>
        /// Keeps only each entry's Name in its original order; the numeric ID is dropped, so
        /// callers recover the code by parsing the label, as Codes.CheckAutocomplete does.
        /// </summary>
        private static List<string> ObservableCollectionToList(ObservableCollection<KeyValueCollection> keyValueCollections)
        {
            List<string> returnList = new List<string>();
            keyValueCollections.ForEach(kv=>returnList.Add(kv.Name));
            return returnList;

        }
        /// <summary>
        /// For an entry with Code 12 and Text T the item becomes Name "12 - T", ID 12; a blank
        /// CodeArt gives an empty collection because GetCodesAsync returns one without querying.
        /// </summary>
        private static async Task<ObservableCollection<KeyValueCollection>> getItems(string CodeArt)
        {
            ObservableCollection<KeyValueCollection> keyValueCollections = new ObservableCollection<KeyValueCollection>();
            List<Models.valtedor_Codes> items = Codes.GetCodesAsync(CodeArt);
            items.ForEach(codes => keyValueCollections.Add(new KeyValueCollection { Name = $"{codes.Code} - {codes.Text}", ID = codes.Code }));
            return keyValueCollections;
        }


    }

    /// <summary>
    /// Holds one display label and its numeric ID, not a collection.
    /// </summary>
    public class KeyValueCollection
    {
        public string Name { get; set; }
        public int ID { get; set; }
    }

}
