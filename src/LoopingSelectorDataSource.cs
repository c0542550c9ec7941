/*
 * Serves a fixed list of items to a looping selector as a ring: asking for the next item after the
 * last returns the first, and asking for the previous item before the first returns the last. The
 * selection starts at the first item, or null when the list is empty, and each change to it raises
 * SelectionChanged with the old and new item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Microsoft.Phone.Controls.Primitives;

namespace ClockAndStopper
{
    public class LoopingSelectorDataSource<T> : ILoopingSelectorDataSource where T : class
    {
        readonly List<T> _items;
        private T _selectedItem;

        public LoopingSelectorDataSource(IEnumerable<T> items)
        {
            // The items are copied into a new list, so later changes to the source sequence do not
            // reach the selector.
            _items = new List<T>(items);
            _selectedItem = _items.FirstOrDefault();
        }

        public object GetNext(object relativeTo)
        {
            // A null argument or one that is not a T gives null.
            T item = relativeTo as T;
            if (item == null)
            {
                return null;
            }
            return GetNextT(item);
        }

        T GetNextT(T currentItem)
        {
            // IndexOf finds the first equal item, so with duplicates every copy steps from the
            // first one's position; an unknown item gives null. With three items, index 2 wraps to
            // 0.
            Int32 index = _items.IndexOf(currentItem);
            if (index == -1)
            {
                return default(T);
            }
            index = (index < _items.Count - 1) ? index + 1 : 0;
            return _items[index];
        }

        public object GetPrevious(object relativeTo)
        {
            T item = relativeTo as T;
            if (item == null)
            {
                return null;
            }
            return GetPreviousT(item);
        }

        T GetPreviousT(T item)
        {
            Int32 index = _items.IndexOf(item);
            if (index == -1)
            {
                return default(T);
            }
            index = (index > 0) ? index - 1 : _items.Count - 1;
            return _items[index];
        }

        public object SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // A value that is not a T becomes null, and the check below compares references,
                // so an equal but distinct object still counts as a change.
                var newItem = value as T;
                if (_selectedItem != newItem)
                {
                    T oldValue = _selectedItem;
                    _selectedItem = newItem;

                    if(SelectionChanged!=null)
                    {
                        SelectionChanged(this, new SelectionChangedEventArgs(new object[]{oldValue}, new object[]{_selectedItem}));
                    }
                }
            }
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
    }
}
