/*
 * Builds the app's master-detail shell, with a MenuPage as the menu and an InfoPage as the first
 * detail page. SetActiveMenuItem keeps the menu highlight, page title and menu visibility in step
 * whenever an item is chosen. On Windows platforms the menu stays open, and pages get a toolbar
 * button that toggles it. The back button asks for confirmation before the app is closed through
 * the device helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Onkruiden.Core.Common;
using Onkruiden.Core.Common.Extensions;
using Onkruiden.Core.Common.Viewcells;
using Quanonor.Mobile.Common.Interfaces;
using Quanonor.Mobile.UI.Pages;
using Xamarin.Forms;

namespace Onkruiden.Core.Views
{
    public class MainPage : QMainPage
    {
        private bool _canClose = true;

        public MainPage()
        {
            Master = new MenuPage(this);
            // Device.OnPlatform adds 20 top padding on iOS only, which leaves room for the status
            // bar.
            Padding = new Thickness(0, Device.OnPlatform(20, 0, 0), 0, 0);
            if (this.IsInPlatform(DeviceFamily.WindowsMobile, DeviceFamily.Windows))
            {
                Detail = new InfoPage(this);
            }
            else
            {
                SetDetail(new InfoPage(this));
            }
            // Master must be set first because GetList reads the list from it. First throws if the
            // menu has no items.
            SetActiveMenuItem(GetList(), GetList().ItemsSource.Cast<MenuListItem>().ToList().First(), false);
            IsPresented = this.IsWindowsPlatform();
        }

        public void SetDetailUwp(Page page)
        {
            Detail = page;
        }

        public void AddMenuOption(Page page)
        {
            if (this.IsWindowsPlatform())
            {
                page.ToolbarItems.Add(new ToolbarItem { Icon = "hamburger.png", Text = "Menu", Command = new Command(ToggleMenuUwp) });
            }
        }

        /// <summary>
        /// Returns the index of listItem in the menu, or -1 if listItem is not in it.
        /// </summary>
        public int SetActiveMenuItem(ListView list, MenuListItem listItem, bool clearSelection)
        {
            List<MenuListItem> menuList = list.ItemsSource.Cast<MenuListItem>().ToList();

            foreach (MenuListItem i in menuList)
            {
                i.Unselect();
            }

            listItem.Select();
            if (clearSelection)
            {
                list.SelectedItem = null;
            }

            // Keeps the menu open on Windows platforms and closes it elsewhere after a choice.
            IsPresented = this.IsWindowsPlatform();
            if (this.IsInPlatform(DeviceFamily.Android) && listItem.Text == TextResources.LblMenuOnkruiden)
            {
                Title = TextResources.TtlSelectie;
            }
            else
            {
                Title = listItem.Text;
            }
            return menuList.IndexOf(listItem);
        }

        public void ToggleMenuUwp()
        {
            IsPresented = !IsPresented;
        }

        public ListView GetList()
        {
            return ((MenuPage)Master).GetList();
        }

        /// <summary>
        /// Returning true stops the back press while the dialog is shown. After the user confirms,
        /// _canClose is false, so later presses fall through to the default back handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (_canClose)
            {
                ShowExitDialog();
            }
            return _canClose;
        }

        /// <summary>
        /// This is async void, so the back handler has already returned before the user answers.
        /// </summary>
        private async void ShowExitDialog()
        {
            if (await DisplayAlert(TextResources.LblAfsluiten, TextResources.LblAfsluitConfirm, TextResources.BtnOk,
                TextResources.BtnCancel))
            {
                _canClose = false;
                DependencyService.Get<IDeviceHelper>().CloseApp();
            }
        }
    }
}
