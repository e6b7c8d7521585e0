using Quanonor.Mobile.Common.ListItems;
using Quanonor.Mobile.Common.Utils;
using Quanonor.Mobile.UI.Pages;
using System;
using Xamarin.Forms;
using Quanonor.Mobile.Common;
using Onkruiden.Core.Common;

namespace Onkruiden.Core.Views {
    /// <summary>
    /// Class BaseListPage.
    /// </summary>
    public abstract class BaseListPage : QBaseListPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseListPage" /> class.
        /// </summary>
        /// <param name="mainpage">The mainpage.</param>
        /// <param name="title">The title.</param>
        protected BaseListPage(QMainPage mainpage, string title) : base(mainpage, title)
        {
        }

        public override void HandleException(Exception ex)
        {
            // Matches BaseContentPage so list pages report errors with the same localized dialog.
            ErrorHandler.HandleException(TextResources.TtlError, GetErrorMessage(ex), TextResources.BtnOk, this);
        }
    }
}
