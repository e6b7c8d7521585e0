/*
 * Reads and writes favourite rows in the user database, which uses a separate connection from the
 * weed data. The lookups block on .Result, while the insert and delete are awaited. IsFavoriet
 * runs the same query as GetOneByOnkruidId and reduces the row to a bool.
 */
using System.Linq;
using System.Threading.Tasks;
using Onkruiden.Core.Common.Interfaces;
using Onkruiden.Core.Model.Data;
using Xamarin.Forms;

namespace Onkruiden.Core.Queries
{
    public static class FavorietQueryHelper
    {
        public static Favoriet GetOneByOnkruidId(int onkruidId)
        {
            return DependencyService
                .Get<ISqliteHelperRalletec>()
                .GetUserDatabaseConnection()
                .Table<Favoriet>()
                .Where(a => a.OnkruidId == onkruidId)
                .FirstOrDefaultAsync().Result;
        }

        public static bool IsFavoriet(int onkruidId)
        {
            var favoriet = DependencyService
                .Get<ISqliteHelperRalletec>()
                .GetUserDatabaseConnection()
                .Table<Favoriet>()
                .Where(a => a.OnkruidId == onkruidId)
                .FirstOrDefaultAsync().Result;

            // A missing row, null from FirstOrDefaultAsync, means the weed is not a favourite.
            return favoriet != null;
        }


        public static async Task InsertOrReplace(Favoriet favoriet)
        {
            await DependencyService
                .Get<ISqliteHelperRalletec>()
                .GetUserDatabaseConnection()
                .InsertOrReplaceAsync(favoriet);
        }

        /// <summary>
        /// sqlite-net deletes by the object's primary key, so the favoriet passed in must carry the
        /// stored key.
        /// </summary>
        public static async Task Delete(Favoriet favoriet)
        {

            await DependencyService
                .Get<ISqliteHelperRalletec>()
                .GetUserDatabaseConnection()
                .DeleteAsync(favoriet);
        }
    }
}
