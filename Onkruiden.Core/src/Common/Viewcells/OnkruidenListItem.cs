/*
 * List entry for one weed with its thumbnail. Only IsFavoriet raises change notification, so
 * changes to Thumbnail or Onkruid don't update bound views.
 */
using Xamarin.Forms;
using Onkruiden.Core.Model.Onkruiden;

namespace Onkruiden.Core.Common.Viewcells
{
    public class OnkruidenListItem : ListItem
    {
        private bool _isFavoriet;

        public ImageSource Thumbnail { get; set; }
        public bool IsFavoriet { get { return _isFavoriet; } set { _isFavoriet = value; this.OnPropertyChanged("IsFavoriet"); } }

        public Onkruid Onkruid { get; set; }
    }
}
