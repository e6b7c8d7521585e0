/*
 * A button that copies the static QTextColor and QBackgroundColor at construction. Set those
 * before creating buttons, because later changes do not recolor existing ones. The file also holds
 * the checkbox event argument type.
 */
using System;
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.Controls
{
    public class QButton : Button, IControl
    {
        public QButton()
        {
            BackgroundColor = QBackgroundColor;
            TextColor = QTextColor;
        }

        public QButton(String text)
            : this()
        {
            Text = text;
        }

        public QButton(String text, String image)
            : this(text)
        {
            Text = text;
            Image = image;
        }

        public static Color QTextColor { get; set; }
        public static Color QBackgroundColor { get; set; }

        public object Tag { get; set; }
    }

    public class QCheckBoxEventArgs : EventArgs
    {
        public bool Checked { get; internal set; }
    }
}
