/*
 * Shows an image at a requested size of 32 by 32, optionally with its source given as a string.
 */
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.Controls
{
    public class QIcon : Image, IControl
    {
        public QIcon()
        {
            Init();
        }

        public QIcon(string imageSource)
        {
            Init();
            Source = imageSource;
        }

        void Init()
        {
            WidthRequest = 32;
            HeightRequest = 32;
        }

        #region IControl implementation
        public object Tag { get; set; }
        #endregion
    }
}
