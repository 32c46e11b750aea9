/*
 * Builds the TOPIGS breeding entry page around its own ZuchtViewModel, which it uses as binding
 * context and as the source of focus requests. The constructor subscribes one handler per
 * view-model focus event, and each handler moves keyboard focus to the entry control of the same
 * name. While the page is visible, it listens to Shell navigation. A pop to root with a positive
 * _DsaId is cancelled and only continues, as a single step back, once the user confirms in a
 * dialog.
 */
using zaldeTec.Resources.Languages;
using zaldeTec.ViewModels;

namespace zaldeTec.Views;

public partial class ZuchtTopigs : ContentPage
{
	private readonly ZuchtViewModel _viewModel;

	public ZuchtTopigs()
	{
		InitializeComponent();
		// The field and the binding context hold the same instance, so bindings and focus handlers
		// share one view model.
		BindingContext = _viewModel = new ZuchtViewModel();

		_viewModel.Testmaske = ZuchtViewModel.TOPIGS;

		//Setzen der Eventhandler für die Fokussierung der Eingabefelder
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
		_viewModel.Speck4Focus += OnSpeck4Focus;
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
		// Subscribing here and unsubscribing in OnDisappearing limits the global Shell event to
		// the visible page and avoids stacking handlers on repeated appearances.
		Shell.Current.Navigating += OnShellNavigating;
		TierNr.Focus();
	}

	protected override void OnDisappearing()
	{
		base.OnDisappearing();
		Shell.Current.Navigating -= OnShellNavigating;
	}

	private async void OnShellNavigating(object? sender, ShellNavigatingEventArgs e)
	{
		// Only pop-to-root requests made while this page is current are intercepted.
		if (e.Source == ShellNavigationSource.PopToRoot && Shell.Current.CurrentPage == this)
		{
			if (_viewModel._DsaId > 0)
			{
				// Cancel must run before the first await, because navigation continues once the
				// async void handler yields.
				e.Cancel();

				bool endsession = await DisplayAlert(AppResources.MessageBox_Hinweis, AppResources.MessageBox_Datenvorhanden, AppResources.MessageBox_Ja, AppResources.MessageBox_Nein);
				if (endsession)
				{
					// Resetting the id first means a later pop to root from this page is no longer
					// intercepted.
					_viewModel._DsaId = 0;
					await Shell.Current.GoToAsync("..");
				}
			}
		}
	}

	//Fokussierung, da diese Eingabefelder für Rest wichtig sind
	private void OnTierNrFocus(object? sender, EventArgs e) => TierNr.Focus();
	/// <summary>
	/// Each handler only forwards a view-model request to the matching control's Focus.
	/// </summary>
	private void OnGewichtFocus(object? sender, EventArgs e) => Gewicht.Focus();
	private void OnVkOhrmFocus(object? sender, EventArgs e) => VKOhrm.Focus();
	private void OnTechnikerFocus(object? sender, EventArgs e) => Techniker.Focus();
	private void OnZiLiFocus(object? sender, EventArgs e) => ZiLi.Focus();
	private void OnZiReFocus(object? sender, EventArgs e) => ZiRe.Focus();
	private void OnStülpFocus(object? sender, EventArgs e) => Stülp.Focus();
	private void OnAbgeschFocus(object? sender, EventArgs e) => Abgesch.Focus();
	private void OnSpeck1Focus(object? sender, EventArgs e) => Speck1.Focus();
	private void OnSpeck2Focus(object? sender, EventArgs e) => Speck2.Focus();
	private void OnSpeck3Focus(object? sender, EventArgs e) => Speck3.Focus();
	private void OnSpeck4Focus(object? sender, EventArgs e) => Speck4.Focus();
	private void OnStVFocus(object? sender, EventArgs e) => StV.Focus();
	private void OnLbVFocus(object? sender, EventArgs e) => LbV.Focus();
	private void OnStHFocus(object? sender, EventArgs e) => StH.Focus();
	private void OnLbHFocus(object? sender, EventArgs e) => LbH.Focus();
	private void OnBemGFocus(object? sender, EventArgs e) => BemG.Focus();
	private void OnRahGFocus(object? sender, EventArgs e) => RahG.Focus();
	private void OnSaveFocus(object? sender, EventArgs e) => Save.Focus();
}
