/*
 * Shows the weeds (Onkruid) as a list grouped by first letter, built on a background thread and
 * placed on the page on the main thread. GetItemSource collects the weeds, either the filtered set
 * or only favourites, sorts them by name and groups them. SetList builds the ListView over those
 * groups. LoadPage wraps the list with a filter label and, on Android, a letter index. When the
 * page is a FavorietenPage, several methods take a simpler path. Instance and FastCells are
 * static, so they hold the last page constructed and the cells of the last list built.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Onkruiden.Core.Common;
using Onkruiden.Core.Common.Controls;
using Onkruiden.Core.Common.Extensions;
using Onkruiden.Core.Common.Viewcells;
using Onkruiden.Core.Model.Onkruiden;
using Onkruiden.Core.Queries;
using Quanonor.Mobile.Common.Controls;
using Quanonor.Mobile.Common.Extensions;
using Quanonor.Mobile.UI.Pages;
using Xamarin.Forms;

namespace Onkruiden.Core.Views
{
    public class OnkruidenPage : BaseListPage, IOnkruidenListPage
    {
        /// <summary>
        /// Set by the protected constructor, so each newly created page replaces the previous one
        /// here.
        /// </summary>
        public static OnkruidenPage Instance { get; private set; }
        /// <summary>
        /// Letter groups built by GetItemSource; each holds only the rows whose name starts with
        /// that letter.
        /// </summary>
        private List<OnkruidListGroup> _groups;
        protected ObservableCollection<OnkruidenListItem> ItemsSource;
        public ListView List;
        /// <summary>
        /// Emptied each time SetList runs; tapping a row or changing a favourite calls Reset on
        /// every cell in it.
        /// </summary>
        public static List<OnkruidenSelectCell> FastCells { get; protected set; }
        public List<Onkruid> Onkruiden;
        private string _filterText;
        private QLabel _filterLabel;
        private readonly object _loading = new object();

        /// <summary>
        /// The protected constructor runs first, so loading has already started in the background
        /// before the filter button is added and the page is registered in the menu.
        /// </summary>
        public OnkruidenPage(QMainPage mainpage) : this(mainpage, TextResources.TtlSelectie)
        {
            ToolbarItems.Add(new ToolbarItem()
            {
                Text = TextResources.LblZoeken,
                Icon = "filter.png",
                Command = new Command(() => Navigation.PushAsync(new FilterPage<OnkruidenPage>(this, mainpage))),
            });

            ((MainPage)MainPage).AddMenuOption(this);
        }

        protected OnkruidenPage(QMainPage mainpage, string title) : base(mainpage, title)
        {
            ResetContent();

            // Set after the load is queued, so the background load may still be running when the
            // constructor returns.
            Instance = this;
        }

        public string FilterText
        {
            get { return _filterText; }
            // Needs _filterLabel, which LoadPage creates; a null or empty value hides the label.
            set
            {
                _filterText = value;
                _filterLabel.IsVisible = !string.IsNullOrEmpty(value);
                // Raises the change so the label, bound to FilterText with this page as its
                // binding context, shows the new text.
                OnPropertyChanged("FilterText");
            }
        }

        /// <summary>
        /// Fills ItemsSource and Onkruiden and returns the letter groups. With favorite false the
        /// weeds come from the filter page's data set; with true they are every weed marked
        /// IsFavoriet.
        /// </summary>
        protected void GetItemSource(bool favorite, out List<OnkruidListGroup> groups)
        {
            ItemsSource = new ObservableCollection<OnkruidenListItem>();
            if (!favorite)
            {
                FilterPage<OnkruidenPage>.GetFilteredDataSet(this, out Onkruiden);
            }
            else
            {
                Onkruiden = OnkruidQueryHelper.GetAll().Where(o => o.IsFavoriet).ToList();
            }
            // Sorting here puts ItemsSource, and with it every letter group, in alphabetical
            // order.
            Onkruiden = Onkruiden.OrderBy(o => o.Naam).ToList();
            foreach (var onkruid in Onkruiden)
            {
                // CellId numbers the rows from 1 in sorted order, because Count is read before the
                // item is added.
                ItemsSource.Add(new OnkruidenListItem
                {
                    CellId = ItemsSource.Count + 1,
                    Text = onkruid.Naam,
                    Thumbnail = ImageSource.FromStream(() => new MemoryStream(onkruid.Thumbnail.AfbeeldingSmall)),
                    Onkruid = onkruid,
                    IsFavoriet = onkruid.IsFavoriet
                });
            }

            groups = new List<OnkruidListGroup>();
            // Only A to Z get groups, so a name starting with a digit or punctuation falls in no
            // group.
            for (var j = 'A'; j <= 'Z'; j++)
            {
                var current = j;

                var jHeader = new OnkruidListGroup(j.ToString(), j.ToString());
                // Upper-casing the name puts "akker" and "Akker" both under A.
                jHeader.AddRange(ItemsSource.Where(i=>i.Onkruid.Naam.ToUpper().StartsWith(current.ToString())));
                // Empty letters are dropped, so the Android index shows only letters that have
                // rows.
                if(jHeader.Any())
                    groups.Add(jHeader);
            }
        }

        

        protected void ResetContent()
        {
            // One load at a time, so a second load cannot fill the fields the first is filling.
            Task.Run(() => { lock (_loading) LoadPage(); });
        }

        /// <summary>
        /// Builds the selection summary from the preferences only when filters are on; with filters
        /// off the text is empty, which hides the label.
        /// </summary>
        private string GetFilterText()
        {
            if (App.Voorkeur.FiltersEnabled)
            {
                return string.Format(TextResources.LblSelectie, App.VoorkeurTekstPlant,
                    App.VoorkeurTekstAfbeeldingen, App.Voorkeur.OnkruidenCount, App.Voorkeur.AfbeeldingenCount);
            }

            return string.Empty;
        }

        /// <summary>
        /// Runs under the _loading lock on a background thread. Data and controls are built here;
        /// only Content and BindingContext are set on the main thread.
        /// </summary>
        private void LoadPage()
        {
            try
            {
                _filterLabel = new QLabel
                {
                    TextColor = Color.White,
                    BackgroundColor = Color.Black,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };

                // The binding resolves once BindingContext becomes this page at the end of the
                // main-thread step.
                _filterLabel.SetBinding(Label.TextProperty, "FilterText");

                GetItemSource(false, out _groups);

                SetList();

                Device.BeginInvokeOnMainThread(() =>
                {
                    // A FavorietenPage gets the bare list, without the filter label or letter
                    // index.
                    if (this is FavorietenPage)
                    {
                        Content = List;
                    }
                    else
                    {
                        // Set here on the main thread, after _filterLabel has been created above.
                        FilterText = GetFilterText();
                        var stacklayout = new StackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand }; List.HorizontalOptions = LayoutOptions.FillAndExpand;
                        List.VerticalOptions = LayoutOptions.FillAndExpand;
                        stacklayout.Children.Add(List);

                        // On Android, a 64-unit-wide list of the group letters sits to the right
                        // of the main list.
                        if (this.IsAndroidPlatform())
                        {
                            // sidebar
                            var headerTemplates = _groups.Select(header => new ListItem
                            {
                                Text = header.Title,
                            }).ToList();

                            ListView shortList = new ListView
                            {
                                ItemsSource = headerTemplates,
                                WidthRequest = 64,
                                HorizontalOptions = LayoutOptions.End,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                            };

                            shortList.ItemTapped += (sender, args) =>
                            {
                                var item = (ListItem)args.Item;
                                // Cleared so that no letter stays highlighted after a tap.
                                shortList.SelectedItem = null;
                                // Finds the tapped letter's group and scrolls to its first weed;
                                // empty groups were dropped, so First always finds an item.
                                var itemToScroll = List.ItemsSource.Cast<OnkruidListGroup>().First(o => o.Title == item.Text).First();
                                List.ScrollTo(itemToScroll, ScrollToPosition.Start, true);
                            };

                            stacklayout.Children.Add(shortList);
                        }

                        var fullLayout = new StackLayout { Padding = new Thickness(0), Spacing = 0 };

                        // The filter label goes on top, with the list and letter index beneath it.
                        fullLayout.Children.Add(_filterLabel);
                        fullLayout.Children.Add(stacklayout);

                        Content = fullLayout;
                    }

                    // Set last so the label's FilterText binding picks up the value assigned
                    // above.
                    BindingContext = this;
                });
            }
            catch (Exception exception)
            {
                // Errors from the background load are handled on the main thread.
                Device.BeginInvokeOnMainThread(() => { HandleException(exception); });
            }
        }

        /// <summary>
        /// Virtual, so a subclass can build its own list. This version rebuilds FastCells and List
        /// over _groups, so _groups must already be filled.
        /// </summary>
        protected virtual void SetList()
        {
            FastCells = new List<OnkruidenSelectCell>();

            // GroupShortNameBinding supplies the group titles to the platform's own index strip
            // where the platform shows one.
            List = new ListView {IsGroupingEnabled = true, RowHeight = 64, SeparatorColor = Color.FromRgb(220,220,220), GroupDisplayBinding = new Binding("Title"), GroupShortNameBinding = new Binding("Title"), ItemsSource = _groups };

            // Android and iOS use OnkruidenSelectCell rows; every other platform uses
            // OnkruidenViewcellUwp.
            if (this.IsInPlatform(DeviceFamily.Android, DeviceFamily.iOS))
            {
                List.ItemTemplate = new DataTemplate(typeof(OnkruidenSelectCell));
            }
            else
            {
                List.ItemTemplate = new DataTemplate(typeof(OnkruidenViewcellUwp));
            }
            List.ItemTapped += (sender, args) =>
            {
                List.SelectedItem = null;
                // Resets every tracked cell, then opens the detail page with the tapped weed and
                // the whole sorted Onkruiden list.
                FastCells.ForEach(i => i.Reset());
                Navigation.PushAsync(new DetailPage<OnkruidenPage>(this, ((OnkruidenListItem)args.Item).Onkruid, Onkruiden));
            };
        }

        /// <summary>
        /// Scrolls to the given weed without animation. A FavorietenPage searches the flat
        /// ItemsSource, where a missing weed yields null. Otherwise the grouped list is searched
        /// with Single, which throws unless the weed appears exactly once.
        /// </summary>
        public void SelectItem(Onkruid onkruid)
        {
            object scrollTarget;

            if (this is FavorietenPage)
            {
                scrollTarget = ItemsSource.SingleOrDefault(o => o.Onkruid.Id == onkruid.Id);
            }
            else
            {
                scrollTarget = List.ItemsSource.Cast<OnkruidListGroup>().SelectMany(d => d.ToArray()).Single(i => i.Onkruid.Id == onkruid.Id);
            }

            List.ScrollTo(scrollTarget, ScrollToPosition.Center, false);
        }

        /// <summary>
        /// Keeps the display in step with a favourite change. A FavorietenPage removes the weed
        /// from both Onkruiden and ItemsSource; other pages only update the row's IsFavoriet flag.
        /// Single throws unless the id is present exactly once.
        /// </summary>
        public void ResetFavoriteDisplay(int id, bool isFavoriet)
        {
            if (this is FavorietenPage)
            {
                Onkruiden.Remove(Onkruiden.Single(o => o.Id == id));
                ItemsSource.Remove(ItemsSource.Single(o => o.Onkruid.Id == id));
            }
            else
            {
                var item = ItemsSource.Single(o => o.Onkruid.Id == id);
                item.IsFavoriet = isFavoriet;
            }
            
            foreach (var selectCell in FastCells)
            {
                selectCell.Reset();
            }
        }

        /// <summary>
        /// Does nothing unless reset is true. Otherwise it updates the filter summary, shows the
        /// loader and starts a new background load.
        /// </summary>
        public void ResetFilter(bool reset)
        {
            try
            {
                if (!reset)
                    return;
                FilterText = GetFilterText();
                // The loader stays until the new load replaces Content on the main thread.
                Content = GetInitLoader();
                ResetContent();
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }
    }
}
