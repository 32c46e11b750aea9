/*
 * A content page creates its own view model, sets it to the basic test mask, and moves keyboard
 * focus on request. Each focus event the view model exposes is handled by focusing the XAML
 * control with the matching name. While the page is shown it also watches Shell navigation. When
 * it is the current page and the view model holds a positive record id, a pop-to-root is held back
 * until the user confirms leaving.
 */
using zaldeTec.Resources.Languages;
using zaldeTec.ViewModels;
using Grid = Microsoft.Maui.Controls.Grid;

namespace zaldeTec.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ZuchtBZB : ContentPage
{
    /// <summary>
    /// The same instance is the binding context, so the code-behind and the bindings read and reset
    /// one shared state, such as _DsaId.
    /// </summary>
    private ZuchtViewModel _viewModel;

    public ZuchtBZB()
    {
        InitializeComponent();
        // Assigning the field and BindingContext in one statement ensures the bindings and the
        // handlers below share a single view model.
        BindingContext = _viewModel = new ZuchtViewModel();
        
        // The mask is set to BASIS before any focus event is wired up.
        _viewModel.Testmaske = ZuchtViewModel.BASIS;
        // Each line pairs a view model event with the handler of the matching name. A new input
        // field needs its event, a handler and a line here.
        _viewModel.TierNrFocus += OnTierNrFocus;
        _viewModel.GewichtFocus += OnGewichtFocus;
        _viewModel.VkOhrmFocus += OnVkOhrmFocus;
        _viewModel.TechnikerFocus += OnTechnikerFocus;
        _viewModel.ZiLiFocus += OnZiLiFocus;
        _viewModel.ZiReFocus += OnZiReFocus;
        _viewModel.ZiVdnFocus += OnZiVdNFocus;
        _viewModel.StülpFocus += OnStülpFocus;
        _viewModel.AbgeschFocus += OnAbgeschFocus;
        _viewModel.Speck1Focus += OnSpeck1Focus;
        _viewModel.Speck2Focus += OnSpeck2Focus;
        _viewModel.Speck3Focus += OnSpeck3Focus;
        _viewModel.GD2Focus += OnGd2Focus;
        _viewModel.StVFocus += OnStVFocus;
        _viewModel.FeVFocus += OnFeVFocus;
        _viewModel.LbVFocus += OnLbVFocus;
        _viewModel.StHFocus += OnStHFocus;
        _viewModel.FeHFocus += OnFeHFocus;
        _viewModel.KlHFocus += OnKlHFocus;
        _viewModel.LbHFocus += OnLbHFocus;
        _viewModel.KuHFocus += OnKuHFocus;
        _viewModel.BemRFocus += OnBemRFocus;
        _viewModel.BemSFocus += OnBemSFocus;
        _viewModel.RahHFocus += OnRahHFocus; 
        _viewModel.RahLFocus += OnRahLFocus; 
        _viewModel.SaveFocus += OnSaveFocus;

    }

    
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Every time the page appears, focus starts on the animal number entry.
        TierNr.Focus();
        
        // This subscription is removed in OnDisappearing, so the handler runs only while the page
        // is visible and is not added twice when the page reappears.
        Shell.Current.Navigating += OnShellNavigating;
    }
    
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        Shell.Current.Navigating -= OnShellNavigating;
    }

    
    private async void OnShellNavigating(object sender, ShellNavigatingEventArgs e)
    {
      
        // Navigation goes ahead unless all three hold: it is a pop-to-root, this page is current,
        // and _DsaId is above zero. For example, with _DsaId 0 nothing is asked.
        if (e.Source != ShellNavigationSource.PopToRoot ||
            !Equals(Shell.Current.CurrentPage, this) ||
            _viewModel._DsaId <= 0) return;

        // Cancel is called before the first await, so the navigation is stopped before the handler
        // yields to the dialog.
        e.Cancel();
        var answer = await DisplayAlert(AppResources.MessageBox_Hinweis, AppResources.MessageBox_Datenvorhanden, AppResources.MessageBox_Ja,  AppResources.MessageBox_Nein);

        // Answering no keeps the user on this page with the data intact.
        if (!answer)
            return;

        
        // Once the id is zero, the guard above no longer holds back navigation from this page.
        _viewModel._DsaId = 0;

        
        // The page goes back one level instead of repeating the cancelled pop-to-root.
        await Shell.Current.GoToAsync("..");
    }
    
    /// <summary>
    /// This and the following handlers only move focus to one named control each. They have no
    /// other side effects.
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
    
    private void OnZiVdNFocus(object? sender, EventArgs e)
    {
        ZiVdN.Focus();
    }
    
    private void OnStülpFocus(object? sender, EventArgs e)
    {
        Stülp.Focus();
    }
    
    private void OnAbgeschFocus(object? sender, EventArgs e)
    {
        Abgesch.Focus();
    }
    
    private void OnSpeck1Focus(object? sender, EventArgs e)
    {
        Speck1.Focus();
    }
    
    private void OnSpeck2Focus(object? sender, EventArgs e)
    {
        Speck2.Focus();
    }
    
    private void OnSpeck3Focus(object? sender, EventArgs e)
    {
        Speck3.Focus(); 
    }
    
    private void OnGd2Focus(object? sender, EventArgs e)
    {
        GD2.Focus();
    }
    
    private void OnStVFocus(object? sender, EventArgs e)
    {
        StV.Focus();
    }
    
    private void OnFeVFocus(object? sender, EventArgs e)
    {
        FeV.Focus();
    }
    
    private void OnLbVFocus(object? sender, EventArgs e)
    {
        LbV.Focus();
    }
    
    private void OnStHFocus(object? sender, EventArgs e)
    {
        StH.Focus();
    }
    
    private void OnFeHFocus(object? sender, EventArgs e)
    {
        FeH.Focus();
    }
    
    private void OnKlHFocus(object? sender, EventArgs e)
    {
        KlH.Focus();
    }
    
    private void OnLbHFocus(object? sender, EventArgs e)
    {
        LbH.Focus();
    }
    
    private void OnKuHFocus(object? sender, EventArgs e)
    {
        KuH.Focus();
    }
    
    private void OnBemRFocus(object? sender, EventArgs e)
    {
        BemR.Focus();
    }
    
    private void OnBemSFocus(object? sender, EventArgs e)
    {
        BemS.Focus();
    }
    
    private void OnRahHFocus(object? sender, EventArgs e)
    {
        RahH.Focus();
    } 
    
    private void OnRahLFocus(object? sender, EventArgs e)
    {
        RahL.Focus();
    }
    
    private void OnSaveFocus(object? sender, EventArgs e)
    {
        // The save button is the last target in the chain of focus events.
        Save.Focus();
    }
}
