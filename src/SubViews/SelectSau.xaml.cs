namespace zaldeTec.SubViews;

public partial class SelectSau : ContentView
{
	/// <summary>
	/// Builds the picker, entry and submit button from XAML; all values come from the page's
	/// binding context.
	/// </summary>
	public SelectSau()
	{
		InitializeComponent();
	}
}
