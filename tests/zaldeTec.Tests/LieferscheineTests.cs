/*
 * Tests the delivery-note page. The header controls are found by their localized labels, animals
 * are added by number through SubmitCommand, and the note is saved. Storage is checked with
 * TestApp.Records: a single "LieferS" header record and one "LiefETier" record per listed animal.
 * Messages are checked in AppHost.Shown.
 */
using DevExpress.Maui.Editors;
using zaldeTec.Controls;
using zaldeTec.Resources.Languages;
using zaldeTec.ViewModels;
using zaldeTec.Views;

namespace zaldeTec.Tests;

public class LieferscheineTests
{
    [Fact]
    public void DeliveryNoteIsRecordedWithOneRecordPerAnimal()
    {
        TestApp.Start();
        var page = TestApp.Open<Lieferscheine>("ButtonLieferschein");
        var model = (LieferscheineViewModel)page.BindingContext;
        // The delivery date is tomorrow, so it can be told apart from the creation date that is
        // stored as today.
        string datum = DateTime.Today.AddDays(1).ToString("dd.MM.yyyy");

        Control<ComboBoxEdit>(page, c => c.LabelText == AppResources.Lieferschein_Label_Lieferscheinart).SelectedItem = "2 - Zuchttier";
        // The page has only one DateSelect, hence the match-all predicate.
        Control<DateSelect>(page, c => true).EntryText = datum;
        Control<AutoComplete>(page, c => c.LabelText == AppResources.Lieferschein_Label_Transporteur).Select("2 - Viehhandel Meier");
        Control<AutoComplete>(page, c => c.LabelText == AppResources.Lieferschein_Label_Abnehmer).Select("3 - Zuchtverband Süd");
        Control<AutoComplete>(page, c => c.LabelText == AppResources.Lieferschein_Label_Rechnungsempfaenger).Select("1 - Schlachthof Nord");
        Control<ComboBoxEdit>(page, c => c.LabelText == AppResources.Lieferschein_Label_ArtikelArt).SelectedItem = "100 - Jungsau DLxDE";
        Add(model, "27609121101");   // sow 1101
        Add(model, "276097001");     // young breeding animal 7001
        // Removing sow 1 and adding her again must still yield exactly one record for her.
        model.DeleteCommand.Execute(model.Sauenliste.First(t => t.DSaID == 1));
        Assert.Single(model.Sauenliste);
        Add(model, "27609121101");

        model.ButtonSpeichernCommand.Execute(null);

        var kopf = Assert.Single(TestApp.Records("LieferS"));
        // The header takes the leading codes of the chosen items: note type 2, buyer 3, carrier 2
        // and article 100 with its name. The recipient's 1 comes last. Delivery date and today
        // come before the codes.
        Assert.Equal(new[] { "2", datum, DateTime.Now.ToString("dd.MM.yyyy"), "3", "2", "100", "Jungsau DLxDE", "2", "1" },
                     new[] { kopf.Para3, kopf.Para4, kopf.Para5, kopf.Para6, kopf.Para7, kopf.Para8, kopf.Para9, kopf.Para10, kopf.Para11 });
        var tiere = TestApp.Records("LiefETier");
        // Para3 holds the animal key, "1" for sow 1101 and "7001" for the young animal. Order()
        // makes the check independent of storage order.
        Assert.Equal(new[] { "1", "7001" }, tiere.Select(t => t.Para3).Order());
        // Every animal record carries the delivery date and the same three remaining values.
        Assert.All(tiere, t => Assert.Equal(new[] { datum, "96", "3", "" }, new[] { t.Para4, t.Para5, t.Para6, t.Para7 }));
        Assert.Contains(AppHost.Shown, s => s.Contains("Die Daten wurden gespeichert."));
    }

    [Theory]
    [InlineData("999", "Kein Tier mit Ident 999 gefunden.")]
    [InlineData("27609121101", "Tier mit der Ident 27609121101 bereits vorhanden.")]
    [InlineData("276097001", "Ident 276097001 ist bereits in der Liste.")]
    public void AnAnimalIsAddedOnlyOnceAndOnlyWhenKnown(string number, string message)
    {
        TestApp.Start();
        var model = (LieferscheineViewModel)TestApp.Open<Lieferscheine>("ButtonLieferschein").BindingContext;
        // The note type is set on the view model directly, with no combo.
        model.SelectedLieferscheinArtItems = "3 - Schlachttier";
        Add(model, "27609121101");
        Add(model, "276097001");

        // Three cases are refused, each with its own message: an unknown number, sow 1101 added
        // twice, and young animal 7001 added twice. The list keeps its two entries.
        Add(model, number);

        Assert.Contains(AppHost.Shown, s => s.Contains(message));
        Assert.Equal(2, model.Sauenliste.Count);
    }

    /// <summary>
    /// Types the number and runs SubmitCommand, just as the page's submit does.
    /// </summary>
    static void Add(LieferscheineViewModel model, string number)
    {
        model.TierNrSelect = number;
        model.SubmitCommand.Execute(null);
    }

    /// <summary>
    /// First throws if no control of type T matches.
    /// </summary>
    static T Control<T>(Page page, Func<T, bool> match) => page.GetVisualTreeDescendants().OfType<T>().First(match);
}
