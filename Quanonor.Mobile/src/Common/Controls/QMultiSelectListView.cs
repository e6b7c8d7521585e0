/*
 * A QListView variant in which each tap toggles one item's Selected flag instead of replacing the
 * selection. Passing false to the base constructor leaves out the single-select tap handler, so
 * the handler here is the only one that changes selection. It reports each change through
 * MultiItemSelected or MultiItemUnselected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quanonor.Mobile.Common.ListItems;

namespace Quanonor.Mobile.Common.Controls
{
    public class MultiListViewEventArgs<T>
        : EventArgs where T : IBaseListItem
    {
        public T Item { get; set; }
    }

    public class QMultiSelectListView<T> : QListView<T> where T : IBaseListItem
    {
        public event EventHandler<MultiListViewEventArgs<T>> MultiItemSelected;
        public event EventHandler<MultiListViewEventArgs<T>> MultiItemUnselected;

        public void OnMultiItemSelected(MultiListViewEventArgs<T> args)
        {
            var handler = MultiItemSelected;
            handler?.Invoke(this, args);
        }

        public void OnMultiItemUnselected(MultiListViewEventArgs<T> args)
        {
            var handler = MultiItemUnselected;
            handler?.Invoke(this, args);
        }

        public QMultiSelectListView()
            : base(false)
        {
            ItemTapped += (sender, args) =>
            {
                // Clearing the platform selection on every tap leaves the Selected flag as the
                // only record of state; tapping an item twice selects it and then unselects it.
                SelectedItem = null;
                var item = (T) args.Item;
                item.Selected = !item.Selected;
                if (item.Selected)
                {
                    item.Select();
                    OnMultiItemSelected(new MultiListViewEventArgs<T> {Item = item});
                }
                else
                {
                    item.Unselect();
                    OnMultiItemUnselected(new MultiListViewEventArgs<T> {Item = item});
                }
            };
        }

        public IEnumerable<T> SelectedItems
        {
            // Evaluated lazily, so each enumeration reflects the items' Selected flags at that
            // moment.
            get { return ItemsSource.Where(i => i.Selected); }
        }
    }
}
