/*
 * Base list page whose content skips the ScrollView wrapper; it starts with a full-page spinner
 * and a space-prefixed title.
 */
using Xamarin.Forms;

namespace Quanonor.Mobile.UI.Pages
{
    public class QBaseListPage : QBaseContentPage
    {
        public QBaseListPage(string title)
        {
            Title = title;
            Content = GetInitLoader();
        }

        public QBaseListPage(QMainPage mainpage, string title) : this(title)
        {
            MainPage = mainpage;
        }
    }
}
