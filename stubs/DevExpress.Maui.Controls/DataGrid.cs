// Stand-in for DevExpress.Maui.DataGrid: DataGridView with its columns and header appearance, and CellData, the
// binding context of a template column's cell. Nothing is drawn; the grid only holds what is bound or set on it
// and passes its BindingContext on to its columns and header appearance (no cells are made: whoever shows a cell
// makes it from the column's DisplayTemplate with a CellData for its row).
using System.Collections;
using System.Collections.ObjectModel;

namespace DevExpress.Maui.DataGrid
{
    public class DataGridView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(DataGridView));
        public static readonly BindableProperty ColumnHeaderHeightProperty = BindableProperty.Create(
            nameof(ColumnHeaderHeight), typeof(double), typeof(DataGridView));
        public static readonly BindableProperty RowHeightProperty = BindableProperty.Create(
            nameof(RowHeight), typeof(double), typeof(DataGridView));
        /// <summary>
        /// Typed as object, so a bound string is stored as it is with no conversion, unlike
        /// DevExpress, where SelectionMode is a DataGridSelectionMode enum and a string from XAML
        /// or a binding is converted to it.
        /// </summary>
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(
            nameof(SelectionMode), typeof(object), typeof(DataGridView));
        /// <summary>
        /// Changes only when it is set or through its binding; nothing in this stub selects a row,
        /// while DevExpress sets it when the user selects one.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem), typeof(object), typeof(DataGridView));
        public static readonly BindableProperty ColumnHeaderAppearanceProperty = BindableProperty.Create(
            nameof(ColumnHeaderAppearance), typeof(ColumnHeaderAppearance), typeof(DataGridView),
            propertyChanged: (b, o, n) => ((DataGridView)b).PassBindingContext());

        public DataGridView()
        {
            var columns = new ObservableCollection<GridColumn>();
            columns.CollectionChanged += (s, e) => PassBindingContext();
            Columns = columns;
        }

        public IList<GridColumn> Columns { get; }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public double ColumnHeaderHeight
        {
            get => (double)GetValue(ColumnHeaderHeightProperty);
            set => SetValue(ColumnHeaderHeightProperty, value);
        }

        public double RowHeight
        {
            get => (double)GetValue(RowHeightProperty);
            set => SetValue(RowHeightProperty, value);
        }

        // Row selection, held as bound: the app binds the strings "None" and "Single".
        public object SelectionMode
        {
            get => GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public ColumnHeaderAppearance ColumnHeaderAppearance
        {
            get => (ColumnHeaderAppearance)GetValue(ColumnHeaderAppearanceProperty);
            set => SetValue(ColumnHeaderAppearanceProperty, value);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            PassBindingContext();
        }

        void PassBindingContext()
        {
            foreach (var column in Columns)
                SetInheritedBindingContext(column, BindingContext);
            if (ColumnHeaderAppearance != null)
                SetInheritedBindingContext(ColumnHeaderAppearance, BindingContext);
        }
    }

    public abstract class DataGridItemAppearanceBase : BindableObject
    {
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(
            nameof(BackgroundColor), typeof(Color), typeof(DataGridItemAppearanceBase));
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(
            nameof(BorderColor), typeof(Color), typeof(DataGridItemAppearanceBase));
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
            nameof(FontSize), typeof(double), typeof(DataGridItemAppearanceBase));
        public static readonly BindableProperty FontColorProperty = BindableProperty.Create(
            nameof(FontColor), typeof(Color), typeof(DataGridItemAppearanceBase));
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(
            nameof(FontAttributes), typeof(FontAttributes), typeof(DataGridItemAppearanceBase));

        public Color BackgroundColor
        {
            get => (Color)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public Color FontColor
        {
            get => (Color)GetValue(FontColorProperty);
            set => SetValue(FontColorProperty, value);
        }

        public FontAttributes FontAttributes
        {
            get => (FontAttributes)GetValue(FontAttributesProperty);
            set => SetValue(FontAttributesProperty, value);
        }
    }

    public abstract class CellAppearanceBase : DataGridItemAppearanceBase
    {
        public static readonly BindableProperty HorizontalLineThicknessProperty = BindableProperty.Create(
            nameof(HorizontalLineThickness), typeof(double), typeof(CellAppearanceBase));

        public double HorizontalLineThickness
        {
            get => (double)GetValue(HorizontalLineThicknessProperty);
            set => SetValue(HorizontalLineThicknessProperty, value);
        }
    }

    public class ColumnHeaderAppearance : CellAppearanceBase
    {
    }

    public abstract class GridColumn : BindableObject
    {
        public static readonly BindableProperty CaptionProperty = BindableProperty.Create(
            nameof(Caption), typeof(string), typeof(GridColumn));
        public static readonly BindableProperty FieldNameProperty = BindableProperty.Create(
            nameof(FieldName), typeof(string), typeof(GridColumn));
        public static readonly BindableProperty MaxWidthProperty = BindableProperty.Create(
            nameof(MaxWidth), typeof(double), typeof(GridColumn));
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(
            nameof(Padding), typeof(Thickness), typeof(GridColumn));

        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        // Name of the item property the column shows.
        public string FieldName
        {
            get => (string)GetValue(FieldNameProperty);
            set => SetValue(FieldNameProperty, value);
        }

        public double MaxWidth
        {
            get => (double)GetValue(MaxWidthProperty);
            set => SetValue(MaxWidthProperty, value);
        }

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }
    }

    public abstract class TextColumnBase : GridColumn
    {
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
            nameof(FontSize), typeof(double), typeof(TextColumnBase));

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }
    }

    public class TextColumn : TextColumnBase
    {
    }

    public class TemplateColumn : GridColumn
    {
        public static readonly BindableProperty DisplayTemplateProperty = BindableProperty.Create(
            nameof(DisplayTemplate), typeof(DataTemplate), typeof(TemplateColumn));

        public DataTemplate DisplayTemplate
        {
            get => (DataTemplate)GetValue(DisplayTemplateProperty);
            set => SetValue(DisplayTemplateProperty, value);
        }
    }

    // The binding context of a TemplateColumn cell: Item is the row's object.
    public class CellData
    {
        /// <summary>
        /// This stub carries only the row; DevExpress's CellData also exposes the cell's Value and
        /// its column, so a template that binds to Value gets nothing here.
        /// </summary>
        public CellData(object item)
        {
            Item = item;
        }

        public object Item { get; }
    }
}
