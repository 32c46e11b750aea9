/*
 * Builds the page's own view model and uses it as the binding context, with its Testmaske set to
 * MINIMAL and its testArt to VORABTEST. Focus changes are driven by the view model, which raises
 * events that the page turns into Focus calls on named controls.
 */
using zaldeTec.ViewModels;

namespace zaldeTec.Views;

public partial class ZuchtVorab : ContentPage
{
    private ZuchtViewModel _viewModel;
    public ZuchtVorab()
	{
        InitializeComponent();

        // The one instance serves as both binding source and event source, so it must be assigned
        // before the subscriptions below.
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

        _viewModel.testArt = ZuchtViewModel.VORABTEST;
    }

    /// <summary>
    /// Each handler ignores sender and args and only focuses the XAML control of that name;
    /// renaming a control means changing its handler too.
    /// </summary>
    private void OnTierNrFocus(object sender, EventArgs e)
    {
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

    private void OnSaveFocus(object sender, EventArgs e)
    {
        Save.Focus();
    }
}
