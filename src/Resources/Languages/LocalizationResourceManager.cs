/*
 * Looks up localized strings from AppResources for the current UI culture and lets callers switch
 * that culture by language code.
 */
using System.Globalization;
using System.Resources;

namespace zaldeTec.Resources.Languages;

public static class LocalizationResourceManager
{
	private static readonly ResourceManager resourceManager = new(typeof(AppResources));
	public static string GetValue(string key)
	{
		// A missing key returns the key itself, so the interface shows the key rather than null.
		return resourceManager.GetString(key, CultureInfo.CurrentUICulture) ?? key;
	}
	public static void SetCulture(string languageCode)
	{
		System.Globalization.CultureInfo.CurrentUICulture = new CultureInfo(languageCode);
	}	
}
