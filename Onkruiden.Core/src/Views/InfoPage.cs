/*
 * Builds the static information screen from top to bottom: a grey logo, a header with the app
 * title, the information text, and the app version in silver at the bottom right. After building
 * the layout, the page registers itself as a menu option. To do that it casts the main page to
 * MainPage, so the main page must be of that type.
 */
using Onkruiden.Core.Common.Controls;
using Onkruiden.Core.Common.Extensions;
using Quanonor.Mobile.Common.Controls;
using static Quanonor.Mobile.QApp;
using Quanonor.Mobile.UI.Pages;
using Xamarin.Forms;

namespace Onkruiden.Core.Views
{
    public class InfoPage : BaseContentPage
    {
        public InfoPage(QMainPage mainpage) : base(mainpage, Common.TextResources.LblMenuInformatie)
        {
            // No padding is the default; only the Windows and Windows Mobile families checked
            // below get 20 units on every side.
            Thickness padding = new Thickness(0);

            if (this.IsInPlatform(DeviceFamily.WindowsMobile, DeviceFamily.Windows))
            {
                padding = new Thickness(20);
            }

            Content = new StackLayout
            {
                Padding = padding,
                Children =
                {
                    new Image
                    {
                        // The logo is scaled to fit a quarter of the screen width, so a
                        // 360-unit-wide screen gives a 90-unit logo.
                        Source = "logo_grey.png",
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        Aspect = Aspect.AspectFit,
                        WidthRequest = ScreenDimensions.Width/4,
                    },
                    new CustomHeader(Common.TextResources.TtlApp, true),
                    new QLabel(Common.TextResources.LblInformatie),
                    new QLabel
                    {
                        Text = "v" +App.Version + " ",
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        VerticalOptions = LayoutOptions.EndAndExpand,
                        TextColor = Color.Silver
                    }
                }
            };

            ((MainPage)MainPage).AddMenuOption(this);

        }
    }
}
