/*
 * Builds the version text for the main page: stores the app's current version and build in shared
 * constants, then appends the UI language code.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace zaldeTec.ViewModels;

	public partial class MainPageViewModel : BaseViewModel
	{

	// Fields
	[ObservableProperty]
	string versionsLabel = "";
		
	// Constructor
	public MainPageViewModel()
	{
	    Models.Constants.ValteDorVersion = Microsoft.Maui.ApplicationModel.VersionTracking.CurrentVersion;
	    Models.Constants.ValteDorBuild = Microsoft.Maui.ApplicationModel.VersionTracking.CurrentBuild;
	    System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentUICulture;

	    // For example, version 1.2 and build 7 under German give "1.2 - 7 (de)".
	    VersionsLabel = $"{Models.Constants.ValteDorVersion} - {Models.Constants.ValteDorBuild} ({culture.TwoLetterISOLanguageName})";
	}	
}
