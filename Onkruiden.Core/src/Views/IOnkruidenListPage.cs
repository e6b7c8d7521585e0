/*
 * Contract for a list page: selecting an Onkruid, holding the main page, refreshing favourite
 * marks, resetting filters and handling exceptions.
 */
using System;
using Onkruiden.Core.Model.Onkruiden;
using Quanonor.Mobile.UI.Pages;

namespace Onkruiden.Core.Views
{
    public interface IOnkruidenListPage
    {
        void SelectItem(Onkruid onkruid);
        QMainPage MainPage { get; set; }
        void ResetFavoriteDisplay(int id, bool isFavoriet);
        void ResetFilter(bool reset);
        void HandleException(Exception ex);
    }
}
