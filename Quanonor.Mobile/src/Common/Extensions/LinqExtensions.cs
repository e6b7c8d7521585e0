/*
 * Adds a ForEach extension to any sequence, which runs the action on each element in enumeration
 * order.
 */
using System;
using System.Collections.Generic;

namespace Quanonor.Mobile.Common.Extensions
{
    public static class LinqExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var element in source)
            {
                action(element);
            }
        }
    }
}
