/*
 * Code-behind for a page that creates its own ZuchtViewModel, switches it to the minimal mask, and
 * moves keyboard focus to named input controls when the view model raises its focus events. While
 * the page is visible, it listens to shell navigation. A pop-to-root while the view model's _DsaId
 * is positive is cancelled and a yes/no alert is shown; only on yes is _DsaId cleared and
 * navigation back resumed.
 */
using zaldeTec.ViewModels;
using zaldeTec.Resources.Languages;
namespace zaldeTec.Views;

public partial class ZuchtMini : ContentPage
{

    private ZuchtViewModel _viewModel;

    #region Constructor
    public ZuchtMini()
    {
        InitializeComponent();

        // The same instance serves as binding source and event source, so the subscriptions below
        // target the object the XAML bindings use.
        BindingContext = _viewModel = new ZuchtViewModel();

        _viewModel.Testmaske = ZuchtViewModel.MINIMAL;
        _viewModel.TierNrFocus += OnTierNrFocus;
        _viewModel.GewichtFocus += OnGewichtFocus;
        _viewModel.VkOhrmFocus += OnVkOhrmFocus;
        _viewModel.TechnikerFocus += OnTechnikerFocus;
        _viewModel.ZiLiFocus += OnZiLiFocus;
        _viewModel.ZiReFocus += OnZiReFocus;
        _viewModel.StülpFocus += OnStülpFocus;
        _viewModel.AbgeschFocus += OnAbgeschFocus;
        _viewModel.SaveFocus += OnSaveFocus;
    }
    #endregion

    #region Events
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Focus goes to TierNr every time the page appears, not just on first load.
        TierNr.Focus();
        // Abfangen Systemseitens von verlassen der Seite "Zucht"
        Shell.Current.Navigating += OnShellNavigating;
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // This pairs with the subscription in OnAppearing, so the shared Shell.Current.Navigating
        // event does not reach a hidden page or stack duplicate handlers on the next appearance.
        Shell.Current.Navigating -= OnShellNavigating;
    }

    private async void OnShellNavigating(object sender, ShellNavigatingEventArgs e)
    {
        // Only pop-to-root on this current page is intercepted; with _DsaId at 0, navigation
        // proceeds untouched.
        if (e.Source == ShellNavigationSource.PopToRoot && Shell.Current.CurrentPage == this &&
            _viewModel._DsaId > 0)
        {
            // Abbrechen der Zurück-Navigation
            e.Cancel();
            // The cancel must happen before this await, because the navigation reads the event
            // args as soon as the handler returns at its first await.
            bool save = await DisplayAlert(AppResources.MessageBox_Hinweis, 
                                           AppResources.MessageBox_Datenvorhanden, 
                                           AppResources.MessageBox_Ja, 
                                           AppResources.MessageBox_Nein);
            if (save)
            {
                // Clearing _DsaId makes the guard false, so the navigation started next is not
                // stopped by this handler.
                _viewModel._DsaId = 0;
                await Shell.Current.GoToAsync("..");
            }
        }
    }

    /// <summary>
    /// Each focus handler is the target of one view-model event subscribed in the constructor and
    /// only moves focus to its matching control.
    /// </summary>
    private void OnTierNrFocus(object? sender, EventArgs e)
    {
        TierNr.Focus();
    }

    private void OnGewichtFocus(object? sender, EventArgs e)
    {
        Gewicht.Focus();
    }

    private void OnVkOhrmFocus(object? sender, EventArgs e)
    {
        VKOhrm.Focus();
    }

    private void OnTechnikerFocus(object? sender, EventArgs e)
    {
        Techniker.Focus();
    }

    private void OnZiLiFocus(object? sender, EventArgs e)
    {
        ZiLi.Focus();
    }

    private void OnZiReFocus(object? sender, EventArgs e)
    {
        ZiRe.Focus();
    }

    private void OnStülpFocus(object? sender, EventArgs e)
    {
        Stülp.Focus();
    }

    private void OnAbgeschFocus(object? sender, EventArgs e)
    {
        Abgesch.Focus();
    }

    private void OnSaveFocus(object? sender, EventArgs e)
    {
        Save.Focus();
    }
    #endregion

}
