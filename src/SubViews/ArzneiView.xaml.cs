/*
 * Content view that exposes a string list and a command as bindable properties, so a parent page
 * can bind data and an action into its XAML layout.
 */
using System.Windows.Input;
using Microsoft.Maui.Controls;

namespace zaldeTec.SubViews
{
    public partial class ArzneiView : ContentView
    {
        /// <summary>
        /// OneWay binding means values flow only from the source into this view, with a null
        /// default.
        /// </summary>
        public static readonly BindableProperty Arznei1Property =
            BindableProperty.Create(nameof(Arznei1), typeof(List<string>), typeof(ArzneiView), default(List<string>), BindingMode.OneWay);
        public static readonly BindableProperty ButtonClickedCommandProperty =
            BindableProperty.Create(nameof(ButtonClickedCommand), typeof(ICommand), typeof(ArzneiView), default(ICommand), BindingMode.OneWay);

        public ArzneiView()
        {
            InitializeComponent();
        }

        public List<string> Arznei1
        {
            get => (List<string>)GetValue(Arznei1Property);
            // Going through SetValue lets bindings and property-change notifications see direct
            // assignments too.
            set => SetValue(Arznei1Property, value);
        }

        public ICommand ButtonClickedCommand
        {
            get => (ICommand)GetValue(ButtonClickedCommandProperty);
            set => SetValue(ButtonClickedCommandProperty, value);
        }
    }
}
