using System.Linq;
using Onkruiden.Core.Common.Interfaces;
using Quanonor.Mobile.Data;
using Xamarin.Forms;

namespace Onkruiden.Core.Queries
{
    public static class QueryHelperRalletec
    {
        /// <summary>
        /// Gives the next free Id: the highest existing Id plus one, or 1 for an empty table. With ids
        /// 3 and 7 it returns 8.
        /// </summary>
        public static int GetId<T>() where T : class, IBaseModel, new()
        {
            // Het kan zijn dat er nog geen record in de gevraagde Table aanwezig is.
            var table = DependencyService.Get<ISqliteHelperRalletec>().GetUserDatabaseConnection().Table<T>();

            return table.CountAsync().Result <= 0 ? 1 : table.OrderByDescending(t => t.Id).FirstAsync().Result.Id + 1;
        }
    }
}
