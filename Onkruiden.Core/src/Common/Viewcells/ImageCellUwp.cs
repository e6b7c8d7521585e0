/*
 * Cell built in code that shows the bound Thumbnail inside a 74-by-74 stack with a 3-unit left
 * padding. The stack's background follows BackgroundColorUwp.
 */
using Xamarin.Forms;

namespace Onkruiden.Core.Common.Viewcells
{
    internal class ImageCellUwp : ViewCell
    {
        public ImageCellUwp()
        {
            var image = new Image();
            image.SetBinding(Image.SourceProperty, "Thumbnail");
            image.HorizontalOptions = LayoutOptions.FillAndExpand;
            image.VerticalOptions = LayoutOptions.FillAndExpand;
            var stk = new StackLayout() { Padding = new Thickness(3, 0, 0, 0), Children = { image } };
            // ListItem raises change notification for BackgroundColorUwp, so colour changes reach
            // this stack.
            stk.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColorUwp");
            stk.WidthRequest = 74;
            stk.HeightRequest = 74;
            this.View = stk;
        }
    }
}
