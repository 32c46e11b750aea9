/*
 * Each test opens TierInfo from the start page and works on its SelectSau. It types into the inner
 * AutoCompleteEdit to get drop-down items, switches the id kind with "comboboxart", scans a tag,
 * or presses Return or the submit icon. It then checks what TierInfoViewModel has loaded.
 */
using DevExpress.Maui.Editors;
using zaldeTec.Models;
using zaldeTec.Resources.Languages;
using zaldeTec.SubViews;
using zaldeTec.ViewModels;
using zaldeTec.Views;

namespace zaldeTec.Tests;

// The sow selector, tested on TierInfo as the start page opens it.
public class SelectSauTests
{
    /// <summary>
    /// Returns the selector, its inner editor and the page's view model.
    /// </summary>
    static (SelectSau Selector, AutoCompleteEdit Editor, TierInfoViewModel Model) OpenTierInfo()
    {
        TestApp.Start();
        var page = TestApp.Open<TierInfo>("ButtonTierInfo");
        var selector = page.FindByName<SelectSau>("entry");
        return (selector, selector.FindByName<AutoCompleteEdit>("autoComplete"), (TierInfoViewModel)page.BindingContext);
    }

    [Fact]
    public void TypedPartOffersMatchingNumbersAndTheChosenSowLoads()
    {
        var (_, editor, model) = OpenTierInfo();

        // A typed prefix offers every sow number starting with it. "130" gives 1301 through 1304.
        editor.Text = "130";

        Assert.Equal(new object[] { "1301", "1302", "1303", "1304" }, editor.DropDownItems);
        editor.SelectItem("1302");
        Assert.Equal("1302", model.TierNr);
        Assert.Equal("belegt", model.Status);
    }

    [Fact]
    public void ChangingTheIdKindReloadsTheListAndIsSaved()
    {
        var (selector, editor, _) = OpenTierInfo();

        // Index 1 stores "Ident" under SelectBoxTierArt. The list then holds idents, so "1201"
        // only matches 27609121201.
        selector.FindByName<ComboBoxEdit>("comboboxart").SelectedIndex = 1;
        editor.Text = "1201";

        Assert.Equal("Ident", TestApp.Setting("SelectBoxTierArt"));
        Assert.Equal(new object[] { "27609121201" }, editor.DropDownItems);
    }

    [Fact]
    public void ScannedTransponderIsCutAndTheSowLoads()
    {
        var (selector, editor, model) = OpenTierInfo();
        selector.FindByName<ComboBoxEdit>("comboboxart").SelectedIndex = 3;
        // a tag of the RFID length from the settings, with the sow's transponder 8301 where the settings cut it
        string tag = ("8301".PadLeft(TabViewEinstellungModel.RFIDBeginn - 1 + 4, '0')).PadRight(TabViewEinstellungModel.RFIDStellen, '0');

        // The tag built above sets the transponder so that its digits start at RFIDBeginn. For a
        // start of 19, "8301" is padded to 22 characters, 18 zeros followed by 8301, and then
        // filled with zeros to RFIDStellen.
        editor.GetVisualTreeDescendants().OfType<Button>().Single(b => b.AutomationId == "StartIcon").SendClicked();
        // Scan reports whether the open scanner took the tag.
        Assert.True(AppHost.Scan(tag));

        // The selector shows the transponder cut out of the tag, and the sow it belongs to, 1301,
        // loads.
        Assert.Equal("8301", model.TierNrSelect);
        Assert.Equal("1301", model.TierNr);
        // the scanner popup closed and released the camera view
        Assert.Null(selector.FindByName<ContentView>("scannerContainer").Content);
    }

    [Fact]
    public void ReturnLoadsTheTypedSowAndReportsAnUnknownOne()
    {
        var (_, editor, model) = OpenTierInfo();
        var entry = editor.GetVisualTreeDescendants().OfType<Entry>().Single();

        editor.Text = "1201";
        // SendCompleted acts like pressing Return in the entry.
        entry.SendCompleted();
        Assert.Equal("1201", model.TierNr);

        editor.Text = "9999";
        entry.SendCompleted();
        Assert.Contains($"Alert: {AppResources.Allgemein_Fehler}! | Kein Tier mit Saunummer 9999 gefunden. [OK]", AppHost.Shown);
        // An unknown number clears TierNr instead of keeping the sow that was loaded before.
        Assert.Equal("", model.TierNr);
    }

    [Fact]
    public void UnknownNumberIsReportedAndNothingLoads()
    {
        var (_, editor, model) = OpenTierInfo();

        editor.Text = "9999";
        editor.GetVisualTreeDescendants().OfType<Button>().Single(b => b.AutomationId == "SubmitIcon").SendClicked();

        Assert.Contains($"Alert: {AppResources.Allgemein_Fehler}! | Kein Tier mit Saunummer 9999 gefunden. [OK]", AppHost.Shown);
        Assert.Equal("", model.TierNr);
        // The litter data stays empty as well.
        Assert.Empty(model.WurfDaten);
    }
}
