/*
 * Code-behind for a data-entry page that creates its own ZuchtViewModel as binding context and
 * sets its Testmaske. The view model raises focus events, and each handler here moves keyboard
 * focus to one named input control. While the page is visible, it listens to Shell navigation. If
 * a pop-to-root would leave the page while _DsaId is above zero, it cancels the navigation and
 * asks the user first.
 */
using System.Diagnostics;
using zaldeTec.Resources.Languages;
using zaldeTec.ViewModels;
using zaldeTec.Controls;

namespace zaldeTec.Views;

public partial class ZuchtVermehrer : ContentPage
{
    private ZuchtViewModel _viewModel;

    public ZuchtVermehrer()
	{
		InitializeComponent();

        // One assignment keeps the field and BindingContext on the same instance, which the event
        // wiring and the navigation check both use.
        BindingContext = _viewModel = new ZuchtViewModel();

        // The mask is set right after construction, before any focus event is subscribed.
        _viewModel.Testmaske = ZuchtViewModel.VERMEHREER;

        // Focus Kommandos
        _viewModel.TierNrFocus += OnTierNrFocus;
        _viewModel.GewichtFocus += OnGewichtFocus;
        _viewModel.VkOhrmFocus += OnVkOhrmFocus;
        _viewModel.TechnikerFocus += OnTechnikerFocus;
        _viewModel.ZiLiFocus += OnZiLiFocus;
        _viewModel.ZiReFocus += OnZiReFocus;
        _viewModel.StülpFocus += OnStülpFocus;
        _viewModel.AbgeschFocus += OnAbgeschFocus;
        _viewModel.Speck1Focus += OnSpeck1Focus;
        _viewModel.Speck2Focus += OnSpeck2Focus;
        _viewModel.Speck3Focus += OnSpeck3Focus;
        _viewModel.StVFocus += OnStVFocus;
        _viewModel.LbVFocus += OnLbVFocus;
        _viewModel.StHFocus += OnStHFocus;
        _viewModel.LbHFocus += OnLbHFocus;
        _viewModel.BemGFocus += OnBemGFocus;
        _viewModel.RahGFocus += OnRahGFocus;
        _viewModel.SaveFocus += OnSaveFocus;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Each time the page appears, input starts at TierNr.
        TierNr.Focus();

        // The handler is added on every appearance and removed in OnDisappearing. Without that
        // removal, Shell.Current would collect duplicate handlers across visits.
        Shell.Current.Navigating += OnShellNavigating;
        Debug.WriteLine($"[ZuchtVermehrer OnAppearing  />| [Event OnShellNavigating abonniert]");
    }
    
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        
        Shell.Current.Navigating -= OnShellNavigating;
        Debug.WriteLine($"[ZuchtVermehrer OnDisappearing /->| [Event OnShellNavigating abgemeldet]");
    }

    /// <summary>
    /// Interception of the Navigation through Navigation Bar -> unsaved Data
    /// </summary>
    private async void OnShellNavigating(object sender, ShellNavigatingEventArgs e)
    {
        Debug.WriteLine($"[OnShellNavigating] Vorher -> {e.Source}{_viewModel._DsaId}");
        
        // Only pop-to-root navigations are intercepted, only while this page is current, and only
        // when _DsaId is positive, which the check treats as unsaved data.
        if (e.Source == ShellNavigationSource.PopToRoot
            && Shell.Current.CurrentPage == this
            && _viewModel._DsaId > 0)
        {
            // Diaglog: "notification", "There are unsaved data?", "Yes", "No"
            e.Cancel();
            // Cancel must run before this await, because the Navigating event finishes once the
            // async void handler yields.
            bool answer = await DisplayAlert(AppResources.MessageBox_Hinweis,
                AppResources.MessageBox_Datenvorhanden,
                AppResources.MessageBox_Ja, AppResources.MessageBox_Nein);
    
            if (answer)
            {
                // Clearing _DsaId marks the data as discarded, so a later pop-to-root is no longer
                // intercepted. The code then moves one level back with "..", not to the root.
                _viewModel._DsaId = 0;
                await Shell.Current.GoToAsync("..");
            }
        }
    }

    // Focus Kommandos
    private void OnTierNrFocus(object sender, EventArgs e)
    {
        // Each handler below just calls Focus on one control, so the view model can steer input
        // order without holding control references.
        TierNr.Focus();
    }
    
    private void OnGewichtFocus(object sender, EventArgs e)
    {
        Gewicht.Focus();
    }
    
    private void OnVkOhrmFocus(object sender, EventArgs e)
    {
        VKOhrm.Focus();
    }
    
    private void OnTechnikerFocus(object sender, EventArgs e)
    {
        Techniker.Focus();
    }
    
    private void OnZiLiFocus(object sender, EventArgs e)
    {
        ZiLi.Focus();
    }
    
    private void OnZiReFocus(object sender, EventArgs e)
    {
        ZiRe.Focus();
    }
    
    private void OnStülpFocus(object sender, EventArgs e)
    {
        Stülp.Focus();
    }
    
    private void OnAbgeschFocus(object sender, EventArgs e)
    {
        Abgesch.Focus();
    }
    
    private void OnSpeck1Focus(object sender, EventArgs e)
    {
        Speck1.Focus();
    }
    
    private void OnSpeck2Focus(object sender, EventArgs e)
    {
        Speck2.Focus();
    }
    
    private void OnSpeck3Focus(object sender, EventArgs e)
    {
        Speck3.Focus();
    }
    
    private void OnStVFocus(object sender, EventArgs e)
    {
        StV.Focus();
    }
    
    private void OnLbVFocus(object sender, EventArgs e)
    {
        LbV.Focus();
    }
    
    private void OnStHFocus(object sender, EventArgs e)
    {
        StH.Focus();
    }
    
    private void OnLbHFocus(object sender, EventArgs e)
    {
        LbH.Focus();
    }
    
    private void OnBemGFocus(object sender, EventArgs e)
    {
        BemG.Focus();
    }
    
    private void OnRahGFocus(object sender, EventArgs e)
    {
        RahG.Focus();
    }
    
    private void OnSaveFocus(object sender, EventArgs e)
    {
        Save.Focus();
    }
}
