/*
 * MAUI page code-behind that loads its XAML layout, then binds a view model.
 */
using Microsoft.Maui.Controls;
using zaldeTec.ViewModels;

namespace zaldeTec.Views
{
    public partial class Blitzerfassung : ContentPage
    {
        public Blitzerfassung()
        {
            InitializeComponent();
            // Each page instance creates its own view model.
            BindingContext = new BlitzerfassungViewModel();
        }
    }
}
