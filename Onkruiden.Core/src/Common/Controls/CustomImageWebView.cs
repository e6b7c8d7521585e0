/*
 * A WebView subclass that adds no behaviour beyond the base class.
 */
using Xamarin.Forms;

namespace Onkruiden.Core.Common.Controls
{
    public class CustomImageWebView : WebView
    {
        public CustomImageWebView()
        {
        }
    }

   
}
