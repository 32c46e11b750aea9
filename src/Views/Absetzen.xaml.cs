/*
 * Code-behind for a page that shares one view model with its bindings, opens the VerlusteVersetzen
 * form in Verluste, Versetzen or Anomalien mode, and opens TierInfo for the selected number. While
 * the page is visible, it cancels a pop-to-root started from this page if the view model's id is
 * above zero, and asks the user before leaving.
 */
using zaldeTec.Resources.Languages;
using zaldeTec.ViewModels;

namespace zaldeTec.Views;

public partial class Absetzen : ContentPage
{
    AbsetzenViewModel _viewModel = new();


    public Absetzen()
    {
        InitializeComponent();
        BindingContext = this._viewModel;

    }

    private void entry_CustomClick(object sender, EventArgs e)
    {
        _viewModel.BarcodeIcon();
    }

    // Verluste Versetzen Anomalien

    async void VerlusteSpeichern(object sender, EventArgs e)
    {
        // An empty sow number is passed; the target form gets only the source page and the form
        // type.
        await Navigation.PushAsync(new VerlusteVersetzen("Absetzen", "Verluste", ""));
    }

    async void VersetzenSpeichern(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new VerlusteVersetzen("Absetzen", "Versetzen", ""));
    }

    async void AnomalienSpeichern(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new VerlusteVersetzen("Absetzen", "Anomalien", ""));
    }

    private async void OnInfoClicked(object sender, EventArgs e)
    {
        // The selected number is handed over through a static property, so it is set before the
        // info page is pushed.
        TierInfoViewModel.TierNrInfo = _viewModel.TierNrSelect;
        await Navigation.PushAsync(new TierInfo());
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        _viewModel.OnAppearing();
        // This is paired with the unsubscribe in OnDisappearing, so the handler is not added twice
        // when the page appears again.
        Shell.Current.Navigating += OnShellNavigating;
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        Shell.Current.Navigating -= OnShellNavigating;
    }

    private async void OnShellNavigating(object sender, ShellNavigatingEventArgs e)
    {
        // Nur bei Zurück-Navigation zum Start reagieren
        if (e.Source != ShellNavigationSource.PopToRoot)
            return;

        // Nur auf dieser Seite prüfen
        if (Shell.Current.CurrentPage != this)
            return;

        // Prüfung: ist aktuell Daten vorhanden?
        if (_viewModel._DsaId > 0)
        {
            // Navigation abbrechen
            e.Cancel();

            // Nutzer fragen
            bool answer = await DisplayAlert(
                AppResources.MessageBox_Hinweis,
                AppResources.MessageBox_Datenvorhanden,
                AppResources.MessageBox_Ja,
                AppResources.MessageBox_Nein
            );

            if (answer)
            {
                // Clearing the id means a later pop-to-root from this page passes the check.
                _viewModel._DsaId = 0;
                 // The page navigates back one level rather than to the root that was first
                 // requested.
                 await Shell.Current.GoToAsync("..");
            }
        }
    }

}
