/*
 * Makes an image act as a button: the constructor's tap recognizer calls OnClicked, which raises
 * Clicked with null event args only while Enabled is true. Enabled also dims the image, and Tag is
 * stored through a two-way bindable property.
 */
using System;
using Quanonor.Mobile.Common.Enums;
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.Controls
{
    public class QImageButton : Image, IControl
    {
        public static readonly BindableProperty TagProperty = BindableProperty.Create<QImageButton, object>(p => p.Tag, null, BindingMode.TwoWay, propertyChanged: OnCheckedPropertyChanged);

        public ButtonState State = ButtonState.Primary;

        private bool _enabled = true;

        public QImageButton()
        {
            TapGestureRecognizer gr = new TapGestureRecognizer();
            gr.Tapped += (sender, args) =>
            {
                OnClicked();
            };
            GestureRecognizers.Add(gr);
        }

        public object ID { get; set; }

        public event EventHandler Clicked;

        public virtual void OnClicked()
        {
            // A disabled button ignores taps, so Clicked never fires.
            if (!_enabled)
            {
                return;
            }
            // Copying the delegate keeps the null check and the call on the same instance if a
            // subscriber detaches meanwhile.
            var handler = Clicked;
            if (handler != null)
            {
                handler(this, null);
            }
        }
        
        public string ImageUrl { get { return Source.ToString(); } set { Source = value; } }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                // Full opacity when enabled, half when disabled.
                Opacity = value ? 1 : .5;
                OnPropertyChanged("Enabled");
            }
        }
        
        /// <summary>
        /// Writes the new bound value back through Tag, which also raises a PropertyChanged
        /// notification for Tag.
        /// </summary>
        private static void OnCheckedPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((QImageButton)bindable).Tag = newvalue;
        }

        public object Tag
        {
            get { return GetValue(TagProperty); }
            set 
            { 
                SetValue(TagProperty, value);
                OnPropertyChanged("Tag");
            }
        }
    }
}
