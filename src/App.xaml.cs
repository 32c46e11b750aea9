using zaldeTec.Models;
using zaldeTec.Views;

namespace zaldeTec
{
    public partial class App : Application
    {
        // StartseiteViewModel subscribes to this window's events.
        public static Window Window { get; private set; }

        public App()
        {
            InitializeComponent();
            // The start page reads T_Einstellungen, so the settings database is made at the first start.
            new TabViewEinstellungModel().generateDatenbank();
        }

        protected override Window CreateWindow(IActivationState activationState)
        {
            Window = new Window();
            Window.Page = new MainPage();
            return Window;
        }
    }
}
