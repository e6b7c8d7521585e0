/*
 * Lays out one labelled value as a horizontal row, with a header label on the left and a text
 * label pushed to the right edge. The constructor adds both labels in that order. The accessor and
 * width properties reach the labels by child position, so they rely on those two labels being the
 * row's first two children.
 */
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.Controls
{
    public class QDictionaryRow : StackLayout, IControl
    {
        public string Header { get; private set; }
        public string Text { get; private set; }

        public Label DictionaryHeader
        {
            // Index 0 is the header label added first in the constructor; the as cast yields null
            // if some other view sits at that position.
            get { return Children[0] as Label; }
        }

        public Label DictionaryLabel
        {
            get { return Children[1] as Label; }
        }

        /// <summary>
        /// Giving several rows the same HeaderWidth gives their header labels equal requested
        /// widths, so the header column lines up.
        /// </summary>
        public double HeaderWidth
        {
            get { return DictionaryHeader.WidthRequest; }
            set { DictionaryHeader.WidthRequest = value; }
        }

        public double LabelWidth
        {
            get { return DictionaryLabel.WidthRequest; }
            set { DictionaryLabel.WidthRequest = value; }
        }

        public QDictionaryRow(string header, string text)
        {
            // Header and Text keep the constructor arguments; later changes to the labels' Text
            // are not reflected here.
            Header = header;
            Text = text;
            Orientation = StackOrientation.Horizontal;

            Children.Add(new Label { Text = header, HorizontalOptions = LayoutOptions.Start });
            Children.Add(new Label { Text = text, HorizontalOptions = LayoutOptions.EndAndExpand });
        }
        #region IControl implementation

        public object Tag { get; set; }

        #endregion
    }
}
