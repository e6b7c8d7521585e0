/*
 * Navigation page that reads the static TintColor and Textcolor at construction, so set both
 * before creating one.
 */
using Xamarin.Forms;

namespace Quanonor.Mobile.UI.Pages
{
    public class QBaseNavigationPage : NavigationPage
    {
        public static Color TintColor;
        public static Color Textcolor;

        public QBaseNavigationPage(Page page) : base(page)
        {
            BarBackgroundColor = TintColor;
            BarTextColor = Textcolor;
        }
    }
}
