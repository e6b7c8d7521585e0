/*
 * Builds a checkbox as a horizontal stack of two same-sized images, with only one visible at a
 * time, followed by a label. One tap recognizer is shared by both images and the label. A tap
 * flips Checked and raises CheckedChanged, unless the control is disabled. Setting Checked
 * directly, or through Check or ToggleCheck, only swaps which image is visible and raises
 * PropertyChanged; CheckedChanged is not raised.
 */
using System;
using Quanonor.Mobile.Data;
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.Controls
{
    public class QCheckBox : StackLayout, IControl
    {
        #region Variables

        private Image _imgChecked;
        private Image _imgUnchecked;
        private TapGestureRecognizer _tap;
        private readonly QLabel _label;

        private bool _enabled;
        private bool _checked;

        #endregion

        #region Properties

        public int Dimensions { get; private set; }
        public string CheckedImage { get; private set; }
        public string UncheckedImage { get; private set; }
        public object ID { get; set; }
        /// <summary>
        /// When disabled, both images are dimmed to half opacity, and TapOnTapped ignores taps.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                _imgUnchecked.Opacity = value ? 1 : 0.5;
                _imgChecked.Opacity = value ? 1 : 0.5;

                OnPropertyChanged();
            }
        }
        public string Text
        {
            get
            {
                // Returns an empty string instead of null when no label exists.
                if (_label == null) return string.Empty;

                return _label.Text;
            }
            set
            {
                _label.Text = value;
            }
        }

        #endregion

        #region Contructors

        /// <summary>
        /// Uses a default box size of 32 for both width and height.
        /// </summary>
        public QCheckBox(string uncheckedImage, string checkedImage)
            : this(uncheckedImage, checkedImage, 32)
        {
        }

        public QCheckBox(string uncheckedImage, string checkedImage, int boxSize)
        {
            Dimensions = boxSize;
            CheckedImage = checkedImage;
            UncheckedImage = uncheckedImage;

            _enabled = true;
            _label = new QLabel
            {
                VerticalOptions = LayoutOptions.Center
            };

            // Must run before the next line, because Init creates the _tap recognizer that the
            // label reuses. It also adds the images first, so the children are ordered unchecked
            // image, checked image, label.
            Init();

            // Add tap recognition on the label
            _label.GestureRecognizers.Add(_tap);

            Children.Add(_label);

            // Going through the setter makes the image visibility match the stored state and
            // raises PropertyChanged.
            Checked = false;
        }

        #endregion
        private void Init()
        {
            Orientation = StackOrientation.Horizontal;

            _imgUnchecked = new Image { Source = UncheckedImage, VerticalOptions = LayoutOptions.Center, WidthRequest = Dimensions, HeightRequest = Dimensions };
            _imgChecked = new Image { Source = CheckedImage, IsVisible = false, VerticalOptions = LayoutOptions.Center, WidthRequest = Dimensions, HeightRequest = Dimensions };

            _tap = new TapGestureRecognizer();
            _tap.Tapped += TapOnTapped;

            _imgUnchecked.GestureRecognizers.Add(_tap);
            _imgChecked.GestureRecognizers.Add(_tap);

            Children.Add(_imgUnchecked);
            Children.Add(_imgChecked);
        }

        #region Private Methods

        /// <summary>
        /// Toggles through the Checked setter, then reports the new value, so handlers see the
        /// state after the change.
        /// </summary>
        private void TapOnTapped(object sender, EventArgs eventArgs)
        {
            if (!_enabled)
                return;

            Checked = !Checked;

            OnCheckedChanged(new QCheckBoxEventArgs() { Checked = _checked });
        }

        #endregion

        #region Events

        public event EventHandler<QCheckBoxEventArgs> CheckedChanged;

        public virtual void OnCheckedChanged(QCheckBoxEventArgs args)
        {
            // Copying to a local keeps the null check and the call on the same delegate, even if a
            // subscriber detaches in between.
            var handler = CheckedChanged;
            if (handler != null) handler(this, args);
        }

        #endregion

        #region Public Methods

        public bool Checked
        {
            get { return _checked; }
            set
            {
                _checked = value;

                _imgChecked.IsVisible = value;
                _imgUnchecked.IsVisible = !value;

                OnPropertyChanged();
            }
        }

        public void Check(bool @checked)
        {
            Checked = @checked;
        }

        /// <summary>
        /// Visible unchecked image means not checked, so passing its visibility yields the opposite
        /// state. CheckedChanged is not raised.
        /// </summary>
        public void ToggleCheck()
        {
            Check(_imgUnchecked.IsVisible);
        }

        /// <summary>
        /// Reads image visibility, which the Checked setter keeps equal to _checked.
        /// </summary>
        public bool IsCurrentlyChecked()
        {
            return _imgChecked.IsVisible;
        }

        #endregion

        public object Tag { get; set; }
    }
}
