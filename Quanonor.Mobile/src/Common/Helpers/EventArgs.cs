/*
 * Event arguments carrying a single value of any type, set only at construction.
 */
using System;

namespace Quanonor.Mobile.Common.Helpers
{
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
