/*
 * Shows one Afbeelding full size in a pinch-and-pan image control, reading its AfbeeldingLarge
 * bytes through a new stream each time the image source asks.
 */
using System.IO;
using Onkruiden.Core.Common.Controls;
using Onkruiden.Core.Model.Onkruiden;
using Quanonor.Mobile.UI.Pages;
using Xamarin.Forms;

namespace Onkruiden.Core.Views
{
    public class FotoViewer : BaseListPage
    {
        public FotoViewer(QMainPage mainpage, string title, Afbeelding afbeelding) : base(mainpage, title)
        {
            Content = new PinchPanImage
            {
                Source = ImageSource.FromStream(() => new MemoryStream(afbeelding.AfbeeldingLarge)),
            };
        }
    }
}
