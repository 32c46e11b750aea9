/*
 * Drives the mating page through its sow selector, boar field, camera and view model, then reads
 * back the single pending record. ChooseSow starts the app and selects a sow as a user would;
 * EnterBoar types a boar and presses Return, which fills origin, station and kind from the boar
 * tables. Tests cover which fields a save writes, how the group is formed from the date, date
 * reading under another culture, and the sows that are refused.
 */
using System.Globalization;
using DevExpress.Maui.Editors;
using ZXing.Net.Maui.Controls;
using zaldeTec.Resources.Languages;
using zaldeTec.SubViews;
using zaldeTec.ViewModels;
using zaldeTec.Views;

namespace zaldeTec.Tests;

public class BelegenTests
{
    // Opens Belegen from the start page and chooses the sow in its selector.
    static (Belegen Page, BelegenViewModel Model) ChooseSow(string sau)
    {
        // ChooseSow starts the app itself, so tests that use it do not call TestApp.Start first.
        TestApp.Start();
        var page = TestApp.Open<Belegen>("ButtonBelegen");
        Choose(page, sau);
        return (page, (BelegenViewModel)page.BindingContext);
    }

    static void Choose(Belegen page, string sau)
    {
        var editor = page.FindByName<SelectSau>("SaunummerText").FindByName<AutoCompleteEdit>("autoComplete");
        editor.Text = sau;
        // Typing the text and then selecting the matching item is how the selector takes a sow;
        // Return alone is tested separately below.
        editor.SelectItem(sau);
    }

    // Types a boar number into the boar field and presses Return.
    static void EnterBoar(Belegen page, string eber)
    {
        var field = page.FindByName<AutoCompleteEdit>("EberNrText");
        field.Text = eber;
        // SendCompleted on the inner entry acts as Return, which looks the boar up.
        field.GetVisualTreeDescendants().OfType<Entry>().Single().SendCompleted();
    }

    [Fact]
    public void MatingIsSavedAsOneRecordAndTheFieldsAreCleared()
    {
        // sow 1201 (DSaID 3), weaned: first service
        var (page, model) = ChooseSow("1201");
        Assert.Equal("True", model.InputEnabled);
        Assert.Equal("Belegaktionen: 1", model.AnzahlBelegaktion);
        string gruppe = model.Gruppe;

        EnterBoar(page, "40456");               // a KB boar first, corrected before saving: its KB marks go
        EnterBoar(page, "701");                 // own boar: origin and kind from valtedor_StammEber
        model.BesStat = "3";
        model.Anzahl = "2";
        model.SelectedKBTechniker = "2 - Schmidt";
        model.SelectedKommentar1 = "1 - Gute Duldung";
        model.SelectedKommentar2 = "3";
        TestApp.Type(TestApp.Field(page, AppResources.Belegen_Label_Bucht), "2");
        TestApp.Type(TestApp.Field(page, AppResources.Belegen_Label_Bemerkung), "lahmt leicht");
        model.ButtonSpeichernCommand.Execute(null);

        var r = Assert.Single(TestApp.Records("Belegen"));
        Assert.Equal(("0", "3", DateTime.Today.ToString("dd.MM.yyyy")), (r.Para3, r.Para4, r.Para5));
        // Empty Para33 and "0" in Para36 show the earlier KB boar's marks were dropped; with 40456
        // kept they hold its scan code and "10".
        Assert.Equal(("701", "3", "2", "8", "2", "", "0"), (r.Para6, r.Para7, r.Para8, r.Para9, r.Para10, r.Para33, r.Para36));
        // The two comments are saved as their codes "1" and "3", next to the group read before
        // saving.
        Assert.Equal((gruppe, "2", "2", "1", "3", "lahmt leicht"), (r.Para21, r.Para22, r.Para23, r.Para29, r.Para30, r.Para31));
        Assert.Null(r.Para11);
        Assert.Contains($"Alert: OK! | {AppResources.Allgemein_Info_Datengespeichert} [OK]", AppHost.Shown);
        // After saving, the sow number and comments are cleared and input stays off until a sow is
        // chosen again.
        Assert.Equal(("", "False", "", ""), (model.TierNrSelect, model.InputEnabled, model.SelectedKommentar1, model.SelectedKommentar2));
    }

    // The group is the year of the mating week (four days or more in that year) and the week's number.
    [Fact]
    public void MatingGroupTakesTheYearOfItsWeek()
    {
        var (page, model) = ChooseSow("1201");
        var datum = page.GetVisualTreeDescendants().OfType<Controls.DateSelect>().Single();
        var gruppe = TestApp.Field(page, AppResources.Belegen_Label_Gruppe);

        // Worked: 30.12.2024 is a Monday, so its week has four days in 2025 and is week 1, giving
        // "20251" with no zero padding; 01.01.2021 is a Friday, so it lies in week 53 of 2020.
        datum.EntryText = "30.12.2024";
        Assert.Equal("20251", gruppe.Text);
        datum.EntryText = "01.01.2021";
        Assert.Equal("202053", gruppe.Text);
        datum.EntryText = "15.06.2022";
        Assert.Equal("202224", gruppe.Text);
    }

    [Fact]
    public void KbBoarFillsOriginStationAndScanCode()
    {
        var (page, model) = ChooseSow("1202");

        EnterBoar(page, "40456");
        model.ButtonSpeichernCommand.Execute(null);

        // Origin, station and kind are shown as list entries, while the record keeps only their
        // codes.
        Assert.Equal(("12 - Pi", "2 - Station Süd", "1 - KB"), (model.SelectedHerkunft, model.BesStat, model.SelectedBesArt));
        var r = Assert.Single(TestApp.Records("Belegen"));
        Assert.Equal(("40456", "2", "1", "12", "4045678901234567", "10"), (r.Para6, r.Para7, r.Para8, r.Para9, r.Para33, r.Para36));
    }

    [Fact]
    public void ScannedKbBoarBarcodeFillsTheBoarAndReleasesTheCamera()
    {
        var (page, model) = ChooseSow("1202");

        // the boar field's barcode icon opens the camera; the sperm tube of KB boar 40456 carries its whole scan code
        page.FindByName<AutoCompleteEdit>("EberNrText").GetVisualTreeDescendants().OfType<Button>().Single(b => b.AutomationId == "StartIcon").SendClicked();
        // Pressing the icon puts a camera view into scannerContainer; once the scan is taken, the
        // container is emptied again.
        Assert.IsType<CameraBarcodeReaderView>(page.FindByName<ContentView>("scannerContainer").Content);
        Assert.True(AppHost.Scan("4045678901234567"));
        Assert.Null(page.FindByName<ContentView>("scannerContainer").Content);
        model.ButtonSpeichernCommand.Execute(null);

        var r = Assert.Single(TestApp.Records("Belegen"));
        // The scan code alone yields boar 40456 and the same origin and station as typing it.
        Assert.Equal(("40456", "2", "12", "4045678901234567", "10"), (r.Para6, r.Para7, r.Para9, r.Para33, r.Para36));
    }

    [Fact]
    public void MatingDateIsReadAsDayMonthYearOnAMonthFirstPhone()
    {
        TestApp.Start();
        // Set after Start so the page's date handling runs under a month-first culture.
        CultureInfo.CurrentCulture = new CultureInfo("en-US");     // a phone set to a month-first region
        var page = TestApp.Open<Belegen>("ButtonBelegen");
        var model = (BelegenViewModel)page.BindingContext;
        Choose(page, "1202");
        // Day 13 of last month: read month-first, 13 is no month, so a wrong parse cannot pass.
        DateTime date = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 13).AddMonths(-1);   // day 13: read month-first, no date

        page.GetVisualTreeDescendants().OfType<DatePicker>().Single().Date = date;
        EnterBoar(page, "701");
        model.ButtonSpeichernCommand.Execute(null);

        var r = Assert.Single(TestApp.Records("Belegen"));
        // The record keeps day.month.year whatever the phone's region.
        Assert.Equal(date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture), r.Para5);
    }

    [Fact]
    public void ReturnInTheSowFieldLoadsTheSow()
    {
        TestApp.Start();
        var page = TestApp.Open<Belegen>("ButtonBelegen");
        var editor = page.FindByName<SelectSau>("SaunummerText").FindByName<AutoCompleteEdit>("autoComplete");

        editor.Text = "1201";
        // Return without picking from the list must load the sow just as selecting does.
        editor.GetVisualTreeDescendants().OfType<Entry>().Single().SendCompleted();

        var model = (BelegenViewModel)page.BindingContext;
        Assert.Equal(("True", "Belegaktionen: 1"), (model.InputEnabled, model.AnzahlBelegaktion));
    }

    [Fact]
    public void SowWithThreeServicesIsRefused()
    {
        // sow 1303 was served three times two days ago (valtedor_bel); sow 1201 was shown before
        var (page, model) = ChooseSow("1201");
        // Input was on for 1201; choosing 1303 must raise the error alert and turn it off again.
        Choose(page, "1303");

        Assert.Contains($"Alert: {AppResources.Allgemein_Fehler} | {AppResources.Belegen_Info_AnzahlDrei} [OK]", AppHost.Shown);
        Assert.Equal("False", model.InputEnabled);
    }
}
