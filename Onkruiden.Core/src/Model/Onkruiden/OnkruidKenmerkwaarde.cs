/*
 * Plain pair of a characteristic's name and its value text, not a table row.
 */
using Quanonor.Mobile.Data;

namespace Onkruiden.Core.Model.Onkruiden
{
    public class OnkruidKenmerkwaarde
    {
        public string KenmerkNaam { get; set; }
        public string KenmerkWaarde { get; set; }
    }
}
