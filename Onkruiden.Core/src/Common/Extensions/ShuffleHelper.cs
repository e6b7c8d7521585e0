/*
 * List helpers for Onkruid and string lists. AddDistinct ignores an item whose Id is already
 * present, even when it is a different instance. Both Shuffle overloads copy the list to an array,
 * call the array Shuffle extension on it, and return the array as a new list, so the input list is
 * not reordered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Onkruiden.Core.Model.Onkruiden;

namespace Onkruiden.Core.Common.Extensions
{
    public static class ShuffleHelper
    {

        public static void AddDistinct(this List<Onkruid> list, Onkruid item)
        {
            if (list.Any(l => l.Id == item.Id))
            {
                return;
            }
            list.Add(item);
        }
        public static List<Onkruid> Shuffle(this List<Onkruid> list)
        {
            var arr = list.ToArray();
            arr.Shuffle();
            return arr.ToList();
        }
        public static List<string> Shuffle(this List<string> list)
        {
            var arr = list.ToArray();
            arr.Shuffle();
            return arr.ToList();
        }
    }
    
}
