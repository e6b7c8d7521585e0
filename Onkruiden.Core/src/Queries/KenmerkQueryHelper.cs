/*
 * Reads one trait row by id through the content-database connection of the registered
 * ISqliteHelperRalletec, blocking the caller on the query; an unknown id gives null.
 */
using Onkruiden.Core.Common.Interfaces;
using Onkruiden.Core.Model.Onkruiden;
using Xamarin.Forms;

namespace Onkruiden.Core.Queries
{
    public static class KenmerkQueryHelper
    {
        public static Kenmerk GetOneById(int kenmerkId)
        {
            return DependencyService
                .Get<ISqliteHelperRalletec>()
                .GetConnection()
                .Table<Kenmerk>()
                .Where(k => k.Id == kenmerkId)
                .FirstOrDefaultAsync().Result;
        }
    }
}
