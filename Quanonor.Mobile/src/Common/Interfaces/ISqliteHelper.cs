/*
 * Database operations by name: test whether it exists, create it, update tables.
 */
namespace Quanonor.Mobile.Common.Interfaces
{
    public interface ISqliteHelper
    {
        bool DatabaseExists(string databasename);
        void MakeDatase(string databasename);
        void UpdateTables(string databasename);
    }
}
