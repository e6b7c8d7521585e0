/*
 * Holds one static, settable database name shared app-wide.
 */
namespace Quanonor.Mobile.Queries
{
    public static class QueryHelper
    {
        public static string DatabaseName { get; set; }
    }
}
