/*
 * Two cells built in code. One is a weed row with a thumbnail, a vertically centred name and a
 * favourite icon. The other is a menu row with an image and text. Both bind their stack background
 * to a property named BackgroundColor.
 */
using Xamarin.Forms;

namespace Onkruiden.Core.Common.Viewcells
{
    public class OnkruidenViewcellUwp : ViewCell
    {
        public OnkruidenViewcellUwp()
        {
            // The bottom padding of 25 leaves extra space under each weed row.
            var stk = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(5, 5, 5, 25),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Binds to BackgroundColor, not the BackgroundColorUwp used by the image cell.
            stk.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");
            var image = new Image();
            image.SetBinding(Image.SourceProperty, "Thumbnail");
            var label = new Label { VerticalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.StartAndExpand };
            label.SetBinding(Label.TextProperty, "Text");
            stk.Children.Add(image);
            stk.Children.Add(label);
            // Pushed to the end of the row and shown only while the item's IsFavoriet is true.
            var fav = new Image { Source = "isfav.png", HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            fav.SetBinding(VisualElement.IsVisibleProperty, "IsFavoriet");
            stk.Children.Add(fav);
            this.View = stk;
        }
    }

    public class MenuViewcellUwp : ViewCell
    {
        public MenuViewcellUwp()
        {
            var stk = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(5),
                Children = { 
					new Image(), 
					new Label() 
				}
            };
            stk.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");
            // The children are made in the initializer and fetched by index. Index 0 must stay the
            // Image and index 1 the Label, or the bindings land on the wrong view.
            var image = stk.Children[0];
            image.SetBinding(Image.SourceProperty, "Image");
            var label = stk.Children[1];
            label.SetBinding(Label.TextProperty, "Text");
            this.View = stk;
        }
    }
}
