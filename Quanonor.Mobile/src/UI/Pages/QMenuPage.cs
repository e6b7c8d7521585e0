/*
 * Base menu page that must expose its ListView through GetList.
 */
using Xamarin.Forms;

namespace Quanonor.Mobile.UI.Pages
{
    public abstract class QMenuPage : ContentPage
    {
        public abstract ListView GetList();
    }
}
