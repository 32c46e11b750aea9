// Stand-in for DevExpress.Maui.Editors EditBase, ItemsEditBase and ComboBoxEdit. Nothing is drawn. ComboBoxEdit
// keeps SelectedIndex, SelectedItem and SelectedValue (the item's ValueMember property, or the item itself) in
// step with ItemsSource: a SelectedValue from the view model selects the matching item, whenever the items
// arrive; choosing an item (SelectedItem or SelectedIndex set) writes SelectedValue to its source and then runs
// SelectionChangedCommand.
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/maui", "DevExpress.Maui.Editors")]

namespace DevExpress.Maui.Editors
{
    public abstract class EditBase : ContentView
    {
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(
            nameof(LabelText), typeof(string), typeof(EditBase));
        public static readonly BindableProperty BoxPaddingProperty = BindableProperty.Create(
            nameof(BoxPadding), typeof(Thickness), typeof(EditBase));

        public string LabelText
        {
            get => (string)GetValue(LabelTextProperty);
            set => SetValue(LabelTextProperty, value);
        }

        public Thickness BoxPadding
        {
            get => (Thickness)GetValue(BoxPaddingProperty);
            set => SetValue(BoxPaddingProperty, value);
        }

        // Runs a command the way a tap runs it: only when it can execute.
        internal static void Run(ICommand command)
        {
            if (command != null && command.CanExecute(null))
                command.Execute(null);
        }
    }

    public abstract class ItemsEditBase : EditBase
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsEditBase),
            propertyChanged: (b, o, n) => ((ItemsEditBase)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));
        public static readonly BindableProperty SelectionChangedCommandProperty = BindableProperty.Create(
            nameof(SelectionChangedCommand), typeof(ICommand), typeof(ItemsEditBase));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public ICommand SelectionChangedCommand
        {
            get => (ICommand)GetValue(SelectionChangedCommandProperty);
            set => SetValue(SelectionChangedCommandProperty, value);
        }

        private protected virtual void OnItemsSourceChanged(IEnumerable oldItems, IEnumerable newItems)
        {
        }
    }

    public class ComboBoxEdit : ItemsEditBase
    {
        public static readonly BindableProperty SelectedValueProperty = BindableProperty.Create(
            nameof(SelectedValue), typeof(object), typeof(ComboBoxEdit), defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((ComboBoxEdit)b).SelectFromValue());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem), typeof(object), typeof(ComboBoxEdit),
            propertyChanged: (b, o, n) => ((ComboBoxEdit)b).Choose(((ComboBoxEdit)b).IndexWhere(item => Equals(item, n))));
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex), typeof(int), typeof(ComboBoxEdit), -1,
            propertyChanged: (b, o, n) => ((ComboBoxEdit)b).Choose((int)n));

        bool _syncing;

        public object SelectedValue
        {
            get => GetValue(SelectedValueProperty);
            set => SetValue(SelectedValueProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        // Name of the item property shown in the box.
        public string DisplayMember { get; set; }

        // Name of the item property that is the SelectedValue; without it the item itself is the value.
        public string ValueMember { get; set; }

        private protected override void OnItemsSourceChanged(IEnumerable oldItems, IEnumerable newItems)
        {
            if (oldItems is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= OnItemsChanged;
            if (newItems is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += OnItemsChanged;
            SelectFromValue();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => SelectFromValue();

        // The value came from the view model (or the items changed): select the matching item, if any.
        void SelectFromValue()
        {
            if (!_syncing)
                Show(IndexWhere(item => Equals(ValueOf(item), SelectedValue)));
        }

        // An item was chosen in the box: select it, hand its value to the source, then run the command.
        void Choose(int index)
        {
            if (_syncing)
                return;
            Show(index);
            _syncing = true;
            SelectedValue = ValueOf(SelectedItem);
            _syncing = false;
            Run(SelectionChangedCommand);
        }

        void Show(int index)
        {
            _syncing = true;
            var items = ItemsSource?.Cast<object>().ToList();
            SelectedItem = items != null && index >= 0 && index < items.Count ? items[index] : null;
            SelectedIndex = SelectedItem == null ? -1 : index;
            _syncing = false;
        }

        object ValueOf(object item)
            => string.IsNullOrEmpty(ValueMember) || item == null ? item : item.GetType().GetProperty(ValueMember)?.GetValue(item);

        int IndexWhere(Func<object, bool> match)
        {
            int i = 0;
            foreach (var item in ItemsSource ?? Array.Empty<object>())
            {
                if (match(item))
                    return i;
                i++;
            }
            return -1;
        }
    }
}
