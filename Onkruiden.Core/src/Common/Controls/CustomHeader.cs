/*
 * A label whose text colour is set to the orange constant by the parameterless constructor; the
 * text constructor chains to it, then adds optional bold styling and a tap recognizer.
 */
using Quanonor.Mobile.Common.Controls;
using Xamarin.Forms;

namespace Onkruiden.Core.Common.Controls
{
    public class CustomHeader : QLabel
    {
        public CustomHeader()
        {
            TextColor = Constants.OrangeColor;
        }

        public CustomHeader(string text, bool bold = false, TapGestureRecognizer tapEvent = null)
            : this()
        {
            Text = text;
            if (bold)
            {
                FontAttributes = FontAttributes.Bold;
            }
            if (tapEvent != null)
            {
                GestureRecognizers.Add(tapEvent);
            }
        }
    }
}
