/*
 * Drives the farrowing page the way a user does: each test starts the app, opens the page from the
 * start page, chooses a sow and reads the saved pending record back through TestApp.Records.
 * Losses, transfers and anomalies are entered on the VerlusteVersetzen page, which Enter opens
 * with a button and closes by saving, so the totals land back on the same farrowing model.
 */
using zaldeTec.Controls;
using zaldeTec.Models;
using zaldeTec.Resources.Languages;
using zaldeTec.ViewModels;
using zaldeTec.Views;

namespace zaldeTec.Tests;

public class AbferkelnTests
{
    // Opens Abferkeln from the start page and chooses the sow as the sow picker does.
    static (Abferkeln, AbferkelnViewModel) Choose(string sau)
    {
        // Open returns the page behind the start page button with this automation name;
        // TierNrSelect is set before SubmitCommand because the command loads whatever number it
        // holds.
        var page = TestApp.Open<Abferkeln>("ButtonAbferkeln");
        var model = (AbferkelnViewModel)page.BindingContext;
        model.TierNrSelect = sau;
        model.SubmitCommand.Execute(null);
        return (page, model);
    }

    // Presses the page's Verluste/Versetzen/Anomalien button, fills the first two rows and saves back.
    static void Enter(Page page, string button, string count1, string reason1, string count2 = "", string reason2 = "")
    {
        // Single fails when no button or more than one carries this caption, so the caption must
        // stay unique on the page.
        page.GetVisualTreeDescendants().OfType<Button>().Single(b => b.Text == button).SendClicked();
        var model = (VerlusteVersetzenViewModel)Assert.IsType<VerlusteVersetzen>(AppHost.CurrentPage).BindingContext;
        (model.SelectedAnzahlFerkel1, model.SelectedGrundFerkel1) = (count1, reason1);
        (model.SelectedAnzahlFerkel2, model.SelectedGrundFerkel2) = (count2, reason2);
        model.ButtonSpeichernCommand.Execute(null);
        // Saving pops the sub-page, so the farrowing page is current again and its model holds the
        // entered totals.
        Assert.Same(page, AppHost.CurrentPage);
    }

    [Fact]
    public void FarrowingIsSavedForAMatedSow()
    {
        TestApp.Start();
        var (page, model) = Choose("1301");

        // Worked: the expected due date is today minus 40 plus 115 days, that is 75 days ahead, in
        // the day.month.year form the label also shows.
        Assert.Equal(DateTime.Today.AddDays(-40 + 115).ToString("dd.MM.yyyy"), model.SollAbfDatum);
        Assert.Equal(model.SollAbfDatum, TestApp.Field(page, AppResources.Abferkeln_Label_SollDatum).Text);
        (model.SelectedLebend, model.SelectedTot, model.SelectedMumien, model.SelectedKommentar1) = ("13", "1", "0", "2");
        model.SubmitKommentar1Command.Execute(null);
        // The command widens the typed code 2 to its list entry, yet the record still stores only
        // "2" in Para9.
        Assert.Equal("2 - Oxytocin gegeben", model.SelectedKommentar1);
        model.ButtonSpeichernCommand.Execute(null);

        var r = Assert.Single(TestApp.Records("Abferkeln"));
        // The same "5" for sow 1301 appears in Para4 of the loss and transfer records as well.
        Assert.Equal(new[] { "0", "5", DateTime.Today.ToString("dd.MM.yyyy"), "13", "1", "0", "2", "", "" },
            new[] { r.Para3, r.Para4, r.Para5, r.Para6, r.Para7, r.Para8, r.Para9, r.Para10, r.Para11 });
        Assert.Contains(AppHost.Shown, s => s.Contains(AppResources.Allgemein_Info_Datengespeichert));
    }

    [Fact]
    public void LossesEnteredOnTheSubScreenAreSavedWithTheFarrowing()
    {
        TestApp.Start();
        var (page, model) = Choose("1301");
        model.SelectedLebend = "12";

        Enter(page, AppResources.Abferkeln_Button_Verluste, "2", "1", "1", "3 - x");
        // Worked: 12 born alive less losses of 2 and 1 leaves 9 piglets, with 3 losses in total.
        Assert.Equal(("9", "3"), (model.FerkelGesamt, model.VerlusteGesamt));
        model.ButtonSpeichernCommand.Execute(null);

        var r = Assert.Single(TestApp.Records("Verluste"));
        // Each row is saved as count and reason code, so "3 - x" is stored as "3".
        Assert.Equal(new[] { "5", "2", "1", "1", "3", "" }, new[] { r.Para4, r.Para5, r.Para6, r.Para7, r.Para8, r.Para9 });
    }

    [Fact]
    public void TransferIsWrittenAndShownAsIncomingAtTheOtherSow()
    {
        TestApp.Start();
        var (page, model) = Choose("1301");
        Enter(page, AppResources.Abferkeln_Button_Versetzen, "2", "1302");
        model.ButtonSpeichernCommand.Execute(null);

        var r = Assert.Single(TestApp.Records("Versetzen"));
        Assert.Equal(new[] { "5", "2", "6" }, new[] { r.Para4, r.Para5, r.Para6 });

        // Back to the start page so Choose can open a fresh farrowing page for the receiving sow.
        AppHost.Shell.Navigation.PopAsync();
        var (_, other) = Choose("1302");
        // The receiving sow sees the 2 piglets as -2, and its static aAbgang list names the giving
        // sow 1301 with its "5".
        Assert.Equal("-2", other.VersetzenGesamt);
        Assert.Contains(AbferkelnViewModel.aAbgang, a => a[0] == "Versetzen" && a[1] == "-2" && a[2] == "1301" && a[3] == "5");
    }

    [Fact]
    public void TransferSowNumberStaysWhenEnterIsPressedInItsField()
    {
        TestApp.Start();
        var (page, model) = Choose("1301");
        page.GetVisualTreeDescendants().OfType<Button>().Single(b => b.Text == AppResources.Abferkeln_Button_Versetzen).SendClicked();
        var sub = Assert.IsType<VerlusteVersetzen>(AppHost.CurrentPage);
        TestApp.Type(sub.FindByName<InputField>("Anzahl1").GetVisualTreeDescendants().OfType<Entry>().Single(), "2");
        var sau = sub.FindByName<AutoComplete>("Grund1").GetVisualTreeDescendants().OfType<Entry>().Single();
        TestApp.Type(sau, "1302");
        sau.SendCompleted();

        // Return in the sow field must leave the typed number in place; the record then matches
        // the one Enter produces.
        Assert.Equal("1302", sau.Text);
        ((VerlusteVersetzenViewModel)sub.BindingContext).ButtonSpeichernCommand.Execute(null);
        model.ButtonSpeichernCommand.Execute(null);
        var r = Assert.Single(TestApp.Records("Versetzen"));
        Assert.Equal(new[] { "5", "2", "6" }, new[] { r.Para4, r.Para5, r.Para6 });
    }

    [Fact]
    public void AllTenSavedAnomaliesAreWrittenAndReadBack()
    {
        TestApp.Start();
        var (_, model) = Choose("1403");
        // sow 1403's downloaded anomaly table fills all ten slots: (count, code) pairs in Para5 to Para24
        var erwartet = new[] { "1", "1", "1", "2", "1", "3", "2", "1", "2", "2", "2", "3", "3", "1", "3", "2", "3", "3", "4", "2" };
        // Reads Para5 through Para24 by name via reflection: Range(5, 20) yields 5 to 24, ten
        // count and code pairs.
        string[] Paare(valtedor_vorgaenge r) =>
            Enumerable.Range(5, 20).Select(n => (string)typeof(valtedor_vorgaenge).GetProperty("Para" + n).GetValue(r)).ToArray();

        model.ButtonSpeichernCommand.Execute(null);
        Assert.Equal(erwartet, Paare(Assert.Single(TestApp.Records("Anomalien"))));

        // chosen again, the sow reads the ten from its pending record, and saving keeps them
        model.TierNrSelect = "1403";
        model.SubmitCommand.Execute(null);
        model.ButtonSpeichernCommand.Execute(null);
        // Single again: the second save replaces the pending record instead of adding one.
        Assert.Equal(erwartet, Paare(Assert.Single(TestApp.Records("Anomalien"))));
    }

    [Theory]
    [InlineData("1101", "Allgemein_Info_Zuchtlaufer")]
    [InlineData("1201", "Allgemein_Info_Abgesetzt")]
    [InlineData("1501", "Allgemein_Info_Abgegangen")]
    [InlineData("9999", "Allgemein_KeinTier")]
    public void SowThatIsNotMatedIsRefused(string sau, string message)
    {
        TestApp.Start();
        var (_, model) = Choose(sau);

        Assert.Equal("False", model.InputEnabled);
        // The expected text is the localized message with "Saunummer" and the sow number put into
        // its first two placeholders.
        Assert.Contains(AppHost.Shown, s => s.Contains(string.Format(LocalizationResourceManager.GetValue(message), "Saunummer", sau)));
    }
}
