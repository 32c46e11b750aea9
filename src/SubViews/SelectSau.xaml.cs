namespace zaldeTec.SubViews;

// The constructor and the members are in SelectSau.Members.cs.
public partial class SelectSau : ContentView
{
}
