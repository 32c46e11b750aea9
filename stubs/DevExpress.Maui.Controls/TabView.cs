// Stand-in for DevExpress.Maui.Controls TabView, TabItem and TabViewItem (with their header enums and the
// TabItemLength type, whose converter lives in DevExpress.Maui.Controls.Internal). Nothing is drawn: the
// TabView holds its items and shows only the selected one's Content; each item has a header Button whose tap
// selects it, and SelectedItemIndex selects from code. Header looks are only held.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using DevExpress.Maui.Controls.Internal;

namespace DevExpress.Maui.Controls
{
    public enum HeaderContentPosition
    {
        Bottom,
        Top,
        Left
    }

    // XAML writes "Icon,Text"; the code writes IconText.
    [Flags]
    public enum HeaderElements
    {
        Icon = 1,
        Text = 2,
        IconText = Icon | Text
    }

    // A header length: "*" shares the room, a number is fixed.
    [TypeConverter(typeof(TabItemLengthConverter))]
    public class TabItemLength
    {
        public TabItemLength(double value, bool isStar)
        {
            Value = value;
            IsStar = isStar;
        }

        public double Value { get; }

        public bool IsStar { get; }
    }

    [ContentProperty(nameof(Items))]
    public class TabView : ContentView
    {
        public static readonly BindableProperty HeaderPanelPositionProperty = BindableProperty.Create(
            nameof(HeaderPanelPosition), typeof(HeaderContentPosition), typeof(TabView));
        public static readonly BindableProperty ItemHeaderWidthProperty = BindableProperty.Create(
            nameof(ItemHeaderWidth), typeof(TabItemLength), typeof(TabView));
        public static readonly BindableProperty ItemHeaderHeightProperty = BindableProperty.Create(
            nameof(ItemHeaderHeight), typeof(TabItemLength), typeof(TabView));
        public static readonly BindableProperty ItemHeaderMaxHeightProperty = BindableProperty.Create(
            nameof(ItemHeaderMaxHeight), typeof(double), typeof(TabView));
        public static readonly BindableProperty IsSelectedItemIndicatorVisibleProperty = BindableProperty.Create(
            nameof(IsSelectedItemIndicatorVisible), typeof(bool), typeof(TabView));
        public static readonly BindableProperty ItemHeaderTextColorProperty = BindableProperty.Create(
            nameof(ItemHeaderTextColor), typeof(Color), typeof(TabView));
        public static readonly BindableProperty ItemHeaderIconColorProperty = BindableProperty.Create(
            nameof(ItemHeaderIconColor), typeof(Color), typeof(TabView));
        public static readonly BindableProperty HeaderPanelPaddingProperty = BindableProperty.Create(
            nameof(HeaderPanelPadding), typeof(Thickness), typeof(TabView));
        public static readonly BindableProperty SelectedItemIndexProperty = BindableProperty.Create(
            nameof(SelectedItemIndex), typeof(int), typeof(TabView), -1,
            propertyChanged: (b, o, n) => ((TabView)b).ShowSelected());

        readonly Grid _itemsPanel = new();
        readonly HorizontalStackLayout _headerPanel = new();

        public TabView()
        {
            var items = new ObservableCollection<TabViewItem>();
            items.CollectionChanged += OnItemsChanged;
            Items = items;
            // The header panel always sits below the items in this stub, whatever
            // HeaderPanelPosition holds, while DevExpress places it on the side that property
            // names.
            Content = new VerticalStackLayout { _itemsPanel, _headerPanel };
        }

        public IList<TabViewItem> Items { get; }

        public HeaderContentPosition HeaderPanelPosition
        {
            get => (HeaderContentPosition)GetValue(HeaderPanelPositionProperty);
            set => SetValue(HeaderPanelPositionProperty, value);
        }

        public TabItemLength ItemHeaderWidth
        {
            get => (TabItemLength)GetValue(ItemHeaderWidthProperty);
            set => SetValue(ItemHeaderWidthProperty, value);
        }

        public TabItemLength ItemHeaderHeight
        {
            get => (TabItemLength)GetValue(ItemHeaderHeightProperty);
            set => SetValue(ItemHeaderHeightProperty, value);
        }

        public double ItemHeaderMaxHeight
        {
            get => (double)GetValue(ItemHeaderMaxHeightProperty);
            set => SetValue(ItemHeaderMaxHeightProperty, value);
        }

        public bool IsSelectedItemIndicatorVisible
        {
            get => (bool)GetValue(IsSelectedItemIndicatorVisibleProperty);
            set => SetValue(IsSelectedItemIndicatorVisibleProperty, value);
        }

        public Color ItemHeaderTextColor
        {
            get => (Color)GetValue(ItemHeaderTextColorProperty);
            set => SetValue(ItemHeaderTextColorProperty, value);
        }

        public Color ItemHeaderIconColor
        {
            get => (Color)GetValue(ItemHeaderIconColorProperty);
            set => SetValue(ItemHeaderIconColorProperty, value);
        }

        public Thickness HeaderPanelPadding
        {
            get => (Thickness)GetValue(HeaderPanelPaddingProperty);
            set => SetValue(HeaderPanelPaddingProperty, value);
        }

        // Index of the shown item; the first item is shown once there is one.
        public int SelectedItemIndex
        {
            get => (int)GetValue(SelectedItemIndexProperty);
            set => SetValue(SelectedItemIndexProperty, value);
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _itemsPanel.Children.Clear();
            _headerPanel.Children.Clear();
            foreach (var item in Items)
            {
                _itemsPanel.Children.Add(item);
                var header = new Button();
                header.SetBinding(Button.TextProperty, new Binding(nameof(TabViewItem.HeaderText), source: item));
                header.SetBinding(Button.ImageSourceProperty, new Binding(nameof(TabViewItem.HeaderIcon), source: item));
                header.Clicked += (s, a) => SelectedItemIndex = Items.IndexOf(item);
                _headerPanel.Children.Add(header);
            }
            if (SelectedItemIndex < 0 && Items.Count > 0)
                SelectedItemIndex = 0;
            else
                ShowSelected();
        }

        void ShowSelected()
        {
            for (int i = 0; i < Items.Count; i++)
                Items[i].IsVisible = i == SelectedItemIndex;
        }
    }

    // The header look of a tab; the values are only held.
    public abstract class TabItem : ContentView
    {
        public static readonly BindableProperty SelectedHeaderTextColorProperty = BindableProperty.Create(
            nameof(SelectedHeaderTextColor), typeof(Color), typeof(TabItem));
        public static readonly BindableProperty SelectedHeaderIconColorProperty = BindableProperty.Create(
            nameof(SelectedHeaderIconColor), typeof(Color), typeof(TabItem));
        public static readonly BindableProperty SelectedHeaderBackgroundColorProperty = BindableProperty.Create(
            nameof(SelectedHeaderBackgroundColor), typeof(Color), typeof(TabItem));
        public static readonly BindableProperty HeaderVisibleElementsProperty = BindableProperty.Create(
            nameof(HeaderVisibleElements), typeof(HeaderElements), typeof(TabItem));
        public static readonly BindableProperty HeaderFontAttributesProperty = BindableProperty.Create(
            nameof(HeaderFontAttributes), typeof(FontAttributes), typeof(TabItem));
        public static readonly BindableProperty HeaderIconPositionProperty = BindableProperty.Create(
            nameof(HeaderIconPosition), typeof(HeaderContentPosition), typeof(TabItem));
        public static readonly BindableProperty HeaderIconSpacingProperty = BindableProperty.Create(
            nameof(HeaderIconSpacing), typeof(double), typeof(TabItem));
        public static readonly BindableProperty HeaderWidthProperty = BindableProperty.Create(
            nameof(HeaderWidth), typeof(TabItemLength), typeof(TabItem));
        public static readonly BindableProperty HeaderMaxHeightProperty = BindableProperty.Create(
            nameof(HeaderMaxHeight), typeof(double), typeof(TabItem));
        public static readonly BindableProperty HeaderPaddingProperty = BindableProperty.Create(
            nameof(HeaderPadding), typeof(Thickness), typeof(TabItem));
        public static readonly BindableProperty HeaderFontSizeProperty = BindableProperty.Create(
            nameof(HeaderFontSize), typeof(double), typeof(TabItem));

        public Color SelectedHeaderTextColor
        {
            get => (Color)GetValue(SelectedHeaderTextColorProperty);
            set => SetValue(SelectedHeaderTextColorProperty, value);
        }

        public Color SelectedHeaderIconColor
        {
            get => (Color)GetValue(SelectedHeaderIconColorProperty);
            set => SetValue(SelectedHeaderIconColorProperty, value);
        }

        public Color SelectedHeaderBackgroundColor
        {
            get => (Color)GetValue(SelectedHeaderBackgroundColorProperty);
            set => SetValue(SelectedHeaderBackgroundColorProperty, value);
        }

        public HeaderElements HeaderVisibleElements
        {
            get => (HeaderElements)GetValue(HeaderVisibleElementsProperty);
            set => SetValue(HeaderVisibleElementsProperty, value);
        }

        public FontAttributes HeaderFontAttributes
        {
            get => (FontAttributes)GetValue(HeaderFontAttributesProperty);
            set => SetValue(HeaderFontAttributesProperty, value);
        }

        public HeaderContentPosition HeaderIconPosition
        {
            get => (HeaderContentPosition)GetValue(HeaderIconPositionProperty);
            set => SetValue(HeaderIconPositionProperty, value);
        }

        public double HeaderIconSpacing
        {
            get => (double)GetValue(HeaderIconSpacingProperty);
            set => SetValue(HeaderIconSpacingProperty, value);
        }

        public TabItemLength HeaderWidth
        {
            get => (TabItemLength)GetValue(HeaderWidthProperty);
            set => SetValue(HeaderWidthProperty, value);
        }

        public double HeaderMaxHeight
        {
            get => (double)GetValue(HeaderMaxHeightProperty);
            set => SetValue(HeaderMaxHeightProperty, value);
        }

        public Thickness HeaderPadding
        {
            get => (Thickness)GetValue(HeaderPaddingProperty);
            set => SetValue(HeaderPaddingProperty, value);
        }

        public double HeaderFontSize
        {
            get => (double)GetValue(HeaderFontSizeProperty);
            set => SetValue(HeaderFontSizeProperty, value);
        }
    }

    // One tab: its header (icon and text) and its Content (ContentView's), shown while the tab is selected.
    public class TabViewItem : TabItem
    {
        public static readonly BindableProperty HeaderIconProperty = BindableProperty.Create(
            nameof(HeaderIcon), typeof(ImageSource), typeof(TabViewItem));
        public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(
            nameof(HeaderText), typeof(string), typeof(TabViewItem));

        public ImageSource HeaderIcon
        {
            get => (ImageSource)GetValue(HeaderIconProperty);
            set => SetValue(HeaderIconProperty, value);
        }

        public string HeaderText
        {
            get => (string)GetValue(HeaderTextProperty);
            set => SetValue(HeaderTextProperty, value);
        }
    }
}

namespace DevExpress.Maui.Controls.Internal
{
    // Converts "*" and numbers to a TabItemLength.
    public class TabItemLengthConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            => sourceType == typeof(string);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = ((string)value).Trim();
            return text == "*"
                ? new TabItemLength(1, true)
                : new TabItemLength(double.Parse(text, CultureInfo.InvariantCulture), false);
        }
    }
}
