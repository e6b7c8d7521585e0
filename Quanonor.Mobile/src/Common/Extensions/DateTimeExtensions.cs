/*
 * Formats a date as dd-MM-yyyy: two-digit day and month, four-digit year.
 */
using System;

namespace Quanonor.Mobile.Common.Extensions
{
    public static class DateTimeExtensions
    {
        public static string ToShortDateString(this DateTime dt)
        {
            return dt.ToString("dd-MM-yyyy");
        }
    }
}
