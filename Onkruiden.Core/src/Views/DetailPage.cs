/*
 * Shows one weed at a time from a list as a swipeable carousel with three slots: slot 0 holds the
 * previous weed, slot 1 the current one and slot 2 the next, with an empty ContentPage where the
 * list ends. When a swipe lands on an outer slot, OnCurrentPageChanged moves _currentIndex.
 * MoveToIndex then builds the missing neighbour in DoMoveToIndex, and DoPostMoveToIndex shifts the
 * children on the main thread so the current weed sits in the middle again. _pageLoaded stops the
 * handler from reacting to changes the class makes itself. The toolbar favourite button toggles
 * the shown weed and tells ParentPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Onkruiden.Core.Common;
using Onkruiden.Core.Common.Controls;
using Onkruiden.Core.Common.Enums;
using Onkruiden.Core.Common.Extensions;
using Onkruiden.Core.Common.Utils;
using Onkruiden.Core.Common.Viewcells;
using Onkruiden.Core.Model.Onkruiden;
using Quanonor.Mobile;
using Quanonor.Mobile.Common.Controls;
using Xamarin.Forms;
using SwipeDirection = Onkruiden.Core.Common.Enums.SwipeDirection;

namespace Onkruiden.Core.Views
{
    public class DetailPage<T> : CarouselPage where T : IOnkruidenListPage
    {
        /// <summary>
        /// Position in _onkruiden of the weed in the middle slot; every slot title and neighbour
        /// lookup is derived from it.
        /// </summary>
        private int _currentIndex;
        private readonly List<Onkruid> _onkruiden;
        /// <summary>
        /// Weed the favourite button acts on; it is updated from _currentIndex after each swipe.
        /// </summary>
        private Onkruid _onkruid;
        public readonly T ParentPage;
        /// <summary>
        /// False while the constructor fills the slots and during a None swap, so
        /// OnCurrentPageChanged ignores those page changes.
        /// </summary>
        private bool _pageLoaded;
        public DetailView<T> CurrentView { get { return (DetailView<T>)CurrentPage.Content; } }

        /// <summary>
        /// Image width basis used by DetailView: a third of the screen width, from which DetailView
        /// subtracts 32.
        /// </summary>
        public double ScreenWidth = QApp.ScreenDimensions.Width / 3;

        public DetailPage(T parentPage, Onkruid onkruid, List<Onkruid> onkruiden)
        {
            try
            {
                _onkruid = onkruid;
                ParentPage = parentPage;
                _onkruiden = onkruiden;
                // Titles are 1-based, so for 10 weeds with onkruid at index 3 the slots read "3 /
                // 10", "4 / 10" and "5 / 10".
                _currentIndex = onkruiden.IndexOf(onkruid);

                var previousPage = new ContentPage();

                if (_currentIndex > 0)
                {
                    var vorige = onkruiden.ElementAt(_currentIndex - 1);
                    previousPage.Title = _currentIndex + " / " + onkruiden.Count;
                    previousPage.Content = new DetailView<T>(vorige, this);
                }
                // Slot 0 is added even at the first weed, as an empty page, so the current weed
                // starts at index 1.
                Children.Add(previousPage);
                Children.Add(new ContentPage { Content = new DetailView<T>(onkruid, this), Title = (_currentIndex + 1) + " / " + onkruiden.Count });

                var nextPage = new ContentPage();

                if ((_currentIndex + 1) < _onkruiden.Count)
                {
                    var next = onkruiden.ElementAt(_currentIndex + 1);
                    nextPage.Title = (_currentIndex + 2) + " / " + onkruiden.Count;
                    nextPage.Content = new DetailView<T>(next, this);
                }
                Children.Add(nextPage);
                // The middle slot is selected while _pageLoaded is still false, so the handler
                // does not treat this as a swipe.
                CurrentPage = Children[1];
                Title = (_currentIndex + 1) + " / " + onkruiden.Count;
                _pageLoaded = true;
                SetToolBarItems();
            }
            catch (Exception ex)
            {
                // Any failure while building the slots goes to ErrorHandler, and a pop of the
                // navigation stack is requested.
                ErrorHandler.HandleException(this, ex);
                Navigation.PopAsync();
            }
        }

        public void SetToolBarItems()
        {
            // Clearing first keeps a single favourite item, because this runs again after each
            // toggle and swipe.
            ToolbarItems.Clear();
            var img = "foto_favs.png";
            if (!_onkruid.IsFavoriet)
                img = "foto_favs_trans.png";
            ToolbarItems.Add(new ToolbarItem { Text = _onkruid.IsFavoriet ? TextResources.BtnVerwijderFavoriet : TextResources.BtnMaakFavoriet, Icon = img, Command = new Command(() =>
            {
                // Toggles the shown weed and lets the parent list update its display for that Id.
                // The item is then rebuilt so its text and icon match the new state.
                _onkruid.IsFavoriet = !_onkruid.IsFavoriet;
                ParentPage.ResetFavoriteDisplay(_onkruid.Id, _onkruid.IsFavoriet);
                SetToolBarItems();
            }) });
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
            try
            {
                if (!_pageLoaded)
                    return;
                SwipeDirection richting = SwipeDirection.None;
                var pageNr = Children.IndexOf(CurrentPage);

                // A swipe to slot 0, or any change while at the first weed, means going back one;
                // at index 0 there is nothing before, so the carousel snaps back to the middle
                // slot.
                if (pageNr == 0 || (pageNr == 1 && _currentIndex == 0))
                {
                    if (_currentIndex == 0)
                    {
                        CurrentPage = Children[1];
                        return;
                    }
                    if (_currentIndex > 0)
                        _currentIndex--;

                    richting = SwipeDirection.Left;
                }

                else if (pageNr == 2 || (pageNr == 1 && _currentIndex == (_onkruiden.Count - 1)))
                {
                    // Mirror case at the end of the list: on the last weed the empty slot 2 is
                    // rejected by snapping back to the middle, otherwise the index moves forward
                    // one.
                    if (_currentIndex == _onkruiden.Count - 1)
                    {
                        CurrentPage = Children[1];
                        return;
                    }

                    if (_currentIndex < _onkruiden.Count - 1)
                        _currentIndex++;

                    richting = SwipeDirection.Right;
                }

                // When the middle slot is current away from both ends, richting stays None and all
                // three slots are rebuilt.
                MoveToIndex(richting);
                // CurrentPage is still the page swiped to, whose title was set when it was built,
                // because the children swap is queued in DoPostMoveToIndex; after swiping left
                // from "4 / 10" this reads "3 / 10".
                Title = CurrentPage.Title;
                // The weed in view now, for the favourite button, before the pages are moved.
                _onkruid = _onkruiden.ElementAt(_currentIndex);
                SetToolBarItems();
            }
            catch (Exception ex)
            {
                // On failure, the parent's main page, cast to MasterDetailPage, gets a detail page
                // showing the exception's stack trace.
                Device.BeginInvokeOnMainThread(() =>
                {
                    var page = new ContentPage { Content = new QLabel { Text = ex.StackTrace } };
                    ((MasterDetailPage)ParentPage.MainPage).Detail = page;
                });
            }
        }

        public string GetTitle()
        {
            // Same 1-based format as the slot titles.
            return (_currentIndex + 1) + " / " + _onkruiden.Count;
        }

        /// <summary>
        /// On Windows the pages are built synchronously. Elsewhere they are built on the main thread
        /// once this change is handled, and the children are swapped after that.
        /// </summary>
        protected void MoveToIndex(SwipeDirection direction)
        {
            // The lambdas below capture these locals, so DoMoveToIndex's results reach
            // DoPostMoveToIndex in the nested queued call.
            ContentPage previous;
            ContentPage next;
            ContentPage current;
            bool isNotFirst;
            bool isNotLast;
            if (this.IsInPlatform(DeviceFamily.WindowsMobile, DeviceFamily.Windows))
            {
                //geen async task proberen, heeft weinig zin
                DoMoveToIndex(direction, out previous, out next, out current, out isNotFirst, out isNotLast);
                DoPostMoveToIndex(direction, previous, next, current);
                return;
            }
            //op Android waren er problemen met het tussentijds wisselen van de views waardoor het anders lijkt te gaan.
            Device.BeginInvokeOnMainThread(() =>
            {
                DoMoveToIndex(direction, out previous, out next, out current, out isNotFirst, out isNotLast);
                // Queued again, so the swap is scheduled only after DoMoveToIndex has filled the
                // captured locals.
                Device.BeginInvokeOnMainThread(() =>
                {
                    DoPostMoveToIndex(direction, previous, next, current);
                });
            });
        }

        /// <summary>
        /// Syncs the parent list to the new weed, then shifts the carousel children on the main
        /// thread so the three slots again hold previous, current and next. _onkruid is set from
        /// current at once, before the queued block runs.
        /// </summary>
        private void DoPostMoveToIndex(SwipeDirection direction, ContentPage previous, ContentPage next, ContentPage current)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var cursored = _onkruiden.ElementAt(_currentIndex);
                ParentPage.SelectItem(cursored);
                if (ParentPage is OnkruidenPage)
                {
                    // FastCells is static on OnkruidenPage; each cell whose CellId matches the
                    // shown weed is reset.
                    var cells = OnkruidenPage.FastCells.Where(c => c.CellId == cursored.Id).ToList();

                    if (cells.Any())
                    {
                        foreach (var cel in cells)
                        {
                            cel.Reset();
                        }
                    }
                }
                else
                {
                    // Other parents are treated as the platform's photo page, FotoPageUwp on the
                    // Windows families and FotoPage elsewhere, and their toolbar is refreshed with
                    // false.
                    if (this.IsInPlatform(DeviceFamily.WindowsMobile, DeviceFamily.Windows))
                    {
                        (ParentPage as FotoPageUwp).SetToolBarItems(false);
                    }
                    else
                    {
                        (ParentPage as FotoPage).SetToolBarItems(false);
                    }
                }

                switch (direction)
                {
                    // None replaces all three slots and explicitly centres on the new current
                    // page; as in the constructor, OnCurrentPageChanged ignores these changes, so
                    // the title is set here.
                    case SwipeDirection.None:
                        _pageLoaded = false;
                        Children[0] = previous;
                        Children[1] = current;
                        CurrentPage = current;
                        Children[2] = next;
                        _pageLoaded = true;
                        Title = current.Title;
                        break;
                    case SwipeDirection.Left:
                        // Left: the new previous page goes in front, so the old slot 0 becomes the
                        // middle, and the old next at the end is dropped, which keeps three
                        // children.
                        Children.Insert(0, previous);
                        Children.RemoveAt(Children.Count - 1);
                        break;
                    case SwipeDirection.Right:
                        // Right: dropping the old previous makes the old slot 2 the middle, and
                        // the new next is appended.
                        Children.RemoveAt(0);
                        Children.Add(next);
                        break;
                }
            });
            // Runs without waiting for the queued block; Single throws if no weed, or more than
            // one, has the Id shown in current's DetailView.
            _onkruid = _onkruiden.Single(o => o.Id == ((DetailView<T>)current.Content).Onkruid.Id);
        }

        /// <summary>
        /// Builds the pages for the three slots after _currentIndex has already moved. Left and
        /// Right create only the slot that did not exist before and reuse the other two; None
        /// creates all three.
        /// </summary>
        private void DoMoveToIndex(SwipeDirection direction, out ContentPage previous, out ContentPage next, out ContentPage current, out bool isNotFirst, out bool isNotLast)
        {
            previous = null;
            next = null;
            current = null;

            // Neighbours outside the list become empty ContentPages, as in the constructor.
            isNotFirst = _currentIndex > 0;
            isNotLast = _currentIndex < _onkruiden.Count - 1;

            try
            {
                switch (direction)
                {
                    case SwipeDirection.None:
                        if (!isNotFirst)
                        {
                            previous = new ContentPage();
                        }
                        else
                        {
                            previous = new ContentPage { Content = new DetailView<T>(_onkruiden.ElementAt(_currentIndex - 1), this), Title = _currentIndex + " / " + _onkruiden.Count };
                        }
                        current = new ContentPage { Content = new DetailView<T>(_onkruiden.ElementAt(_currentIndex), this), Title = (_currentIndex + 1) + " / " + _onkruiden.Count };
                        if (!isNotLast)
                        {
                            next = new ContentPage();
                        }
                        else
                        {
                            next = new ContentPage { Content = new DetailView<T>(_onkruiden.ElementAt(_currentIndex + 1), this), Title = (_currentIndex + 2) + " / " + _onkruiden.Count };
                        }
                        break;
                    case SwipeDirection.Left:
                        if (!isNotFirst)
                        {
                            previous = new ContentPage();
                        }
                        else
                        {
                            previous = new ContentPage { Content = new DetailView<T>(_onkruiden.ElementAt(_currentIndex - 1), this), Title = _currentIndex + " / " + _onkruiden.Count };
                        }
                        // Old slot 0 already shows the new current weed, and the old middle
                        // becomes next.
                        current = Children[0];
                        next = Children[1];
                        break;
                    case SwipeDirection.Right:
                        previous = Children[1];
                        current = Children[2];
                        if (!isNotLast)
                        {
                            next = new ContentPage();
                        }
                        else
                        {
                            // For 10 weeds, after moving right to index 5 this builds index 6,
                            // titled "7 / 10".
                            next = new ContentPage { Content = new DetailView<T>(_onkruiden.ElementAt(_currentIndex + 1), this), Title = (_currentIndex + 2) + " / " + _onkruiden.Count };
                        }
                        break;
                    default:
                        // An unknown direction lands in the catch below like any other failure.
                        throw new ArgumentOutOfRangeException("direction", direction, null);
                }
            }
            catch (Exception ex)
            {
                // Failures are reported, and a pop requested, on the main thread; the out values
                // keep whatever was assigned before the failure, null at first.
                Device.BeginInvokeOnMainThread(() =>
                {
                    ErrorHandler.HandleException(this, ex);
                    Navigation.PopAsync();
                });
            }
        }
    }
}
