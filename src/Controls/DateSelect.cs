/*
 * Keeps a date picker and a text property in step in both directions. A date the user picks is
 * written to EntryText in the fixed format. A text set on EntryText from outside moves the picker
 * when it parses. When ShowDate sets picker.Date, DateSelected can fire and write back the same
 * string; a BindableProperty ignores an equal value, so the round trip ends there.
 */
using Microsoft.Maui.Controls;
using System;
using System.Globalization;

namespace zaldeTec.Controls;

/// <summary>
/// A caption over a date picker. EntryText holds the date as "dd.MM.yyyy" and stays in step with
/// the picker. The inner views bind to this control (Source = this), so the control keeps the
/// page's binding context.
/// </summary>
public class DateSelect : ContentView
{
    /// <summary>
    /// Used both to write and to parse, always with the invariant culture, so EntryText does not
    /// depend on the device's culture; AbsetzenViewModel parses its dates with the same pattern.
    /// </summary>
    private const string Format = "dd.MM.yyyy";

    public static readonly BindableProperty EntryTextProperty = BindableProperty.Create(
        propertyName: "EntryText",
        returnType: typeof(string),
        declaringType: typeof(DateSelect),
        defaultValue: null,
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: (b, o, n) => ((DateSelect)b).ShowDate((string)n));

    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(
        propertyName: "LabelText",
        returnType: typeof(string),
        declaringType: typeof(DateSelect),
        defaultValue: null,
        defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Whether a date can be picked.
    /// </summary>
    public static readonly BindableProperty InputEnabledProperty = BindableProperty.Create(
        propertyName: "InputEnabled",
        returnType: typeof(bool),
        declaringType: typeof(DateSelect),
        defaultValue: true,
        defaultBindingMode: BindingMode.OneWay);

    private readonly DatePicker picker;

    public DateSelect()
    {
        var label = new Label { FontSize = 11 };
        label.SetBinding(Label.TextProperty, new Binding(nameof(LabelText), source: this));

        picker = new DatePicker { Format = Format };
        // InputField's InputEnabled makes its entry read-only, but this one drives IsEnabled, so
        // its default True keeps the picker usable.
        picker.SetBinding(VisualElement.IsEnabledProperty, new Binding(nameof(InputEnabled), source: this));
        picker.DateSelected += (s, e) => EntryText = e.NewDate?.ToString(Format, CultureInfo.InvariantCulture);

        Content = new VerticalStackLayout { Spacing = 0, Children = { label, picker } };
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

    public bool InputEnabled
    {
        get => (bool)GetValue(InputEnabledProperty);
        set => SetValue(InputEnabledProperty, value);
    }

    private void ShowDate(string text)
    {
        // A null, empty or differently shaped text, such as one without the leading zeros, fails
        // the exact parse and leaves the picker on its previous date.
        if (DateTime.TryParseExact(text, Format, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
        {
            picker.Date = date;
        }
    }
}
