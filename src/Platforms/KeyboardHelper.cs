#if ANDROID
using Android.Views;
using Android.Views.InputMethods;
#endif
using Microsoft.Maui.ApplicationModel;

namespace zaldeTec.Platforms
{
    public static class KeyboardHelper
    {
        /// <summary>
        /// Does nothing when the input method service is unavailable.
        /// </summary>
        public static void HideKeyboard()
        {
#if ANDROID
            Android.Content.Context context = global::Microsoft.Maui.ApplicationModel.Platform.AppContext;
            InputMethodManager imm = context.GetSystemService(Android.Content.Context.InputMethodService) as InputMethodManager;
            if (imm is not null)
            {
                Android.App.Activity activity = global::Microsoft.Maui.ApplicationModel.Platform.CurrentActivity;
                // With no focused view the token is null and the hide request has no window to act
                // on.
                Android.OS.IBinder token = activity.CurrentFocus?.WindowToken;
                imm.HideSoftInputFromWindow(token, HideSoftInputFlags.None); 
                // Clearing focus keeps a focused entry from reopening the keyboard straight away.
                activity.Window.DecorView.ClearFocus();
            }
#endif
        }
    }
}
