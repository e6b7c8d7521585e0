/*
 * Reads one trait value by id on the content-database connection from ISqliteHelperRalletec,
 * waiting on Result so callers get it synchronously; no match gives null.
 */
using Onkruiden.Core.Common.Interfaces;
using Onkruiden.Core.Model.Onkruiden;
using Xamarin.Forms;

namespace Onkruiden.Core.Queries
{
    public static class KenmerkwaardeQueryHelper
    {
        public static KenmerkWaarde GetOneById(int kenmerkwaardeId)
        {
            return DependencyService
                .Get<ISqliteHelperRalletec>()
                .GetConnection()
                .Table<KenmerkWaarde>()
                .Where(k => k.Id == kenmerkwaardeId)
                .FirstOrDefaultAsync().Result;
        }
    }
}
