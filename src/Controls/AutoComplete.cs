using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace zaldeTec.Controls;

/// <summary>
/// A caption over a text entry with a list of suggestions: the items of ItemsSource ("code - text"
/// strings) that contain the typed text. Choosing one writes it to EntryText. The inner views bind
/// to this control (Source = this), so the control keeps the page's binding context.
/// </summary>
public class AutoComplete : ContentView
{
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
        propertyName: "ItemsSource",
        returnType: typeof(IEnumerable),
        declaringType: typeof(AutoComplete),
        defaultValue: null,
        defaultBindingMode: BindingMode.OneWay,
        propertyChanged: (b, o, n) => ((AutoComplete)b).Filter());

    public static readonly BindableProperty EntryTextProperty = BindableProperty.Create(
        propertyName: "EntryText",
        returnType: typeof(string),
        declaringType: typeof(AutoComplete),
        defaultValue: null,
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: (b, o, n) => ((AutoComplete)b).Filter());

    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(
        propertyName: "LabelText",
        returnType: typeof(string),
        declaringType: typeof(AutoComplete),
        defaultValue: null,
        defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Run when the value is committed (Return, or an item chosen) and no more specific command
    /// (ReturnCommand, SelectionChangedCommand) is bound; the view models check the text here.
    /// </summary>
    public static readonly BindableProperty SubmitCommandProperty = BindableProperty.Create(
        propertyName: "SubmitCommand",
        returnType: typeof(ICommand),
        declaringType: typeof(AutoComplete),
        defaultValue: null,
        defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Run when an item of the suggestions was chosen.
    /// </summary>
    public static readonly BindableProperty SelectionChangedCommandProperty = BindableProperty.Create(
        propertyName: "SelectionChangedCommand",
        returnType: typeof(ICommand),
        declaringType: typeof(AutoComplete),
        defaultValue: null,
        defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Run when the user presses Return in the entry.
    /// </summary>
    public static readonly BindableProperty ReturnCommandProperty = BindableProperty.Create(
        propertyName: "ReturnCommand",
        returnType: typeof(ICommand),
        declaringType: typeof(AutoComplete),
        defaultValue: null,
        defaultBindingMode: BindingMode.OneWay);

    public static readonly BindableProperty HasErrorProperty = BindableProperty.Create(
        propertyName: "HasError",
        returnType: typeof(bool),
        declaringType: typeof(AutoComplete),
        defaultValue: false,
        defaultBindingMode: BindingMode.OneWay,
        propertyChanged: (b, o, n) => ((AutoComplete)b).label.TextColor = (bool)n ? Colors.Red : null);

    public static readonly BindableProperty IsReadOnlyProperty = BindableProperty.Create(
        propertyName: "IsReadOnly",
        returnType: typeof(bool),
        declaringType: typeof(AutoComplete),
        defaultValue: false,
        defaultBindingMode: BindingMode.OneWay);

    private readonly Label label;
    private readonly Entry entry;
    private readonly CollectionView list;

    public AutoComplete()
    {
        label = new Label { FontSize = 11 };
        label.SetBinding(Label.TextProperty, new Binding(nameof(LabelText), source: this));

        list = new CollectionView { SelectionMode = SelectionMode.Single, IsVisible = false, MaximumHeightRequest = 200 };
        list.SelectionChanged += (s, e) =>
        {
            if (e.CurrentSelection.FirstOrDefault() is string item)
            {
                list.SelectedItem = null;
                Select(item);
            }
        };

        entry = new Entry();
        entry.SetBinding(Entry.TextProperty, new Binding(nameof(EntryText), BindingMode.TwoWay, source: this));
        entry.SetBinding(InputView.IsReadOnlyProperty, new Binding(nameof(IsReadOnly), source: this));
        entry.Completed += (s, e) => Submit();

        Content = new VerticalStackLayout { Spacing = 0, Children = { label, entry, list } };
        Filter();
    }

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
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

    public ICommand ReturnCommand
    {
        get => (ICommand)GetValue(ReturnCommandProperty);
        set => SetValue(ReturnCommandProperty, value);
    }

    public bool HasError
    {
        get => (bool)GetValue(HasErrorProperty);
        set => SetValue(HasErrorProperty, value);
    }

    public bool IsReadOnly
    {
        get => (bool)GetValue(IsReadOnlyProperty);
        set => SetValue(IsReadOnlyProperty, value);
    }

    /// <summary>
    /// The items offered for the current text: those of ItemsSource that contain it (all of them
    /// for an empty text).
    /// </summary>
    public IReadOnlyList<string> Suggestions { get; private set; } = new List<string>();

    /// <summary>
    /// Chooses an item as the user does in the suggestion list.
    /// </summary>
    public void Select(string item)
    {
        EntryText = item;
        list.IsVisible = false;
        Run(SelectionChangedCommand ?? SubmitCommand);
    }

    /// <summary>
    /// Moves the focus to the entry (focusing the ContentView itself would not reach it).
    /// </summary>
    public new bool Focus() => entry.Focus();

    private void Submit()
    {
        list.IsVisible = false;
        Run(ReturnCommand ?? SubmitCommand);
    }

    private void Run(ICommand command)
    {
        if (command != null && command.CanExecute(null))
        {
            command.Execute(null);
        }
    }

    private void Filter()
    {
        var text = EntryText ?? "";
        Suggestions = (ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
            .Select(i => i?.ToString() ?? "")
            .Where(i => i.Contains(text, StringComparison.CurrentCultureIgnoreCase))
            .ToList();
        list.ItemsSource = Suggestions;
        list.IsVisible = entry.IsFocused && Suggestions.Count > 0;
    }
}
