/*
 * Drives the drug book page: animals are added by number through Add, by scan through the camera
 * icon, or through the sow selector. Location, treatment, user and up to three drugs are then
 * picked on the page's controls, and the saved pending record is read back. Control finds each
 * control by a property it carries, searching the whole visual tree on every call.
 */
using DevExpress.Maui.Controls;
using DevExpress.Maui.Editors;
using zaldeTec.Controls;
using zaldeTec.Resources.Languages;
using zaldeTec.SubViews;
using zaldeTec.ViewModels;
using zaldeTec.Views;

namespace zaldeTec.Tests;

public class ArzneibuchTests
{
    [Fact]
    public void TreatmentOfTwoSowsIsRecordedWithThreeDrugs()
    {
        TestApp.Start();
        var page = TestApp.Open<Arzneibuch>("ButtonArzneibuch");
        var model = (ArzneibuchViewModel)page.BindingContext;

        Add(model, "1101");
        // The start icon opens the camera, and the test requires Scan to return true, which adds
        // sow 1302 as the second list entry.
        Control<Button>(page, b => b.AutomationId == "StartIcon").SendClicked();
        Assert.True(AppHost.Scan("1302"));
        Assert.Equal(2, Control<CollectionView>(page, c => c.HeaderTemplate != null).ItemsSource.Cast<object>().Count());
        Control<AutoComplete>(page, c => c.LabelText == AppResources.Arzneibuch_Label_Standort).Select("2 - Wartestall");
        // The treatment item is code and text split by a colon; only "MMA" reaches Para10.
        Control<ComboBoxEdit>(page, c => c.LabelText == AppResources.Arzneibuch_Label_Behandlung).SelectedItem = "MMA:MMA Behandlung";
        Control<AutoComplete>(page, c => c.LabelText == AppResources.Arzneibuch_Label_Anwender).Select("3 - Tierarzt Weber");

        // the Arznei button opens the drug popup and shows the stock (arz3: Menge - Verbrauch)
        Control<Button>(page, b => b.Text == AppResources.Arzneibuch_Button_Arznei).SendClicked();
        var popup = Control<DXPopup>(page, p => p.Content is ScrollView);
        Assert.True(popup.IsOpen);
        // One line per drug, each ending with a newline.
        Assert.Equal("AMOX: 190ml" + Environment.NewLine + "OXY: 86ml" + Environment.NewLine, model.ArzneiText);
        Control<ComboBoxEdit>(page, c => c.LabelText == AppResources.Arzneibuch_Label_Arznei3).SelectedItem = "META:Metacam 20 mg/ml";
        model.Mt3 = "2";
        model.Bel3 = "R1002";
        Control<Button>(page, b => b.Text == AppResources.Arzneibuch_Button_Schliessen).SendClicked();
        Assert.False(popup.IsOpen);
        // After Metacam is chosen and the popup is closed, its stock joins the text.
        Assert.Contains("META: 75ml", model.ArzneiText);

        model.ButtonSpeichernCommand.Execute(null);

        var r = Assert.Single(TestApp.Records("Arznei"));
        // Para6 joins the sow numbers with a space and Para7 is their count, 2; location and user
        // are stored only as the code before " - ".
        Assert.Equal(new[] { "1", DateTime.Now.ToString("dd.MM.yyyy"), "2", "1101 1302", "2", "2", "", "MMA", "5", "", "3" },
                     new[] { r.Para3, r.Para4, r.Para5, r.Para6, r.Para7, r.Para8, r.Para9, r.Para10, r.Para11, r.Para12, r.Para13 });
        // Three drug slots of five fields each run from Para14 to Para28; the third holds META,
        // Mt3's "2" and, last, Bel3's receipt number.
        Assert.Equal(new[] { "AMOX", "", "1", "1", "", "OXY", "", "1", "1", "", "META", "2", "1", "3", "R1002" },
                     new[] { r.Para14, r.Para15, r.Para16, r.Para17, r.Para18, r.Para19, r.Para20, r.Para21, r.Para22, r.Para23,
                             r.Para24, r.Para25, r.Para26, r.Para27, r.Para28 });
        Assert.Contains(AppHost.Shown, s => s.Contains("Die Daten wurden gespeichert."));
    }

    [Fact]
    public void AnimalsWithoutIdentAreCountedByTheTypedCount()
    {
        TestApp.Start();
        var page = TestApp.Open<Arzneibuch>("ButtonArzneibuch");
        var model = (ArzneibuchViewModel)page.BindingContext;

        // With this animal kind selected, free text such as "Abteil 3" is accepted as an entry and
        // a count field appears.
        Control<ComboBoxEdit>(page, c => c.LabelText == AppResources.Allgemein_TierArt).SelectedValue = 4;
        Add(model, "Abteil 3");
        model.AnzahlInput = "12";
        Assert.True(model.AnzahlVisible);
        model.ButtonSpeichernCommand.Execute(null);

        var r = Assert.Single(TestApp.Records("Arznei"));
        // Para7 takes the typed 12 rather than the list length of 1, and Para3 is "0" where the
        // sow test had "1".
        Assert.Equal(new[] { "0", "Abteil 3", "12" }, new[] { r.Para3, r.Para6, r.Para7 });
    }

    [Theory]
    [InlineData("9999", "Kein Tier mit Saunummer 9999 gefunden.")]
    [InlineData("1101", "Saunummer 1101 ist bereits in der Liste.")]
    public void AnAnimalIsAddedOnlyOnceAndOnlyWhenKnown(string number, string message)
    {
        TestApp.Start();
        var model = (ArzneibuchViewModel)TestApp.Open<Arzneibuch>("ButtonArzneibuch").BindingContext;
        Add(model, "1101");

        Add(model, number);

        Assert.Contains(AppHost.Shown, s => s.Contains(message));
        // Either refusal leaves the list at its one entry.
        Assert.Equal("1101", Assert.Single(model.Sauenliste).Sau);
    }

    [Fact]
    public void ARemovedSowStoredWithSpacesLeavesTheList()
    {
        TestApp.Start();
        var page = TestApp.Open<Arzneibuch>("ButtonArzneibuch");
        var model = (ArzneibuchViewModel)page.BindingContext;
        var editor = Control<SelectSau>(page, _ => true).FindByName<AutoCompleteEdit>("autoComplete");

        // sow 1601 is stored as " 1601 "; the list offers it so
        editor.Text = "1601";
        // The sow is added through the selector's editor by selecting the padded text, not through
        // Add.
        editor.SelectItem(" 1601 ");
        Add(model, "1101");
        model.DeleteCommand.Execute(model.Sauenliste.First(s => s.Sau.Trim() == "1601"));
        editor.Text = "1601";
        editor.SelectItem(" 1601 ");

        // Re-adding after removal must not count as a duplicate; the list holds 1101 and 1601 in
        // that order, and the record stores the trimmed number.
        Assert.DoesNotContain(AppHost.Shown, s => s.Contains("ist bereits in der Liste"));
        Assert.Equal(2, model.Sauenliste.Count);
        model.ButtonSpeichernCommand.Execute(null);
        Assert.Equal("1101 1601", Assert.Single(TestApp.Records("Arznei")).Para6);
    }

    static void Add(ArzneibuchViewModel model, string number)
    {
        model.TierNrSelect = number;
        model.SubmitCommand.Execute(null);
    }

    /// <summary>
    /// First throws when nothing matches, so a changed label or caption fails here.
    /// </summary>
    static T Control<T>(Page page, Func<T, bool> match) => page.GetVisualTreeDescendants().OfType<T>().First(match);
}
