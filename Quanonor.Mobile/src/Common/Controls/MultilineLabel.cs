/*
 * A label that stores a line count, three by default, and a free Tag object; the count is set only
 * by the constructors.
 */
using System;

namespace Quanonor.Mobile.Common.Controls
{
    public class MultilineLabel : QLabel, IControl
    {
        public int NumberOfLines { get; private set; }

        public MultilineLabel()
            : this(3)
        {
        }

        public MultilineLabel(int numberOfLines)
            : this(numberOfLines, String.Empty)
        {

        }

        public MultilineLabel(int numberOfLines, String text)
            : base(text)
        {
            NumberOfLines = numberOfLines;
        }
    
        public object Tag { get; set; }
    }
}
