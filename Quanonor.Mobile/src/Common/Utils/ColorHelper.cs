/*
 * Converts between an RGB triple and a six-digit hex string. It stores whichever form the
 * constructor got and derives the other on first read, then caches it. For example, "FF8000" gives
 * R 255, G 128 and B 0, and (255, 128, 0) gives "FF8000".
 */
using System;
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.Utils
{
    public class ColorHelper
    {
        private int? _r;
        private int? _g;
        private int? _b;
        private string _hex;

        public Color ToColor()
        {
            return Color.FromHex(Hex);
        }

        public ColorHelper(int r, int g, int b)
        {
            _r = r;
            _g = g;
            _b = b;
        }

        /// <summary>
        /// The hex must begin with RRGGBB and have no leading '#', because R, G and B read fixed
        /// two-character slices at positions 0, 2 and 4.
        /// </summary>
        public ColorHelper(string hex)
        {
            _hex = hex;
        }

        public int R
        {
            get
            {
                if (!_r.HasValue)
                {
                    _r = GetInt(_hex.Substring(0, 2));
                }
                return _r.Value;
            }
        }

        public int G
        {
            get
            {
                if (!_g.HasValue)
                {
                    _g = GetInt(_hex.Substring(2, 2));
                }
                return _g.Value;
            }
        }

        public int B
        {
            get
            {
                if (!_b.HasValue)
                {
                    _b = GetInt(_hex.Substring(4, 2));
                }
                return _b.Value;
            }
        }

        public string Hex
        {
            get
            {
                // For a helper built from a null or empty hex, this branch runs with empty RGB
                // fields, and .Value throws InvalidOperationException.
                if (string.IsNullOrEmpty(_hex))
                {
                    _hex = GetString(_r.Value, _g.Value, _b.Value);
                }
                return _hex;
            }
        }

        private static int GetInt(string s)
        {
            return Int32.Parse(s, System.Globalization.NumberStyles.HexNumber);
        }

        private static string GetString(int r, int g, int b)
        {
            // Components are expected in 0–255; X2 writes each as two uppercase digits, so 8
            // becomes "08".
            return r.ToString("X2") + g.ToString("X2") + b.ToString("X2");
        }
    }
}
