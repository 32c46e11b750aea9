/*
 * Code-behind for a page bound to a TierInfoViewModel. It builds the collection view's templates
 * in code, sizes the litter popup to the screen, and opens that popup with the tapped litter's
 * BelNr.
 */
using DevExpress.Maui.Charts;
using DevExpress.Maui.Controls;
using DevExpress.Maui.DataGrid;
using zaldeTec.Models;
using zaldeTec.ViewModels;
using Microsoft.Maui.Controls;
namespace zaldeTec.Views;

public partial class TierInfo : ContentPage
{
    TierInfoViewModel _viewModel;
    public TierInfo()
    {
        InitializeComponent();
        BindingContext = _viewModel = new TierInfoViewModel();
        collectionView.HeaderTemplate = CreateWurfdatenHeaderTemplate();
        collectionView.ItemTemplate = CreateLitterTemplate();

        // Pixel width divided by density gives device-independent units, e.g. 1080 / 3 = 360, so
        // the popup requests 342.
        double w = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;

        PopUpWurfInfo.WidthRequest = w * 0.95d;
        ScrollViewWurfInfo.WidthRequest = w * 0.95d;         
        
    }

    private void entry_CustomClick(object sender, EventArgs e)
    {
        _viewModel.BarcodeIcon();
        
    }

    private void collectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Clearing the selection re-raises this event with an empty selection, which this check
        // skips, and lets the same row be tapped again.
        if (e.CurrentSelection.FirstOrDefault() is WurfDatenModel item)
        {            
            _viewModel.WurfInfoShown = item.BelNr.ToString();            
            PopUpWurfInfo.IsOpen = true;
            ((CollectionView)sender).SelectedItem = null;
        }
    }
}
