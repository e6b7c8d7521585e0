/*
 * Resets or prepares the user SQLite database, whose connection comes from the platform
 * ISqliteHelperRalletec service. CreateTables drops the Score, Favoriet and Voorkeur tables,
 * losing their data, and then runs UpdateTables. UpdateTables creates the three tables and inserts
 * a default Voorkeur row only when that table is empty.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Onkruiden.Core.Common.Interfaces;
using Onkruiden.Core.Model.Data;
using Onkruiden.Core.Queries;
using Xamarin.Forms;

namespace Onkruiden.Core.Common.Data
{
    public class DatabaseHelper
    {

        public async Task CreateTables()
        {
            var connection = DependencyService.Get<ISqliteHelperRalletec>().GetUserDatabaseConnection();
            await connection.DropTableAsync<Score>();
            await connection.DropTableAsync<Favoriet>();
            await connection.DropTableAsync<Voorkeur>();
            await UpdateTables();
        }

        public async Task UpdateTables()
        {
            var connection = DependencyService.Get<ISqliteHelperRalletec>().GetUserDatabaseConnection();
            await connection.CreateTableAsync<Score>();
            await connection.CreateTableAsync<Favoriet>();
            await connection.CreateTableAsync<Voorkeur>();

            // The count check stops repeated calls from adding a second preferences row. After
            // CreateTables the table is empty, so the default row is written again.
            if (await connection.Table<Voorkeur>().CountAsync() == 0)
            {
                // The default preferences set every flag to true, and the Id comes from
                // QueryHelperRalletec.GetId.
                await connection.InsertAsync(new Voorkeur
                {
                    Id = QueryHelperRalletec.GetId<Voorkeur>(),
                    Breedbladig = true,
                    Grassen = true,
                    Kiemplant = true,
                    Volwassen = true,
                    SoundEnabled=true
                });
            }
        }
    }
}
