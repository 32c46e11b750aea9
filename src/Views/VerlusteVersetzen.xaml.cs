/*
 * A page that builds its view model from three strings, makes it the binding context and lets it
 * move keyboard focus. The view model raises a separate event for each input: nine Anzahl/Grund
 * pairs plus Speichern. Each handler here calls Focus on the matching control from the XAML
 * markup, so the view model decides which field is next without referencing any controls.
 */
using CommunityToolkit.Mvvm.Messaging;
using zaldeTec.Controls;
using zaldeTec.ViewModels;

namespace zaldeTec.Views;

public partial class VerlusteVersetzen : ContentPage
{
    /// <summary>
    /// The view model is kept in a field because it serves both as the binding source and as the
    /// sender of the focus events subscribed below.
    /// </summary>
    private readonly VerlusteVersetzenViewModel _viewModel;

    /// <summary>
    /// The three strings are passed unchanged to the view model constructor.
    /// </summary>
    public VerlusteVersetzen(string sTyp, string sTarget, string SauNr)
    {
        // This must run before any Focus call, because the named controls such as Anzahl1 and
        // Speichern are created here.
        InitializeComponent();

        // One instance is both the binding context and the event source, so focus requests come
        // from the object the bindings read and write.
        BindingContext = _viewModel = new VerlusteVersetzenViewModel(sTyp, sTarget, SauNr);
        // Each event gets its own handler, so raising Anzahl1Focus moves focus to the Anzahl1
        // control.
        _viewModel.Anzahl1Focus += OnAnzahl1Focus;
        _viewModel.Grund1Focus += OnGrund1Focus;
        _viewModel.Anzahl2Focus += OnAnzahl2Focus;
        _viewModel.Grund2Focus += OnGrund2Focus;
        _viewModel.Anzahl3Focus += OnAnzahl3Focus;
        _viewModel.Grund3Focus += OnGrund3Focus;
        _viewModel.Anzahl4Focus += OnAnzahl4Focus;
        _viewModel.Grund4Focus += OnGrund4Focus;
        _viewModel.Anzahl5Focus += OnAnzahl5Focus;
        _viewModel.Grund5Focus += OnGrund5Focus;
        _viewModel.Anzahl6Focus += OnAnzahl6Focus;
        _viewModel.Grund6Focus += OnGrund6Focus;
        _viewModel.Anzahl7Focus += OnAnzahl7Focus;
        _viewModel.Grund7Focus += OnGrund7Focus;
        _viewModel.Anzahl8Focus += OnAnzahl8Focus;
        _viewModel.Grund8Focus += OnGrund8Focus;
        _viewModel.Anzahl9Focus += OnAnzahl9Focus;
        _viewModel.Grund9Focus += OnGrund9Focus;
        _viewModel.SpeichernFocus += OnSpeichernFocus;
    }


    /// <summary>
    /// Every handler ignores sender and arguments and only moves focus to its fixed control.
    /// </summary>
    private void OnAnzahl1Focus(object? sender, EventArgs e)
    {
        Anzahl1.Focus();
    }
    
    private void OnGrund1Focus(object? sender, EventArgs e)
    {
        Grund1.Focus();
    }
    
    private void OnAnzahl2Focus(object? sender, EventArgs e)
    {
        Anzahl2.Focus();
    }
    
    private void OnGrund2Focus(object? sender, EventArgs e)
    {
        Grund2.Focus();
    }
    
    private void OnAnzahl3Focus(object? sender, EventArgs e)
    {
        Anzahl3.Focus();
    }    
    
    private void OnGrund3Focus(object? sender, EventArgs e)
    {
        Grund3.Focus();
    }

    private void OnAnzahl4Focus(object? sender, EventArgs e)
    {
        Anzahl4.Focus();
    }
    
    private void OnGrund4Focus(object? sender, EventArgs e)
    {
        Grund4.Focus();
    }
    
    private void OnAnzahl5Focus(object? sender, EventArgs e)
    {
        Anzahl5.Focus();
    }

    private void OnGrund5Focus(object? sender, EventArgs e)
    {
        Grund5.Focus();
    }
    
    private void OnAnzahl6Focus(object? sender, EventArgs e)
    {
        Anzahl6.Focus();
    }
    
    private void OnGrund6Focus(object? sender, EventArgs e)
    {
        Grund6.Focus();
    }
    
    private void OnAnzahl7Focus(object? sender, EventArgs e)
    {
        Anzahl7.Focus();
    }    
    
    private void OnGrund7Focus(object? sender, EventArgs e)
    {
        Grund7.Focus();
    }

    private void OnAnzahl8Focus(object? sender, EventArgs e)
    {
        Anzahl8.Focus();
    }
    
    private void OnGrund8Focus(object? sender, EventArgs e)
    {
        Grund8.Focus();
    }
    
    private void OnAnzahl9Focus(object? sender, EventArgs e)
    {
        Anzahl9.Focus();
    }

    private void OnGrund9Focus(object? sender, EventArgs e)
    {
        Grund9.Focus();
    }
    
    /// <summary>
    /// The save control can also receive focus, for example after the last field.
    /// </summary>
    private void OnSpeichernFocus(object? sender, EventArgs e)
    {
        Speichern.Focus();
    }
}
