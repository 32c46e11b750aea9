/*
 * Tests the sow-data page tab by tab: exit, transponder, relocation and condition. A sow is picked
 * in a tab's SelectSau, fields are filled, the tab's save command runs, and then the stored
 * records come back through TestApp.Records by table name. Exit and transponder changes share one
 * "Sau" record per sow, and later saves merge into it. Refusals are checked as an alert in
 * AppHost.Shown plus an empty table.
 */
using DevExpress.Maui.Editors;
using zaldeTec.Controls;
using zaldeTec.Data;
using zaldeTec.SubViews;
using zaldeTec.ViewModels;
using zaldeTec.Views;

namespace zaldeTec.Tests;

public class SaudatenTests
{
    /// <summary>
    /// Today's date in the format the records store. It is computed once for the whole class.
    /// </summary>
    static readonly string Heute = DateTime.Now.ToString("dd.MM.yyyy");

    // Opens the page from the start page and picks a sow in the SelectSau of a tab, as a choice from its list does.
    static (Saudaten Page, SaudatenViewModel Model) OpenWithSow(string select, string sau)
    {
        TestApp.Start();
        var page = TestApp.Open<Saudaten>("ButtonSau");
        // SelectItem on the selector's inner editor loads the sow, just as a choice from its
        // drop-down list does.
        page.FindByName<SelectSau>(select).FindByName<AutoCompleteEdit>("autoComplete").SelectItem(sau);
        return (page, (SaudatenViewModel)page.BindingContext);
    }

    /// <summary>
    /// Picks the first suggestion starting with the prefix. "2 " selects the entry coded 2, and the
    /// trailing space keeps "20 …" from matching.
    /// </summary>
    static void Choose(Saudaten page, string name, string prefix)
    {
        var field = page.FindByName<AutoComplete>(name);
        field.Select(field.Suggestions.First(s => s.StartsWith(prefix)));
    }

    [Fact]
    public void ExitWritesOneSauRecordAndShowsItsReasonAgain()
    {
        var (page, model) = OpenWithSow("entryAbgang", "1201");
        Choose(page, "GrundText", "2 ");
        Choose(page, "AbnehmerText", "1 ");

        model.ButtonSpeichernAbgangCommand.Execute(null);

        var r = Assert.Single(TestApp.Records("Sau"));
        // Para4 "3" is the key of sow 1201, the same key used with GetItemAsync below. Then come
        // today, reason 2 and buyer 1. The transponder field stays empty.
        Assert.Equal(("3", Heute, "2", "1", "0", ""), (r.Para4, r.Para14, r.Para15, r.Para20, r.Para31, r.Para7));
        Assert.Contains(AppHost.Shown, s => s.Contains("Die Daten wurden gespeichert."));

        // the pending exit comes back with its reason from the exit reasons (S_05), not from T_01 ("2 Zu leicht")
        page.FindByName<SelectSau>("entryAbgang").FindByName<AutoCompleteEdit>("autoComplete").SelectItem("1201");
        // The reason is shown as code and text from the exit reasons.
        Assert.Equal("2 - Fundament", model.AbgGrund);
    }

    [Fact]
    public void ExitWithoutReasonIsRefused()
    {
        var (page, model) = OpenWithSow("entryAbgang", "1201");
        Choose(page, "AbnehmerText", "1 ");

        // The buyer alone is not enough: without a reason nothing is written.
        model.ButtonSpeichernAbgangCommand.Execute(null);

        Assert.Contains(AppHost.Shown, s => s.Contains("Keine gültigen Daten ausgewählt"));
        Assert.Empty(TestApp.Records("Sau"));
    }

    [Fact]
    public void UnknownSowIsReported()
    {
        // Picking an unknown sow reports it and turns input off. InputEnabled is the string
        // "False".
        var (page, model) = OpenWithSow("entryAbgang", "4711");

        Assert.Contains(AppHost.Shown, s => s.Contains("Kein Tier mit Saunummer 4711 gefunden."));
        Assert.Equal("False", model.InputEnabled);
    }

    [Fact]
    public void TransponderWritesSauRecordAndUpdatesTheSow()
    {
        var (page, model) = OpenWithSow("entryTransponder", "1201");
        page.FindByName<InputField>("TransponderText").EntryText = "8999";

        model.ButtonSpeichernTransponderCommand.Execute(null);

        var r = Assert.Single(TestApp.Records("Sau"));
        // The transponder record leaves the reason field empty.
        Assert.Equal(("3", "8999", ""), (r.Para4, r.Para7, r.Para15));
        // The transponder is also written to the sow itself in SkSauenItemDatabase.
        Assert.Equal("8999", new SkSauenItemDatabase().GetItemAsync(3).Trp);
    }

    [Fact]
    public void ExitAndTransponderOfOneSowStayInItsSauRecord()
    {
        var (page, model) = OpenWithSow("entryAbgang", "1201");
        Choose(page, "GrundText", "2 ");
        Choose(page, "AbnehmerText", "1 ");
        model.ButtonSpeichernAbgangCommand.Execute(null);

        page.FindByName<SelectSau>("entryTransponder").FindByName<AutoCompleteEdit>("autoComplete").SelectItem("1201");
        page.FindByName<InputField>("TransponderText").EntryText = "8999";
        // The transponder save for the same sow lands in the Sau record the exit created.
        model.ButtonSpeichernTransponderCommand.Execute(null);

        var r = Assert.Single(TestApp.Records("Sau"));
        // One record now holds both the exit data and the transponder.
        Assert.Equal(("3", Heute, "2", "1", "0", "8999"), (r.Para4, r.Para14, r.Para15, r.Para20, r.Para31, r.Para7));

        // the exit corrected afterwards keeps the transponder
        page.FindByName<SelectSau>("entryAbgang").FindByName<AutoCompleteEdit>("autoComplete").SelectItem("1201");
        // Clears the shown reason so that a new one can be chosen.
        page.FindByName<AutoComplete>("GrundText").EntryText = "";
        Choose(page, "GrundText", "3 ");
        model.ButtonSpeichernAbgangCommand.Execute(null);

        r = Assert.Single(TestApp.Records("Sau"));
        // The new reason 3 replaces the old one, while the buyer and the transponder stay.
        Assert.Equal(("3", "1", "8999"), (r.Para15, r.Para20, r.Para7));
    }

    [Fact]
    public void RelocationWritesUmstallen()
    {
        var (page, model) = OpenWithSow("entryStandort", "1301");
        model.Kennung = "Wartestall";
        model.Standort = "2";
        // SubmitStandortCommand applies Kennung and Standort before the save.
        model.SubmitStandortCommand.Execute(null);

        model.ButtonSpeichernStandortCommand.Execute(null);

        var r = Assert.Single(TestApp.Records("Umstallen"));
        // Para4 "5" is sow 1301's key, the same one the condition record gets. The record then
        // holds today, "W", the Kennung and location 2.
        Assert.Equal(("5", Heute, "W", "Wartestall", "2"), (r.Para4, r.Para5, r.Para6, r.Para7, r.Para8));
    }

    [Theory]
    [InlineData("", "2 - Wartestall", "Keine gültigen Daten ausgewählt")]
    [InlineData("Wartestall", "Wartestall", "Keinen gültigen Standort ausgewählt")]
    public void RelocationNeedsKennungAndStandortCode(string kennung, string standort, string message)
    {
        var (page, model) = OpenWithSow("entryStandort", "1301");
        model.Kennung = kennung;
        model.Standort = standort;

        model.ButtonSpeichernStandortCommand.Execute(null);

        Assert.Contains(AppHost.Shown, s => s.Contains(message));
        Assert.Empty(TestApp.Records("Umstallen"));
    }

    [Fact]
    public void ConditionWritesSaKondWithTemperatureDecimal()
    {
        var (page, model) = OpenWithSow("entryGesundheit", "1301");
        (model.Gewicht, model.BCS, model.Speck1, model.Speck2, model.ZiLi, model.ZiRe, model.Temp1, model.Temp2) =
            ("240", "3", "18", "19", "7", "8", "385", "39");

        model.ButtonSpeichernGesundheitCommand.Execute(null);

        var r = Assert.Single(TestApp.Records("SaKond"));
        // The temperature "385" is stored as "38,5", with a decimal comma before its last digit,
        // while "39" is kept as typed. Para10 is not checked.
        Assert.Equal(("5", Heute, "240", "3", "18", "19", "7", "8", "38,5", "39"),
            (r.Para4, r.Para5, r.Para6, r.Para7, r.Para8, r.Para9, r.Para11, r.Para12, r.Para13, r.Para14));
    }

    [Fact]
    public void ConditionNeedsAValidDate()
    {
        var (page, model) = OpenWithSow("entryGesundheit", "1301");
        // There is no 31 February, so the date is refused and no condition record is written.
        model.KonDat = "31.02.2026";
        model.Gewicht = "240";

        model.ButtonSpeichernGesundheitCommand.Execute(null);

        Assert.Contains(AppHost.Shown, s => s.Contains("Keine gültiges Datum ausgewählt"));
        Assert.Empty(TestApp.Records("SaKond"));
    }
}
