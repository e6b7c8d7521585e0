/*
 * Adds ScrollStart and ScrollEnd events to a list view of BaseListItem. The class raises each
 * event only when OnScrollStart or OnScrollEnd is called on it.
 */
#region Using references

using System;
using Quanonor.Mobile.Common.ListItems;
using Quanonor.Mobile.Common.Utils;
using Xamarin.Forms;

#endregion

namespace Quanonor.Mobile.Common.Controls
{
    public class DragEventListView : QListView<BaseListItem>
    {
        public event EventHandler ScrollEnd;
        public void OnScrollEnd(EventArgs e)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null call.
            var handler = ScrollEnd;
            if (handler != null) handler(this, e);
        }

        public event EventHandler ScrollStart;
        public void OnScrollStart(EventArgs e)
        {
            var handler = ScrollStart;
            if (handler != null) handler(this, e);
        }
    }
}
