/*
 * Builds, in code, a page for recording drug treatments of animals. It has an animal picker,
 * fields for location, treatment, waiting time, user and notes, a popup with three drug slots, and
 * a list of chosen animals with a header and a count footer. Every control binds by path to the
 * ArzneibuchViewModel that the constructor assigns last. The toolbar item and the save button both
 * run ButtonSpeichernCommand. Click handlers call view model methods and pass any exception to
 * HandlerExceptions.Display.
 */
using zaldeTec.Controls;
using zaldeTec.Helper;
using zaldeTec.Resources.Languages;
using zaldeTec.SubViews;
using zaldeTec.ViewModels;
using DevExpress.Maui.Editors;
using ZXing.Net.Maui;

namespace zaldeTec.Views;

public partial class Arzneibuch : ContentPage
{
    /// <summary>
    /// Kept as fields so the constructor can assign them again after InitializeComponent has
    /// created them.
    /// </summary>
    private DataTemplate _itemTemplate;

    private DataTemplate _headerTemplate;

    private DataTemplate _footerTemplate;

    private DevExpress.Maui.Controls.DXPopup PopUpArznei;

    private SelectSau entry;

    private CollectionView collectionView;

    public Arzneibuch()
    {
        // Must run first: it creates collectionView and the three templates, which are null before
        // it, so the lines below would throw otherwise.
        InitializeComponent();

        collectionView.ItemsSource = new List<object>();
        collectionView.HeaderTemplate = _headerTemplate;
        collectionView.ItemTemplate = _itemTemplate;
        collectionView.FooterTemplate = _footerTemplate;
        // Last, so that the list's binding to Sauenliste replaces the empty list above.
        BindingContext = new ArzneibuchViewModel();
    }

    /// <summary>
    /// In the popup grid each drug takes three 50-high rows, starting at rows 0, 4 and 8, with a
    /// 5-high spacer between drugs, and the close button sits in row 11. In the main grid the
    /// animal picker is in row 1 and the input grid in row 3.
    /// </summary>
    private void InitializeComponent()
    {
        Title = "Arzneibuch";

        var saveItem = new ToolbarItem
        {
            Text = "speichern",
            IconImageSource = ImageSource.FromFile("save_icon.png"),
            Order = ToolbarItemOrder.Primary,
            Priority = 0
        };
        saveItem.SetBinding(MenuItem.CommandProperty, new Binding("ButtonSpeichernCommand"));
        saveItem.SetBinding(MenuItem.IsEnabledProperty, new Binding("InputEnabled"));
        ToolbarItems.Add(saveItem);

        var mainGrid = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star) },
            RowDefinitions =
            {
                new RowDefinition(new GridLength(5)),
                new RowDefinition(new GridLength(50)),
                new RowDefinition(GridLength.Auto)
            },
            RowSpacing = 10,
            ColumnSpacing = 10,
            Padding = new Thickness(10, 0, 10, 0)
        };

        var background = new LinearGradientBrush
        {
            StartPoint = new Point(0, 0.2),
            EndPoint = new Point(0, 1)
        };
        background.GradientStops.Add(new GradientStop((Color)GetResource("GradientStart"), 0f));
        background.GradientStops.Add(new GradientStop((Color)GetResource("GradientEnd"), 1f));
        mainGrid.Background = background;

        // Popup for selecting up to three drugs
        var arzneiGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)
            },
            RowSpacing = 10,
            ColumnSpacing = 10
        };
        foreach (var height in new double[] { 50, 50, 50, 5, 50, 50, 50, 5, 50, 50, 50, 50 })
        {
            arzneiGrid.RowDefinitions.Add(new RowDefinition(new GridLength(height)));
        }

        AddArzneiFields(arzneiGrid, 0, 1, AppResources.Arzneibuch_Label_Arznei1);
        AddArzneiFields(arzneiGrid, 4, 2, AppResources.Arzneibuch_Label_Arznei2);
        AddArzneiFields(arzneiGrid, 8, 3, AppResources.Arzneibuch_Label_Arznei3);

        var closeButton = new Button { Text = AppResources.Arzneibuch_Button_Schliessen };
        closeButton.Clicked += CloseButton_Clicked;
        closeButton.SetBinding(Button.CommandProperty, new Binding("ArzneiButtonCommand"));
        arzneiGrid.Add(closeButton, 0, 11);
        Grid.SetColumnSpan(closeButton, 3);

        var arzneiStack = new VerticalStackLayout();
        arzneiStack.Children.Add(arzneiGrid);

        var arzneiScroll = new ScrollView
        {
            Padding = new Thickness(20),
            BackgroundColor = Colors.Transparent,
            Content = arzneiStack
        };

        PopUpArznei = new DevExpress.Maui.Controls.DXPopup
        {
            Placement = DevExpress.Maui.Core.Placement.Center,
            IsOpen = false,
            Margin = new Thickness(20),
            Content = arzneiScroll
        };
        PopUpArznei.SetBinding(DevExpress.Maui.Controls.DXPopup.IsOpenProperty, new Binding("ArzneiPopupIsOpen", BindingMode.TwoWay));
        mainGrid.Children.Add(PopUpArznei);

        // Animal selection
        entry = new SelectSau();
        entry.SetBinding(SelectSau.SaunummerProperty, new Binding("TierItems"));
        entry.SetBinding(SelectSau.TierNrSelectProperty, new Binding("TierNrSelect"));
        entry.SetBinding(SelectSau.ReturnCommandProperty, new Binding("EntryReturn"));
        entry.SetBinding(SelectSau.SelectionChangedCommandProperty, new Binding("SelectionChanged"));
        entry.SetBinding(SelectSau.SubmitCommandProperty, new Binding("Submit"));
        entry.BarcodereaderEvent += entry_CustomClick;
        mainGrid.Add(entry, 0, 1);

        var inputGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)
            },
            RowSpacing = 10,
            ColumnSpacing = 10
        };
        foreach (var height in new double[] { 50, 50, 50, 50, 50, 50, 200, 50, 50 })
        {
            inputGrid.RowDefinitions.Add(new RowDefinition(new GridLength(height)));
        }

        var standort = new AutoComplete();
        standort.SetBinding(AutoComplete.ItemsSourceProperty, new Binding("StandortItems"));
        standort.SetValue(AutoComplete.LabelTextProperty, AppResources.Arzneibuch_Label_Standort);
        standort.SetBinding(AutoComplete.EntryTextProperty, new Binding("Standort", BindingMode.TwoWay));
        inputGrid.Add(standort, 0, 0);
        Grid.SetColumnSpan(standort, 4);

        var bemerkungStandort = CreateInputField("BemerkungStandort", AppResources.Arzneibuch_Label_BemerkungStandort);
        inputGrid.Add(bemerkungStandort, 0, 1);
        Grid.SetColumnSpan(bemerkungStandort, 4);

        var behandlung = new ComboBoxEdit
        {
            BackgroundColor = (Color)GetResource("BackgroundInput"),
            LabelText = AppResources.Arzneibuch_Label_Behandlung,
            BoxPadding = new Thickness(10),
            HorizontalOptions = LayoutOptions.Start
        };
        behandlung.SetBinding(ItemsEditBase.ItemsSourceProperty, new Binding("BehandlungItems"));
        behandlung.SetBinding(ComboBoxEdit.SelectedValueProperty, new Binding("Behandlung", BindingMode.TwoWay));
        behandlung.SetBinding(ItemsEditBase.SelectionChangedCommandProperty, new Binding("BehandlungChangedCommand"));
        inputGrid.Add(behandlung, 0, 2);
        Grid.SetColumnSpan(behandlung, 3);

        var arzneiButton = new Button
        {
            Text = AppResources.Arzneibuch_Button_Arznei,
            BackgroundColor = (Color)GetResource("Primary"),
            Margin = new Thickness(0, 8, 0, 0)
        };
        arzneiButton.Clicked += ArzneiButton_Clicked;
        inputGrid.Add(arzneiButton, 3, 2);

        var wartezeit = CreateInputField("Wartezeit", AppResources.Arzneibuch_Label_Wartezeit);
        wartezeit.SetValue(InputField.KeyboardTypeProperty, Keyboard.Numeric);
        inputGrid.Add(wartezeit, 0, 3);
        Grid.SetColumnSpan(wartezeit, 2);

        var anwender = new AutoComplete();
        anwender.SetBinding(AutoComplete.ItemsSourceProperty, new Binding("AnwenderItems"));
        anwender.SetValue(AutoComplete.LabelTextProperty, AppResources.Arzneibuch_Label_Anwender);
        anwender.SetBinding(AutoComplete.EntryTextProperty, new Binding("Anwender", BindingMode.TwoWay));
        inputGrid.Add(anwender, 2, 3);
        Grid.SetColumnSpan(anwender, 2);

        var bemerkung = CreateInputField("Bemerkung", AppResources.Arzneibuch_Label_Bemerkung);
        inputGrid.Add(bemerkung, 0, 4);
        Grid.SetColumnSpan(bemerkung, 3);

        var anzahl = CreateInputField("AnzahlInput", AppResources.Arzneibuch_Label_Anzahl);
        anzahl.SetBinding(VisualElement.IsVisibleProperty, new Binding("AnzahlVisible"));
        anzahl.SetValue(InputField.KeyboardTypeProperty, Keyboard.Numeric);
        inputGrid.Add(anzahl, 3, 4);

        var arzneiText = new Label
        {
            MaxLines = 3,
            LineBreakMode = LineBreakMode.WordWrap,
            VerticalTextAlignment = TextAlignment.Start,
            HorizontalTextAlignment = TextAlignment.Start
        };
        arzneiText.SetBinding(Label.TextProperty, new Binding("ArzneiText", BindingMode.TwoWay));
        inputGrid.Add(arzneiText, 0, 5);
        Grid.SetColumnSpan(arzneiText, 3);

        collectionView = new CollectionView
        {
            SelectionMode = SelectionMode.None,
            VerticalScrollBarVisibility = ScrollBarVisibility.Always,
            ItemsUpdatingScrollMode = ItemsUpdatingScrollMode.KeepLastItemInView,
            HeightRequest = 200
        };
        collectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Sauenliste", BindingMode.TwoWay));
        collectionView.SetBinding(StructuredItemsView.HeaderProperty, new Binding("."));
        collectionView.SetBinding(StructuredItemsView.FooterProperty, new Binding("."));
        _headerTemplate = new DataTemplate(CreateHeaderTemplate);
        collectionView.HeaderTemplate = _headerTemplate;
        _itemTemplate = new DataTemplate(CreateItemTemplate);
        collectionView.ItemTemplate = _itemTemplate;
        _footerTemplate = new DataTemplate(CreateFooterTemplate);
        collectionView.FooterTemplate = _footerTemplate;
        inputGrid.Add(collectionView, 0, 6);
        Grid.SetColumnSpan(collectionView, 4);

        var speichernButton = new Button
        {
            Text = AppResources.Allgemein_Speichern,
            BackgroundColor = (Color)GetResource("Primary")
        };
        speichernButton.SetBinding(Button.CommandProperty, new Binding("ButtonSpeichernCommand"));
        inputGrid.Add(speichernButton, 0, 8);
        Grid.SetColumnSpan(speichernButton, 4);

        mainGrid.Add(inputGrid, 0, 3);

        Content = new ScrollView { Content = mainGrid };
    }

    /// <summary>
    /// For drug n it binds the combo box to Arzneinand ArzneinChangedCommand, and its fields to
    /// Mtn, Men, Van and Beln; for example number 2 at row 4 fills rows 4 to 6.
    /// </summary>
    private static void AddArzneiFields(Grid grid, int row, int number, string arzneiLabel)
    {
        var arzneiBox = new ComboBoxEdit { LabelText = arzneiLabel };
        arzneiBox.SetBinding(ItemsEditBase.ItemsSourceProperty, new Binding("ArzneiItems"));
        arzneiBox.SetBinding(ComboBoxEdit.SelectedValueProperty, new Binding($"Arznei{number}", BindingMode.TwoWay));
        arzneiBox.SetBinding(ItemsEditBase.SelectionChangedCommandProperty, new Binding($"Arznei{number}ChangedCommand"));
        grid.Add(arzneiBox, 0, row);
        Grid.SetColumnSpan(arzneiBox, 3);

        grid.Add(CreateInputField($"Mt{number}", AppResources.Arzneibuch_Label_MengeTier), 0, row + 1);

        var einheit = CreateInputField($"Me{number}", AppResources.Arzneibuch_Label_Einheit);
        // Disabled so the user cannot type here; the field only shows what the bound property
        // holds.
        einheit.IsEnabled = false;
        grid.Add(einheit, 1, row + 1);

        var verabreichung = CreateInputField($"Va{number}", AppResources.Arzneibuch_Label_Verabreichung);
        verabreichung.IsEnabled = false;
        grid.Add(verabreichung, 2, row + 1);

        grid.Add(CreateInputField($"Bel{number}", AppResources.Arzneibuch_Label_Belegnummer), 0, row + 2);
    }

    private static InputField CreateInputField(string path, string label)
    {
        var field = new InputField();
        // TwoWay, so typed text is written back to the view model property named by path.
        field.SetBinding(InputField.EntryTextProperty, new Binding(path, BindingMode.TwoWay));
        field.SetValue(InputField.LabelTextProperty, label);
        return field;
    }

    // The list's columns: the animal's numbers, birth date and origin, and a delete button.
    private static Grid CreateListGrid() => new Grid
    {
        Padding = new Thickness(5, 0, 0, 0),
        ColumnSpacing = 10,
        RowDefinitions = { new RowDefinition(new GridLength(25)) },
        ColumnDefinitions =
        {
            new ColumnDefinition(GridLength.Star),
            new ColumnDefinition(new GridLength(1.5, GridUnitType.Star)),
            new ColumnDefinition(GridLength.Star),
            new ColumnDefinition(GridLength.Star),
            new ColumnDefinition(GridLength.Star),
            new ColumnDefinition(new GridLength(0.5, GridUnitType.Star))
        }
    };

    private object CreateHeaderTemplate()
    {
        // Uses the same column layout as the item rows so the titles line up; column 5, the delete
        // column, stays empty.
        var grid = CreateListGrid();
        grid.BackgroundColor = (Color)GetResource("Primary");
        string[] titles =
        {
            AppResources.Arzneibuch_Collum_Sau, AppResources.Arzneibuch_Collum_IdentNr, AppResources.Arzneibuch_Collum_Ohrmarke,
            AppResources.Arzneibuch_Collum_Geburtsdatum, AppResources.Arzneibuch_Collum_Herkunft
        };
        for (int i = 0; i < titles.Length; i++)
        {
            grid.Add(new Label { Text = titles[i], FontAttributes = FontAttributes.Bold, TextColor = Colors.White }, i, 0);
        }
        return grid;
    }

    // One row per animal in Sauenliste; the delete button runs the page's DeleteCommand with the row.
    private object CreateItemTemplate()
    {
        var grid = CreateListGrid();
        string[] paths = { "Sau", "IdentNr", "LieferOhrm", "GebDat", "Herk" };
        for (int i = 0; i < paths.Length; i++)
        {
            var label = new Label { VerticalTextAlignment = TextAlignment.Center };
            label.SetBinding(Label.TextProperty, new Binding(paths[i]));
            grid.Add(label, i, 0);
        }
        var deleteButton = new ImageButton { Source = ImageSource.FromFile("remove_icon.png"), Margin = new Thickness(5) };
        // The row's BindingContext is the animal item, so the command is looked up on the nearest
        // ancestor whose BindingContext is an ArzneibuchViewModel; "." then passes the item
        // itself.
        deleteButton.SetBinding(ImageButton.CommandProperty, new Binding("DeleteCommand",
            source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ArzneibuchViewModel))));
        deleteButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
        grid.Add(deleteButton, 5, 0);
        return grid;
    }

    private object CreateFooterTemplate()
    {
        // The footer is bound to ".", so its BindingContext is the view model and Anzahl is read
        // from it.
        var label = new Label { TextColor = Colors.White, BackgroundColor = (Color)GetResource("Primary") };
        label.SetBinding(Label.TextProperty, new Binding("Anzahl"));
        return label;
    }

    private static object GetResource(string key)
    {
        // Callers cast the result to Color, so that cast fails if the key holds another type.
        return Application.Current!.Resources[key];
    }

    /// <summary>
    /// Runs in addition to the bound ArzneiButtonCommand; both react to the same click.
    /// </summary>
    private void CloseButton_Clicked(object? sender, EventArgs e)
    {
        try
        {
            if (BindingContext is ArzneibuchViewModel viewModel)
            {
                viewModel.CloseArzneiPopup();
            }
        }
        catch (Exception ex)
        {
            HandlerExceptions.Display(ex);
        }
    }

    /// <summary>
    /// Handles SelectSau's BarcodereaderEvent and has the view model load the scanned animal.
    /// </summary>
    private void entry_CustomClick(object? sender, EventArgs e)
    {
        try
        {
            if (BindingContext is ArzneibuchViewModel viewModel)
            {
                viewModel.LoadScannedAnimal();
            }
        }
        catch (Exception ex)
        {
            HandlerExceptions.Display(ex);
        }
    }
    private void ArzneiButton_Clicked(object? sender, EventArgs e)
    {
        try
        {
            if (BindingContext is ArzneibuchViewModel viewModel)
            {
                // Passes the button's sender and event args through unchanged.
                viewModel.OpenArzneiPopup(sender, e);
            }
        }
        catch (Exception ex)
        {
            HandlerExceptions.Display(ex);
        }
    }
}
