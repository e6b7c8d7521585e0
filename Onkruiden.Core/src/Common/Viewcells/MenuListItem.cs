/*
 * Menu item that switches its image between a plain ".png" file and a "_selected.png" file as it
 * is selected or unselected, and uses its text as its string form.
 */
using Quanonor.Mobile.Common.ListItems;

namespace Onkruiden.Core.Common.Viewcells
{
    public class MenuListItem : BaseListItem
    {
        public override void Unselect()
        {
            base.Unselect();
            base.Image = base.Image.Replace ("_selected", "");
        }

        public override void Select()
        {
            base.Select();
            // The Contains check stops repeated Select calls from producing
            // "home_selected_selected.png"; the first call turns "home.png" into
            // "home_selected.png".
            base.Image = base.Image.Contains ("_selected") ? base.Image : base.Image.Replace (".png", "_selected.png");
        }

        public override string ToString()
        {
            return base.Text;
        }
    }
}
