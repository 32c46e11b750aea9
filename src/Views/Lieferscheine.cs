/*
 * Builds the delivery-note page, which shows a list of animals with a column-title header and a
 * count footer. The constructor builds the page and binds it to a new view model. Barcode clicks
 * are forwarded to that view model. The header, item and footer views are created in code, and
 * their columns match the row view.
 */
using zaldeTec.Resources.Languages;
using zaldeTec.Services;
using zaldeTec.SubViews;
using zaldeTec.ViewModels;

namespace zaldeTec.Views;

public partial class Lieferscheine : ContentPage
{
    bool SURE;//Sicher ob ein erfolgreicher Logistikabbruch

    LieferscheineViewModel _viewModel;

    // The named elements that InitializeComponent (Lieferscheine.InitializeComponent.cs) assigns.
    private ContentPage page;
    private SelectSau SaunummerText;
    private CollectionView collectionView;

	public Lieferscheine()
	{
		// This must run before anything touches the named elements it assigns.
		InitializeComponent();
		// The same instance serves as binding source and as the target of handler calls such as
		// BarcodeIcon.
		BindingContext = _viewModel = new LieferscheineViewModel();
	}

    private void entry_CustomClick(object sender, EventArgs e)
    {
        _viewModel.BarcodeIcon();
    }

    // Column titles over the animal list, in the item template's columns (Lieferscheine.xaml, LoadHeaderTemplate).
    private object CreateHeaderTemplate()
    {
        var grid = new Grid
        {
            Padding = new Thickness(5, 0, 0, 0),
            BackgroundColor = (Color)Application.Current.Resources["Primary"],
            RowSpacing = 5,
            ColumnSpacing = 10,
            RowDefinitions = { new RowDefinition(new GridLength(25)) },
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(1.5, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(0.5, GridUnitType.Star))
            }
        };
        string[] titles = { AppResources.Lieferschein_Tabelle_Identnummer, AppResources.Lieferschein_Tabelle_Ohrmarke,
                            AppResources.Lieferschein_Tabelle_Herkunft, AppResources.Lieferschein_Tabelle_Alter };
        // Four titles fill columns 0 to 3 of row 0, so the fifth, 0.5-star column stays without a
        // title.
        for (int i = 0; i < titles.Length; i++)
            grid.Add(new Label { Text = titles[i], FontAttributes = FontAttributes.Bold, TextColor = Colors.White }, i, 0);
        return grid;
    }

    private object CreateItemTemplate() => new SauenlisteRow().Create();

    private object CreateFooterTemplate() => AnzahlTemplate().CreateContent();

    static DataTemplate AnzahlTemplate() => new DataTemplate(() =>
    {
        var label = new Label();
        // The label takes its text from Anzahl on whatever binding context it receives, not from
        // the view model field.
        label.SetBinding(Label.TextProperty, "Anzahl");
        if (Application.Current != null && Application.Current.Resources.TryGetValue("Primary", out var primary))
            label.SetValue(VisualElement.BackgroundColorProperty, primary);
        label.TextColor = Colors.White;
        return label;
    });
}
