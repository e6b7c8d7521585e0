using System;
using System.IO;
using System.Threading.Tasks;
using Onkruiden.Core.Common.Interfaces;
using Quanonor.Mobile.Common;
using SQLite;

namespace Onkruiden.Core.Common.Data
{
    /// <summary>
    /// Keeps the content database (QConstants.DatabaseName) and the user database in the app's
    /// personal folder, with one connection to each that is opened on first use and kept.
    /// </summary>
    public class SqliteHelperRalletec : ISqliteHelperRalletec
    {
        private const string BundledDatabase = "Onkruiden.Core.ralletec.db";

        private SQLiteAsyncConnection _connection;
        private SQLiteAsyncConnection _userConnection;

        private static string GetPath(string databaseName)
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
            return Path.Combine(folder, databaseName);
        }

        public string GetDatabasePath()
        {
            return GetPath(QConstants.DatabaseName);
        }

        public string GetUserDatabasePath()
        {
            return GetPath(Constants.UserDatabaseName);
        }

        /// <summary>
        /// Writes the content database that ships with the app over the one in the personal folder.
        /// </summary>
        public async Task CopyDatabase()
        {
            using (var bundled = typeof(SqliteHelperRalletec).Assembly.GetManifestResourceStream(BundledDatabase))
            using (var file = File.Create(GetDatabasePath()))
            {
                await bundled.CopyToAsync(file);
            }
        }

        public async Task MakeDatabase()
        {
            if (!File.Exists(GetUserDatabasePath()))
            {
                await new DatabaseHelper().CreateTables();
            }
        }

        public Task UpdateTables()
        {
            return new DatabaseHelper().UpdateTables();
        }

        public SQLiteAsyncConnection GetConnection()
        {
            return _connection ?? (_connection = new SQLiteAsyncConnection(GetDatabasePath()));
        }

        public SQLiteAsyncConnection GetUserDatabaseConnection()
        {
            return _userConnection ?? (_userConnection = new SQLiteAsyncConnection(GetUserDatabasePath()));
        }
    }
}
