/*
 * Creates one view model as the binding context and forwards the barcode tap to it. Three buttons
 * open the same loss/move/anomaly page, each with a different mode, and another opens the animal
 * info page. The shell Navigating handler is attached in OnAppearing and removed in
 * OnDisappearing, so it is subscribed only while the page is shown.
 */
using zaldeTec.ViewModels;
using zaldeTec.Resources.Languages;
using zaldeTec.Models;
using zaldeTec.Services;

namespace zaldeTec.Views;

public partial class Abferkeln : ContentPage
{
    AbferkelnViewModel _viewModel;
    public Abferkeln()
	{
		InitializeComponent();
        BindingContext = _viewModel = new AbferkelnViewModel();
    }

    void entry_CustomClick(System.Object sender, System.EventArgs e)
    {
        _viewModel.BarcodeIcon();
    }

    async void VerlusteSpeichern(System.Object sender, System.EventArgs e)
    {
        // An empty sow number is passed; the target page gets only the source page and the mode
        // ("Verluste", "Versetzen", "Anomalien").
        await Navigation.PushAsync(new VerlusteVersetzen("Abferkeln", "Verluste", ""));
    }

    async void VersetzenSpeichern(System.Object sender, System.EventArgs e)
    {
        await Navigation.PushAsync(new VerlusteVersetzen("Abferkeln", "Versetzen", ""));
    }

    async void AnomalienSpeichern(System.Object sender, System.EventArgs e)
    {
        await Navigation.PushAsync(new VerlusteVersetzen("Abferkeln", "Anomalien", ""));
    }

    async void OnInfoClicked(System.Object sender, System.EventArgs e)
    {
        // TierInfo is constructed without arguments, so the selected animal number is set in a
        // static property before the push.
        TierInfoViewModel.TierNrInfo = _viewModel.TierNrSelect;
        await Navigation.PushAsync(new TierInfo());
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        _viewModel.OnAppearing();
        // Unsubscribing in OnDisappearing keeps repeated appearances from stacking duplicate
        // handlers.
        Shell.Current.Navigating += OnShellNavigating;
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        Shell.Current.Navigating -= OnShellNavigating;
    }

    async void OnShellNavigating(object sender, ShellNavigatingEventArgs e)
    {
        // This intercepts only a pop-to-root while this page is current and _DsaId is above zero.
        // Any other navigation passes unchanged.
        if (e.Source == ShellNavigationSource.PopToRoot && Shell.Current.CurrentPage == this && _viewModel._DsaId > 0)
        {
            // Cancel must be called before the await, while the event is still being handled.
            e.Cancel();
            bool answer = await DisplayAlert(AppResources.MessageBox_Hinweis, AppResources.MessageBox_Datenvorhanden, AppResources.MessageBox_Ja, AppResources.MessageBox_Nein);

            // On confirmation, _DsaId is cleared and the page goes back one level instead of to
            // the root. On refusal, the page stays.
            if (answer)
            {
                _viewModel._DsaId = 0;
                await Shell.Current.GoToAsync("..");
            }
        }
    }

}
