/*
 * Declares a view model that inherits everything from BaseViewModel and adds no members beyond an
 * empty constructor.
 */
using DevExpress.Maui.Core;
using DevExpress.Maui.Editors;

namespace zaldeTec.ViewModels
{
    public class BlitzerfassungViewModel : BaseViewModel
    {
        public BlitzerfassungViewModel()
        {

        }
    }
}
