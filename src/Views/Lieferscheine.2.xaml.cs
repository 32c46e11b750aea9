using zaldeTec.Services;

namespace zaldeTec.Views;

public partial class Lieferscheine : ContentPage
{
    bool SURE;//Sicher ob ein erfolgreicher Logistikabbruch

	public Lieferscheine()
	{
		InitializeComponent();
	}

    /// <summary>
    /// The factory builds a new label for every item.
    /// </summary>
    static DataTemplate AnzahlTemplate() => new DataTemplate(() =>
    {
        var label = new Label();
        label.SetBinding(Label.TextProperty, "Anzahl");
        // Without an app-level "Primary" resource, the background stays default while the text is
        // still white.
        if (Application.Current != null && Application.Current.Resources.TryGetValue("Primary", out var primary))
            label.SetValue(VisualElement.BackgroundColorProperty, primary);
        label.TextColor = Colors.White;
        return label;
    });
}
