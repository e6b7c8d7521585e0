/*
 * Gives pages a full-height content view, a title and a background colour, and shows any exception
 * through the shared error handler with localized texts.
 */
using System;
using Onkruiden.Core.Common;
using Xamarin.Forms;
using Quanonor.Mobile.Common.Utils;
using Quanonor.Mobile.UI.Pages;
using Quanonor.Mobile.Common.ListItems;
using Quanonor.Mobile.Common;
using static System.String;

namespace Onkruiden.Core.Views
{
    public class BaseContentPage : QBaseContentPage
    {
        public override void HandleException(Exception ex)
        {
            ErrorHandler.HandleException(TextResources.TtlError, GetErrorMessage(ex), TextResources.BtnOk, this);
        }

        /// <summary>
        /// The chained constructors run first, so Initialize has already run before MainPage is
        /// assigned here.
        /// </summary>
        public BaseContentPage(QMainPage mainpage, string title) : this(title)
        {
            MainPage = mainpage;
        }

        public BaseContentPage(string title) : this(title, Constants.BackGroundColor)
        {
        }
        
        public BaseContentPage(string title, Color backgroundColor)
        {
            ContentView = new ContentView { VerticalOptions = LayoutOptions.FillAndExpand };
            Title = title;
            BackgroundColor = backgroundColor;
            // Called last, so ContentView, Title and BackgroundColor are already set when it runs.
            Initialize();
        }
    }
}
