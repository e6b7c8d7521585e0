/*
 * Extension methods that limit a double or an int to the range from min to max.
 */
using System;

namespace Onkruiden.Core.Common.Controls
{
    public static class NumericExtensions
    {
        public static double Clamp(this double self, double min, double max)
        {
            // For 12.Clamp(0, 10), Max(12, 0) gives 12 and Min(10, 12) gives 10; if min exceeds
            // max, the result is always max.
            return Math.Min(max, Math.Max(self, min));
        }

        public static int Clamp(this int self, int min, int max)
        {
            return Math.Min(max, Math.Max(self, min));
        }
    }
}
