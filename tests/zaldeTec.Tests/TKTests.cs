/*
 * Tests the pregnancy-check and heat page. A sow is chosen in one of its two SelectSau controls, a
 * result or symptom is checked by its localized radio-button label, and the tab's save command
 * runs. Each tab keeps one record per sow and day, "TK_Kontrolle" or "brunst", and a second save
 * replaces that record. The saved value shows again when the sow is chosen once more.
 */
using DevExpress.Maui.Controls;
using DevExpress.Maui.Editors;
using zaldeTec.Resources.Languages;
using zaldeTec.SubViews;
using zaldeTec.ViewModels;
using zaldeTec.Views;

namespace zaldeTec.Tests;

public class TKTests
{
    static AutoCompleteEdit Editor(TK page, string selector) =>
        page.FindByName<SelectSau>(selector).FindByName<AutoCompleteEdit>("autoComplete");

    /// <summary>
    /// Types the number first so the drop-down holds it, then selects it.
    /// </summary>
    static void Choose(TK page, string selector, string sau)
    {
        var editor = Editor(page, selector);
        editor.Text = sau;
        editor.SelectItem(sau);
    }

    static void Check(TK page, string label) =>
        page.GetVisualTreeDescendants().OfType<RadioButton>().Single(b => (string)b.Content == label).IsChecked = true;

    // Checks the result or symptom of the chosen sow and saves.
    static void Save(TK page, string label, System.Windows.Input.ICommand save)
    {
        Check(page, label);
        save.Execute(null);
    }

    [Fact]
    public void PregnancyCheckIsSavedAndASecondSaveForTheDateReplacesIt()
    {
        TestApp.Start();
        var page = TestApp.Open<TK>("ButtonTKBrunst");
        var model = (TKViewModel)page.BindingContext;

        Choose(page, "entry", "1301");
        Save(page, AppResources.TK_Label_Positiv, model.ButtonSpeichernCommand);
        // A positive result is stored as "1" in Para6.
        Assert.Equal("1", Assert.Single(TestApp.Records("TK_Kontrolle")).Para6);

        Choose(page, "entry", "1301");
        Assert.True(model.Positiv);             // the saved result is shown again
        Save(page, AppResources.TK_Label_Negativ, model.ButtonSpeichernCommand);

        var r = Assert.Single(TestApp.Records("TK_Kontrolle"));
        // After the negative check the same single record remains. It holds "0", sow 1301's key 5,
        // today, and the result "3".
        Assert.Equal(("0", "5", DateTime.Today.ToString("dd.MM.yyyy"), "3"), (r.Para3, r.Para4, r.Para5, r.Para6));
        Assert.Contains($"Alert: OK! | {AppResources.Allgemein_Info_Datengespeichert} [OK]", AppHost.Shown);
    }

    [Fact]
    public void HeatObservationIsSavedWithTheChosenSymptomAndASecondSaveForTheDateReplacesIt()
    {
        TestApp.Start();
        var page = TestApp.Open<TK>("ButtonTKBrunst");
        var model = (TKViewModel)page.BindingContext;
        // Index 1 is the heat tab, which uses the "entryRausche" selector.
        page.GetVisualTreeDescendants().OfType<TabView>().Single().SelectedItemIndex = 1;

        Choose(page, "entryRausche", "1302");
        Save(page, AppResources.TK_Label_Duldung, model.ButtonSpeichernRauscheCommand);
        // Standing heat (Duldung) is stored as "4".
        Assert.Equal("4", Assert.Single(TestApp.Records("brunst")).Para6);

        Choose(page, "entryRausche", "1302");
        Assert.True(model.Duldung);             // the saved symptom is shown again
        Save(page, AppResources.TK_Label_Roetung, model.ButtonSpeichernRauscheCommand);

        var r = Assert.Single(TestApp.Records("brunst"));
        // Redness (Rötung) replaces it as "3" in the one record for sow 1302, key 6.
        Assert.Equal(("6", DateTime.Today.ToString("dd.MM.yyyy"), "3"), (r.Para4, r.Para5, r.Para6));
    }

    [Theory]
    [InlineData("1101", "Allgemein_Info_Zuchtlaufer")]
    [InlineData("1201", "Allgemein_Info_Abgesetzt")]
    [InlineData("1401", "Allgemein_Info_Ferkelfuehrend")]
    [InlineData("1501", "Allgemein_Info_Abgegangen")]
    public void SowThatCannotBeCheckedIsRefused(string sau, string message)
    {
        TestApp.Start();
        var page = TestApp.Open<TK>("ButtonTKBrunst");
        // Choosing a valid sow first shows that refusing a sow also turns off input that was on.
        Choose(page, "entry", "1302");          // a sow that can be checked was shown before

        var editor = Editor(page, "entry");
        editor.Text = sau;
        editor.GetVisualTreeDescendants().OfType<Button>().Single(b => b.AutomationId == "SubmitIcon").SendClicked();

        // Each refusal fills its localized message with "Saunummer" and the typed number.
        Assert.Contains(AppHost.Shown, s => s.Contains(string.Format(LocalizationResourceManager.GetValue(message), "Saunummer", sau)));
        Assert.Equal("False", ((TKViewModel)page.BindingContext).InputEnabled);
    }
}
