/*
 * Shows a browsable photo gallery of weeds. ResetContent loads the filtered images on a background
 * task and builds two collections in the same order: full images for a carousel and thumbnails for
 * a narrow list on its right. It then builds the layout on the main thread. Picking a thumbnail or
 * swiping the carousel moves the other view to the same index and updates the current weed, its
 * title and the toolbar. The toolbar offers a favourite toggle, a details page and a filter page,
 * and ResetFilter(true) runs the whole load again.
 */
using Onkruiden.Core.Common;
using Onkruiden.Core.Common.Domain;
using Quanonor.Mobile.Common.Extensions;
using Onkruiden.Core.Queries;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Onkruiden.Core.Model.Onkruiden;
using System.Collections.Generic;
using Onkruiden.Core.Common.Viewcells;
using Quanonor.Mobile.Common.Controls;
using Quanonor.Mobile.Common.ListItems;
using Xamarin.Forms;
using System;
using Quanonor.Mobile.UI.Pages;
using ImageCell = Onkruiden.Core.Common.Viewcells.ImageCell;


namespace Onkruiden.Core.Views
{
	public class FotoPageUwp : BaseListPage, IOnkruidenListPage
	{
		/// <summary>
		/// Set to the most recently constructed page, after ResetContent has already started its
		/// background load.
		/// </summary>
		public static FotoPageUwp Instance { get; private set; }

		/// <summary>
		/// Replaced with an empty list on every ResetContent, and every entry is reset after each
		/// selection or favourite change.
		/// </summary>
		public static List<ImageCell> FastCells { get; private set; }

		#region Private Fields
		/// <summary>
		/// Thumbnail items shown in _list; each index matches the carousel item at the same
		/// position.
		/// </summary>
		ObservableCollection<BaseListItem> _itemsSource;

		/// <summary>
		/// Every weed from OnkruidQueryHelper.GetAll; used to resolve an image's weed and passed to
		/// the details page.
		/// </summary>
		List<Onkruid> _onkruiden;

		CarouselView _carousel;

		DragEventListView _list;

		string _currentOnkruidNaam;

		string _filterText;

		QLabel _filterLabel;

		#endregion


		#region Public Properties

		public Onkruid CurrentOnkruid { get; private set; }

		public string CurrentOnkruidNaam
		{
			get { return _currentOnkruidNaam; }
			set
			{
				// Prefixes a space to the name, which is then shown in the title label bound to
				// this property.
				_currentOnkruidNaam = " " + value;
				OnPropertyChanged("CurrentOnkruidNaam");
			}
		}

		public string FilterText
		{
			get { return _filterText; }
			set
			{
				_filterText = value;
				// Hides the filter banner when the text is null or empty, which happens when
				// filters are disabled.
				_filterLabel.IsVisible = !string.IsNullOrEmpty(value);
				OnPropertyChanged("FilterText");
			}
		}

		#endregion

		public FotoPageUwp(QMainPage mainpage) : base(mainpage, TextResources.LblMenuFotos)
		{
			ResetContent();
			Instance = this;
		}

		#region Public Methods

		/// <summary>
		/// Until the main-thread callback runs, _list, _carousel and _filterLabel are null, so
		/// handlers and FilterText must not be reached before then.
		/// </summary>
		void ResetContent()
		{
			FastCells = new List<ImageCell>();
			Task.Run(() =>
			{
				// Filled here and handed to the page on the main thread, so the handlers never see
				// a list that is still being filled.
				var itemsSource = new ObservableCollection<BaseListItem>();
				var itemsSourceLarge = new ObservableCollection<AfbeeldingListItem>();

				List<Afbeelding> imgs;
				FilterPage<FotoPage>.GetFilteredDataSet(this, out _onkruiden, out imgs);
				// Replaces the set from GetFilteredDataSet with all weeds. Single below throws if
				// an image's OnkruidId matches no weed or more than one.
				_onkruiden = OnkruidQueryHelper.GetAll();
				// Both collections are appended in one pass, so list index i and carousel position
				// i always refer to the same image.
				imgs.ForEach(a => 
				{
					var onkruid = _onkruiden.Single(o => o.Id == a.OnkruidId);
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
							var image = new Image { Aspect = Aspect.AspectFill, };
							image.SetBinding(Image.SourceProperty, "Thumbnail");
							return image;
						}),
						ItemsSource = itemsSourceLarge,
						HorizontalOptions = LayoutOptions.FillAndExpand,
					};

					// Forwards swipes to the same handler that SelectItem calls, so carousel moves
					// highlight and scroll the thumbnail list.
					_carousel.PositionChanged += (sender, e) => _carousel_PositionSelected(sender, new SelectedPositionChangedEventArgs(e.CurrentPosition));

					_list = new DragEventListView
					{
						SeparatorVisibility = SeparatorVisibility.None,
						BackgroundColor = Color.Transparent,
						ItemsSource = _itemsSource,
						RowHeight = 74,
						WidthRequest = 74,
						ItemTemplate = new DataTemplate(typeof(ImageCellUwp)),
						VerticalOptions = LayoutOptions.FillAndExpand,
						HorizontalOptions = LayoutOptions.End,
						Footer = new BoxView { HeightRequest = 96, }
					};

					_list.ScrollStart += (sender, args) => { FadeIn(); };
					_list.ScrollEnd += (sender, args) => { FadeOut(false); };
					_list.Selected += _list_Selected;

					var labelTitle = new Label
					{
						TextColor = Color.White,
						BackgroundColor = Color.FromRgba(0, 0, 0, 100),
						VerticalOptions = LayoutOptions.FillAndExpand,
						VerticalTextAlignment = TextAlignment.Center
					};
					labelTitle.SetBinding(Label.TextProperty, "CurrentOnkruidNaam");

					var relativeLayout = new RelativeLayout();
					relativeLayout.Children.Add(
						_carousel,
						Constraint.Constant(0),
						Constraint.Constant(0),
						Constraint.RelativeToParent((parent) => { return parent.Width; }),
						Constraint.RelativeToParent((parent) => { return parent.Height; }));

					relativeLayout.Children.Add(
						labelTitle,
						Constraint.Constant(0),
						Constraint.Constant(0),
						Constraint.RelativeToParent((parent) => { return parent.Width; }),
						Constraint.Constant(32));

					// Places the 74-wide strip 96 from the right edge and below the 32-high title;
					// with a 400-wide parent it starts at x = 304.
					relativeLayout.Children.Add(
						_list,
			 Constraint.RelativeToParent((parent) => { return parent.Width - 96; }),
			 Constraint.Constant(32),
			 Constraint.Constant(74),
						Constraint.RelativeToParent((parent) => { return parent.Height - 32; }));

					_filterLabel = new QLabel
					{
						TextColor = Color.White,
						BackgroundColor = Color.Black,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						HorizontalTextAlignment = TextAlignment.Center
					};
					_filterLabel.SetBinding(Label.TextProperty, "FilterText");

					FilterText = GetFilterText();
					Content = new StackLayout { Spacing = 0, Children = { _filterLabel, relativeLayout } };

					// With no images, CurrentOnkruid stays null, so only the filter button is
					// added. The favourite and details buttons would dereference it.
					if (_itemsSource.Any())
					{
						// The first weed is shown without the seedling suffix, even when its first
						// image is of that type.
						SetCurrentOnkruid(((AfbeeldingListItem)_itemsSource.First()).Onkruid, string.Empty);
					}
					else
					{
						SetToolBarItems(filterOnly: true);
					}

					FadeOut();
					if (_list.ItemsSource.Any())
						_list.SelectItem(_list.ItemsSource.First());
					// Set last, so the title and filter labels bind to the values assigned above.
					BindingContext = this;
				});
			});
		}

		static string GetFilterText()
		{
			if (App.Voorkeur.FiltersEnabled)
			{
				String filter = string.Format(
					TextResources.LblSelectie,
					App.VoorkeurTekstPlant,
					App.VoorkeurTekstAfbeeldingen,
					App.Voorkeur.OnkruidenCount,
					App.Voorkeur.AfbeeldingenCount);

				return filter;
			}
			return string.Empty;
		}

		/// <summary>
		/// With wait, the strip dims to 30% opacity 500 ms later over 500 ms. At scroll end it dims
		/// at once.
		/// </summary>
		void FadeOut(bool wait = true)
		{
			Task.Run(async () =>
			{
				if (wait) await Task.Delay(500);

				Device.BeginInvokeOnMainThread(() =>
				{
					_list.FadeTo(0.3, 500);
				});
			});
		}

		void FadeIn()
		{
			_list.FadeTo(1, 100);
		}

		/// <summary>
		/// Clears and rebuilds the buttons. Passing false requires CurrentOnkruid to be set.
		/// </summary>
		public void SetToolBarItems(bool filterOnly)
		{
			ToolbarItems.Clear();
			if (!filterOnly)
			{
				string favoriteImage = "foto_favs.png";
				if (!CurrentOnkruid.IsFavoriet)
					favoriteImage = "foto_favs_trans.png";

				ToolbarItems.Add(new ToolbarItem 
				{
					Text = CurrentOnkruid.IsFavoriet ? TextResources.BtnVerwijderFavoriet : TextResources.BtnMaakFavoriet,
					Icon = favoriteImage,
					Command = new Command(() => 
					{
						CurrentOnkruid.IsFavoriet = !CurrentOnkruid.IsFavoriet;

						// Every thumbnail of this weed gets the new flag, not just the selected
						// image.
						_itemsSource
							.Cast<AfbeeldingListItem>()
							.Where(o => o.Onkruid.Id == CurrentOnkruid.Id)
							.ForEach(o =>
							{
								o.IsFavoriet = CurrentOnkruid.IsFavoriet;
							});

						FastCells.ForEach(c => c.Reset());

						// Rebuilds the toolbar so the icon and text show the toggled state.
						SetToolBarItems(false);
					})
				});

				ToolbarItems.Add(new ToolbarItem 
				{
					Text = TextResources.LblDetails,
					Icon = "foto_details.png",
					Command = new Command(() => 
					{
						Navigation.PushAsync(new DetailPage<FotoPageUwp>(this, CurrentOnkruid, _onkruiden));
					})
				});
			}

			ToolbarItems.Add(new ToolbarItem 
			{
				Text = TextResources.LblZoeken,
				Icon = "filter.png",
				Command = new Command(() => 
				{
					Navigation.PushAsync(new FilterPage<FotoPageUwp>(this, MainPage));
				})
			});

			((MainPage)base.MainPage).AddMenuOption(this);
		}

		void SetCurrentOnkruid(Onkruid onkruid, string suffix)
		{
			CurrentOnkruid = onkruid;
			CurrentOnkruidNaam = string.IsNullOrEmpty(suffix) ? onkruid.Naam : onkruid.Naam + " (" + suffix + ")";
			SetToolBarItems(false);
		}

		/// <summary>
		/// First throws if no thumbnail belongs to the weed. The first image of that weed is
		/// chosen.
		/// </summary>
		public void SelectItem(Onkruid onkruid)
		{
			var listItem = _list.ItemsSource
				.Cast<AfbeeldingListItem>()
				.First(l => l.Onkruid.Id == onkruid.Id);

			_list.ScrollTo(listItem, ScrollToPosition.Center, true);
			_carousel.Position = _list.ItemsSource.IndexOf(listItem);

			SetCurrentOnkruid(onkruid, listItem.Afbeelding.AfbeeldingType == AfbeeldingType.KI ? TextResources.LblKiemplant : string.Empty);
			// Calls the carousel handler directly, which highlights the item and sets the current
			// weed again with the same suffix.
			_carousel_PositionSelected(_carousel, new SelectedPositionChangedEventArgs(_list.ItemsSource.IndexOf(listItem)));
		}

		/// <summary>
		/// Updates the list items and the weed in _onkruiden. Single throws if id is not in
		/// _onkruiden, then selects that weed.
		/// </summary>
		public void ResetFavoriteDisplay(int id, bool isFavoriet)
		{
			foreach (var listItem in _itemsSource.Cast<AfbeeldingListItem>().Where(o => o.Onkruid.Id == id))
			{
				listItem.IsFavoriet = isFavoriet;
				listItem.Onkruid.IsFavoriet = isFavoriet;
			}

			var current = _onkruiden.Single(o => o.Id == id);
			current.IsFavoriet = isFavoriet;
			SelectItem(current);

			FastCells.ForEach(c => c.Reset());
		}

		QMainPage IOnkruidenListPage.MainPage
		{
			get { return base.MainPage; }
			set { base.MainPage = value; }
		}

		public void ResetFilter(bool reset)
		{
			// A false argument leaves the page untouched.
			if (reset == false)
				return;

			FilterText = GetFilterText();
			// Rebuilds the collections and layout in the background; FastCells and _onkruiden are
			// replaced too.
			ResetContent();
		}

		#endregion

		/// <summary>
		/// Clears every highlight, marks the chosen item orange and moves the carousel to its
		/// index. Errors go to HandleException instead of escaping the event.
		/// </summary>
		void _list_Selected(object sender, QListViewEventArgs<BaseListItem> e)
		{
			try
			{
				FadeIn();
				FadeOut();
				foreach (var item in _itemsSource)
				{
					item.Selected = false;
					(item as ListItem).BackgroundColorUwp = Color.Transparent;
				}

				e.Item.Selected = true;
				(e.Item as ListItem).BackgroundColorUwp = Constants.OrangeColor;

				_list.ScrollTo(e.Item, ScrollToPosition.Center, true);
				_carousel.Position = _list.ItemsSource.IndexOf(e.Item);

				var listItem = (AfbeeldingListItem)e.Item;
				// Images of type KI add the seedling label in brackets after the name, for example
				// "Name (label)".
				SetCurrentOnkruid(listItem.Onkruid, listItem.Afbeelding.AfbeeldingType == AfbeeldingType.KI ? TextResources.LblKiemplant : string.Empty);

				FastCells.ForEach(c => c.Reset());
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		void _carousel_PositionSelected(object sender, SelectedPositionChangedEventArgs e)
		{
			try
			{
				// The position is converted to an index into the thumbnail list. This relies on
				// both collections sharing their order, and ElementAt throws outside 0..count-1.
				var item = _list.ItemsSource.ElementAt(Convert.ToInt32(e.SelectedPosition));
				foreach (var i in _itemsSource)
				{
					i.Selected = false;
					(i as ListItem).BackgroundColorUwp = Color.Transparent;
				}

				item.Selected = true;
				(item as ListItem).BackgroundColorUwp = Constants.OrangeColor;
				_list.ScrollTo(item, ScrollToPosition.Center, true);

				var listItem = (AfbeeldingListItem)item;
				SetCurrentOnkruid(listItem.Onkruid, listItem.Afbeelding.AfbeeldingType == AfbeeldingType.KI ? TextResources.LblKiemplant : string.Empty);

				FastCells.ForEach(c => c.Reset());
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

	}
}
