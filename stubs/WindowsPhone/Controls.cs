// Stand-in for the Windows Phone Silverlight runtime (System.Windows.Controls): the controls and panels that
// ClockAndStopper's code and XAML use, with the members they call.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace System.Windows.Controls
{
    public class ContentControl : FrameworkElement
    {
        object content;

        public object Content
        {
            get
            {
                return content;
            }
            set
            {
                content = value;
                Adopt(value);
            }
        }

        internal override IEnumerable<FrameworkElement> Inside => content is FrameworkElement element ? new[] { element } : base.Inside;
    }

    public class UserControl : ContentControl
    {
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            // Only the first new item of a change is adopted, and removing a child leaves its
            // Parent set. In the real Panel, a removed child loses its parent.
            Children.CollectionChanged += (sender, e) => Adopt(e.NewItems?[0]);
        }

        public ObservableCollection<FrameworkElement> Children { get; } = new ObservableCollection<FrameworkElement>();

        internal override IEnumerable<FrameworkElement> Inside => Children;
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }

        internal override string Shows => Text ?? "";
    }

    public class Button : ContentControl
    {
        public bool IsEnabled { get; set; } = true;

        public event RoutedEventHandler Click;

        public event EventHandler<GestureEventArgs> Hold;

        public event MouseEventHandler LostMouseCapture;

        internal override string Shows => Content + (IsEnabled ? "" : " disabled");

        internal override void Tap()
        {
            if (IsEnabled)
            {
                Click?.Invoke(this, new RoutedEventArgs());
            }
        }

        internal void RaiseHold()
        {
            Hold?.Invoke(this, new GestureEventArgs());
        }

        // The finger lifts: on the button it clicks; on or off, the button lets go of the touch.
        internal void Release(bool onButton)
        {
            if (onButton)
            {
                Tap();
            }
            LostMouseCapture?.Invoke(this, new MouseEventArgs());
        }
    }

    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    public class TextChangedEventArgs : RoutedEventArgs
    {
    }

    public class TextBox : FrameworkElement
    {
        string text = "";
        int selectionStart;

        public event TextChangedEventHandler TextChanged;

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                if (text != value)
                {
                    text = value;
                    selectionStart = Math.Min(selectionStart, text.Length);
                    TextChanged?.Invoke(this, new TextChangedEventArgs());
                }
            }
        }

        // The caret.
        public int SelectionStart
        {
            get
            {
                return selectionStart;
            }
            set
            {
                selectionStart = Math.Max(0, Math.Min(value, text.Length));
            }
        }

        protected virtual void OnKeyDown(KeyEventArgs e)
        {
        }

        protected virtual void OnKeyUp(KeyEventArgs e)
        {
        }

        internal override string Shows => text;

        internal override void Tap()
        {
            // A tap always puts the caret at the end of the text. On the phone, it goes where the
            // finger lands.
            SelectionStart = text.Length;
        }

        // One key press at the caret; unless KeyDown handles it, the key acts and its character goes in.
        internal void Press(Key key, int platformKeyCode, char character)
        {
            var down = new KeyEventArgs(key, platformKeyCode);
            OnKeyDown(down);
            if (!down.Handled)
            {
                Act(key, character);
            }
            OnKeyUp(new KeyEventArgs(key, platformKeyCode));
        }

        void Act(Key key, char character)
        {
            int at = selectionStart;
            if (key == Key.Left || key == Key.Right)
            {
                SelectionStart = key == Key.Left ? at - 1 : at + 1;
            }
            else if (key == Key.Back && at > 0)
            {
                Edit(text.Remove(at - 1, 1), at - 1);
            }
            else if (key == Key.Delete && at < text.Length)
            {
                Edit(text.Remove(at, 1), at);
            }
            else if (character != '\0')
            {
                Edit(text.Insert(at, character.ToString()), at + 1);
            }
        }

        void Edit(string newText, int caret)
        {
            selectionStart = caret;
            Text = newText;
        }
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(IList removedItems, IList addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList AddedItems { get; }

        public IList RemovedItems { get; }
    }

    public class ListBox : FrameworkElement
    {
        IEnumerable itemsSource;
        object selectedItem;
        readonly List<ListBoxItem> items = new List<ListBoxItem>();

        public DataTemplate ItemTemplate { get; set; }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        // Followed through INotifyCollectionChanged.
        public IEnumerable ItemsSource
        {
            get
            {
                return itemsSource;
            }
            set
            {
                if (itemsSource is INotifyCollectionChanged old)
                    old.CollectionChanged -= ItemsChanged;
                if (value is INotifyCollectionChanged now)
                    now.CollectionChanged += ItemsChanged;
                itemsSource = value;
                ItemsChanged(this, null);
            }
        }

        public object SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                if (selectedItem != value)
                {
                    object old = selectedItem;
                    selectedItem = value;
                    SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(
                        old == null ? new object[0] : new[] { old }, value == null ? new object[0] : new[] { value }));
                }
            }
        }

        void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The old containers' bindings let go of their items.
            items.ForEach(old => old.DataContext = null);
            // Any change to the source, even a single added item, rebuilds every container.
            // SelectedItem is kept even after its item has left the source, whereas the real
            // ListBox clears it.
            items.Clear();
            foreach (object item in itemsSource ?? Enumerable.Empty<object>())
            {
                var container = new ListBoxItem(this);
                Adopt(container);
                container.DataContext = item;
                container.Content = ItemTemplate == null ? item : ItemTemplate.LoadContent();
                items.Add(container);
            }
        }

        internal override IEnumerable<FrameworkElement> Inside => items;

        internal override string Shows => "";
    }

    // The container of one item: the item's text, or its template's tree.
    public class ListBoxItem : ContentControl
    {
        readonly ListBox owner;

        internal ListBoxItem(ListBox owner)
        {
            this.owner = owner;
        }

        internal override string Shows =>
            (Content is FrameworkElement ? "" : Content?.ToString()) + (owner.SelectedItem == DataContext ? " selected" : "");

        internal override void Tap()
        {
            owner.SelectedItem = DataContext;
        }
    }
}
