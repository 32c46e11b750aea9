/*
 * Builds the settings page and gives each new instance its own TabViewEinstellungViewModel as
 * binding context.
 */
using zaldeTec.ViewModels;

namespace zaldeTec.Views
{
    public partial class TabViewEinstellung : ContentPage
    {
        public TabViewEinstellung()
        {
            InitializeComponent();
            BindingContext = new TabViewEinstellungViewModel();
        }
    }
}
