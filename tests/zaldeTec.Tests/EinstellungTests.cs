/*
 * Drives the settings page the way a user would and checks what is saved. Each test first calls
 * TestApp.Start(). It then opens the page from the start page, sets values on
 * TabViewEinstellungViewModel, and runs one of the two save commands. Results are checked in three
 * places: the stored settings read through TestApp.Setting, the static fields of
 * TabViewEinstellungModel, and a freshly opened page. Reopen only works while the settings page is
 * the current page, so it comes after saving.
 */
using DevExpress.Maui.Editors;
using zaldeTec.Models;
using zaldeTec.Resources.Languages;
using zaldeTec.ViewModels;
using zaldeTec.Views;

namespace zaldeTec.Tests;

public class EinstellungTests
{
    /// <summary>
    /// Presses the start-page button "ButtonEinstellung" through TestApp.Open and casts the page's
    /// BindingContext. The cast throws if the page is bound to another type.
    /// </summary>
    static TabViewEinstellungViewModel OpenSettings() =>
        (TabViewEinstellungViewModel)TestApp.Open<TabViewEinstellung>("ButtonEinstellung").BindingContext;

    /// <summary>
    /// Both sides are typed object, so == compares references. The combo is found because its
    /// ItemsSource is that very list object. Single throws when no combo, or more than one, is
    /// bound to it.
    /// </summary>
    static ComboBoxEdit Combo(Page page, object items) =>
        page.GetVisualTreeDescendants().OfType<ComboBoxEdit>().Single(c => c.ItemsSource == items);

    /// <summary>
    /// Pops the current page and opens settings again. The new page and view model then show what
    /// was saved, not values left over from the old model.
    /// </summary>
    static async Task<TabViewEinstellungViewModel> Reopen()
    {
        await AppHost.CurrentPage.Navigation.PopAsync();
        return OpenSettings();
    }

    [Fact]
    public async Task GeneralSettingsAreSavedAndShownAgain()
    {
        TestApp.Start();
        var model = OpenSettings();
        // Every value is set as a string, the way the entries bind it.
        model.RfidBegin = "19"; model.RfidLaenge = "6";
        model.ReportBisBelegt = "30";
        model.GruppeJahrWoche = true;
        model.SelectedWochentag = "Sonntag";
        model.Email = "hof@example.org"; model.EmailChecked = true;
        model.EberAutoNullen = false; model.RfidAutoNullen = true;

        await model.ButtonSpeichernAllgemeinCommand.ExecuteAsync(null);

        // The alert is recorded in AppHost.Shown as "Alert: title | message [button]".
        Assert.Contains("Alert: Erfolgreich | Die Einstellungen wurden gespeichert. [OK]", AppHost.Shown);
        // GruppeJahrWoche set to true is stored as "2" under BelegenGruppe. The other settings
        // keep the typed strings.
        Assert.Equal(("19", "6", "30", "2", "Sonntag", "hof@example.org"),
            (TestApp.Setting("RFIDBeginn"), TestApp.Setting("RFIDTiernrLaenge"), TestApp.Setting("AnzahlTageBelegt"),
             TestApp.Setting("BelegenGruppe"), TestApp.Setting("ErsterWochenTag"), TestApp.Setting("email")));
        // The two flags cross over: RfidAutoNullen is stored as "vornullen", and EberAutoNullen as
        // "vornullenbarcode".
        Assert.Equal(("True", "False"), (TestApp.Setting("vornullen"), TestApp.Setting("vornullenbarcode")));
        // Saving also updates the static model. RFIDBeginn and RFIDLaenge become the ints 19 and
        // 6, while AnzahlTageBelegt and BelegenGruppe stay strings.
        Assert.Equal((19, 6, "30", "2", true, false), (TabViewEinstellungModel.RFIDBeginn, TabViewEinstellungModel.RFIDLaenge,
            TabViewEinstellungModel.AnzahlTageBelegt, TabViewEinstellungModel.BelegenGruppe, TabViewEinstellungModel.vorNullen, TabViewEinstellungModel.vorNullenBarcode));

        var again = await Reopen();
        Assert.Equal(("19", "6", "30", true, "Sonntag", "hof@example.org", true),
            (again.RfidBegin, again.RfidLaenge, again.ReportBisBelegt, again.GruppeJahrWoche, again.SelectedWochentag, again.Email, again.EmailChecked));
        Assert.Equal((false, true), (again.EberAutoNullen, again.RfidAutoNullen));
    }

    [Theory]
    [InlineData("BVN", false, "10", "3", "6")]
    [InlineData("Benutzerdefiniert", true, "12", "2", "7")]
    public async Task BoarBarcodePresetGivesItsNumbersOrTheTypedOnes(string preset, bool typed, string stellen, string beginn, string laenge)
    {
        TestApp.Start();
        var page = TestApp.Open<TabViewEinstellung>("ButtonEinstellung");
        var model = (TabViewEinstellungViewModel)page.BindingContext;
        // The preset is picked on the combo itself, so the page's own selection handling runs. BVN
        // leaves CheckBoxEber false and saves its own 10/3/6. Benutzerdefiniert sets CheckBoxEber
        // to true.
        Combo(page, model.ItemSourceBarcodes).SelectedItem = preset;
        Assert.Equal(typed, model.CheckBoxEber);
        // Only the custom preset takes numbers typed by the user. The preset row's numbers are
        // what gets stored.
        if (typed)
            (model.EberStellen, model.EberBegin, model.EberLaenge) = (stellen, beginn, laenge);

        await model.ButtonSpeichernAllgemeinCommand.ExecuteAsync(null);

        Assert.Equal((preset, stellen, beginn, laenge), (TestApp.Setting("SelectedEberBarcode"),
            TestApp.Setting("BarcodeEberStelligkeit"), TestApp.Setting("BarcodeEberBeginn"), TestApp.Setting("BarcodeEberTiernrLaenge")));
    }

    // The numbers are read back at each start: a field that holds no number stores nothing.
    [Theory]
    [InlineData(nameof(TabViewEinstellungViewModel.EberLaenge), "acht")]
    [InlineData(nameof(TabViewEinstellungViewModel.RfidLaenge), "")]
    public async Task GeneralSettingsWithoutANumberAreNotSaved(string field, string text)
    {
        TestApp.Start();
        var model = OpenSettings();
        model.SelectedBarcodes = "Benutzerdefiniert";
        (model.EberStellen, model.EberBegin, model.EberLaenge) = ("12", "2", "7");
        model.RfidBegin = "19";
        // Sets the field named in the row by reflection, so one test covers both the boar length
        // and the RFID length. nameof keeps the names tied to real properties.
        typeof(TabViewEinstellungViewModel).GetProperty(field).SetValue(model, text);

        await model.ButtonSpeichernAllgemeinCommand.ExecuteAsync(null);

        // On failure the error title is shown with "!" appended.
        Assert.Contains($"Alert: {AppResources.Allgemein_Fehler}! | {AppResources.Allgemein_Info_Fehlerspeichern} [OK]", AppHost.Shown);
        // The whole save is refused. Even the valid RfidBegin "19" and the custom boar numbers
        // stay unstored.
        Assert.Equal((null, null, null), (TestApp.Setting("BarcodeEberTiernrLaenge"), TestApp.Setting("RFIDBeginn"), TestApp.Setting("RFIDTiernrLaenge")));
        var again = await Reopen();
        // With nothing stored, the reopened page shows DRATENOR, boar length "5" and RFID length
        // "4".
        Assert.Equal(("DRATENOR", "5", "4"), (again.SelectedBarcodes, again.EberLaenge, again.RfidLaenge));
    }

    [Fact]
    public async Task EnglishSwitchesTheTexts()
    {
        TestApp.Start();
        // The language switch changes global culture. The finally block sets it back to "de" so
        // later tests see German texts again.
        try
        {
            var model = OpenSettings();
            model.SelectedSprache = "Englisch";

            await model.ButtonSpeichernAllgemeinCommand.ExecuteAsync(null);

            // Choosing "Englisch" is stored as the culture name "en-GB". The success alert already
            // comes in English.
            Assert.Equal("en-GB", TestApp.Setting("language"));
            Assert.Contains("Alert: Success | The settings have been saved. [OK]", AppHost.Shown);
            AppHost.Start(AppHost.DataDirectory); // the app's next start, on the same data
            // After the restart the stored language applies to the start-page button and to the
            // settings title.
            Assert.Equal("Mating", TestApp.StartButton("ButtonBelegen").Text);
            Assert.Equal("Settings", TestApp.Open<TabViewEinstellung>("ButtonEinstellung").Title);
        }
        finally
        {
            LocalizationResourceManager.SetCulture("de");
        }
    }

    [Fact]
    public async Task BreedingSettingsChooseTheBreedingForm()
    {
        TestApp.Start();
        var page = TestApp.Open<TabViewEinstellung>("ButtonEinstellung");
        var model = (TabViewEinstellungViewModel)page.BindingContext;
        var ansicht = Combo(page, model.Ansicht);
        // By default the view combo stands on index 1, and the view model holds that index as the
        // string "1".
        Assert.Equal((1, "1"), (ansicht.SelectedIndex, model.SelectedIndexAnsicht));
        // The index is changed on the combo, and the binding carries it into SelectedIndexAnsicht.
        // "Männlich" is then saved as "m".
        ansicht.SelectedIndex = 3;
        model.AlterVon = "150"; model.AlterBis = "180";
        model.SelectedGeschlecht = "Männlich";

        await model.ButtonSpeichernZuchtCommand.ExecuteAsync(null);

        Assert.Equal(("3", "150", "180", "m"),
            (TestApp.Setting("AnsichtZucht"), TestApp.Setting("AlterStart"), TestApp.Setting("AlterEnde"), TestApp.Setting("Sex")));
        await page.Navigation.PopAsync();
        // With view 3 stored, the Zucht button is expected to open a ZuchtBZB page.
        TestApp.Open<ZuchtBZB>("ButtonZucht");
    }

    // The age bounds go into the breeding list's query and lookup: without a number nothing is stored, and Zucht still opens.
    [Fact]
    public async Task BreedingSettingsWithoutANumberAreNotSaved()
    {
        TestApp.Start();
        var page = TestApp.Open<TabViewEinstellung>("ButtonEinstellung");
        var model = (TabViewEinstellungViewModel)page.BindingContext;
        // An empty lower bound fails the save even though the upper bound "180" is a number.
        // Neither bound is stored.
        model.AlterVon = "";
        model.AlterBis = "180";

        await model.ButtonSpeichernZuchtCommand.ExecuteAsync(null);

        Assert.Contains($"Alert: {AppResources.Allgemein_Fehler}! | {AppResources.Allgemein_Info_Fehlerspeichern} [OK]", AppHost.Shown);
        Assert.Equal((null, null), (TestApp.Setting("AlterStart"), TestApp.Setting("AlterEnde")));
        await page.Navigation.PopAsync();
        // Nothing was stored, so Zucht opens ZuchtMini and still lists animal 276097001.
        var zucht = (ZuchtViewModel)TestApp.Open<ZuchtMini>("ButtonZucht").BindingContext;
        Assert.Contains("276097001", zucht.TierItemsZucht);
    }

    [Fact]
    public void SupportPasswordSendsBothDatabases()
    {
        TestApp.Start();
        var page = TestApp.Open<TabViewEinstellung>("ButtonEinstellung");
        var senden = page.FindByName<Button>("ButtonDatenbankSenden");
        // The send button stays hidden until the password entry holds the expected text.
        Assert.False(senden.IsVisible);

        page.FindByName<Entry>("Passwort").Text = "<SUPPORT_PASSWORD>";
        Assert.True(senden.IsVisible);
        senden.Command.Execute(null);

        // Both database files are shared together: the farm database first, then the settings
        // database.
        Assert.Equal(new[] { Constants.DatabasePath, Constants.DatabaseSettingsPath }, AppHost.SharedFiles);
    }
}
