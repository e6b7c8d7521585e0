/*
 * Describes a text-entry popup by its title, starting text and button labels, and hands itself to
 * the platform's IEntryPopupLoader service to be shown. The result comes back through PopupClosed,
 * which carries the entered text and the label of the pressed button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.Controls
{
    public class EntryPopupClosedArgs:EventArgs
    {
        public string Text { get; set; }
        public string Button { get; set; }
    }

    public class EntryPopup
    {
        public string Text { get; set; }
        public string Title { get; set; }
        public List<string> Buttons { get; set; }

        public EntryPopup(string title, string text, params string[] buttons)
        {
            Title = title;
            Text = text;
            Buttons = buttons.ToList();
        }

        /// <summary>
        /// Without explicit buttons, the popup offers "OK" and then "Cancel".
        /// </summary>
        public EntryPopup(string title, string text) : this(title, text, new[] { "OK", "Cancel" })
        { }

        public event EventHandler<EntryPopupClosedArgs> PopupClosed;

        public void OnPopupClosed(EntryPopupClosedArgs e)
        {
            var handler = PopupClosed;
            if (handler != null) handler(this, e);
        }

        public void Show()
        {
            DependencyService.Get<IEntryPopupLoader>().ShowPopup(this);
        }
    }
}
