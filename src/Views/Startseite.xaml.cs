using zaldeTec.Models;
using zaldeTec.ViewModels;

namespace zaldeTec.Views
{
    public partial class Startseite : ContentPage
    {
        public Startseite()
        {
            // The stored language is loaded before the texts are built (the view model comes later).
            new TabViewEinstellungModel().setEinstellungen();
            InitializeComponent();
        }

        // The view model reads the farm database and the settings when it is built, so it is built
        // anew each time the page shows (e.g. after a download on the settings page).
        protected override void OnAppearing()
        {
            base.OnAppearing();
            BindingContext = new StartseiteViewModel();
        }

        private async void OnBelegenClicked(object sender, EventArgs e) => await Navigation.PushAsync(new Belegen());
        private async void OnAbferkelnClicked(object sender, EventArgs e) => await Navigation.PushAsync(new Abferkeln());
        private async void OnAbsetzenClicked(object sender, EventArgs e) => await Navigation.PushAsync(new Absetzen());
        private async void OnTKBrunstClicked(object sender, EventArgs e) => await Navigation.PushAsync(new TK());
        private async void OnTierInfoClicked(object sender, EventArgs e) => await Navigation.PushAsync(new TierInfo());
        private async void OnSauClicked(object sender, EventArgs e) => await Navigation.PushAsync(new Saudaten());
        private async void OnArzneibuchClicked(object sender, EventArgs e) => await Navigation.PushAsync(new Arzneibuch());
        private async void OnLieferscheinClicked(object sender, EventArgs e) => await Navigation.PushAsync(new Lieferscheine());
        private async void OnReportClicked(object sender, EventArgs e) => await Navigation.PushAsync(new Report());
        private async void OnBlitzerfassungClicked(object sender, EventArgs e) => await Navigation.PushAsync(new Blitzerfassung());
        private async void OnEinstellungClicked(object sender, EventArgs e) => await Navigation.PushAsync(new TabViewEinstellung());

        // Setting AnsichtZucht is the index into the settings page's list of forms.
        private async void OnZuchtClicked(object sender, EventArgs e)
        {
            Page page = TabViewEinstellungModel.AnsichtZucht switch
            {
                "0" => new ZuchtVorab(),
                "2" => new ZuchtVermehrer(),
                "3" => new ZuchtBZB(),
                "4" => new ZuchtLPA(),
                "5" => new ZuchtTopigs(),
                _ => new ZuchtMini(),
            };
            await Navigation.PushAsync(page);
        }
    }
}
