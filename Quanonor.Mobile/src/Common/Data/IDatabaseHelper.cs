/*
 * Contract for dropping and creating the table of model type T.
 */
namespace Quanonor.Mobile.Common.Data
{
    public interface IDatabaseHelper
    {
        void DropTable<T>();
        void CreateTable<T>();
    }
}
