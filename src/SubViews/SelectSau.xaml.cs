/*
 * Lets the user pick a value from a filterable autocomplete list or fill it by scanning a barcode
 * with the camera. Bindable properties carry the list, the chosen value, several commands and a
 * button-enabled flag, and the events CustomClick, InfoClick and BarcodereaderEvent report to the
 * host. The start icon opens a popup and builds a fresh camera reader each time. The first code it
 * detects is written into the editor and TierNrSelect, then the reader is stopped and the popup
 * closed before BarcodereaderEvent is raised. Closing the popup also runs StopScanner, so the
 * camera reader is released.
 */
using DevExpress.Maui.Controls;
using DevExpress.Maui.Editors;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ZXing.Net.Maui;

namespace zaldeTec.SubViews;

public partial class SelectSau : ContentView
{
    /// <summary>
    /// The source list that OnDelegateRequested filters while the user types; its default is null.
    /// </summary>
    public static readonly BindableProperty SaunummerProperty = BindableProperty.Create(
      propertyName: "Saunummer",
      returnType: typeof(List<string>),
      declaringType: typeof(SelectSau),
      defaultValue: null,
      defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Holds the chosen value; a successful scan writes the decoded text here as well as into the
    /// editor.
    /// </summary>
    public static readonly BindableProperty TierNrSelectProperty = BindableProperty.Create(
    propertyName: "TierNrSelect",
    returnType: typeof(string),
    declaringType: typeof(SelectSau),
    defaultValue: null,
    defaultBindingMode: BindingMode.OneWay);

    public static readonly BindableProperty ReturnCommandProperty = BindableProperty.Create(
         propertyName: "ReturnCommand",
         returnType: typeof(ICommand),
         declaringType: typeof(SelectSau),
         defaultValue: null,
         defaultBindingMode: BindingMode.OneWay);

    public static readonly BindableProperty SubmitCommandProperty = BindableProperty.Create(
    propertyName: "SubmitCommand",
    returnType: typeof(ICommand),
    declaringType: typeof(SelectSau),
    defaultValue: null,
    defaultBindingMode: BindingMode.OneWay);

    public static readonly BindableProperty SelectionChangedCommandProperty = BindableProperty.Create(
    propertyName: "SelectionChangedCommand",
    returnType: typeof(ICommand),
    declaringType: typeof(SelectSau),
    defaultValue: null,
    defaultBindingMode: BindingMode.OneWay);

    public static readonly BindableProperty ButtonClickedCommandProperty = BindableProperty.Create(
     propertyName: "ButtonClickedCommand",
     returnType: typeof(ICommand),
     declaringType: typeof(SelectSau),
     defaultValue: null,
     defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Defaults to true, so the button is enabled unless a binding says otherwise.
    /// </summary>
    public static readonly BindableProperty ButtonIsEnabledProperty = BindableProperty.Create(
     propertyName: "ButtonIsEnabled",
     returnType: typeof(bool),
     declaringType: typeof(SelectSau),
    defaultValue: true,
    propertyChanged: null,
     defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// The active camera reader: starticonClicked creates it, and StopScanner sets it back to null.
    /// </summary>
    private ZXing.Net.Maui.Controls.CameraBarcodeReaderView barcodeScanner;
    /// <summary>
    /// Torch state shown by the torch button; it must match the reader's IsTorchOn.
    /// </summary>
    private bool _isTorchOn;

    public event EventHandler CustomClick;
    public event EventHandler InfoClick;
    public event EventHandler BarcodereaderEvent;

    public SelectSau()
	{
		InitializeComponent();
        autoComplete.IsStartIconVisible = true;
        // Closing the popup by any means releases the reader, so the camera does not keep
        // detecting in the background.
        scannerPopup.Closed += (s, e) => StopScanner();
    }

    public string TierNrSelect
    {
        get => (string)GetValue(TierNrSelectProperty);
        set => SetValue(TierNrSelectProperty, value);
    }

    private void OnDelegateRequested(object sender, ItemsRequestEventArgs e)
    {
        // The filter is handed over as a deferred request: it keeps items containing the typed
        // text anywhere, ignoring case under the current culture. For example, typing "12" keeps
        // "A120" and "312" but drops "1-2".
        e.Request = () => Saunummer.Where(i => i.Contains(e.Text, StringComparison.CurrentCultureIgnoreCase)).ToList();
    }

    public List<string> Saunummer
    {
        get => (List<string>)GetValue(SaunummerProperty);
        set => SetValue(SaunummerProperty, value);
    }

    public bool ButtonIsEnabled
    {
        get => (bool)GetValue(ButtonIsEnabledProperty);
        set => SetValue(ButtonIsEnabledProperty, value);
    }

    private void AutoCompleteEdit_Completed(object sender, EventArgs e)
    {
        // The host hears about the finished entry first; the Unfocus after it then closes the
        // dropdown through autoComplete_Unfocused.
        CustomClick?.Invoke(this, EventArgs.Empty);
        autoComplete?.Unfocus();
    }

    public ICommand ReturnCommand
    {
        get => (ICommand)GetValue(ReturnCommandProperty);
        set => SetValue(ReturnCommandProperty, value);
    }

    public ICommand SubmitCommand
    {
        get => (ICommand)GetValue(SubmitCommandProperty);
        set => SetValue(SubmitCommandProperty, value);
    }

    public ICommand SelectionChangedCommand
    {
        get => (ICommand)GetValue(SelectionChangedCommandProperty);
        set => SetValue(SelectionChangedCommandProperty, value);
    }

    public ICommand ButtonClickedCommand
    {
        get => (ICommand)GetValue(ButtonClickedCommandProperty);
        set => SetValue(ButtonClickedCommandProperty, value);
    }
    private void Button_Clicked(object sender, EventArgs e)
    {
        InfoClick?.Invoke(this, EventArgs.Empty);
    }

    private void autoComplete_Focused(object sender, FocusEventArgs e)
    {
        // The dropdown opens whenever the editor gains focus, and autoComplete_Unfocused closes it
        // again when focus leaves.
        if (sender is AutoCompleteEdit d) d.IsDropDownOpen = true;
    }

    private void autoComplete_Unfocused(object sender, FocusEventArgs e)
    {
        if (sender is AutoCompleteEdit d) d.IsDropDownOpen = false;
    }

    private void cameraBarcodeReaderView_BarcodesDetected(object sender, BarcodeDetectionEventArgs e)
    {
        // Only the first result is used, and a frame without results is ignored.
        var first = e.Results?.FirstOrDefault();
        if (first == null)
            return;

        // The editor, the popup and the event are updated inside a dispatcher call instead of
        // directly in the detection handler.
        Dispatcher.DispatchAsync(async () =>
        {
            // A frame queued before the reader was stopped finds it gone and is dropped.
            if (sender != barcodeScanner)
                return;
            autoComplete.Text = first.Value;
            TierNrSelect = first.Value;
            // Detection is stopped and the handler detached before the event is raised; with the
            // check above, a second frame with the same code cannot fire BarcodereaderEvent again.
            StopScanner();
            scannerPopup.IsOpen = false;

            BarcodereaderEvent?.Invoke(this, EventArgs.Empty);
        });
    }

    private void starticonClicked(object sender, EventArgs e)
    {
        scannerPopup.IsOpen = true;

        // Any earlier reader is dropped, so each opening of the popup gets a new reader.
        if (barcodeScanner != null)
        {
            scannerGrid.Children.Remove(barcodeScanner);
            barcodeScanner = null;
        }

        // These are the only formats the reader accepts, and with Multiple off it reports one code
        // per frame.
        var formats = BarcodeFormat.Code39 | BarcodeFormat.Code93 | BarcodeFormat.Code128 | BarcodeFormat.Ean8 | BarcodeFormat.Ean13 | BarcodeFormat.QrCode;

        barcodeScanner = new ZXing.Net.Maui.Controls.CameraBarcodeReaderView
        {
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill,
            IsDetecting = true,
            ZIndex = 10,
            Options = new BarcodeReaderOptions
            {
                Formats = formats,
                AutoRotate = true,
                Multiple = false
            }
        };

        barcodeScanner.BarcodesDetected += cameraBarcodeReaderView_BarcodesDetected;
        // The new reader starts with the torch off, and so do the flag and the icon.
        _isTorchOn = false;
        btnTorch.ImageSource = "flash_off.png";
        // The content is cleared first, so the container always receives the new reader in place
        // of the old one.
        scannerContainer.Content = null;
        scannerContainer.Content = barcodeScanner;
    }

    private void ToggleTorch_Clicked(object sender, EventArgs e)
    {
        // Without a reader there is no torch to switch, so the click does nothing.
        if (barcodeScanner == null)
            return;

        // The torch flag is kept on the control, not the reader; each new reader resets it to off.
        _isTorchOn = !_isTorchOn;
        barcodeScanner.IsTorchOn = _isTorchOn;
        btnTorch.ImageSource = _isTorchOn ? "flash_on.png" : "flash_off.png";
    }

    /// <summary>
    /// This can run twice for one scan, once from the detection handler and again from the popup's
    /// Closed event. The second call finds the reader already null and only sets IsOpen to false
    /// again.
    /// </summary>
    private void StopScanner()
    {
        if (barcodeScanner != null)
        {
            // Detection is turned off and the handler detached before the field is cleared. After
            // that, the old reader can no longer deliver frames to this control.
            barcodeScanner.IsDetecting = false;
            barcodeScanner.BarcodesDetected -= cameraBarcodeReaderView_BarcodesDetected;
            scannerContainer.Content = null;
            barcodeScanner = null;
        }

        scannerPopup.IsOpen = false;
    }
}
