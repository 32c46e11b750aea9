using System;
using zaldeTec.Resources.Languages;
using zaldeTec.Services;

namespace zaldeTec.Helper;

/// <summary>
/// Shows an exception that an event handler caught, instead of letting it escape to the UI loop.
/// </summary>
public static class HandlerExceptions
{
    public static void Display(Exception ex)
    {
        MessageBox.Show(LocalizationResourceManager.GetValue("Allgemein_Fehler") + "!", ex.Message, LocalizationResourceManager.GetValue("Allgemein_OK"));
    }
}
