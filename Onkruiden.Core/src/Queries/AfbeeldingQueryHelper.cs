/*
 * Reads weed image rows through the SQLite connection from the dependency service and blocks on
 * each async query with .Result, so callers get plain values. The two lookups by id or weed filter
 * the mapped table with LINQ. The other two run raw SQL over named columns, and the small-image
 * lookup leaves out AFBEELDING_LARGE, so that property is not filled from the row.
 */
using System.Collections.Generic;
using System.Linq;
using Onkruiden.Core.Common.Interfaces;
using Onkruiden.Core.Model.Onkruiden;
using Xamarin.Forms;

namespace Onkruiden.Core.Queries
{
    public static class AfbeeldingQueryHelper
    {
        /// <summary>
        /// The filter compares the argument with the image id. It returns the match, or null
        /// when there is none.
        /// </summary>
        public static Afbeelding GetOneByIdWithAfbeelding(int afbeeldingId)
        {
            return DependencyService
                .Get<ISqliteHelperRalletec>()
                .GetConnection()
                .Table<Afbeelding>()
                .Where(a => a.Id == afbeeldingId)
                .FirstOrDefaultAsync().Result;
        }

        /// <summary>
        /// Returns every image whose OnkruidId matches, or an empty list when there are none.
        /// </summary>
        public static List<Afbeelding> GetByOnkruidId(int onkruidId)
        {
            return DependencyService
                .Get<ISqliteHelperRalletec>()
                .GetConnection()
                .Table<Afbeelding>()
                .Where(a => a.OnkruidId == onkruidId)
                .ToListAsync().Result;
        }

        public static List<Afbeelding> GetAllWithLargeAfbeelding()
        {
            return DependencyService
                .Get<ISqliteHelperRalletec>()
                .GetConnection()
                .QueryAsync<Afbeelding>("SELECT ABG_ID, AFBEELDING_LARGE, AFBEELDING_SMALL, VOLGNR, TITEL, ITM_ID, AFBEELDINGTYPE FROM MAB_AFBEELDINGEN")
                .Result;
        }

        /// <summary>
        /// Fetches all rows for the ITM_ID and then takes the first, or null when there are none;
        /// with no ORDER BY, which row comes first is up to the database.
        /// </summary>
        public static Afbeelding GetOneWithSmallAfbeeldingByOnkruidId(int onkruidId)
        {
            return DependencyService
                .Get<ISqliteHelperRalletec>()
                .GetConnection()
                .QueryAsync<Afbeelding>("SELECT ABG_ID, AFBEELDING_SMALL, VOLGNR, TITEL, ITM_ID, AFBEELDINGTYPE FROM MAB_AFBEELDINGEN WHERE ITM_ID = ?", onkruidId)
                .Result.FirstOrDefault();
        }
    }
}
