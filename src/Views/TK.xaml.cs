/*
 * Code-behind for a page that creates and binds its own view model, hands a custom entry click and
 * the selected number to other code, and, while visible, stops a Shell pop-to-root so the user can
 * confirm leaving when the view model's _DsaId is above zero.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using zaldeTec.Controls;
using zaldeTec.ViewModels;
using zaldeTec.SubViews;
using System.Diagnostics.CodeAnalysis;

namespace zaldeTec.Views;

public partial class TK : ContentPage
{
    TKViewModel _viewModel;
    public TK()
	{
		InitializeComponent();
        BindingContext = _viewModel = new TKViewModel();
    }
    private void entry_CustomClick(object sender, EventArgs e)
    {
        _viewModel.BarcodeIcon();
    }
    private async void OnInfoClicked(object sender, EventArgs e)
    {
        // The number is set on a static property before the push, so the new page can read it.
        TierInfoViewModel.TierNrInfo = _viewModel.TierNrSelect;
        await Navigation.PushAsync(new TierInfo());
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Subscribing here and unsubscribing on disappear means the guard runs only while this
        // page is shown, and the handler is never attached twice.
        Shell.Current.Navigating += OnShellNavigating;
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        Shell.Current.Navigating -= OnShellNavigating;
    }
    private async void OnShellNavigating(object sender, ShellNavigatingEventArgs e)
    {
        // Only check if:
        // - The navigation goes back to the root (e.Source == ShellNavigationSource.PopToRoot)
        // - We are leaving the TK page (i.e. the current page is this page)
        if (e.Source == ShellNavigationSource.PopToRoot &&
            Shell.Current.CurrentPage == this &&
            _viewModel._DsaId > 0)
        {
            // Cancel must run before the first await, because the navigation goes ahead once the
            // handler yields.
            e.Cancel(); // Cancel the navigation
            bool answer = await DisplayAlert(zaldeTec.Resources.Languages.AppResources.MessageBox_Hinweis, zaldeTec.Resources.Languages.AppResources.MessageBox_Datenvorhanden, zaldeTec.Resources.Languages.AppResources.MessageBox_Ja, zaldeTec.Resources.Languages.AppResources.MessageBox_Nein);
            if (answer)
            {
                // Zeroing _DsaId first makes the guard's last condition fail if the handler runs
                // again. The page then goes back one level instead of to the root.
                _viewModel._DsaId = 0;
                await Shell.Current.GoToAsync("..");
            }
        }
    }
}
