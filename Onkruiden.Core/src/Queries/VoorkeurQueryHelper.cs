/*
 * Reads and stores the user's preferences, held as the first row of the Voorkeur table in the user
 * database.
 */
using System.Threading.Tasks;
using Onkruiden.Core.Common.Interfaces;
using Onkruiden.Core.Model.Data;
using Xamarin.Forms;

namespace Onkruiden.Core.Queries
{
    public static class VoorkeurQueryHelper
    {
        public static Voorkeur Get()
        {
            // Returns null when the table has no row yet.
            return DependencyService
                .Get<ISqliteHelperRalletec>()
                .GetUserDatabaseConnection()
                .Table<Voorkeur>()
                .FirstOrDefaultAsync().Result;
        }

        /// <summary>
        /// UpdateAsync only changes an existing row with the same primary key and adds none.
        /// </summary>
        public static async Task Update(Voorkeur voorkeur)
        {
            await DependencyService
                .Get<ISqliteHelperRalletec>()
                .GetUserDatabaseConnection()
                .UpdateAsync(voorkeur);
        }
    }
}
