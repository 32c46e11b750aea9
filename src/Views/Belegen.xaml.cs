/*
 * Code-behind for a page with an EberNr entry, a Herkunft entry and a camera popup that scans a
 * barcode into the EberNr field. The view model raises events that this page turns into focus
 * changes and into pushing the TierInfo page. Each scan tap builds a fresh
 * CameraBarcodeReaderView. The first detected code is written into the entry and the view model,
 * the entry's return command runs, and the scanner is torn down. While the page is visible, it
 * also watches Shell navigation and asks before a pop-to-root leaves while _DsaId is above zero.
 */
namespace zaldeTec.Views;
using Microsoft.Maui.Controls;
using System.Linq;
using System.Text; // contains stringbuilder
using System;
using zaldeTec.Controls;
using zaldeTec.Models;
using zaldeTec.Resources.Languages;
using zaldeTec.Services;
using zaldeTec.ViewModels;
using zaldeTec.SubViews;
using DevExpress.Maui.Editors;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Platform;
using ZXing.Net.Maui.Controls;

/// <summary>
/// ContentPage fürs Module-Belegen
/// </summary>
public partial class Belegen : ContentPage
{
    BelegenViewModel _viewModel;
    private CameraBarcodeReaderView barcodeScanner;
   
    public Belegen()
    {
        InitializeComponent();
        // The same view model instance is both the binding context and the field, so the event
        // handlers below act on the object the XAML is bound to.
        this.BindingContext = _viewModel = new BelegenViewModel();
        _viewModel.EberNrFocus += OnEberNrFocus;
        _viewModel.HerkunftFocus += OnHerkunftFocus;
        _viewModel.InfoClicked += OnInfoClicked;
    }

    private void entry_CustomClick(object sender, EventArgs e)
    {
        _viewModel.BarcodeIcon();        
    }
    private void OnEberNrFocus(object sender, EventArgs e)
    {
        EberNrText.Focus();
    }
    private void OnHerkunftFocus(object sender, EventArgs e)
    {
        HerkunftText.Focus();
    }
    private async void OnInfoClicked(object sender, EventArgs e)
    {
        // The selected animal number is handed over through a static property, set before the new
        // page is pushed.
        TierInfoViewModel.TierNrInfo = _viewModel.TierNrSelect;
        await Navigation.PushAsync(new TierInfo());
    }

    private  void OnEberScanClicked(object sender, EventArgs e)
    {
        scannerPopup.IsOpen = true;

        // Any scanner left from an earlier tap is discarded first, so only the newest view is
        // wired to the detection handler.
        if (barcodeScanner != null)
        {
            scannerGrid.Children.Remove(barcodeScanner);
            barcodeScanner = null;
        }

        ZXing.Net.Maui.BarcodeFormat qrCode = ZXing.Net.Maui.BarcodeFormat.QrCode;
        // Besides Code128, this mask includes the Code39, Code93 and EAN-8/13 formats. Which
        // mask is used depends on whether the configured barcode type contains "QR".
        ZXing.Net.Maui.BarcodeFormat linearFormats = ZXing.Net.Maui.BarcodeFormat.Code39 | ZXing.Net.Maui.BarcodeFormat.Code93 | ZXing.Net.Maui.BarcodeFormat.Code128 | ZXing.Net.Maui.BarcodeFormat.Ean8 | ZXing.Net.Maui.BarcodeFormat.Ean13;

       
        barcodeScanner = new CameraBarcodeReaderView
        {
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill,
            IsDetecting = true,
            ZIndex = 10,
            Options = new ZXing.Net.Maui.BarcodeReaderOptions
            {
                Formats = TabViewEinstellungModel.BarcodeType.Contains("QR") ? qrCode : linearFormats,
                AutoRotate = true,
                Multiple = false,
            },


        };
        barcodeScanner.BarcodesDetected += cameraBarcodeReaderView_BarcodesDetected;
        // Clearing the content before assigning it makes the container drop any previous camera
        // view.
        scannerContainer.Content = null;
        scannerContainer.Content = barcodeScanner;
    }

    private void StopScanner()
    {
        if (barcodeScanner != null)
        {
            barcodeScanner.IsDetecting = false;
            // Unhooking the handler and nulling the field makes later detection events from this
            // view fail the sender check in the dispatched callback.
            barcodeScanner.BarcodesDetected -= cameraBarcodeReaderView_BarcodesDetected;
            scannerContainer.Content = null;
            barcodeScanner = null;
        }
        scannerPopup.IsOpen = false;
    }

    private void cameraBarcodeReaderView_BarcodesDetected(object sender, ZXing.Net.Maui.BarcodeDetectionEventArgs e)
    {
        // Results may be null or empty. Only the first code is used, matching Multiple = false.
        var first = e.Results?.FirstOrDefault();
        if (first == null)
        {
            return;
        }


        // Control and view model updates are queued onto the page's dispatcher.
        Dispatcher.DispatchAsync(async () =>
        {
            // A frame queued before the scanner was torn down finds it gone and is dropped.
            if (sender != barcodeScanner)
                return;
            EberNrText.Text = first.Value;
            _viewModel.EberNummer = first.Value;
            // Running the return command makes the scanned value go through the same path as a
            // typed entry confirmed with Return.
            EberNrText.ReturnCommand?.Execute(null);
            StopScanner();
            scannerPopup.IsOpen = false;
        });
    }

    private void autoComplete_Focused(object sender, FocusEventArgs e) // Setzt die Listenanzeige auf TRUE, damit sie direkt beim Antippen sichtbar ist.
    {
        var autoComplete = sender as AutoCompleteEdit;
        if (autoComplete != null)
        {
            autoComplete.IsDropDownOpen = true;
        }
    }
    /// <summary>
    /// Closes the list again when the editor loses focus, pairing with the focused handler above.
    /// </summary>
    private void autoComplete_Unfocused(object sender, FocusEventArgs e)
    {
        var autoComplete = sender as AutoCompleteEdit;
        if (autoComplete != null)
        {
            autoComplete.IsDropDownOpen = false;
        }
    }


    /// <summary>
    /// Each appearance adds the handler once and each disappearance removes it, so it is never
    /// attached twice and never runs for a hidden page.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Navigations-Events aktivieren beim Laden des Fensters
        Shell.Current.Navigating += OnShellNavigating;
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Navigations-Events deaktivieren beim Verlassen des Fensters
        Shell.Current.Navigating -= OnShellNavigating;
    }
    private async void OnShellNavigating(object sender, ShellNavigatingEventArgs e) //Einbindung bei zurueck von Shellmenu
    {
        // Only a pop-to-root started while this page is current and _DsaId is positive is stopped.
        // Other navigation passes unchanged.
        if (e.Source == ShellNavigationSource.PopToRoot && (Shell.Current.CurrentPage == this && _viewModel._DsaId > 0))
        {
            e.Cancel();
            bool answer = await DisplayAlert(AppResources.MessageBox_Hinweis, AppResources.MessageBox_Datenvorhanden, AppResources.MessageBox_Ja, AppResources.MessageBox_Nein);
            if (answer == true)
            {
                // Resetting the id to zero before leaving means this check no longer holds for the
                // page afterwards.
                _viewModel._DsaId = 0;
                await Shell.Current.GoToAsync("..");
            }
        }
    }
}
