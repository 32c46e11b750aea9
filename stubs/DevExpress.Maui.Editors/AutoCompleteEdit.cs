// Stand-in for DevExpress.Maui.Editors AutoCompleteEdit, AsyncItemsSourceProvider and ItemsRequestEventArgs.
// Nothing is drawn. The editor is a MAUI Entry (its text is Text, Return on it runs ReturnCommand and raises
// Completed) between a start-icon Button (StartIconClicked) and a submit-icon Button (SubmitCommand); their
// AutomationIds are Entry, StartIcon and SubmitIcon. On each
// text change, and when the drop-down opens, it offers items in DropDownItems: what its ItemsSourceProvider's
// ItemsRequested request returns for the current text, or else ItemsSource as it is. SelectItem picks one:
// the item's text goes to Text (and its source), then SelectionChangedCommand runs. Focus()/Unfocus() focus
// the Entry and raise Focused/Unfocused on the editor.
using System.Collections;
using System.Windows.Input;
using DevExpress.Maui.Core;

namespace DevExpress.Maui.Editors
{
    public class AutoCompleteEdit : ItemsEditBase
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text), typeof(string), typeof(AutoCompleteEdit), defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((AutoCompleteEdit)b).OnTextChanged((string)n));
        public static readonly BindableProperty SubmitCommandProperty = BindableProperty.Create(
            nameof(SubmitCommand), typeof(ICommand), typeof(AutoCompleteEdit));
        public static readonly BindableProperty ReturnCommandProperty = BindableProperty.Create(
            nameof(ReturnCommand), typeof(ICommand), typeof(AutoCompleteEdit));
        public static readonly BindableProperty HasErrorProperty = BindableProperty.Create(
            nameof(HasError), typeof(bool), typeof(AutoCompleteEdit));
        public static readonly BindableProperty IsDropDownOpenProperty = BindableProperty.Create(
            nameof(IsDropDownOpen), typeof(bool), typeof(AutoCompleteEdit),
            propertyChanged: (b, o, n) => { if ((bool)n) ((AutoCompleteEdit)b).OfferItems(); });

        readonly Entry _entry = new() { AutomationId = "Entry" };
        readonly Button _startIcon = new() { AutomationId = "StartIcon" };
        readonly Button _submitIcon = new() { AutomationId = "SubmitIcon" };

        public AutoCompleteEdit()
        {
            _entry.TextChanged += (s, e) => Text = e.NewTextValue;
            _entry.Completed += (s, e) =>
            {
                Run(ReturnCommand);
                Completed?.Invoke(this, EventArgs.Empty);
            };
            _startIcon.Clicked += (s, e) => StartIconClicked?.Invoke(this, EventArgs.Empty);
            _submitIcon.Clicked += (s, e) => Run(SubmitCommand);
            _entry.Focused += (s, e) => ((IView)this).IsFocused = true;
            _entry.Unfocused += (s, e) => ((IView)this).IsFocused = false;
            // No platform view answers focus requests here, so the editor answers them itself.
#pragma warning disable CS0618
            FocusChangeRequested += OnFocusChangeRequested;
            _entry.FocusChangeRequested += OnFocusChangeRequested;
#pragma warning restore CS0618
            Content = new HorizontalStackLayout { _startIcon, _entry, _submitIcon };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public ICommand SubmitCommand
        {
            get => (ICommand)GetValue(SubmitCommandProperty);
            set => SetValue(SubmitCommandProperty, value);
        }

        public ICommand ReturnCommand
        {
            get => (ICommand)GetValue(ReturnCommandProperty);
            set => SetValue(ReturnCommandProperty, value);
        }

        // Shows the error state; only held here.
        public bool HasError
        {
            get => (bool)GetValue(HasErrorProperty);
            set => SetValue(HasErrorProperty, value);
        }

        public bool IsDropDownOpen
        {
            get => (bool)GetValue(IsDropDownOpenProperty);
            set => SetValue(IsDropDownOpenProperty, value);
        }

        public ItemsSourceProviderBase ItemsSourceProvider { get; set; }

        public IconVisibility ClearIconVisibility { get; set; }

        public IconVisibility SubmitIconVisibility { get; set; }

        public ImageSource StartIcon
        {
            get => _startIcon.ImageSource;
            set => _startIcon.ImageSource = value;
        }

        public bool IsStartIconVisible
        {
            get => _startIcon.IsVisible;
            set => _startIcon.IsVisible = value;
        }

        // The items the drop-down offers now.
        public IReadOnlyList<object> DropDownItems { get; private set; } = Array.Empty<object>();

        public event EventHandler Completed;

        public event EventHandler StartIconClicked;

        // Picks an offered item, as a tap on it in the drop-down does.
        public void SelectItem(object item)
        {
            Text = item?.ToString();
            IsDropDownOpen = false;
            Run(SelectionChangedCommand);
        }

        private protected override void OnItemsSourceChanged(IEnumerable oldItems, IEnumerable newItems) => OfferItems();

        void OnTextChanged(string text)
        {
            _entry.Text = text;
            OfferItems();
        }

        void OfferItems()
        {
            var items = ItemsSourceProvider != null ? ItemsSourceProvider.GetItems(Text ?? string.Empty) : ItemsSource;
            DropDownItems = items?.Cast<object>().ToList() ?? (IReadOnlyList<object>)Array.Empty<object>();
        }

        void OnFocusChangeRequested(object sender, FocusRequestArgs e)
        {
            ((IView)_entry).IsFocused = e.Focus;
            ((IView)this).IsFocused = e.Focus;
            e.Result = true;
        }
    }

    public abstract class ItemsSourceProviderBase : BindableObject
    {
        internal abstract IEnumerable GetItems(string text);
    }

    // Asks its ItemsRequested handler for the items that match a text.
    public class AsyncItemsSourceProvider : ItemsSourceProviderBase
    {
        public event EventHandler<ItemsRequestEventArgs> ItemsRequested;

        internal override IEnumerable GetItems(string text)
        {
            var args = new ItemsRequestEventArgs(text);
            ItemsRequested?.Invoke(this, args);
            return args.Request?.Invoke();
        }
    }

    public class ItemsRequestEventArgs : EventArgs
    {
        internal ItemsRequestEventArgs(string text) => Text = text;

        public string Text { get; }

        // Set by the handler: returns the items for Text.
        public Func<IEnumerable> Request { get; set; }
    }
}
