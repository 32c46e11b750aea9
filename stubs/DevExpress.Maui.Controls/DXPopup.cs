// Stand-in for DevExpress.Maui.Controls.DXPopup: a popup over the page. Nothing is drawn here; the popup
// shows its Content while IsOpen (IsVisible follows IsOpen, so a closed popup takes no space) and raises
// Closed on every close.
using DevExpress.Maui.Core;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/maui", "DevExpress.Maui.Controls")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/maui", "DevExpress.Maui.Core")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/maui", "DevExpress.Maui.DataGrid")]

namespace DevExpress.Maui.Controls
{
    public class DXPopup : ContentView
    {
        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(
            nameof(IsOpen), typeof(bool), typeof(DXPopup), false,
            propertyChanged: (b, o, n) => ((DXPopup)b).OnIsOpenChanged((bool)o, (bool)n));

        public DXPopup()
        {
            IsVisible = false;
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public Placement Placement { get; set; }

        public Point Offset { get; set; }

        public double CornerRadius { get; set; }

        // Raised each time the popup goes from open to closed, whoever closed it.
        public event EventHandler Closed;

        void OnIsOpenChanged(bool wasOpen, bool isOpen)
        {
            IsVisible = isOpen;
            if (wasOpen && !isOpen)
                Closed?.Invoke(this, EventArgs.Empty);
        }
    }
}
