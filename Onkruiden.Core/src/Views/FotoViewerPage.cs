/*
 * Pages through a list of Afbeelding pictures in a carousel, one FotoViewer per picture, starting
 * at a given index. The page title follows the visible picture. When the carousel disappears, it
 * asks the detail page it came from to recompute that page's title.
 */
using System.Collections.Generic;
using System.Linq;
using Onkruiden.Core.Model.Onkruiden;
using Quanonor.Mobile.UI.Pages;
using Xamarin.Forms;

namespace Onkruiden.Core.Views
{
    public class FotoViewerPage<T> : CarouselPage where T : IOnkruidenListPage
    {
        private readonly DetailPage<T> _parentPage;

        public FotoViewerPage(QMainPage mainpage, List<Afbeelding> afbeeldingen, int index, DetailPage<T> detailPage)
        {
            _parentPage = detailPage;
            // First throws if the list is empty.
            Title = afbeeldingen.First().Onkruid.Naam;
            foreach (var afbeelding in afbeeldingen)
            {
                // Titles are numbered from 1, so with three pictures the second is titled "Naam 2
                // / 3".
                Children.Add(new FotoViewer(mainpage, afbeelding.Onkruid.Naam + " " + (afbeeldingen.IndexOf(afbeelding) + 1) + " / " + afbeeldingen.Count, afbeelding));
            }
            // index must lie in 0..Count-1, or Children[index] throws.
            CurrentPage = Children[index];
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();

            Title = CurrentPage.Title;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            _parentPage.Title = _parentPage.GetTitle();
        }
    }
}
