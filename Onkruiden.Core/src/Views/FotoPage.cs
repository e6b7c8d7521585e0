/*
 * Shows weed images as a full-width carousel with a 74-pixel thumbnail strip on its right edge,
 * and keeps the two in step so that picking in one moves the other. ResetContent loads the
 * filtered images on a background task and builds the layout on the main thread. The list handler
 * and the carousel handler then both clear every item's Selected flag, mark the chosen item and
 * route through SetCurrentOnkruid, which sets the name caption and rebuilds the toolbar. Favourite
 * changes update the list items that share a weed id and then redraw every cell in the static
 * FastCells list.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Onkruiden.Core.Common;
using Onkruiden.Core.Common.Domain;
using Onkruiden.Core.Common.Viewcells;
using Onkruiden.Core.Model.Onkruiden;
using Onkruiden.Core.Queries;
using Quanonor.Mobile.Common.Controls;
using Quanonor.Mobile.Common.Extensions;
using Quanonor.Mobile.Common.ListItems;
using Quanonor.Mobile.UI.Pages;
using Xamarin.Forms;
using DependencyService = Xamarin.Forms.DependencyService;
using ImageCell = Onkruiden.Core.Common.Viewcells.ImageCell;

#endregion

namespace Onkruiden.Core.Views
{
    public class FotoPage : BaseListPage, IOnkruidenListPage
    {
        /// <summary>
        /// Thumbnail-strip items, assigned only on the main thread once the background load is
        /// done. Before that, the handlers and public methods that read it would fail.
        /// </summary>
        private ObservableCollection<BaseListItem> _itemsSource;
        /// <summary>
        /// Weeds used to resolve each image's OnkruidId. It is also passed on to DetailPage.
        /// </summary>
        private List<Onkruid> _onkruiden;
        private CarouselView _carousel;
        private DragEventListView _list;
        private string _currentOnkruidNaam;
        private string _filterText;
        private QLabel _filterLabel;

        public static FotoPage Instance { get; private set; }
        /// <summary>
        /// Shared cell list that is reset after every selection or favourite change so cells
        /// redraw. ResetContent replaces it with an empty list.
        /// </summary>
        public static List<ImageCell> FastCells { get; private set; }

        public Onkruid CurrentOnkruid { get; private set; }
        public string CurrentOnkruidNaam
        {
            get
            {
                return _currentOnkruidNaam;
            }
            set
            {
                // The stored name always gets a leading space, so "Distel" becomes " Distel" in
                // the caption bound to this property.
                _currentOnkruidNaam = " " + value;
                OnPropertyChanged("CurrentOnkruidNaam");
            }
        }
        public string FilterText
        {
            get
            {
                return _filterText;
            }
            set
            {
                _filterText = value;
                // Needs _filterLabel to exist already, so it may only be set after ResetContent
                // has built the layout. An empty text hides the filter bar.
                _filterLabel.IsVisible = !string.IsNullOrEmpty(value);
                OnPropertyChanged("FilterText");
            }
        }

        public FotoPage(QMainPage mainpage)
            : base(mainpage, TextResources.LblMenuFotos)
        {
            // Content is built asynchronously, so Instance is set before the page has any content.
            ResetContent();
            FotoPage.Instance = this;
        }

        private void ResetContent()
        {
            // Replaced before the new cells are created, so a rebuild does not keep cells from the
            // old list.
            FastCells = new List<ImageCell>();
            Task.Run(() =>
            {
                // Filled here and handed to the page on the main thread, so the handlers never
                // see a list that is still being filled.
                var itemsSource = new ObservableCollection<BaseListItem>();
                var itemsSourceLarge = new ObservableCollection<AfbeeldingListItem>();
                List<Afbeelding> afbeeldingen;
                // The filtered image set comes from here. The weed list it returns is replaced on
                // the next line by all weeds.
                FilterPage<FotoPage>.GetFilteredDataSet(this, out _onkruiden, out afbeeldingen);
                _onkruiden = OnkruidQueryHelper.GetAll();

                afbeeldingen.ForEach(a =>
                {
                    // Single throws when no weed, or more than one, has the image's OnkruidId.
                    var onkruid = _onkruiden.Single(o => o.Id == a.OnkruidId);
                    // Both collections get their items in the same order, so an index in one
                    // matches the same image in the other. The carousel/list sync relies on this.
                    itemsSourceLarge.Add(AfbeeldingListItem.Create(onkruid, a, false));
                    itemsSource.Add(AfbeeldingListItem.Create(onkruid, a, true));
                });

                Device.BeginInvokeOnMainThread(() =>
                {
                    _itemsSource = itemsSource;
                    _carousel = new CarouselView
                    {
                        ItemTemplate = new DataTemplate(() =>
                        {
                            Image i = new Image { Aspect = Aspect.AspectFill };
                            i.SetBinding(Image.SourceProperty, "Thumbnail");
                            return i;
                        }),
                        ItemsSource = itemsSourceLarge,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                    };
                    // Adapts the carousel's position event to the handler's argument type, passing
                    // the new index.
                    _carousel.PositionChanged += (sender, e) => _carousel_PositionSelected(sender, new SelectedPositionChangedEventArgs(e.CurrentPosition));


                    // The 74-wide strip matches the 74-pixel row height and the x offset used in
                    // the layout below. The 96-high footer gives extra space below the last row.
                    _list = new DragEventListView
                    {
                        SeparatorVisibility = SeparatorVisibility.None,
                        BackgroundColor = Color.Transparent,
                        ItemsSource = _itemsSource,
                        RowHeight = 74,
                        WidthRequest = 74,
                        ItemTemplate = new DataTemplate(typeof(ImageCell)),
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.End,
                        Footer = new BoxView { HeightRequest = 96 }
                    };

                    // Scrolling brings the strip to full opacity. When scrolling ends it dims
                    // again straight away, without the 500 ms wait.
                    _list.ScrollStart += (sender, args) =>
                    {
                        FadeIn();
                    };
                    _list.ScrollEnd += (sender, args) => FadeOut(false);
                    _list.Selected += _list_Selected;

                    var label = new Label
                    {
                        TextColor = Color.White,
                        BackgroundColor = Color.FromRgba(0, 0, 0, 100),
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        VerticalTextAlignment = TextAlignment.Center
                    };
                    label.SetBinding(Label.TextProperty, "CurrentOnkruidNaam");
                    // Layers three views: the carousel fills the parent, a 32-high caption sits on
                    // top, and the strip sits at the right edge under the caption. For a 360 by
                    // 640 parent the strip sits at x 286, y 32, and is 74 by 608.
                    RelativeLayout rl = new RelativeLayout();
                    rl.Children.Add(_carousel,
                    Constraint.Constant(0),
                    Constraint.Constant(0),
                    Constraint.RelativeToParent(parent => parent.Width),
                    Constraint.RelativeToParent(parent => parent.Height));
                    rl.Children.Add(label,
                    Constraint.Constant(0),
                    Constraint.Constant(0),
                    Constraint.RelativeToParent(parent => parent.Width),
                    Constraint.Constant(32));
                    rl.Children.Add(_list,
                    Constraint.RelativeToParent(parent => parent.Width - 74),
                    Constraint.Constant(32),
                    Constraint.Constant(74),
                    Constraint.RelativeToParent(parent => parent.Height - 32));

                    _filterLabel = new QLabel
                    {
                        TextColor = Color.White,
                        BackgroundColor = Color.Black,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        HorizontalTextAlignment = TextAlignment.Center
                    };
                    _filterLabel.SetBinding(Label.TextProperty, "FilterText");
                    // Set only here, after _filterLabel has been created, so the setter can toggle
                    // its visibility.
                    FilterText = GetFilterText();
                    this.Content = new StackLayout()
                    {
                        Spacing = 0,
                        Children = { _filterLabel, rl }
                    };

                    // With no images there is no current weed, so only the filter button is added.
                    // The favourite and details buttons need CurrentOnkruid.
                    if (_itemsSource.Any())
                    {
                        SetCurrentOnkruid(((AfbeeldingListItem)_itemsSource.First()).Onkruid, string.Empty);
                    }
                    else
                    {
                        SetToolBarItems(true);
                    }
                    FadeOut(true);
                    // Selecting the first row runs _list_Selected, which aligns the carousel,
                    // caption and toolbar with it.
                    if (_list.ItemsSource.Any())
                    {
                        _list.SelectItem(_list.ItemsSource.First());
                    }
                    // Assigned last, so the caption and filter bar bindings resolve against this
                    // page only once the content is complete.
                    this.BindingContext = this;
                });
            });
        }

        /// <summary>
        /// Fills the selection label with two preference texts and the weed and image counts when
        /// filters are on. Otherwise it returns an empty text, which hides the filter bar.
        /// </summary>
        private static string GetFilterText()
        {
            if (App.Voorkeur.FiltersEnabled)
            {
                return string.Format(TextResources.LblSelectie,
                                     App.VoorkeurTekstPlant,
                                     App.VoorkeurTekstAfbeeldingen,
                                     App.Voorkeur.OnkruidenCount,
                                     App.Voorkeur.AfbeeldingenCount);
            }

            return string.Empty;
        }

        /// <summary>
        /// Dims the strip to 30% opacity over 500 ms. With wait it first pauses 500 ms on a worker
        /// thread, then marshals the fade back to the main thread.
        /// </summary>
        private void FadeOut(bool wait = true)
        {
            Task.Run(async () =>
            {
                if (wait)
                {
                    await Task.Delay(500);
                }
                Device.BeginInvokeOnMainThread(() => _list.FadeTo(0.3, 500));
            });
        }

        private void FadeIn()
        {
            _list.FadeTo(1, 100);
        }

        #region IOnkruidenListPage implementation
        QMainPage IOnkruidenListPage.MainPage
        {
            get
            {
                return MainPage;
            }
            set
            {
                MainPage = value;
            }
        }
        #endregion

        /// <summary>
        /// Always clears and rebuilds the toolbar. When filterOnly is false it reads
        /// CurrentOnkruid, so a current weed must already be set.
        /// </summary>
        public void SetToolBarItems(bool filterOnly)
        {
            ToolbarItems.Clear();

            if (!filterOnly)
            {
                var source = "foto_favs.png";
                // The filled icon marks a favourite, and the transparent one marks a weed that is
                // not a favourite.
                if (!CurrentOnkruid.IsFavoriet)
                {
                    source = "foto_favs_trans.png";
                }
                this.ToolbarItems.Add(new ToolbarItem
                {
                    Text = CurrentOnkruid.IsFavoriet ? TextResources.BtnVerwijderFavoriet : TextResources.BtnMaakFavoriet,
                    Icon = source,
                    Command = new Command(() =>
                    {
                        CurrentOnkruid.IsFavoriet = !CurrentOnkruid.IsFavoriet;
                        // A weed can have several images, so every strip item with the same weed
                        // id gets the new flag.
                        foreach (var plant in _itemsSource.Cast<AfbeeldingListItem>().Where(o => o.Onkruid.Id == CurrentOnkruid.Id))
                        {
                            plant.IsFavoriet = CurrentOnkruid.IsFavoriet;
                        }

                        foreach (var imageCell in FastCells)
                        {
                            imageCell.Reset();
                        }
                        // Rebuilt so the button's text and icon show the new favourite state.
                        SetToolBarItems(false);
                    })
                });

                this.ToolbarItems.Add(new ToolbarItem
                {
                    Text = TextResources.LblDetails,
                    Icon = "foto_details.png",
                    Command = new Command(() =>
                    {
                        Navigation.PushAsync(new DetailPage<FotoPage>(this, CurrentOnkruid, _onkruiden));
                    })
                });
            }

            this.ToolbarItems.Add(new ToolbarItem
            {
                Text = TextResources.LblZoeken,
                Icon = "filter.png",
                Command = new Command(() =>
                {
                    Navigation.PushAsync(new FilterPage<FotoPage>(this, MainPage));
                })
            });
            ((MainPage)MainPage).AddMenuOption(this);
        }

        private void SetCurrentOnkruid(Onkruid onkruid, string suffix)
        {
            CurrentOnkruid = onkruid;
            // Adds the suffix in parentheses only when it is non-empty, e.g. "Melde" becomes
            // "Melde (seedling label)".
            CurrentOnkruidNaam = string.IsNullOrEmpty(suffix) ? onkruid.Naam : onkruid.Naam + " (" + suffix + ")";
            SetToolBarItems(false);
        }

        /// <summary>
        /// Runs when a strip row is picked. Exceptions go to the base page's HandleException
        /// instead of leaving the event.
        /// </summary>
        private void _list_Selected(object sender, QListViewEventArgs<BaseListItem> e)
        {
            try
            {
                FadeIn();
                // Shows the strip at full opacity, then dims it again after the half-second wait.
                FadeOut(true);
                foreach (AfbeeldingListItem plant in _itemsSource)
                {
                    plant.Selected = false;
                }
                e.Item.Selected = true;
                _list.ScrollTo(e.Item, ScrollToPosition.MakeVisible, true);
                // Uses the matching index in the carousel collection, which was built in the same
                // order.
                _carousel.Position = _list.ItemsSource.IndexOf(e.Item);
                var item = ((AfbeeldingListItem)e.Item);
                // Seedling (KI) images get the seedling note after the name.
                SetCurrentOnkruid(item.Onkruid, item.Afbeelding.AfbeeldingType == AfbeeldingType.KI ? TextResources.LblKiemplant : string.Empty);

                foreach (var imageCell in FastCells)
                {
                    imageCell.Reset();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Maps a carousel index back to the strip item at the same position. An out-of-range index
        /// throws in ElementAt and is caught below.
        /// </summary>
        private void _carousel_PositionSelected(object sender, SelectedPositionChangedEventArgs e)
        {
            try
            {
                // SelectedPosition is an object, so it is converted to an int before indexing.
                var beeld = _list.ItemsSource.ElementAt(Convert.ToInt32(e.SelectedPosition));
                foreach (AfbeeldingListItem plant in _itemsSource)
                {
                    plant.Selected = false;
                }
                beeld.Selected = true;
                _list.ScrollTo(beeld, ScrollToPosition.MakeVisible, true);
                var item = ((AfbeeldingListItem)beeld);
                SetCurrentOnkruid(item.Onkruid, item.Afbeelding.AfbeeldingType == AfbeeldingType.KI ? TextResources.LblKiemplant : string.Empty);

                foreach (var imageCell in FastCells)
                {
                    imageCell.Reset();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        public void SelectItem(Onkruid onkruid)
        {
            // Picks the first image of the weed. First throws if the strip has no image of that
            // weed.
            var listItem = _list.ItemsSource.Cast<AfbeeldingListItem>().First(l => l.Onkruid.Id == onkruid.Id);
            _list.ScrollTo(listItem, ScrollToPosition.MakeVisible, true);
            _carousel.Position = _list.ItemsSource.IndexOf(listItem);
            SetCurrentOnkruid(onkruid, listItem.Afbeelding.AfbeeldingType == AfbeeldingType.KI ? TextResources.LblKiemplant : string.Empty);
            // Calls the carousel handler directly with the same index, so the Selected flags are
            // also updated and the cells reset.
            _carousel_PositionSelected(_carousel, new SelectedPositionChangedEventArgs(_list.ItemsSource.IndexOf(listItem)));
        }

        /// <summary>
        /// Applies a favourite change for weed id to its strip items and to its entry in
        /// _onkruiden. Single throws if the id is not there. It then selects the weed's first
        /// image.
        /// </summary>
        public void ResetFavoriteDisplay(int id, bool isFavoriet)
        {
            foreach (AfbeeldingListItem img in _itemsSource.Cast<AfbeeldingListItem>().Where(o => o.Onkruid.Id == id))
            {
                img.IsFavoriet = isFavoriet;
                img.Onkruid.IsFavoriet = isFavoriet;
            }
            Onkruid onkruid = _onkruiden.Single(o => o.Id == id);
            onkruid.IsFavoriet = isFavoriet;
            this.SelectItem(onkruid);

            foreach (var imageCell in FastCells)
            {
                imageCell.Reset();
            }
        }

        /// <summary>
        /// Does nothing unless reset is true. Otherwise it refreshes the filter text while the old
        /// filter label still exists, then reloads the page content in the background.
        /// </summary>
        public void ResetFilter(bool reset)
        {
            if (!reset)
            {
                return;
            }

            FilterText = GetFilterText();
            this.ResetContent();
        }
    }
}
