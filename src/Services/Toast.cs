/*
 * Shows short toast messages through the CommunityToolkit.Maui toast API. ShowSaved looks up a
 * localized text by key and passes it to Show.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using zaldeTec.Resources.Languages;

namespace zaldeTec.Services
{
    public class Toast
    {
        public static async Task Show(string message)
        {
            var cancellationTokenSource = new CancellationTokenSource();
            // Creates a short-duration toast with a text size of 14.
            IToast toast = CommunityToolkit.Maui.Alerts.Toast.Make(message, ToastDuration.Short, 14);

            await toast.Show(cancellationTokenSource.Token);
        }

        public static async Task ShowSaved()
        {
            // The text comes from the "Toast_Gespeichert" resource key.
            await Show(LocalizationResourceManager.GetValue("Toast_Gespeichert"));
        }
    }
}
