/*
 * Label that takes its text color from the static QColor and raises Clicked with new event args
 * when tapped.
 */
using System;
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.Controls
{
    public class QLabel : Label, IControl
    {
        public static Color QColor { get; set; }

        public QLabel()
        {
            // QColor is read only at construction, so changing it later affects only labels
            // created afterwards.
            TextColor = QColor;
            TapGestureRecognizer gr = new TapGestureRecognizer();
            gr.Tapped += (sender, args) => { OnClicked(new EventArgs()); };
            GestureRecognizers.Add(gr);
        }

        public QLabel(string text): this() {
            Text = text;
        }

        public object Tag { get; set; }

        public event EventHandler<EventArgs> Clicked;

        private void OnClicked(EventArgs e)
        {
            EventHandler<EventArgs> handler = Clicked;
            if (handler != null) handler(this, e);
        }
    }
}
