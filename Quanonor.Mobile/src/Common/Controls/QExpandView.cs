/*
 * A collapsible panel: a header row holding a label and an image button sits above a content area
 * whose height animates between zero and DropdownHeight. Tapping the label, the panel or its inner
 * stack, or clicking the button, calls Toggle. Toggle flips Expanded, swaps the button image
 * between ImageUrl and ImageUrlToggled, and animates the last child of the inner stack. Content
 * has to be assigned before the first toggle, because Toggle changes the visibility of the stored
 * content wrapper.
 */
using System.Linq;
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.Controls
{
    #region QExpandView

    public class QExpandView : StackLayout, IControl
    {
        #region Properties

        public int DropdownHeight { get; set; }
        public bool Expanded { get; private set; }

        string _text;
        public string Text
        {
            get { return _text; }
            set { _text = value; _label.Text = value; }
        }

        private readonly QImageButton _button;

        private readonly Label _label;
        string _imageUrl;
        public string ImageUrl
        {
            get { return _imageUrl; }
            set { _imageUrl = value; _button.ImageUrl = value; } }
        public string ImageUrlToggled { get; set; } 
        View _content;

        public View Content
        {
            get { return _content; }
            set
            {
                // Child 0 is always the header row, so a child at index 1 is the previously
                // assigned content and is removed before the new one is added.
                if (_mainStack.Children.Count > 1)
                {
                    _mainStack.Children.RemoveAt(1);
                }
                // The content is wrapped in a ScrollView that starts at height 0, so it begins
                // collapsed and scrolls when it is taller than DropdownHeight. The getter returns
                // this wrapper, not the view that was assigned.
                var scrollableContent = new ScrollView { Content = value, HeightRequest = 0 };
                _content = scrollableContent;
                _mainStack.Children.Add(scrollableContent);
            }
        }

        readonly StackLayout _mainStack;

        public Label Header
        {
            get { return _label; }
        }


        #endregion

        public QExpandView(Label label = null)
        {
            DropdownHeight = 250;
            Padding = new Thickness(5);
            _mainStack = new StackLayout { BackgroundColor = Color.White, Padding = new Thickness(5) };
            Expanded = false;

            _label = label ?? new Label { VerticalOptions = LayoutOptions.CenterAndExpand };

            // One recognizer instance is attached to three views, so a tap anywhere on the panel
            // toggles it.
            var gr = new TapGestureRecognizer();
            gr.Tapped += (sender, args) => Toggle();
            _label.GestureRecognizers.Add(gr);
            GestureRecognizers.Add(gr);
            _mainStack.GestureRecognizers.Add(gr);

            _button = new QImageButton { HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            _button.Clicked += (sender, args) => Toggle();

            var headerRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            headerRow.Children.Add(_label);
            headerRow.Children.Add(_button);

            _mainStack.Children.Add(headerRow);
            Children.Add(_mainStack);

        }

        void Toggle()
        {
            Expanded = !Expanded;
            _button.ImageUrl = Expanded ? ImageUrlToggled : _imageUrl;
            // Expanding animates the height from 0 to DropdownHeight (250 by default), and
            // collapsing animates it from DropdownHeight back to 0, each over 250 milliseconds.
            // The animated view is the last child of the inner stack, which is the content wrapper
            // once Content is set.
            var animation = new Animation(d =>
            {
                _mainStack.Children.Last().HeightRequest = d;
            }, Expanded ? 0 : DropdownHeight, Expanded ? DropdownHeight : 0);
            animation.Commit(_mainStack.Children.Last(), "bar", length: 250);
            // Visibility changes at once while the height is still animating, so on collapse the
            // content disappears immediately instead of shrinking out of view.
            _content.IsVisible = Expanded;
        }

        #region IControl implementation

        public object Tag { get; set; }

        #endregion
    }

    #endregion

}
