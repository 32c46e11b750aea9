/*
 * Builds the start screen's state: a version and build label, a title from the configured number
 * and name or a localized fallback, and a footer color graded by how old the database date is. The
 * constructor also subscribes to window events, starts permission requests for camera, network
 * state and storage, and applies settings through a settings model.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using zaldeTec.Models;
using zaldeTec.Resources.Languages;
using Microsoft.Maui.ApplicationModel;

namespace zaldeTec.ViewModels;

public partial class StartseiteViewModel : BaseViewModel
{
    [ObservableProperty]
    public Color footerBackgroundColor;
    [ObservableProperty]
    public string versionText;
    [ObservableProperty]
    public string titleText;

    public const string ViewName = "Startseite";

    /// <summary>
    /// Footer colors: green when the database date is at most 7 days old, yellow up to 14 days, red
    /// beyond that.
    /// </summary>
    private Color colorOK = Colors.LightGreen;
    private Color color7Days = Colors.Yellow;
    private Color color14Days = Colors.Red;

    public StartseiteViewModel()
    {
        // Writes the backing field directly, so no change notification is raised; green is the
        // default until the date check.
        footerBackgroundColor = colorOK;

#pragma warning disable CA1416 // Code is only called on platforms it supports
        Constants.ValteDorVersion = VersionTracking.CurrentVersion;
        Constants.ValteDorBuild = VersionTracking.CurrentBuild;
#pragma warning restore CA1416 // Validate platform compatibility

        VersionText = Constants.ValteDorVersion + " - " + Constants.ValteDorBuild;

        if (Constants.BtrName.Length > 0)
        {
            TitleText = Constants.BtrNr + " - " + Constants.BtrName;
#pragma warning disable CA1416 // Code is only called on platforms it supports
            // The date is taken from the text after the first hyphen; if it fails to parse, the
            // footer stays green.
            var timebase = DatenbankDatum.Split("-")[1];
            if (DateTime.TryParse(timebase, out DateTime dt))
            {
                var time = DateTime.Now - dt;
                // Example: a date 10 days back gives TotalDays 10, which is not over 14 but over
                // 7, so yellow.
                if (time.TotalDays > 14)
                {
                    footerBackgroundColor = color14Days;
                }
                else if (time.TotalDays > 7)
                {
                    footerBackgroundColor = color7Days;
                }
                else
                {
                    footerBackgroundColor = colorOK;
                }
            }
            else
            {
                footerBackgroundColor = colorOK;
            }
#pragma warning restore CA1416 // Code is only called on platforms it supports
        }
        else
        {
            TitleText = LocalizationResourceManager.GetValue("Startseite_AppTitel");
            // Without a configured name the footer is always red.
            footerBackgroundColor = color14Days;
        }

        var window = App.Window;
        window.Resumed += OnWindowResumed;
        window.Created += OnWindowCreated;

#pragma warning restore CA1416 // Validate platform compatibility
        // These calls are not awaited, so the constructor goes on without waiting for the user's
        // answers.
        CheckAndRequestCameraPermissionAsync();
        CheckAndRequestNetworkStatePermissionAsync();
        CheckAndRequestStoragePermissionAsync();
#pragma warning restore CA1416 // Validate platform compatibility

        TabViewEinstellungModel model = new TabViewEinstellungModel();
        model.setEinstellungen();
    }


    private void OnWindowResumed(object s, EventArgs e)
    {
    }

    private void OnWindowCreated(object s, EventArgs e)
    {
    }
}
