/*
 * String helpers for containment with a chosen comparison, for taking the first piece before a
 * delimiter, and for optionally case-insensitive replacement.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Quanonor.Mobile.Common.Extensions
{
    public static class StringExtensions
    {
        public static bool Contains(this string source, string target, StringComparison comparison)
        {
            return source.IndexOf(target, comparison) >= 0;
        }

        public static string First(this string source, string delimiter)
        {
            // Empty pieces are dropped, so "--a-b" split on "-" gives "a", and a string made only
            // of delimiters gives an empty string.
            var splitted = source.Split(new[] { delimiter }, StringSplitOptions.RemoveEmptyEntries);
            if (!splitted.Any())
            {
                return String.Empty;
            }

            return splitted[0];
        }

        public static string Replace(this string s, string oldValue, string newValue, bool caseSensitive = true)
        {
            // Escaping oldValue makes it match literally in the regex path, while newValue is
            // still read as a regex replacement pattern.
            return caseSensitive ? s.Replace(oldValue, newValue) : Regex.Replace(s, Regex.Escape(oldValue), newValue, RegexOptions.IgnoreCase);
        }
    }
}
