/*
 * Base list entry whose ToString returns Text. It adds a BackgroundColorUwp property that notifies
 * on change, for cells built in code that bind their background to it.
 */
using Xamarin.Forms;
using Quanonor.Mobile.Common.ListItems;

namespace Onkruiden.Core.Common.Viewcells
{
    public class ListItem : BaseListItem
    {
        public override string ToString()
        {
            return Text;
        }

        private Color _backgroundColorUwp;
        public Color BackgroundColorUwp
        {
            get { return _backgroundColorUwp; }
            set
            {
                _backgroundColorUwp = value;
                OnPropertyChanged("BackgroundColorUwp");
            }
        }
    }
}
