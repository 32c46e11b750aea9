namespace zaldeTec.SubViews;

// The constructor and the members are in SelectSau.2.xaml.cs.
public partial class SelectSau : ContentView
{
}
