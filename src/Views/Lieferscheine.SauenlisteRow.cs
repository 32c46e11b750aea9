/*
 * Builds the view for one row of a list: a SwipeView whose content is a five-column grid showing
 * IdentNr, LieferOhrm, Herk and StatTag, plus a delete button. The swipe item and the button both
 * bind to DeleteCommand on the nearest ancestor binding context of type LieferscheineViewModel,
 * and pass the row's own item as the parameter. Two data triggers colour the row background from
 * WurfNr through a converter. FindResource supplies the converter and colours from
 * application-level resources.
 */
namespace zaldeTec.Views;

using global::Microsoft.Maui;
using global::Microsoft.Maui.Controls;
using global::Microsoft.Maui.Graphics;

public partial class Lieferscheine : global::Microsoft.Maui.Controls.ContentPage {
    
    private sealed partial class SauenlisteRow {
        /// <summary>
        /// Each call builds a new, independent view tree and returns its root, the SwipeView, typed
        /// as object.
        /// </summary>
        internal object Create() {
            // Both delete bindings use this type, so the command comes from the first ancestor
            // whose BindingContext is this view model rather than from the row item.
            global::System.Type viewModelType = typeof(global::zaldeTec.ViewModels.LieferscheineViewModel);

            // 'SwipeView'
            SwipeView swipeView = new SwipeView();
            swipeView.IsEnabled = true;

            // 'SwipeItems'
            SwipeItems swipeItems = new SwipeItems();
            swipeItems.SwipeBehaviorOnInvoked = SwipeBehaviorOnInvoked.Auto;
            // In Execute mode, completing the swipe runs the item's command directly, with no
            // extra tap on a revealed item.
            swipeItems.Mode = SwipeMode.Execute;

            // 'SwipeItem'
            SwipeItem deleteItem = new SwipeItem();
            // The item shows only the icon.
            deleteItem.Text = "";
            deleteItem.IconImageSource = ImageSource.FromFile("remove_icon.png");
            deleteItem.BackgroundColor = Colors.LightPink;
            deleteItem.SetBinding(MenuItem.CommandProperty, new Binding("DeleteCommand",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, viewModelType)));
            // Binding to "." passes the row's own binding context, so DeleteCommand receives the
            // item to remove.
            deleteItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
            swipeItems.Add(deleteItem);
            swipeView.LeftItems = swipeItems;

            // 'Grid'
            Grid grid = new Grid();
            grid.Padding = new Thickness(5.0D, 0.0D, 0.0D, 0.0D);
            grid.RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(new GridLength(30.0D)));
            // The star weights sum to 5. With a 505-unit row, 5 of left padding and four 10-unit
            // gaps leave 460, giving column widths of 92, 92, 138, 92 and 46.
            grid.ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(new GridLength(1.0D, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(1.0D, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(1.5D, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(1.0D, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(0.5D, GridUnitType.Star)));
            grid.RowSpacing = 5.0D;
            grid.ColumnSpacing = 10.0D;

            // Together the two triggers compare the converter's output for WurfNr with "True" and
            // "False". Any other result matches neither, and the grid keeps its default
            // background.
            DataTrigger startTrigger = new DataTrigger(typeof(Grid));
            // If the resource is missing, the `as` cast yields a null converter, and the raw
            // WurfNr value is compared instead.
            startTrigger.Binding = new Binding("WurfNr", converter: FindResource("IndexToColorConverter") as IValueConverter);
            startTrigger.Value = "True";
            // The setter's value is null when the GradientStart key is absent.
            startTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("GradientStart") });
            grid.Triggers.Add(startTrigger);

            DataTrigger endTrigger = new DataTrigger(typeof(Grid));
            endTrigger.Binding = new Binding("WurfNr", converter: FindResource("IndexToColorConverter") as IValueConverter);
            endTrigger.Value = "False";
            endTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("GradientEnd") });
            grid.Triggers.Add(endTrigger);

            // 'Label 1'
            Label identLabel = new Label();
            Grid.SetColumn(identLabel, 0);
            identLabel.SetBinding(Label.TextProperty, new Binding("IdentNr"));
            identLabel.VerticalTextAlignment = TextAlignment.Center;
            grid.Children.Add(identLabel);

            // 'Label 2'
            Label earTagLabel = new Label();
            Grid.SetColumn(earTagLabel, 1);
            earTagLabel.SetBinding(Label.TextProperty, new Binding("LieferOhrm"));
            earTagLabel.VerticalTextAlignment = TextAlignment.Center;
            grid.Children.Add(earTagLabel);

            // 'Label 3'
            Label originLabel = new Label();
            Grid.SetColumn(originLabel, 2);
            originLabel.SetBinding(Label.TextProperty, new Binding("Herk"));
            originLabel.VerticalTextAlignment = TextAlignment.Center;
            grid.Children.Add(originLabel);

            // 'Label 4'
            Label statusDayLabel = new Label();
            Grid.SetColumn(statusDayLabel, 3);
            statusDayLabel.SetBinding(Label.TextProperty, new Binding("StatTag"));
            statusDayLabel.VerticalTextAlignment = TextAlignment.Center;
            grid.Children.Add(statusDayLabel);

            // 'ImageButton'
            ImageButton deleteButton = new ImageButton();
            // The button sits in the narrowest column, weight 0.5. It offers a tap alternative to
            // the swipe, using the same command, parameter and icon.
            Grid.SetColumn(deleteButton, 4);
            deleteButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
            deleteButton.SetBinding(ImageButton.CommandProperty, new Binding("DeleteCommand",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, viewModelType)));
            deleteButton.Source = ImageSource.FromFile("remove_icon.png");
            deleteButton.Margin = new Thickness(5.0D);
            grid.Children.Add(deleteButton);

            swipeView.Content = grid;
            return swipeView;
        }

        /// <summary>
        /// Looks only in Application.Current.Resources. Returns null when there is no current
        /// application or the key is not found.
        /// </summary>
        private static object FindResource(string key) {
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object value))
                return value;
            return null;
        }
    }
}
