/*
 * A tab strip built from a dictionary whose keys hold the tab title in their first element and
 * whose values are the page views. GenerateTabs creates one button per entry, places the button
 * row above all pages, hides every page and then shows the first. Clicking a button hides the
 * other pages, shows the matching page, turns its button white and raises TabChanged. Buttons and
 * pages are matched by trimmed title text, while SetActiveTab matches them by position, relying on
 * both following the dictionary's enumeration order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using static Xamarin.Forms.Color;

namespace Quanonor.Mobile.Common.Controls
{
    public class TabbedEventArgs : EventArgs
    {
        public int Index { get; set; }
    }

    /// <summary>
    /// Gebruik <see cref="TabbedPage"/>
    /// </summary>
    [Obsolete("Gebruik TabbedPage")]
    public class QTabLayout : StackLayout, IControl
    {
        /// <summary>
        /// Static, so this index is shared by every QTabLayout instance; only button clicks update
        /// it, and SetActiveTab does not.
        /// </summary>
        public static int CurrentTabIndex { get; private set; }
        List<Button> _tabs;
        Dictionary<string[], View> _pages;
        public event EventHandler<TabbedEventArgs> TabChanged;

        void OnTabChanged(TabbedEventArgs args)
        {
            var handler = TabChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        bool _showButtons = true;
        public bool ShowButtons
        {
            get { return _showButtons; }
            set
            {
                // Hides every tab button and shows only the current one when true.
                _showButtons = value;
                // When value is false, the current tab's button is hidden as well, so no buttons
                // stay visible.
                foreach (var b in _tabs) b.IsVisible = false;
                _tabs.ElementAt(CurrentTabIndex).IsVisible = value;
            }
        }

        /// <summary>
        /// White with an alpha of 100 out of 255, used as translucent text for the buttons of
        /// unselected tabs.
        /// </summary>
        readonly Color _colorUnselected = FromRgba(255, 255, 255, 100);

        public QTabLayout(Dictionary<string[], View> pages, bool renderBackground)
        {
            Init(pages, renderBackground);
        }

        void Init(Dictionary<string[], View> pages, bool renderBackground)
        {
            // A null or empty dictionary leaves the layout with no tabs and no children.
            if (pages == null || !pages.Any()) return;

            _pages = pages;
            _tabs = new List<Button>();
            GenerateTabs();
            if (!renderBackground)
            {
                BackgroundColor = FromRgba(255, 255, 255, 0);
                Padding = new Thickness(0);
            }
        }

        void GenerateTabs()
        {
            //eerste tabindex is 0
            foreach (var tab in _pages)
            {
                //enkel eerste tab zichtbaar
                tab.Value.IsVisible = false;

                //knoppen van de tabs
                var btn = new Button
                {
                    Text = tab.Key[0],
                    TextColor = _colorUnselected,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                //methode bij het aanraken van de tab
                btn.Clicked += (sender, args) =>
                {
                    // Titles are compared after trimming, so titles that differ only in
                    // surrounding spaces count as the same tab, and two buttons with equal trimmed
                    // titles make Single throw.
                    var btnText = ((Button)sender).Text.Trim();
                    //huidige tabindex updaten
                    CurrentTabIndex = _tabs.IndexOf(_tabs.Single(t => t.Text.Trim() == btnText));
                    //kleur van de knop updaten
                    foreach (var bi in _tabs) bi.TextColor = _colorUnselected;
                    ((Button)sender).TextColor = White;
                    //sluit alle pagina's af
                    foreach (
                        var pa in _pages.Where(pa => pa.Key[0].Trim() != btn.Text.Trim()))
                    {
                        // Example: with tabs "A", "B" and "C", clicking "B" hides A and C here,
                        // and the Single lookup below shows B.
                        pa.Value.IsVisible = false;
                    }
                    //toon enkel de geselecteerde pagina
                    _pages.Single(pa => pa.Key[0].Trim() == btn.Text.Trim()).Value.IsVisible = true;
                    OnTabChanged(new TabbedEventArgs { Index = CurrentTabIndex });
                };
                _tabs.Add(btn);
            }
            //unified layout met de knoppen
            var tabButtonsLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            foreach (var b in _tabs) tabButtonsLayout.Children.Add(b);
            if (!_showButtons) foreach (var b in _tabs) b.IsVisible = false;
            Children.Add(tabButtonsLayout);
            //toevoegen aan de mainstack
            foreach (var p in _pages) Children.Add(p.Value);

            Padding = new Thickness(0);
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;

            // Every page was hidden in the loop above, so showing the first one leaves exactly one
            // page visible.
            SelectFirstTab();
        }

        void SelectFirstTab()
        {
            _pages.First().Value.IsVisible = true;
            _tabs.First().TextColor = White;
        }

        public void SetActiveTab(int tabIndex)
        {
            // Hides every page and dims every button before showing the entry at tabIndex. An
            // index outside the range makes ElementAt throw ArgumentOutOfRangeException, and
            // TabChanged is not raised.
            foreach (var page in _pages) page.Value.IsVisible = false;
            foreach (var b in _tabs) b.TextColor = _colorUnselected;
            _pages.ElementAt(tabIndex).Value.IsVisible = true;
            _tabs.ElementAt(tabIndex).TextColor = White;
        }

        #region IControl implementation

        public object Tag { get; set; }

        #endregion
    }
}
