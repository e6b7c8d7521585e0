/*
 * Builds the side menu as a banner image above a list of five fixed entries. Selecting an entry
 * maps its position to a new detail page and hands that page to the main page. On Windows the page
 * goes through SetDetailUwp, and elsewhere through SetDetail. After each selection, every cell
 * held in the static FastCells list is reset. Platform checks also pick which cell template the
 * list uses.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Onkruiden.Core.Common;
using Onkruiden.Core.Common.Extensions;
using Onkruiden.Core.Common.Viewcells;
using Quanonor.Mobile.Common.Extensions;
using Quanonor.Mobile.UI.Pages;
using Xamarin.Forms;
using Quanonor.Mobile.Common.Controls;

namespace Onkruiden.Core.Views
{
    public class MenuPage : BaseListPage
    {
        #region Fields


        // ReSharper disable once InconsistentNaming
        private readonly QListView<MenuListItem> _listView;
        
        // ReSharper disable once InconsistentNaming
        private readonly QMainPage _mainpage;        
        #endregion

        #region Public members
        /// <summary>
        /// Static, so every MenuPage shares it, and each constructor call replaces it with an empty
        /// list. This class only resets its entries and never adds to them.
        /// </summary>
        public static List<MenuCell> FastCells; 
        #endregion

        public MenuPage(QMainPage mainpage) : base(mainpage, string.Empty)
        {
            FastCells = new List<MenuCell>();
            BackgroundColor = Color.White;
            _mainpage = mainpage;

            // The selection handler switches on each item's position in this collection, not on
            // CellId, so reordering these entries changes which page opens.
            _listView = new QListView<MenuListItem>
            {
                SeparatorVisibility = SeparatorVisibility.None,
                ItemsSource = new ObservableCollection<MenuListItem>
                {
                    new MenuListItem {Text = TextResources.LblMenuInformatie, Image = "tab_icon_info.png", CellId = 1},
                    new MenuListItem {Text = TextResources.LblMenuOnkruiden, Image = "tab_icon_list.png", CellId = 2},
                    new MenuListItem {Text = TextResources.LblMenuFotos, Image = "tab_icon_photos.png", CellId = 3},
                    new MenuListItem {Text = TextResources.LblMenuFavorieten, Image = "tab_icon_favs.png", CellId = 4},
                    new MenuListItem {Text = TextResources.LblMenuQuiz, Image = "tab_icon_quiz.png", CellId = 5},
                }
            };

            // Android and iOS use MenuCell, and every other platform uses MenuViewcellUwp.
            if (this.IsInPlatform(DeviceFamily.Android, DeviceFamily.iOS))
                _listView.ItemTemplate = new DataTemplate(typeof(MenuCell));
            else
                _listView.ItemTemplate = new DataTemplate(typeof(MenuViewcellUwp));

            _listView.Selected += ListViewOnSelected;

            Icon = "hamburger.png";
            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so
            // only iOS gets 20 units of top padding.
            Padding = new Thickness(0, Device.OnPlatform(20, 0, 0), 0, 0);
            Title = TextResources.TtlMenu;

            Content = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 5,
                Children = { 
                    new Image
                    {
                        Source = "banner.png", 
                        Aspect = Aspect.AspectFill
                    }, 
                    _listView
                }
            };
        }
        
        private void ListViewOnSelected(object sender, QListViewEventArgs<MenuListItem> qListViewEventArgs)
        {
            // The index comes from searching the list's source for the selected item. Tapping the
            // photos entry, for example, gives index 2.
            var menuItems = ((QListView<MenuListItem>)sender).GetSource();
            var index = menuItems.ToList().IndexOf(qListViewEventArgs.Item);

            // This cast requires the page passed to the constructor to be a MainPage.
            var currentPage = (MainPage) _mainpage;
            if (_listView != null)
            {
                // Marks the tapped entry as active before the new detail page is created.
                currentPage.SetActiveMenuItem(_listView, _listView.ItemsSource.ElementAt(index), false);    
            }

            // Stays null for any index outside 0 to 4.
            Page page = null;
            switch (index)
            {
                case 0: // Informatie Page
                    page = new InfoPage(currentPage);
                    break;
                case 1: // Onkruiden list page
                    page = new OnkruidenPage(currentPage);
                    break;
                case 2://Fotos
                    if (this.IsInPlatform(DeviceFamily.WindowsMobile, DeviceFamily.Windows))
                        page = new FotoPageUwp(currentPage);
                    else
                        page = new FotoPage(currentPage);
                    break;
                case 3: // Favorieten list page
                    page = new FavorietenPage(currentPage);
                    break;
                case 4://Quiz
                    // _mainpage is the same object as currentPage, here passed with its QMainPage
                    // type.
                    page = new QuizPage(_mainpage);
                    break;
                default:
                    break;
            }

            if (this.IsInPlatform(DeviceFamily.WindowsMobile, DeviceFamily.Windows))
                currentPage.SetDetailUwp(page);
            else
                currentPage.SetDetail(page);

            // Runs after the detail page is set, clearing the state of each cell in the shared
            // list.
            FastCells.ForEach(i =>
            {
                i.Reset();
            });
        }
            
        /// <summary>
        /// Gives other code access to the menu's list view.
        /// </summary>
        public ListView GetList()
        {
            return _listView;
        }
    }
}
