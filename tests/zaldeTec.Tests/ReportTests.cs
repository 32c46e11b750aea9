/*
 * Tests the report page's three grids: mated, suckling and weaned sows. Rows are read from each
 * grid's ItemsSource as valtedor_Report items. To press a row's buttons, the grid's template cell
 * is built by hand for that row, and the test then checks which page opened and which sow it
 * loaded. The days a mated sow waits before she is due come from
 * TabViewEinstellungModel.AnzahlTageBelegt.
 */
using DevExpress.Maui.DataGrid;
using zaldeTec.Models;
using zaldeTec.ViewModels;
using zaldeTec.Views;

namespace zaldeTec.Tests;

public class ReportTests
{
    static List<valtedor_Report> Rows(Report page, string grid) =>
        ((IEnumerable<valtedor_Report>)page.FindByName<DataGridView>(grid).ItemsSource).ToList();

    // A button of the template column's cell for a row, as the grid makes the cell.
    static Button CellButton(Report page, string grid, string sau, string text)
    {
        var view = page.FindByName<DataGridView>(grid);
        // Each call creates fresh content from the only TemplateColumn's DisplayTemplate. Wrapping
        // the row in CellData lets the cell's bindings resolve the same way they do inside the
        // grid.
        var cell = (Layout)view.Columns.OfType<TemplateColumn>().Single().DisplayTemplate.CreateContent();
        cell.BindingContext = new CellData(Rows(page, grid).Single(r => r.Sau == sau));
        return cell.Children.OfType<Button>().Single(b => b.Text == text);
    }

    [Fact]
    public void TabsListTheDueSowsLongestFirst()
    {
        TestApp.Start();
        var page = TestApp.Open<Report>("ButtonReport");

        // 1303 (2 days mated), 1402 (8 days suckling), 1202 (1 day weaned) are not due yet; 1403 is a nurse sow
        Assert.Equal(new[] { "1304 112", "1301 40", "1302 25" }, Rows(page, "dataGridViewBelegt").Select(r => r.Sau + " " + r.StatusTage));
        // Only sow 1401 is due among the suckling sows, with 25 days.
        Assert.Equal(new[] { "1401 25" }, Rows(page, "dataGridViewFerkel").Select(r => r.Sau + " " + r.StatusTage));
        // Only sow 1201 is due among the weaned sows, with 5 days.
        Assert.Equal(new[] { "1201 5" }, Rows(page, "dataGridViewAbgesetzt").Select(r => r.Sau + " " + r.StatusTage));
    }

    [Fact]
    public void DaysComeFromTheSettings()
    {
        TestApp.Start();
        // AnzahlTageBelegt is static and shared by all tests. It is saved here and restored in
        // finally.
        var days = TabViewEinstellungModel.AnzahlTageBelegt;
        try
        {
            // With "2", sow 1303 (mated 2 days) becomes due. She has the fewest days, so she is
            // listed last.
            TabViewEinstellungModel.AnzahlTageBelegt = "2";
            var page = TestApp.Open<Report>("ButtonReport");

            Assert.Equal("1303", Rows(page, "dataGridViewBelegt").Last().Sau);
        }
        finally
        {
            TabViewEinstellungModel.AnzahlTageBelegt = days;
        }
    }

    // The next step of each tab opens its page with the row's sow loaded.
    [Theory]
    [InlineData("dataGridViewBelegt", "1304", "Abferkeln", 8)]
    [InlineData("dataGridViewFerkel", "1401", "Absetzen", 9)]
    [InlineData("dataGridViewAbgesetzt", "1201", "Belegen", 3)]
    public void NextStepButtonOpensItsPageWithTheSow(string grid, string sau, string button, int dsaId)
    {
        TestApp.Start();
        var page = TestApp.Open<Report>("ButtonReport");

        // SendClicked raises the button's Clicked event, as a tap would.
        CellButton(page, grid, sau, button).SendClicked();

        // The page that opens has the same type name as the button text.
        Assert.Equal(button, AppHost.CurrentPage.GetType().Name);
        // Each target page has its own view model type, so the model is read through dynamic. The
        // sow number and the database key are compared.
        dynamic model = AppHost.CurrentPage.BindingContext;
        Assert.Equal((sau, dsaId), ((string)model.TierNrSelect, (int)model._DsaId));
    }

    [Theory]
    [InlineData("dataGridViewBelegt", "1301")]
    [InlineData("dataGridViewFerkel", "1401")]
    [InlineData("dataGridViewAbgesetzt", "1201")]
    public void AbgangButtonOpensSaudatenWithTheSow(string grid, string sau)
    {
        TestApp.Start();
        var page = TestApp.Open<Report>("ButtonReport");

        CellButton(page, grid, sau, "Abgang").SendClicked();

        var model = (SaudatenViewModel)Assert.IsType<Saudaten>(AppHost.CurrentPage).BindingContext;
        // InputEnabled is a string, so an editable page shows "True".
        Assert.Equal((sau, "True"), (model.TierNr, model.InputEnabled));
    }

    [Fact]
    public void StartPageOpensBlitzerfassung()
    {
        TestApp.Start();

        // Has no assert of its own. It relies on TestApp.Open to reach Blitzerfassung from the
        // start-page button.
        TestApp.Open<Blitzerfassung>("ButtonBlitzerfassung");
    }
}
