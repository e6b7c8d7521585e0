/*
 * A list view bound to an ObservableCollection of list items that keeps selection state on the
 * items themselves rather than in the platform highlight. In single-select mode a tap calls
 * SelectItem. SelectItem clears the platform selection, records the item's index, unselects
 * previously selected items through the Unselected event, and then marks the new item. The
 * ItemAppearing handler raises EndReached near the end of the list so more items can be loaded,
 * and CurrentlyAdding suppresses repeat requests in the meantime.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quanonor.Mobile.Common.ListItems;
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.Controls
{
    public class QListViewEventArgs<T> : EventArgs where T : IBaseListItem
    {
        public T Item { get; set; }
    }

    public class QListView<T> : ListView, IControl where T : IBaseListItem
    {
        /// <summary>
        /// While true, appearing items never raise EndReached; set it while items are being
        /// appended and clear it afterwards.
        /// </summary>
        public bool CurrentlyAdding { get; set; }//toe te voegen als je infinite scrolling wil gebruiken

        //ook in project toevoegen, om infinite scrolling op te roepen
        public event EventHandler EndReached;

        void OnEndReached(EventArgs e)
        {
            var handler = EndReached;
            if (handler != null)
            {
                handler(this, e);
            }
        }


        protected QListView(bool isSingleSelect)
        {
            if (isSingleSelect)
            {
                ItemTapped += (sender, args) => SelectItem((T)args.Item);
            }
            ItemAppearing += (sender, args) =>
            {
                var source = GetSource();
                // Nothing is raised for an empty list or while items are being added.
                if (CurrentlyAdding || !source.Any()) return;
                //wordt 2 van het einde, voor betere eindgebruikers-ervaring
                var enumerable = source as IList<T> ?? source.ToList();
                // Example: with 10 items, the item at index 8 triggers EndReached. The handler
                // receives null as its EventArgs.
                if (enumerable.IndexOf((T)args.Item) == enumerable.Count() - 2)
                {
                    OnEndReached(null);
                }
            };
            // Every Unselected event, including those raised by Deselect, calls Unselect on its
            // item, so each item Deselect clears also gets its Unselect call.
            Unselected += (sender, args) => args.Item.Unselect();
        }

        public QListView() : this(true)
        {
        }

        public new ObservableCollection<T> ItemsSource
        {
            get { return base.ItemsSource as ObservableCollection<T>; }
            set
            {
                // The type must be exactly ObservableCollection of T; GetType is compared for
                // equality, so a subclass is rejected.
                if (value.GetType() != typeof(ObservableCollection<T>))
                {
                    throw new Exception("ItemsSource must be of type " + typeof(ObservableCollection<T>).Name);
                }
                base.ItemsSource = value;
            }
        }

        public int SelectedIndex { get; private set; }

        public void SelectItem(T item)
        {
            // Clearing SelectedItem removes the platform highlight, leaving the item's own
            // Selected flag and Select call as the only selection state.
            SelectedItem = null;
            // The index is found by matching Text, so Single throws if no item, or more than one
            // item, in the source has the tapped item's text.
            SelectedIndex =
                GetSource().ToList().IndexOf(GetSource().Single(it => it.Text == item.Text));

            // Deselect runs before the new item is marked; otherwise the loop over selected items
            // would also catch the new item and unselect it.
            Deselect();
            item.Selected = true;
            item.Select();
            OnSelected(new QListViewEventArgs<T> { Item = item });
        }

        void Deselect()
        {
            // Only items currently marked Selected are cleared, and each one raises Unselected.
            foreach (var currentItem in GetSource().Where(it => it.Selected))
            {
                currentItem.Selected = false;
                OnUnselected(new QListViewEventArgs<T> { Item = currentItem });
            }
        }

        public IEnumerable<T> GetSource()
        {
            return ItemsSource;
        }
        #region IControl implementation

        public object Tag { get; set; }

        #endregion

        #region EventHandling

        public event EventHandler<QListViewEventArgs<T>> Selected;

        public virtual void OnSelected(QListViewEventArgs<T> args)
        {
            var handler = Selected;
            if (handler != null) handler(this, args);
        }

        public event EventHandler<QListViewEventArgs<T>> Unselected;

        public virtual void OnUnselected(QListViewEventArgs<T> args)
        {
            var handler = Unselected;
            if (handler != null) handler(this, args);
        }
        #endregion
    }
}
