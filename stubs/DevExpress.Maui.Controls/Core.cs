// Stand-in for DevExpress.Maui.Core and DevExpress.Maui.Core.Internal: the enums the app's XAML and code name
// (popup placement, editor icon visibility) and the ForEach extension the app calls on an ObservableCollection
// and a Dictionary.
namespace DevExpress.Maui.Core
{
    // Where a DXPopup shows; the app uses these two.
    public enum Placement
    {
        Bottom,
        Center
    }

    // When an editor icon shows (ClearIconVisibility, SubmitIconVisibility).
    public enum IconVisibility
    {
        Auto
    }
}

namespace DevExpress.Maui.Core.Internal
{
    public static class EnumerableExtensions
    {
        // Runs the action once for each item, in order.
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }
    }
}
