/*
 * Builds one SaudatenViewModel that serves as both the binding context and the field the handlers
 * use. It then subscribes to the view model's four focus events so the view model can put the
 * cursor into the matching entry. Each entry's custom icon click is passed to the view model's
 * barcode method for that entry.
 */
using zaldeTec.ViewModels;

namespace zaldeTec.Views;

/// <summary>
/// ContentPage für die Saudaten: Abgang, Transponder, Standort und Gesundheit, je ein Tab.
/// </summary>
public partial class Saudaten : ContentPage
{
    SaudatenViewModel _viewModel;

    public Saudaten()
    {
        InitializeComponent();
        BindingContext = _viewModel = new SaudatenViewModel();
        // The lambdas capture the page, so these subscriptions keep the page reachable for as long
        // as the view model lives.
        _viewModel.GrundFocus += (s, e) => GrundText.Focus();
        _viewModel.AbnehmerFocus += (s, e) => AbnehmerText.Focus();
        _viewModel.TransponderFocus += (s, e) => TransponderText.Focus();
        _viewModel.GewichtFocus += (s, e) => GewichtText.Focus();
    }

    private void entryAbgang_CustomClick(object sender, EventArgs e)
    {
        _viewModel.BarcodeIconAbgang();
    }
    private void entryTransponder_CustomClick(object sender, EventArgs e)
    {
        _viewModel.BarcodeIconRFID();
    }
    private void entryStandort_CustomClick(object sender, EventArgs e)
    {
        _viewModel.BarcodeIconStandort();
    }
    private void entryGesundheit_CustomClick(object sender, EventArgs e)
    {
        _viewModel.BarcodeIconBCS();
    }
}
