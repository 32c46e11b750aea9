/*
 * Builds a DataTemplate for the one-row header bar of the seven-column litter data grid. Each use
 * of the template creates a new Grid. The Grid takes its background from the "Primary" color
 * resource when one exists, and each column gets a bold white label with localized text.
 */
using zaldeTec.Resources.Languages;
using zaldeTec.Services;
using DevExpress.Maui.Charts;
using DevExpress.Maui.Editors;

namespace zaldeTec.Views
{
    // Tierdetails-Ansicht
    public partial class TierInfo : ContentPage
    {
        // Kopfzeile der Wurfdaten
        private DataTemplate CreateWurfdatenHeaderTemplate()
        {
            // The lambda runs every time the template creates content, so no two headers share a
            // Grid or labels.
            return new DataTemplate(() =>
            {
                // Star widths 1:3:3:1:3:1:1 add up to 13. After the six 10-unit gaps, each date
                // column gets 3/13 of the remaining width and each narrow column gets 1/13.
                var grid = new Grid
                {
                    Padding = new Thickness(5, 0, 0, 0),
                    RowSpacing = 5,
                    ColumnSpacing = 10,
                    RowDefinitions = new RowDefinitionCollection(
                        new RowDefinition(new GridLength(25))),
                    ColumnDefinitions = new ColumnDefinitionCollection(
                        new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
                        new ColumnDefinition(new GridLength(3, GridUnitType.Star)),
                        new ColumnDefinition(new GridLength(3, GridUnitType.Star)),
                        new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
                        new ColumnDefinition(new GridLength(3, GridUnitType.Star)),
                        new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
                        new ColumnDefinition(new GridLength(1, GridUnitType.Star)))
                };

                // If the key is missing or does not hold a Color, the grid keeps its default
                // background, but the labels stay white.
                if (TryFindResource("Primary", out var primary) && primary is Color primaryColor)
                {
                    grid.BackgroundColor = primaryColor;
                }

                AddWurfdatenHeader(grid, 0, AppResources.TierInfo_Wurfdaten_Nr);
                AddWurfdatenHeader(grid, 1, AppResources.TierInfo_Wurfdaten_Belegdatum);
                AddWurfdatenHeader(grid, 2, AppResources.TierInfo_Wurfdaten_Wurfdatum);
                AddWurfdatenHeader(grid, 3, AppResources.TierInfo_Wurfdaten_Lebend);
                AddWurfdatenHeader(grid, 4, AppResources.TierInfo_Wurfdaten_Absetzdatum);
                AddWurfdatenHeader(grid, 5, AppResources.TierInfo_Wurfdaten_Ab);
                AddWurfdatenHeader(grid, 6, AppResources.TierInfo_Wurfdaten_Au);

                return grid;
            });
        }

        private static void AddWurfdatenHeader(Grid grid, int column, string text)
        {
            var label = new Label
            {
                Text = text,
                FontAttributes = FontAttributes.Bold,
                TextColor = Colors.White
            };
            // Column indexes 0 to 6 match the seven column definitions. Every label uses the
            // grid's only row.
            Grid.SetColumn(label, column);
            grid.Children.Add(label);
        }

        /// <summary>
        /// Page resources are searched before application resources, so a page entry takes priority
        /// over an application entry with the same key.
        /// </summary>
        private bool TryFindResource(string key, out object value)
        {
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return true;
            }

            // Sets value to null so the out parameter is still assigned when Application.Current
            // or its Resources is null.
            value = null;
            return Application.Current?.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value);
        }
    }
}
