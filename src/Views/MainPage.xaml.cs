/*
 * Wires the Shell page to a new view model and handles its flyout buttons. One button closes the
 * flyout. The other two each try to open an external Android app through an intent URI. If the
 * launcher reports it can't open that intent, they ask for confirmation and then open the app's
 * Play Store page.
 */
using zaldeTec.ViewModels;
using zaldeTec.Resources.Languages;
using Microsoft.Maui;

namespace zaldeTec.Views
{
    public partial class MainPage : Shell
    {
        public MainPage()
        {
            InitializeComponent();
            // The bindings in the page's XAML resolve against this view model instance.
            BindingContext = new MainPageViewModel();
        }

        private void OnCloseClicked(object sender, EventArgs e)
        {
            Shell.Current.FlyoutIsPresented = false;
        }

        private async void OnTeamviewerClicked(object sender, EventArgs e)
        {
            Uri url = new Uri("intent:#Intent;action=com.teamviewer.quicksupport.market;category=android.intent.category.DEFAULT;end");
            // The app is launched only if an installed app accepts the intent; otherwise the user
            // is asked.
            bool isAvailable = await Launcher.CanOpenAsync(url);

            if (isAvailable)
            {
                await Launcher.TryOpenAsync(url);
            }
            else
            {
                // DisplayAlert returns true only for the OK button, so the store opens only after
                // explicit confirmation.
                bool answer = await DisplayAlert(AppResources.MessageBox_Hinweis, AppResources.MessageBox_AppWeiterleitung, AppResources.MessageBox_OK, AppResources.MessageBox_Abbrechen);

                if (answer == true)
                {
                    await Launcher.TryOpenAsync("http://play.google.com/store/apps/details?id=com.teamviewer.quicksupport.market");
                }

            }
        }

        private async void OnAnyDeskClicked(object sender, EventArgs e)
        {
            Uri url = new Uri("intent:#Intent;action=com.anydesk.anydeskandroid;category=android.intent.category.DEFAULT;end");
            // This follows the same check, prompt and store fallback as the handler above, with
            // its own intent action and store id.
            bool isAvailable = await Launcher.CanOpenAsync(url);

            if (isAvailable)
            {
                await Launcher.TryOpenAsync(url);
            }
            else
            {
                bool answer = await DisplayAlert(AppResources.MessageBox_Hinweis, AppResources.MessageBox_AppWeiterleitung, AppResources.MessageBox_OK, AppResources.MessageBox_Abbrechen);

                if (answer == true)
                {
                    await Launcher.TryOpenAsync("http://play.google.com/store/apps/details?id=com.anydesk.anydeskandroid");
                }
            }
        }
    }
}
