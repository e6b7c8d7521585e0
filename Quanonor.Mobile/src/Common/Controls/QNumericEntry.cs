/*
 * A text entry with a numeric keyboard and optional bounds. IsValid checks the current text
 * against MinValue and MaxValue, and a null bound means no limit on that side.
 */
using System;
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.Controls
{
    public class QNumericEntry : Entry, IControl
    {
        public double? MinValue { get; set; }
        public double? MaxValue { get; set; }

        public bool IsValid
        {
            get
            {
                var value = Convert.ToDouble(string.IsNullOrEmpty(Text) ? null : Text);
                if (MinValue != null && value < MinValue
                    ||
                    MaxValue != null && value > MaxValue)
                {
                    return false;
                }
                return true;
            }
        }

        public QNumericEntry()
        {
            Keyboard = Keyboard.Numeric;
        }
        #region IControl implementation
        public object Tag { get; set; }
        #endregion
    }
}
