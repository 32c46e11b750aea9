using zaldeTec.Controls;
using zaldeTec.Models;
using zaldeTec.Resources.Languages;
using zaldeTec.ViewModels;
using zaldeTec.Views;

namespace zaldeTec.Tests;

public class ZuchtTests
{
    static string Today => DateTime.Now.ToString("dd.MM.yyyy");

    // Sets the breeding form as the settings page saves it, has the app read the settings, and presses the Zucht button.
    static T OpenZucht<T>(string ansicht) where T : Page
    {
        TestApp.Start();
        var einstellung = new TabViewEinstellungModel();
        einstellung.saveEinstellung(TabViewEinstellungModel.DB_AnsichtZucht, ansicht);
        einstellung.setEinstellungen();
        return TestApp.Open<T>("ButtonZucht");
    }

    static ZuchtViewModel Model(Page page) => (ZuchtViewModel)page.BindingContext;

    // Chooses the animal by its IdentNr in the number field's list, picks technician 1, enters a weight.
    static ZuchtViewModel Choose(Page page, string ident, string gewicht = "105")
    {
        page.FindByName<AutoComplete>("TierNr").Select(ident);
        var techniker = page.FindByName<AutoComplete>("Techniker");
        techniker.Select(techniker.ItemsSource.Cast<string>().First());
        page.FindByName<InputField>("Gewicht").EntryText = gewicht;
        return Model(page);
    }

    static void Save(Page page) => page.FindByName<Button>("Save").SendClicked();

    [Fact]
    public void ChosenAnimalIsLoadedAndSavedAsOneElETierRecord()
    {
        var page = OpenZucht<ZuchtMini>("1");
        var model = Model(page);
        Assert.Equal(new[] { "276097001", "276097002", "276097003", "276097004" }, page.FindByName<AutoComplete>("TierNr").Suggestions);

        Choose(page, "276097001");
        Assert.Equal((Today, "8x6", "27609121401", "6", "6", "2"), (model.Testdatum, model.Herkunft, model.Mutter, model.ZiLi, model.ZiRe, model.VKOhrm));
        Assert.Equal(DateTime.Today.AddDays(-155).ToString("dd.MM.yyyy"), model.Wurf);
        page.FindByName<InputField>("Stülp").EntryText = "1";
        Save(page);

        var r = Assert.Single(TestApp.Records("ElETier"));
        Assert.Equal(new[] { "7001", "1", Today, "1", "276001", "2", "9701", "105", "6", "6", "1" },
            new[] { r.Para3, r.Para4, r.Para5, r.Para6, r.Para7, r.Para8, r.Para9, r.Para13, r.Para20, r.Para21, r.Para22 });
        Assert.Equal("2", TestApp.Setting("letzteVKOhrm"));
        Assert.Contains("Toast: Gespeichert", AppHost.Shown);
        Assert.Equal("Anzahl Tiere: 1", model.AnzahlTiere);

        // chosen again, the animal shows its record; saving replaces it
        Choose(page, "276097001", "110");
        Assert.Equal("1", model.Stülp);
        Save(page);
        Assert.Equal("110", Assert.Single(TestApp.Records("ElETier")).Para13);
    }

    // The forms differ in the measurements they take (x:Name of the field = the view model property, its Para in §3),
    // and Vorab records a preliminary test (Para4 "3").
    [Theory]
    [InlineData("0", typeof(ZuchtVorab), "3", "")]
    [InlineData("2", typeof(ZuchtVermehrer), "1", "Speck1 14,Speck2 15,Speck3 16,StV 26,LbV 28,StH 29,LbH 31,BemG 36,RahG 39")]
    [InlineData("3", typeof(ZuchtBZB), "1", "Speck1 14,Speck2 15,Speck3 16,GD2 18,ZiVdN 25,StV 26,FeV 27,LbV 28,StH 29,FeH 30,LbH 31,KlH 32,KuH 33,BemR 34,BemS 35,RahH 37,RahL 38")]
    [InlineData("4", typeof(ZuchtLPA), "1", "Speck1 14,Speck2 15,Speck3 16,Speck4 17,GD2 18,GD4 19,StV 26,FeV 27,LbV 28,StH 29,FeH 30,LbH 31,KlH 32,KuH 33,BemR 34,BemS 35,RahH 37,RahL 38")]
    [InlineData("5", typeof(ZuchtTopigs), "1", "Speck1 14,Speck2 15,Speck3 16,Speck4 17,StV 26,LbV 28,StH 29,LbH 31,BemG 36,RahG 39")]
    public void EachFormWritesTheMeasurementsItTakes(string ansicht, Type form, string para4, string felder)
    {
        var page = (Page)typeof(ZuchtTests).GetMethod(nameof(OpenZucht), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
            .MakeGenericMethod(form).Invoke(null, new object[] { ansicht });
        Choose(page, "276097002");
        // each field gets a value 1-5 (valid for every measurement); Para -> value
        var erwartet = new Dictionary<int, string>();
        foreach (var (f, i) in felder.Split(',', StringSplitOptions.RemoveEmptyEntries).Select((f, i) => (f.Split(' '), i)))
            page.FindByName<InputField>(f[0]).EntryText = erwartet[int.Parse(f[1])] = (i % 5 + 1).ToString();
        Save(page);

        var r = Assert.Single(TestApp.Records("ElETier"));
        Assert.Equal(para4, r.Para4);
        for (int n = 14; n <= 39; n++)
            Assert.Equal(erwartet.GetValueOrDefault(n, ""), typeof(valtedor_vorgaenge).GetProperty("Para" + n).GetValue(r));
    }

    static Entry Field(Page page, string name) => page.FindByName<InputField>(name).GetVisualTreeDescendants().OfType<Entry>().Single();

    // The focus requests that a platform view would answer, for these fields.
    static List<string> FocusAsked(Page page, params string[] names)
    {
        var asked = new List<string>();
#pragma warning disable CS0618
        foreach (var name in names)
            Field(page, name).FocusChangeRequested += (s, e) => asked.Add(name);
#pragma warning restore CS0618
        return asked;
    }

    [Fact]
    public void VermehrerFocusGoesFromTheHindLegsToBemGAndRahG()
    {
        var page = OpenZucht<ZuchtVermehrer>("2");
        Choose(page, "276097002");
        var asked = FocusAsked(page, "BemG", "RahG");

        TestApp.Type(Field(page, "LbH"), "3");
        TestApp.Type(Field(page, "BemG"), "2");

        Assert.Equal(new[] { "BemG", "RahG" }, asked);
    }

    [Fact]
    public void TopigsFocusGoesFromBemGToRahG()
    {
        var page = OpenZucht<ZuchtTopigs>("5");
        Choose(page, "276097002");
        var asked = FocusAsked(page, "RahG");

        TestApp.Type(Field(page, "BemG"), "1");

        Assert.Equal(new[] { "RahG" }, asked);
    }

    [Theory]
    [InlineData("", "1", "Zucht_MessageBox_KeinGewicht")]
    [InlineData("105", "", "Zucht_MessageBox_VKoderAusfall")]
    public void SavingWithoutWeightOrEarTagAndFailureIsRefused(string gewicht, string vkOhrm, string meldung)
    {
        var page = OpenZucht<ZuchtMini>("1");
        Choose(page, "276097002", gewicht);
        page.FindByName<InputField>("VKOhrm").EntryText = vkOhrm;
        Save(page);

        Assert.Contains($"Alert: {AppResources.Allgemein_Fehler} | {AppResources.ResourceManager.GetString(meldung)}", AppHost.Shown.Last());
        Assert.Empty(TestApp.Records("ElETier"));
    }

    // Types a code into the form's list field with that caption and presses Enter.
    static void Enter(Page page, string label, string text)
    {
        var entry = page.GetVisualTreeDescendants().OfType<AutoComplete>().Single(a => a.LabelText == label)
            .GetVisualTreeDescendants().OfType<Entry>().Single();
        TestApp.Type(entry, text);
        entry.SendCompleted();
    }

    [Fact]
    public void NextAnimalTakesNeitherTheCommentNorTheUnknownCodesOfThePrevious()
    {
        var page = OpenZucht<ZuchtMini>("1");
        var model = Choose(page, "276097001");
        model.KommSelected = "2";
        Save(page);

        // an unknown anomaly, then a number that finds no animal resets the screen
        Choose(page, "276097002");
        Enter(page, AppResources.Zucht_Label_Anomalien, "9");
        Assert.True(model.AnomalieHasError);
        page.FindByName<AutoComplete>("TierNr").EntryText = "276097007";
        model.SubmitCommand.Execute(null);
        Choose(page, "276097003");
        Save(page);

        // an unknown anomaly and failure reason, then another animal chosen: it shows its own comment
        Choose(page, "276097002");
        Enter(page, AppResources.Zucht_Label_Anomalien, "9");
        Enter(page, AppResources.Zucht_Label_Ausfall1, "9");
        Choose(page, "276097001", "110");
        Assert.Equal("2", model.KommSelected);
        Save(page);

        Assert.Equal(new[] { "7001 110 2", "7003 105 " }, TestApp.Records("ElETier").Select(r => $"{r.Para3} {r.Para13} {r.Para43}").OrderBy(x => x));
    }

    // 7007 is older than the age window; 7001 is in it, but its litter date is then emptied, so its age is unknown.
    [Theory]
    [InlineData("276097007", false)]
    [InlineData("276097001", true)]
    public void AnimalOutsideTheAgeWindowIsNotFound(string ident, bool ohneWurfdatum)
    {
        var page = OpenZucht<ZuchtMini>("1");
        if (ohneWurfdatum)
            using (var db = new SQLite.SQLiteConnection(Constants.DatabasePath))
                db.Execute("UPDATE valtedor_AfETier SET WurfDat = ? WHERE IdentNr = ?", "", ident);
        page.FindByName<AutoComplete>("TierNr").EntryText = ident;
        Model(page).SubmitCommand.Execute(null);

        Assert.Contains($"Alert: {AppResources.Allgemein_Fehler} | {string.Format(AppResources.Allgemein_KeinTier, "IdentNr", ident)}", AppHost.Shown.Last());
        Assert.Equal(0, Model(page)._DsaId);
    }

    // The breeding ID kind is kept apart from the sow screens' kind, which has no "IdentNr".
    [Fact]
    public void BreedingIdKindLeavesTheSowScreensKindAlone()
    {
        var page = OpenZucht<ZuchtMini>("1");
        var art = page.GetVisualTreeDescendants().OfType<DevExpress.Maui.Editors.ComboBoxEdit>().First();
        art.SelectedValue = 1;
        Assert.Contains("9701", page.FindByName<AutoComplete>("TierNr").Suggestions);
        art.SelectedValue = 0;
        page.Navigation.PopAsync();

        Assert.Equal("IdentNr", TestApp.Setting("SelectBoxTierArtZucht"));
        TestApp.Open<Belegen>("ButtonBelegen");
    }
}
