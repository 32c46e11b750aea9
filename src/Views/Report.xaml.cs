using DevExpress.Maui.DataGrid;
using zaldeTec.Models;
using zaldeTec.Resources.Languages;
using zaldeTec.ViewModels;

namespace zaldeTec.Views;

/// <summary>
/// ContentPage fürs Module-Report; InitializeComponent is in Report.InitializeComponent.cs.
/// </summary>
public partial class Report : ContentPage
{
	private Report page;
	private DataGridView dataGridViewBelegt;
	private DataGridView dataGridViewFerkel;
	private DataGridView dataGridViewAbgesetzt;

	public Report()
	{
		InitializeComponent();
		BindingContext = new ReportViewModel();
	}

	// The template column of each tab offers the next step of the row's sow and its exit.
	private object CreateBelegtButtons() => CreateButtons(AppResources.Report_Button_Abferkeln, OnAbferkelnClicked);
	private object CreateFerkelButtons() => CreateButtons(AppResources.Report_Button_Abesetzen, OnAbsetzenClicked);
	private object CreateAbgesetztButtons() => CreateButtons(AppResources.Report_Button_Belegen, OnBelegenClicked);

	private View CreateButtons(string text, EventHandler clicked)
	{
		var next = new Button { Text = text, Padding = new Thickness(5), BackgroundColor = (Color)GetStaticResource("Primary") };
		next.Clicked += clicked;
		var abgang = new Button { Text = AppResources.Report_Button_Abgang, Padding = new Thickness(5), BackgroundColor = (Color)GetStaticResource("Primary") };
		abgang.Clicked += OnAbgangClicked;
		return new HorizontalStackLayout { Spacing = 5, Children = { next, abgang } };
	}

	// A cell's binding context is the grid's CellData; its Item is the row.
	private static string SauNr(object sender) => ((valtedor_Report)((CellData)((Button)sender).BindingContext).Item).Sau;

	// The target page's view model loads the sow handed over in its static when it is built.
	private async void OnAbferkelnClicked(object sender, EventArgs e)
	{
		AbferkelnViewModel.TierNrAbferkeln = SauNr(sender);
		await Navigation.PushAsync(new Abferkeln());
	}

	private async void OnAbsetzenClicked(object sender, EventArgs e)
	{
		AbsetzenViewModel.TierNrAbsetzen = SauNr(sender);
		await Navigation.PushAsync(new Absetzen());
	}

	private async void OnBelegenClicked(object sender, EventArgs e)
	{
		BelegenViewModel.TierNrBelegen = SauNr(sender);
		await Navigation.PushAsync(new Belegen());
	}

	private async void OnAbgangClicked(object sender, EventArgs e)
	{
		SaudatenViewModel.TierNrAbgang = SauNr(sender);
		await Navigation.PushAsync(new Saudaten());
	}
}
