/*
 * Builds the detail layout for one weed. A background task prepares the tappable image strip and
 * picks the untitled text. The main thread then stacks the name, description, images, text, crops
 * and recognition into a scroll view and sets it as Content, so the view stays empty until that
 * queued block runs. Tapping an image pushes a FotoViewerPage at that image's position, with
 * DetailPage supplying the width basis, the parent page and the title.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Onkruiden.Core.Common;
using Onkruiden.Core.Common.Controls;
using Onkruiden.Core.Model.Onkruiden;
using Quanonor.Mobile.Common.Controls;
using Xamarin.Forms;

namespace Onkruiden.Core.Views
{
    public class DetailView<T> : ContentView where T : IOnkruidenListPage
    {
        /// <summary>
        /// Read by DetailPage to tell which weed a slot shows.
        /// </summary>
        public Onkruid Onkruid;

        public DetailView(Onkruid onkruid, DetailPage<T> detailPage)
        {
            Onkruid = onkruid;
            Task.Run(() =>
            {
                // Used only for its default FontSize: if that is 14, the header gets 21 and the
                // description 15.4.
                var dummyLabel = new Label();

                // The text with an empty Titel is the body shown under the images; SingleOrDefault
                // gives null when none exists and throws when several do.
                var tekst = Onkruid.Teksten.SingleOrDefault(t => string.IsNullOrEmpty(t.Titel));

                var stack = new StackLayout { Orientation = StackOrientation.Horizontal };
                foreach (var afbeelding in Onkruid.Afbeeldingen)
                {
                    var img = new Image
                                  {
                                      Source = ImageSource.FromStream(() => new MemoryStream(afbeelding.AfbeeldingLarge)),
                                  };
                    // If the screen is 1080 wide, each image requests 360 - 32 = 328.
                    img.WidthRequest = detailPage.ScreenWidth - 32;
                    img.Aspect = Aspect.AspectFit;
                    img.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    // The parameter is the image's index in Afbeeldingen, passed on to
                    // FotoViewerPage as the starting photo.
                    var tap = new TapGestureRecognizer { CommandParameter = Onkruid.Afbeeldingen.IndexOf(afbeelding) };
                    tap.Tapped += (sender, args) =>
                    {
                        // The carousel title becomes the weed name before the viewer is pushed.
                        detailPage.Title = Onkruid.Naam;
                        Navigation.PushAsync(new FotoViewerPage<T>(detailPage.ParentPage.MainPage, Onkruid.Afbeeldingen, (int)((TappedEventArgs)args).Parameter, detailPage));
                    };
                    img.GestureRecognizers.Add(tap);
                    stack.Children.Add(img);
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    var scrollview = new ScrollView();
                    var vstack = new StackLayout();
                    vstack.Padding = new Thickness(5);
                    vstack.Children.Add(new CustomHeader(Onkruid.Naam) { FontSize = dummyLabel.FontSize * 1.5 });
                    vstack.Children.Add(new QLabel() { Text = Onkruid.Omschrijving, FontSize = dummyLabel.FontSize * 1.1 });
                    vstack.Children.Add(new ScrollView() { Content = stack, Orientation = ScrollOrientation.Horizontal });
                    // An empty string stands in when the weed has no untitled text.
                    vstack.Children.Add(new QLabel() { Text = tekst != null ? tekst.Text : string.Empty });
                    vstack.Children.Add(new CustomHeader(TextResources.LblGewassen));
                    vstack.Children.Add(new QLabel() { Text = Onkruid.Gewassen });
                    vstack.Children.Add(new CustomHeader(TextResources.LblHerkenning));
                    vstack.Children.Add(new QLabel() { Text = Onkruid.Herkenning });
                    scrollview.Content = vstack;
                    Content = scrollview;
                });
            });
        }
    }
}
