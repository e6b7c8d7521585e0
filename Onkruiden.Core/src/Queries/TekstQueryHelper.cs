/*
 * Loads the text rows that belong to one weed from the weed database, or an empty list when the
 * weed has none.
 */
using System.Collections.Generic;
using System.Linq;
using Onkruiden.Core.Common.Interfaces;
using Onkruiden.Core.Model.Onkruiden;
using Xamarin.Forms;

namespace Onkruiden.Core.Queries
{
    public static class TekstQueryHelper
    {
        public static List<Tekst> GetByOnkruidId(int onkruidId)
        {
            return DependencyService
                .Get<ISqliteHelperRalletec>()
                .GetConnection()
                .Table<Tekst>()
                .Where(t => t.OnkruidId == onkruidId)
                .ToListAsync().Result;
        }
    }
}
