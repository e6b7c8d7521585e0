/*
 * Platform service exposing paths and async connections for a main and a user SQLite database,
 * plus setup tasks.
 */
using System.Threading.Tasks;
using SQLite;

namespace Onkruiden.Core.Common.Interfaces
{
	public interface ISqliteHelperRalletec
	{
        Task CopyDatabase();
        string GetUserDatabasePath();
        string GetDatabasePath();
        Task MakeDatabase();
        Task UpdateTables();
		SQLiteAsyncConnection GetConnection();
        SQLiteAsyncConnection GetUserDatabaseConnection();
	}
}
