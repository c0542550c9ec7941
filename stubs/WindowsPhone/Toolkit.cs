// Stand-in for the Windows Phone Toolkit (Microsoft.Phone.Controls.Primitives): the looping selector and its data source.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Phone.Controls.Primitives
{
    public interface ILoopingSelectorDataSource
    {
        object GetNext(object relativeTo);

        object GetPrevious(object relativeTo);

        object SelectedItem { get; set; }

        event EventHandler<SelectionChangedEventArgs> SelectionChanged;
    }

    // Shows the data source's selected item through the item template; a flick moves the selection.
    public class LoopingSelector : FrameworkElement
    {
        ILoopingSelectorDataSource dataSource;
        /// <summary>
        /// Only one tree is built, for the selected item. The toolkit's selector shows the
        /// neighbouring items as well.
        /// </summary>
        FrameworkElement shown;

        public DataTemplate ItemTemplate { get; set; }

        public ILoopingSelectorDataSource DataSource
        {
            get
            {
                return dataSource;
            }
            set
            {
                if (dataSource != null)
                    dataSource.SelectionChanged -= Show;
                dataSource = value;
                dataSource.SelectionChanged += Show;
                Show(this, null);
            }
        }

        void Show(object sender, SelectionChangedEventArgs e)
        {
            if (shown == null)
            {
                shown = ItemTemplate.LoadContent();
                Adopt(shown);
            }
            shown.DataContext = dataSource.SelectedItem;
        }

        internal void Flick(int items)
        {
            for (int i = 0; i < Math.Abs(items); i++)
            {
                dataSource.SelectedItem = items > 0 ? dataSource.GetNext(dataSource.SelectedItem) : dataSource.GetPrevious(dataSource.SelectedItem);
            }
        }

        internal override IEnumerable<FrameworkElement> Inside => shown == null ? base.Inside : new[] { shown };

        internal override string Shows => "";
    }
}
