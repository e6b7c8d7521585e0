/*
 * Returns one page of a query plus the total row count, which is counted before Skip and Take;
 * this runs two database queries.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace Quanonor.Mobile.Common.Extensions
{
    public static class TableMappingExtensions
    {
        public static List<T> Take<T>(this TableQuery<T> query, int skip, int take, out int count)
        {
            count = query.Count();
            return query.Skip(skip).Take(take).ToList();
        }
    }
}
