/*
 * Static helpers that show Shell alerts, mostly with texts looked up through
 * LocalizationResourceManager.GetValue. Error titles are the "Allgemein_Fehler" text plus "!", and
 * the button is "Allgemein_OK". Every method is async void, so callers cannot await the alert and
 * continue at once. The animal-related messages are format strings filled with CodeArt as {0} and
 * TierNr as {1}.
 */
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using zaldeTec.Resources.Languages;
using System;

namespace zaldeTec.Services
{
    public class MessageBox
    {
        /// <summary>
        /// Shows the given title, message and button text exactly as passed, with no localization.
        /// </summary>
        public static async void Show(string titel, string message, string cancel)
        {
            await Shell.Current.DisplayAlert(titel, message, cancel);
        }
        /// <summary>
        /// Format string comes from "Allgemein_KeinTier". If it uses an index above {1},
        /// String.Format throws a FormatException.
        /// </summary>
        public static async void FehlerKeineSau(string CodeArt, string TierNr)
        {
            await Shell.Current.DisplayAlert(LocalizationResourceManager.GetValue("Allgemein_Fehler") + "!",
           String.Format(LocalizationResourceManager.GetValue("Allgemein_KeinTier"), CodeArt, TierNr), LocalizationResourceManager.GetValue("Allgemein_OK"));
        }

        /// <summary>
        /// Same pattern as above, with the "Allgemein_Info_Zuchtlaufer" text.
        /// </summary>
        public static async void FehlerZuchtlaufer(string CodeArt, string TierNr)
        {
            await Shell.Current.DisplayAlert(LocalizationResourceManager.GetValue("Allgemein_Fehler") + "!",
           String.Format(LocalizationResourceManager.GetValue("Allgemein_Info_Zuchtlaufer"), CodeArt, TierNr), LocalizationResourceManager.GetValue("Allgemein_OK"));
        }

        /// <summary>
        /// Same pattern, with the "Allgemein_Info_Abgesetzt" text.
        /// </summary>
        public static async void FehlerAbgesetzt(string CodeArt, string TierNr)
        {
            await Shell.Current.DisplayAlert(LocalizationResourceManager.GetValue("Allgemein_Fehler") + "!",
           String.Format(LocalizationResourceManager.GetValue("Allgemein_Info_Abgesetzt"), CodeArt, TierNr), LocalizationResourceManager.GetValue("Allgemein_OK"));
        }

        /// <summary>
        /// Same pattern, with the "Allgemein_Info_Belegt" text.
        /// </summary>
        public static async void FehlerBelegt(string CodeArt, string TierNr)
        {
            await Shell.Current.DisplayAlert(LocalizationResourceManager.GetValue("Allgemein_Fehler") + "!",
           String.Format(LocalizationResourceManager.GetValue("Allgemein_Info_Belegt"), CodeArt, TierNr), LocalizationResourceManager.GetValue("Allgemein_OK"));
        }

        /// <summary>
        /// Same pattern, with the "Allgemein_Info_Ferkelfuehrend" text.
        /// </summary>
        public static async void FehlerFerkelfuehrend(string CodeArt, string TierNr)
        {
            await Shell.Current.DisplayAlert(LocalizationResourceManager.GetValue("Allgemein_Fehler") + "!",
           String.Format(LocalizationResourceManager.GetValue("Allgemein_Info_Ferkelfuehrend"), CodeArt, TierNr), LocalizationResourceManager.GetValue("Allgemein_OK"));
        }

        /// <summary>
        /// Same pattern, with the "Allgemein_Info_Abgegangen" text.
        /// </summary>
        public static async void FehlerAbgang(string CodeArt, string TierNr)
        {
            await Shell.Current.DisplayAlert(LocalizationResourceManager.GetValue("Allgemein_Fehler") + "!",
           String.Format(LocalizationResourceManager.GetValue("Allgemein_Info_Abgegangen"), CodeArt, TierNr), LocalizationResourceManager.GetValue("Allgemein_OK"));
        }

        /// <summary>
        /// Success message: the title is the OK text plus "!" rather than the error title, and
        /// there are no placeholders.
        /// </summary>
        public static async void SpeichernOK()
        {
            await Shell.Current.DisplayAlert(LocalizationResourceManager.GetValue("Allgemein_OK") + "!",
           LocalizationResourceManager.GetValue("Allgemein_Info_Datengespeichert"), LocalizationResourceManager.GetValue("Allgemein_OK"));
        }

        /// <summary>
        /// Uses the localized save-error text.
        /// </summary>
        public static async void SpeichernFehler()
        {
            await Shell.Current.DisplayAlert(LocalizationResourceManager.GetValue("Allgemein_Fehler") + "!",
           LocalizationResourceManager.GetValue("Allgemein_Info_Fehlerspeichern"), LocalizationResourceManager.GetValue("Allgemein_OK"));
        }
        /// <summary>
        /// This overload shows the caller's message verbatim under the localized error title.
        /// </summary>
        public static async void SpeichernFehler(string message)
        {
            await Shell.Current.DisplayAlert(LocalizationResourceManager.GetValue("Allgemein_Fehler") + "!", message, LocalizationResourceManager.GetValue("Allgemein_OK"));
        }
    }
}
