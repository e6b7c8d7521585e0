/*
 * Shows a tappable 26 by 26 image whose picture follows State: Checked, Unchecked or
 * Indeterminate. Each tap moves State along a fixed cycle and then raises Changed with the new
 * state. SetState and the Checked setter keep State and the bindable Checked property in step,
 * while SetStateAfterCheck changes only State and the picture.
 */
using Quanonor.Mobile.Common.Enums;
using Quanonor.Mobile.Common.Extensions;
using Quanonor.Mobile.Common.Helpers;
using System;
using System.Linq.Expressions;
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.Controls
{
    public class TristateBox : Image, IControl
    {
        /// <summary>
        /// Two-way flag, false by default; a change made by a binding comes back through the
        /// Checked setter, so State and the picture follow it.
        /// </summary>
        public static readonly BindableProperty CheckedProperty = BindableProperty.Create<TristateBox, bool>(p => p.Checked, false, BindingMode.TwoWay, null, new BindableProperty.BindingPropertyChangedDelegate<bool>(OnCheckedPropertyChanged));

        private readonly string _activeImage;
        private readonly string _inactiveImage;
        private readonly string _indeterminateImage;

        /// <summary>
        /// Read only by the three-image tap handler: when true, an Unchecked box skips
        /// Indeterminate and goes straight to Checked.
        /// </summary>
        public bool IsParentBox { get; set; }

        public TristateBox(string activeImage, string inactiveImage, string indeterminateImage)
        {
            VerticalOptions = LayoutOptions.Start;
            _activeImage = activeImage;
            _inactiveImage = inactiveImage;
            _indeterminateImage = indeterminateImage;
            WidthRequest = 26;
            HeightRequest = 26;

            Source = _inactiveImage;
            State = TriState.Unchecked;

            var tapped = new TapGestureRecognizer();
            tapped.Tapped += (sender, args) =>
            {
                switch (State)
                {
                    case TriState.Checked:
                        {
                            SetStateAfterCheck(TriState.Unchecked);
                            break;
                        }
                    case TriState.Unchecked:
                        {
                            // An ordinary box cycles Unchecked, Indeterminate, Checked, Unchecked;
                            // a parent box toggles between Unchecked and Checked.
                            // SetStateAfterCheck leaves the Checked property as it was, so only
                            // State, the picture and Changed report these taps.
                            SetStateAfterCheck(IsParentBox ? TriState.Checked : TriState.Indeterminate);
                            break;
                        }
                    case TriState.Indeterminate:
                        {
                            SetStateAfterCheck(TriState.Checked);
                            break;
                        }

                }
                OnChanged(new TristateEventArgs { State = State });
            };

            GestureRecognizers.Add(tapped);
        }

        /// <summary>
        /// Two-image variant with no indeterminate picture stored; taps only toggle, and
        /// Indeterminate also moves to Checked.
        /// </summary>
        public TristateBox(string activeImage, string inactiveImage)
        {
            VerticalOptions = LayoutOptions.Start;
            _activeImage = activeImage;
            _inactiveImage = inactiveImage;
            WidthRequest = 26;
            HeightRequest = 26;

            Source = _inactiveImage;
            State = TriState.Unchecked;

            var tapped = new TapGestureRecognizer();
            tapped.Tapped += (sender, args) =>
            {
                switch (State)
                {
                    case TriState.Checked:
                        {
                            // SetState writes Checked as well, so bindings and CheckedChanged
                            // follow taps here, unlike in the three-image constructor.
                            SetState(TriState.Unchecked);
                            break;
                        }
                    case TriState.Unchecked:
                        {
                            SetState(TriState.Checked);
                            break;
                        }
                    case TriState.Indeterminate:
                        {
                            SetState(TriState.Checked);
                            break;
                        }

                }
                OnChanged(new TristateEventArgs { State = State });
            };

            GestureRecognizers.Add(tapped);
        }

        public TriState State { get; private set; }

        public event EventHandler<TristateEventArgs> Changed;
        public virtual void OnChanged(TristateEventArgs e)
        {
            // Copied to a local first, so a handler removed between the null test and the call
            // does not leave a null to invoke.
            EventHandler<TristateEventArgs> handler = this.Changed;
            if (handler != null) handler(this, e);
        }

        public event EventHandler<EventArgs<bool>> CheckedChanged;

        public bool Checked
        {
            get { return (bool)this.GetValue(CheckedProperty); }
            set
            {
                // State and the picture are reset on every assignment, even an unchanged one.
                // SetValue below fires OnCheckedPropertyChanged, which re-enters this setter; that
                // inner pass finds the value already stored and returns, so CheckedChanged is
                // raised once. A change set by a binding arrives already stored, so it updates the
                // picture but raises no CheckedChanged.
                SetStateAfterCheck((value ? TriState.Checked : TriState.Unchecked));
                if (Checked == value)
                    return;
                SetValue(CheckedProperty, value);
                CheckedChanged.Invoke(this, value);
            }
        }

        static void OnCheckedPropertyChanged(BindableObject bindable, bool oldvalue, bool newvalue)
        {
            ((TristateBox)bindable).Checked = newvalue;
        }

        /// <summary>
        /// Example: for Indeterminate, Checked = false shows the inactive picture and marks State
        /// Unchecked, then State is restored and the indeterminate picture is shown.
        /// </summary>
        public void SetState(TriState state)
        {
            State = state;
            switch (state)
            {
                case TriState.Checked:
                    {
                        Checked = true;
                        Source = _activeImage;
                        break;
                    }
                case TriState.Unchecked:
                    {
                        Checked = false;
                        Source = _inactiveImage;
                        break;
                    }
                case TriState.Indeterminate:
                    {
                        Checked = false;
                        // The Checked setter marks the box Unchecked, so the state is set again.
                        State = state;
                        Source = _indeterminateImage;
                        break;
                    }

            }
        }

        /// <summary>
        /// Never touches Checked, which lets the Checked setter call it without looping back into
        /// itself.
        /// </summary>
        public void SetStateAfterCheck(TriState state)
        {
            State = state;
            switch (state)
            {
                case TriState.Checked:
                    {
                        Source = _activeImage;
                        break;
                    }
                case TriState.Unchecked:
                    {
                        Source = _inactiveImage;
                        break;
                    }
                case TriState.Indeterminate:
                    {
                        Source = _indeterminateImage;
                        break;
                    }

            }
        }
        /// <summary>
        /// Slot for the caller's own data; nothing in this class reads it.
        /// </summary>
        public object Tag { get; set; }
    }
}
