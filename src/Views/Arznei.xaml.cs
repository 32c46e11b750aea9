/*
 * A .NET MAUI content page that only loads its XAML-defined layout when constructed.
 */
using System.Runtime.CompilerServices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;

namespace zaldeTec.Views;

#nullable disable
public partial class Arznei : ContentPage
{
	public Arznei() => InitializeComponent();
}
