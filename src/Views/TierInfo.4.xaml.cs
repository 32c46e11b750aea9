using zaldeTec.ViewModels;
using Microsoft.Maui.Controls;
using DevExpress.Maui.Editors;
using DevExpress.Maui.DataGrid;

namespace zaldeTec.Views
{
    public partial class TierInfo : ContentPage
    {
    }
}
