/*
 * On Android, the detail page is wrapped in a NavigationPage. GetList requires Master to be a
 * QMenuPage, or the cast throws.
 */
using Xamarin.Forms;
namespace Quanonor.Mobile.UI.Pages
{
    public class QMainPage : MasterDetailPage
    {
        public void SetDetail(Page page)
        {
            Detail = Device.OS == TargetPlatform.Android ? new NavigationPage(page) : page;
        }

        public ListView GetList()
        {
            return ((QMenuPage)Master).GetList();
        } 
    }
}
