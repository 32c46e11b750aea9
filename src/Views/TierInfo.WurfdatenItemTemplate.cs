/*
 * Builds the row template for a litter list. Each item becomes a seven-column grid of labels bound
 * to the item's properties, and its background alternates between two resource colors. CreateCell
 * places and binds each label, and FindResource looks up converters and colors on the page before
 * the application.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace zaldeTec.Views;

public partial class TierInfo
{
	private DataTemplate CreateLitterTemplate()
	{
		// The factory runs once per displayed item, so each row gets its own grid, triggers and
		// labels.
		return new DataTemplate(() =>
		{
			// The star ratios sum to 13. A 3-star column gets 3/13 of the width left after the 5
			// left padding and six 10-unit column gaps.
			var grid = new Grid
			{
				Padding = new Thickness(5, 0, 0, 0),
				RowDefinitions =
				{
					new RowDefinition(new GridLength(25))
				},
				ColumnDefinitions =
				{
					new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
					new ColumnDefinition(new GridLength(3, GridUnitType.Star)),
					new ColumnDefinition(new GridLength(3, GridUnitType.Star)),
					new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
					new ColumnDefinition(new GridLength(3, GridUnitType.Star)),
					new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
					new ColumnDefinition(new GridLength(1, GridUnitType.Star))
				},
				RowSpacing = 5,
				ColumnSpacing = 10
			};

			// Count goes through IndexToColorConverter. A converted "True" paints GradientStart,
			// and the trigger below paints GradientEnd for "False".
			var evenRowTrigger = new DataTrigger(typeof(Grid))
			{
				Binding = new Binding("Count", converter: (IValueConverter)FindResource("IndexToColorConverter")),
				Value = "True"
			};
			evenRowTrigger.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundColorProperty,
				Value = FindResource("GradientStart")
			});
			grid.Triggers.Add(evenRowTrigger);

			var oddRowTrigger = new DataTrigger(typeof(Grid))
			{
				Binding = new Binding("Count", converter: (IValueConverter)FindResource("IndexToColorConverter")),
				Value = "False"
			};
			oddRowTrigger.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundColorProperty,
				Value = FindResource("GradientEnd")
			});
			grid.Triggers.Add(oddRowTrigger);

			var serviceNumber = CreateCell(0, "BelNr");
			serviceNumber.FontAttributes = FontAttributes.Bold;
			grid.Children.Add(serviceNumber);
			// Date columns show two-digit day, month and year.
			grid.Children.Add(CreateCell(1, "Datetime", "{0:dd.MM.yy}"));
			grid.Children.Add(CreateCell(2, "Wurfdatum", "{0:dd.MM.yy}"));
			grid.Children.Add(CreateCell(3, "Lgf"));
			grid.Children.Add(CreateCell(4, "Absetzdatum", "{0:dd.MM.yy}"));
			grid.Children.Add(CreateCell(5, "Agf"));
			grid.Children.Add(CreateCell(6, "Au"));

			return grid;
		});
	}

	private static Label CreateCell(int column, string path, string? stringFormat = null)
	{
		var label = new Label();
		Grid.SetColumn(label, column);
		// The path is relative, so it resolves against the row's binding context, which is the
		// list item.
		label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
		return label;
	}

	private object FindResource(string key)
	{
		if (Resources.TryGetValue(key, out var value))
			return value;
		// If the key is in neither dictionary, the application indexer throws
		// KeyNotFoundException.
		return Application.Current.Resources[key];
	}
}
