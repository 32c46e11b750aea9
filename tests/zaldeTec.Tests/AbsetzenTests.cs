using zaldeTec.Data;
using zaldeTec.Resources.Languages;
using zaldeTec.ViewModels;
using zaldeTec.Views;

namespace zaldeTec.Tests;

public class AbsetzenTests
{
    // Opens Absetzen from the start page and chooses the sow as the sow picker does.
    static AbsetzenViewModel Choose(string sau) => Choose(TestApp.Open<Absetzen>("ButtonAbsetzen"), sau);

    static AbsetzenViewModel Choose(Absetzen page, string sau)
    {
        var model = (AbsetzenViewModel)page.BindingContext;
        model.TierNrSelect = sau;
        model.SubmitCommand.Execute(null);
        return model;
    }

    [Fact]
    public void WeaningIsSavedAsThePendingRecordBelegenLooksFor()
    {
        TestApp.Start();
        var page = TestApp.Open<Absetzen>("ButtonAbsetzen");
        var model = Choose(page, "1401");

        // sow 1401 farrowed 25 days ago with 14 born alive; the downloaded tables hold 2 losses and 2 transferred
        Assert.Equal((DateTime.Today.AddDays(-25).ToString("dd.MM.yyyy"), "25"), (model.WurfDt, model.Saeugetage));
        Assert.Equal(model.WurfDt, TestApp.Field(page, AppResources.Absetzen_Label_WurfDatum).Text);
        Assert.Equal(("14", "2", "2"), (model.FerkelGesamt, model.VerlusteGesamt, model.VersetzenGesamt));
        (model.SelectedAbgFerkel, model.SelectedWeiblich, model.SelectedKommentar1) = ("12", "6", "2");
        model.SubmitKommentar1Command.Execute(null);
        TestApp.Type(TestApp.Field(page, "Bemerkung"), "gesund");
        model.ButtonSpeichernCommand.Execute(null);

        Assert.Equal("", TestApp.Field(page, "Bemerkung").Text);
        var r = Assert.Single(TestApp.Records("Absetzen"));
        Assert.Equal(new[] { "0", "9", DateTime.Today.ToString("dd.MM.yyyy"), "12", "6", "2", "", "gesund" },
            new[] { r.Para3, r.Para4, r.Para5, r.Para6, r.Para7, r.Para8, r.Para9, r.Para10 });
        Assert.Equal("9", Assert.Single(TestApp.Records("Verluste")).Para4);
        Assert.Contains(AppHost.Shown, s => s.Contains(AppResources.Allgemein_Info_Datengespeichert));
        // what Belegen looks up before it lets a suckling sow be mated
        Assert.Single(new VorgaengeDatabase().GetItemAsync("Absetzen", "9"));
    }

    // Sow ids beyond 32767 occur on farms with a long history: 1402, the sow that took 1401's piglets, gets one.
    [Fact]
    public void TransferredPigletsShowTheNumberOfTheSowThatTookThem()
    {
        TestApp.Start();
        using (var db = new SQLite.SQLiteConnection(zaldeTec.Models.Constants.DatabasePath))
        {
            db.Execute("UPDATE valtedor_skSauen SET DSaID = ? WHERE DSaID = ?", 40000, 10);
            db.Execute("UPDATE valtedor_vers SET Vers1SauIntern = ? WHERE DSaID = ?", 40000, 9);
        }

        var model = Choose("1401");

        Assert.Equal("2", model.VersetzenGesamt);
        Assert.Contains(AbsetzenViewModel.aAbgang, a => a[0] == "Versetzen" && a[1] == "2" && a[2] == "1402" && a[3] == "40000");
    }

    [Fact]
    public void AllTenSavedAnomaliesAreWrittenAndReadBack()
    {
        TestApp.Start();
        var model = Choose("1403");
        // sow 1403's downloaded anomaly table fills all ten slots; the tenth is 4 of code 2
        model.ButtonSpeichernCommand.Execute(null);
        var r = Assert.Single(TestApp.Records("Anomalien"));
        Assert.Equal(("3", "3", "4", "2"), (r.Para21, r.Para22, r.Para23, r.Para24));

        // chosen again, the sow reads the ten from its pending record, and saving keeps them
        Choose(Assert.IsType<Absetzen>(AppHost.CurrentPage), "1403");
        model.ButtonSpeichernCommand.Execute(null);
        r = Assert.Single(TestApp.Records("Anomalien"));
        Assert.Equal(("3", "3", "4", "2"), (r.Para21, r.Para22, r.Para23, r.Para24));
    }

    [Theory]
    [InlineData("1101", "Allgemein_Info_Zuchtlaufer")]
    [InlineData("1201", "Allgemein_Info_Abgesetzt")]
    [InlineData("1301", "Allgemein_Info_Belegt")]
    [InlineData("1501", "Allgemein_Info_Abgegangen")]
    public void SowThatIsNotSucklingIsRefused(string sau, string message)
    {
        TestApp.Start();
        var model = Choose(sau);

        Assert.Equal("False", model.InputEnabled);
        Assert.Contains(AppHost.Shown, s => s.Contains(string.Format(LocalizationResourceManager.GetValue(message), "Saunummer", sau)));
    }
}
