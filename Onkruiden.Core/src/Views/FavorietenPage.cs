/*
 * Builds a tappable ListView of Onkruid items from GetItemSource and adds itself as a menu option
 * on the main page; a tap opens a detail page.
 */
using Xamarin.Forms;
using Onkruiden.Core.Common;
using Onkruiden.Core.Common.Controls;
using Quanonor.Mobile.UI.Pages;
using Quanonor.Mobile.Common.Interfaces;
using Onkruiden.Core.Model.Data;
using System.Collections.Generic;
using Quanonor.Mobile.Common;
using Onkruiden.Core.Queries;
using Quanonor.Mobile.Queries;
using Quanonor.Mobile.Common.Extensions;
using Onkruiden.Core.Common.Viewcells;
using Quanonor.Mobile.Common.ListItems;
using Quanonor.Mobile.Common.Controls;
using Onkruiden.Core.Common.Extensions;

namespace Onkruiden.Core.Views {
    /// <summary>
    /// Class FavorietenPage.
    /// </summary>
    public class FavorietenPage : OnkruidenPage
    {
        /// <summary>
        /// mainpage must be a MainPage, because the constructor casts it to register the menu
        /// option; any other QMainPage throws InvalidCastException.
        /// </summary>
        public FavorietenPage(QMainPage mainpage) : base(mainpage, TextResources.LblMenuFavorieten)
        {
            FastCells = new List<OnkruidenSelectCell>();

            ((MainPage)MainPage).AddMenuOption(this);
        }

        /// <summary>
        /// Rebuilds the whole list, replacing List and its tap handler instead of refreshing the
        /// old one.
        /// </summary>
        public void Reset()
        {
            SetList();
        }

        protected override void SetList()
        {
            GetItemSource(true, out _);

            List = new ListView
            {
                RowHeight = 64,
                ItemsSource = ItemsSource,
                SeparatorColor = Color.FromRgb(220,220,220)
            };
            if (this.IsInPlatform(DeviceFamily.WindowsMobile, DeviceFamily.Windows))
            {
                List.ItemTemplate = new DataTemplate(typeof(OnkruidenViewcellUwp));
            } else
            {
                List.ItemTemplate = new DataTemplate(typeof(OnkruidenSelectCell));
            }

            List.ItemTapped += (sender, args) =>
            {
                // Clearing the selection keeps the tapped row from staying highlighted.
                List.SelectedItem = null;

                FastCells.ForEach(i => i.Reset());

                // args.Item must be an OnkruidenListItem, or the cast throws.
                Navigation.PushAsync(new DetailPage<OnkruidenPage>(this, ((OnkruidenListItem)args.Item).Onkruid, Onkruiden));
            };

        }        
    }
}
