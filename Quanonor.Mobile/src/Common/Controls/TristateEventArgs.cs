/*
 * Carries a TriState value as the payload of an event.
 */
using System;
using Quanonor.Mobile.Common.Enums;

namespace Quanonor.Mobile.Common.Controls
{
    public class TristateEventArgs : EventArgs
    {
        public TriState State { get; set; }
    }
}
