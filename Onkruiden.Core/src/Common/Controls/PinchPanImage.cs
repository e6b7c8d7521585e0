using Xamarin.Forms;

namespace Onkruiden.Core.Common.Controls
{
    /// <summary>
    /// Image that zooms with a pinch and moves with a pan; the scale stays between 1 and 4 and the
    /// image cannot be moved past its own edges.
    /// </summary>
    public class PinchPanImage : Image
    {
        private double _startScale = 1;
        private double _startX;
        private double _startY;

        public PinchPanImage()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinch);

            var pan = new PanGestureRecognizer();
            pan.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(pan);
        }

        private void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (e.Status == GestureStatus.Started)
            {
                _startScale = Scale;
            }
            else if (e.Status == GestureStatus.Running)
            {
                Scale = (Scale + (e.Scale - 1) * _startScale).Clamp(1, 4);
                ClampTranslation(TranslationX, TranslationY);
            }
        }

        private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            if (e.StatusType == GestureStatus.Started)
            {
                _startX = TranslationX;
                _startY = TranslationY;
            }
            else if (e.StatusType == GestureStatus.Running)
            {
                ClampTranslation(_startX + e.TotalX, _startY + e.TotalY);
            }
        }

        /// <summary>
        /// A zoomed image can move by half of its growth each way; at scale 1 it stays put.
        /// </summary>
        private void ClampTranslation(double x, double y)
        {
            var maxX = Width * (Scale - 1) / 2;
            var maxY = Height * (Scale - 1) / 2;
            TranslationX = x.Clamp(-maxX, maxX);
            TranslationY = y.Clamp(-maxY, maxY);
        }
    }
}
