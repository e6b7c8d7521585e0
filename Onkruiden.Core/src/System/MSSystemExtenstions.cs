using System;

namespace System
{
    /// <summary>
    /// Class MSSystemExtenstions.
    /// </summary>
    public static class MSSystemExtenstions
    {
        /// <summary>
        /// The RNG
        /// </summary>
        private static Random rng = new Random();
        /// <summary>
        /// Shuffles the specified array.
        /// </summary>
        /// <typeparam name="T">the type</typeparam>
        /// <param name="array">The array.</param>
        public static void Shuffle<T>(this T[] array)
        {
            int n = array.Length;
            // Arrays of length 0 or 1 are left untouched.
            while (n > 1)
            {
                // Picks k in 0..n-1 before n is decremented, so an element may stay where it is;
                // this is what makes every order equally likely.
                int k = rng.Next(n);
                n--;
                T temp = array[n];
                array[n] = array[k];
                array[k] = temp;
            }
        }
    }
}
