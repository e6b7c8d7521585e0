/*
 * Typed helpers for reading bindable properties and raising events. GetValue<T> is a plain cast
 * and throws InvalidCastException on a type mismatch. Invoke wraps a value in EventArgs<T>, and
 * TryInvoke returns whether any handler was subscribed and therefore called.
 */
using System;
using Quanonor.Mobile.Common.Helpers;
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.Extensions
{
    public static class BindableObjectExtensions
    {
        public static T GetValue<T>(this BindableObject bindableObject, BindableProperty property)
        {
            return (T)bindableObject.GetValue(property);
        }
    }
}

namespace Quanonor.Mobile.Common.Extensions
{
    public static class EventExtensions
    {
        public static void Invoke<T>(this EventHandler<EventArgs<T>> handler, object sender, T value)
        {
            if (handler != null)
                handler(sender, new EventArgs<T>(value));
        }

        public static bool TryInvoke<T>(this EventHandler<T> handler, object sender, T args) where T : EventArgs
        {
            var handled = handler != null;
            if (handled)
            {
                handler(sender, args);
            }
            return handled;
        }
    }
}
