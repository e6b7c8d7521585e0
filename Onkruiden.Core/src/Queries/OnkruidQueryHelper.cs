/*
 * Reads weeds from the content database through the one connection the registered
 * ISqliteHelperRalletec keeps: a single weed by id, or every row of the weed table, either as a
 * task or waited on as a list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Onkruiden.Core.Common.Interfaces;
using Onkruiden.Core.Model.Onkruiden;
using Xamarin.Forms;

namespace Onkruiden.Core.Queries
{
    public static class OnkruidQueryHelper
    {
        /// <summary>
        /// Null when no weed has the id.
        /// </summary>
        public static Onkruid GetOneById(int onkruidId)
        {
            return DependencyService
                .Get<ISqliteHelperRalletec>()
                .GetConnection()
                .Table<Onkruid>()
                .Where(o => o.Id == onkruidId)
                .FirstOrDefaultAsync().Result;
        }

        /// <summary>
        /// Blocks the caller until GetAllAsync completes; a failed query surfaces from Result as an
        /// AggregateException.
        /// </summary>
        public static List<Onkruid> GetAll()
        {
            return GetAllAsync().Result;
        }

        public static Task<List<Onkruid>> GetAllAsync()
        {
            return DependencyService
                .Get<ISqliteHelperRalletec>()
                .GetConnection()
                .Table<Onkruid>()
                .ToListAsync();
        }
    }
}
