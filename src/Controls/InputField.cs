using Microsoft.Maui;
using Microsoft.Maui.Controls;
using System.Windows.Input;

namespace zaldeTec.Controls;

/// <summary>
/// A caption over a text entry. The inner views bind to this control (Source = this), so the
/// control keeps the page's binding context and EntryText="{Binding ...}" reaches the view model.
/// </summary>
public class InputField : ContentView
{
    public static readonly BindableProperty EntryTextProperty = BindableProperty.Create(
        propertyName: "EntryText",
        returnType: typeof(string),
        declaringType: typeof(InputField),
        defaultValue: null,
        defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(
        propertyName: "LabelText",
        returnType: typeof(string),
        declaringType: typeof(InputField),
        defaultValue: null,
        defaultBindingMode: BindingMode.OneWay);

    public static readonly BindableProperty KeyboardTypeProperty = BindableProperty.Create(
        propertyName: "KeyboardType",
        returnType: typeof(Keyboard),
        declaringType: typeof(InputField),
        defaultValue: Keyboard.Default,
        defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Set (always to True) only on fields that show data of the animal; the text is then shown
    /// but not typed into.
    /// </summary>
    public static readonly BindableProperty InputEnabledProperty = BindableProperty.Create(
        propertyName: "InputEnabled",
        returnType: typeof(bool),
        declaringType: typeof(InputField),
        defaultValue: false,
        defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Run when the user presses Return in the entry.
    /// </summary>
    public static readonly BindableProperty ReturnCommandProperty = BindableProperty.Create(
        propertyName: "ReturnCommand",
        returnType: typeof(ICommand),
        declaringType: typeof(InputField),
        defaultValue: null,
        defaultBindingMode: BindingMode.OneWay);

    private readonly Entry entry;

    public InputField()
    {
        var label = new Label { FontSize = 11 };
        label.SetBinding(Label.TextProperty, new Binding(nameof(LabelText), source: this));

        entry = new Entry();
        // The entry shows EntryText; only a text that differs (typed) is set back, so a page's one-way
        // binding of EntryText keeps following the view model and a two-way one writes the typing back.
        entry.SetBinding(Entry.TextProperty, new Binding(nameof(EntryText), BindingMode.OneWay, source: this));
        entry.TextChanged += (s, e) => { if (EntryText != e.NewTextValue) EntryText = e.NewTextValue; };
        entry.SetBinding(InputView.KeyboardProperty, new Binding(nameof(KeyboardType), source: this));
        entry.SetBinding(InputView.IsReadOnlyProperty, new Binding(nameof(InputEnabled), source: this));
        entry.SetBinding(Entry.ReturnCommandProperty, new Binding(nameof(ReturnCommand), source: this));

        Content = new VerticalStackLayout { Spacing = 0, Children = { label, entry } };
    }

    public string EntryText
    {
        get => (string)GetValue(EntryTextProperty);
        set => SetValue(EntryTextProperty, value);
    }

    public string LabelText
    {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }

    public Keyboard KeyboardType
    {
        get => (Keyboard)GetValue(KeyboardTypeProperty);
        set => SetValue(KeyboardTypeProperty, value);
    }

    public bool InputEnabled
    {
        get => (bool)GetValue(InputEnabledProperty);
        set => SetValue(InputEnabledProperty, value);
    }

    public ICommand ReturnCommand
    {
        get => (ICommand)GetValue(ReturnCommandProperty);
        set => SetValue(ReturnCommandProperty, value);
    }

    /// <summary>
    /// Moves the focus to the entry (focusing the ContentView itself would not reach it).
    /// </summary>
    public new bool Focus() => entry.Focus();
}
