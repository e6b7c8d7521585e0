/*
 * A list of OnkruidenListItem entries that also carries a title and a short name, both set by the
 * constructor.
 */
using System.Collections.Generic;
using Onkruiden.Core.Common.Viewcells;

namespace Onkruiden.Core.Common.Controls
{
    public class OnkruidListGroup : List<OnkruidenListItem>
    {
        public string Title { get; set; }
        public string ShortName { get; set; }

        public OnkruidListGroup (string title, string shortName)
        {
            Title = title;
            ShortName = shortName;
        }
    }
}
