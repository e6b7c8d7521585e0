/*
 * A 32 by 32 image button that, when clicked, shows an alert with the given header, text and
 * confirm label on the supplied page.
 */
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.Controls
{
    public class QInfobutton : QImageButton
    {
        public QInfobutton(string icon, string header, string text, Page context, string okText)
        {
            Source = icon;
            HeightRequest = 32;
            WidthRequest = 32;
            VerticalOptions = LayoutOptions.Center;
            HorizontalOptions = LayoutOptions.End;
            Clicked += (sender, args) => context.DisplayAlert(header, text, okText);
        }
    }
}
