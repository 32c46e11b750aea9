// Stand-in for CommunityToolkit.Maui's toast: the text is handed to the host (Toast.Shown), which prints it.
namespace CommunityToolkit.Maui.Core
{
    public enum ToastDuration { Short, Long }

    public interface IToast
    {
        Task Show(CancellationToken token = default);
    }
}

namespace CommunityToolkit.Maui.Alerts
{
    using CommunityToolkit.Maui.Core;

    public class Toast : IToast
    {
        /// <summary>The host's display: receives each toast's text.</summary>
        public static Action<string> Shown;

        string text;

        public static IToast Make(string message, ToastDuration duration = ToastDuration.Short, double textSize = 14) =>
            new Toast { text = message };

        public Task Show(CancellationToken token = default)
        {
            token.ThrowIfCancellationRequested();
            Shown?.Invoke(text);
            return Task.CompletedTask;
        }
    }
}
