/*
 * Tests the sow information page end to end. Each test starts the app on a fresh sample farm,
 * opens TierInfo from the start page or from another screen's info button, and picks a sow in the
 * selector. It then checks the TierInfoViewModel bound to the page. Tap depends on a prior Choose,
 * because it looks the litter up in the WurfDaten list that the selection fills. Covered are the
 * header data and averages, the litter popup, the table templates, and the saved table/chart
 * switch.
 */
using DevExpress.Maui.Controls;
using DevExpress.Maui.Editors;
using zaldeTec.Models;
using zaldeTec.Resources.Languages;
using zaldeTec.SubViews;
using zaldeTec.ViewModels;
using zaldeTec.Views;

namespace zaldeTec.Tests;

public class TierInfoTests
{
    // Opens TierInfo from the start page and chooses the sow in its selector.
    static (TierInfo Page, TierInfoViewModel Model) ShowSow(string sau)
    {
        // Start deletes and rewrites this process's data folder, so each test sees only the sample
        // farm and none of an earlier test's records or settings.
        TestApp.Start();
        var page = TestApp.Open<TierInfo>("ButtonTierInfo");
        Choose(page, sau);
        return (page, (TierInfoViewModel)page.BindingContext);
    }

    static void Choose(TierInfo page, string sau)
    {
        var editor = page.FindByName<SelectSau>("entry").FindByName<AutoCompleteEdit>("autoComplete");
        // Setting the text and then selecting the item mirrors a user typing the number and
        // picking the suggestion.
        editor.Text = sau;
        editor.SelectItem(sau);
    }

    /// <summary>
    /// Single throws unless the shown sow has exactly one litter with that number; selecting the
    /// row is what opens the litter popup.
    /// </summary>
    static void Tap(TierInfo page, int belNr) =>
        page.FindByName<CollectionView>("collectionView").SelectedItem = ((TierInfoViewModel)page.BindingContext).WurfDaten.Single(w => w.BelNr == belNr);

    [Fact]
    public void ChosenSowShowsItsDataLittersAndAverages()
    {
        // sow 1201: weaned 5 days ago, 3 litters (live born 15/11/12, weaned 13/10/10, suckling days 27/28/28)
        var (_, model) = ShowSow("1201");

        Assert.Equal(("1201", "DLxDE", "27609121201", "abgesetzt", "5"), (model.TierNr, model.Herkunft, model.Ident, model.Status, model.Tage));
        Assert.Equal("1,9 Jahre", model.Alter);
        Assert.Equal("Deckstall", model.Standort);
        Assert.Equal("ampel_ro_ge.png", model.AmpelSource);
        DateTime mated = DateTime.Today.AddDays(-148);          // the current litter's group
        Assert.Equal($"{mated:yyyy}{System.Globalization.ISOWeek.GetWeekOfYear(mated)}", model.Gruppe);
        // Litters are listed newest first, so the live-born counts 15/11/12 of litters 1-3 appear
        // reversed.
        Assert.Equal(new[] { 3, 2, 1 }, model.WurfDaten.Select(w => w.BelNr));
        Assert.Equal(new[] { 12, 11, 15 }, model.WurfDaten.Select(w => w.Lgf));
        // Live born 15+11+12 = 38 over 3 litters, about 12.667, compared to three decimals.
        Assert.Equal(38 / 3.0, model.AverageLGF, 3);
        Assert.Equal(33 / 3.0, model.AverageAGF, 3);
        // Suckling days 27+28+28 = 83 over 3 litters, about 27.667.
        Assert.Equal(83 / 3.0, model.AverageAU, 3);
    }

    [Fact]
    public void TappedLitterShowsItsDetails()
    {
        var (page, model) = ShowSow("1201");

        Tap(page, 1);

        Assert.True(page.FindByName<DXPopup>("PopUpWurfInfo").IsOpen);
        Assert.Equal("1", model.Belegungnummer);
        Assert.EndsWith(" (115)", model.Wurfdatum);
        Assert.EndsWith(" (27)", model.Absetzdatum);
        Assert.Equal(("40123", "12", ""), (model.Eber1, model.EberHerkunft1, model.Eber2));
        Assert.Equal(("15", "1", "2", "13"), (model.LebendGeborene, model.TotGeborene, model.Verluste, model.AbgesetzteFerkel));
        Assert.Equal(("Gute Duldung", "", "Gute Kondition"), (model.KommentarBelegen1, model.KommentarAbferkeln1, model.KommentarAbsetzen1));

        // the same litter number of the next sow shows that sow's litter
        Choose(page, "1401");
        Tap(page, 1);
        Assert.Equal(("1", "11", "40456"), (model.Belegungnummer, model.LebendGeborene, model.Eber1));
    }

    [Fact]
    public void LitterTableShowsEachLitterUnderTheColumnTitles()
    {
        var (page, model) = ShowSow("1201");
        var list = page.FindByName<CollectionView>("collectionView");

        // The row is built straight from the item template and bound to the newest litter (number
        // 3), so its labels read live 12, weaned 10 and 28 suckling days.
        var row = (View)list.ItemTemplate.CreateContent();
        var litter = model.WurfDaten.First();
        row.BindingContext = litter;
        Assert.Equal(new[] { "3", $"{litter.Datetime:dd.MM.yy}", $"{litter.Wurfdatum:dd.MM.yy}", "12", $"{litter.Absetzdatum:dd.MM.yy}", "10", "28" },
            row.GetVisualTreeDescendants().OfType<Label>().Select(l => l.Text));
        Assert.Equal(new[] { AppResources.TierInfo_Wurfdaten_Nr, AppResources.TierInfo_Wurfdaten_Belegdatum, AppResources.TierInfo_Wurfdaten_Wurfdatum,
                AppResources.TierInfo_Wurfdaten_Lebend, AppResources.TierInfo_Wurfdaten_Absetzdatum, AppResources.TierInfo_Wurfdaten_Ab, AppResources.TierInfo_Wurfdaten_Au },
            ((View)list.HeaderTemplate.CreateContent()).GetVisualTreeDescendants().OfType<Label>().Select(l => l.Text));
    }

    [Fact]
    public void SwitchingTableAndChartIsSaved()
    {
        var (page, model) = ShowSow("1201");
        Assert.True(model.WurfDatenVisible);

        // Single fails if the page ever holds more than one image button; this one toggles between
        // table and chart.
        page.GetVisualTreeDescendants().OfType<ImageButton>().Single().SendClicked();

        Assert.True(model.TableIsVisible);
        Assert.False(model.WurfDatenVisible);
        // The choice is stored in the settings database under ViewModeTierInfo, where the page can
        // read it back.
        Assert.Equal("Tabelle", TestApp.Setting("ViewModeTierInfo"));
    }

    [Theory]
    [InlineData("ButtonBelegen", "SaunummerText", "1201")]
    [InlineData("ButtonTKBrunst", "entry", "1301")]
    public void InfoButtonOpensTierInfoForTheShownSow(string button, string selectorName, string sau)
    {
        TestApp.Start();
        TestApp.StartButton(button).SendClicked();
        var selector = AppHost.CurrentPage.FindByName<SelectSau>(selectorName);
        var editor = selector.FindByName<AutoCompleteEdit>("autoComplete");
        editor.Text = sau;
        editor.SelectItem(sau);

        // The selector's info button is found by its text "i".
        selector.GetVisualTreeDescendants().OfType<Button>().Single(b => b.Text == "i").SendClicked();

        var info = Assert.IsType<TierInfo>(AppHost.CurrentPage);
        Assert.Equal(sau, ((TierInfoViewModel)info.BindingContext).TierNr);
    }
}
