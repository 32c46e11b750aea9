using zaldeTec.Data;
using zaldeTec.Models;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace zaldeTec.Tests;

/// <summary>Starts the app through the host on a fresh data folder and acts on it as a user would.</summary>
public static class TestApp
{
    /// <summary>A new data folder, with the sample farm database in it when farm is set.</summary>
    public static Window Start(bool farm = true, bool zucht = true)
    {
        // One data folder for all tests: the app's paths are set once per process, as on the phone.
        var dir = Path.Combine(Path.GetTempPath(), "zaldetec-tests-" + Environment.ProcessId);
        if (Directory.Exists(dir))
            Directory.Delete(dir, true);
        Directory.CreateDirectory(dir);
        if (farm)
            SampleFarm.Write(Path.Combine(dir, Constants.DatabaseFilename), zucht);
        AppHost.Output = null;
        return AppHost.Start(dir);
    }

    public static ContentPage StartPage => (ContentPage)((IShellContentController)AppHost.Shell.CurrentItem.CurrentItem.CurrentItem).Page;

    public static Button StartButton(string name) => StartPage.FindByName<Button>(name);

    /// <summary>Presses a button of the start page and returns the page it opened.</summary>
    public static T Open<T>(string button) where T : Page
    {
        StartButton(button).SendClicked();
        return Assert.IsType<T>(AppHost.CurrentPage);
    }

    /// <summary>The entry of the page's input field with that caption, where the user types and reads.</summary>
    public static Entry Field(Page page, string label) =>
        page.GetVisualTreeDescendants().OfType<Controls.InputField>().Single(f => f.LabelText == label).GetVisualTreeDescendants().OfType<Entry>().Single();

    /// <summary>Types into an entry as the phone's keyboard does: the platform sets the text (bindings stay).</summary>
    public static void Type(Entry entry, string text) => ((IElementController)entry).SetValueFromRenderer(Entry.TextProperty, text);

    /// <summary>The records the app wrote into the farm database.</summary>
    public static List<valtedor_vorgaenge> Records(string kind = null) =>
        new VorgaengeDatabase().GetItemsAsync<valtedor_vorgaenge>().Where(r => kind == null || r.Para1 == kind).ToList();

    /// <summary>The last value stored for a settings key.</summary>
    public static string Setting(string key) =>
        new SettingsDatabase().GetItemsAsync<T_Einstellungen>().LastOrDefault(e => e.Bezeichnung == key)?.Wert;
}
