/*
 * Base page that wraps its content in a padded scroll view, offers a loading spinner and shows
 * exceptions as alerts. A subclass assigns ContentView; StartLoader and StopLoader then swap its
 * visibility against the shared Loader. Initialize shows a full-page spinner until real content is
 * set.
 */
#region Using references

using System;
using Quanonor.Mobile.Common.Utils;
using Xamarin.Forms;

#endregion

namespace Quanonor.Mobile.UI.Pages
{
    public class QBaseContentPage : ContentPage
    {
        protected ContentView ContentView;

        public static string GetErrorMessage(Exception ex)
        {
            var error = ex.Message;
            // The match ignores case, so any message containing "(500) Internal Server Error" is
            // cut down to just that phrase.
            if (error.ToLower().Contains("(500) internal server error"))
            {
                error = "(500) Internal Server Error";
            }
            return error;
        }

        public virtual void HandleException(Exception ex)
        {
            ErrorHandler.HandleException("Error", GetErrorMessage(ex), "OK", this);
        }

        /// <summary>
        /// Declared with new, so the prefix applies only through references typed as
        /// QBaseContentPage or a subclass. Setting "Home" stores " Home", and the getter returns it
        /// with the space.
        /// </summary>
        public new string Title
        {
            get { return base.Title; }
            set { base.Title =  " " + value; }
        }
        ActivityIndicator _loader;

        public virtual void SetContent()
        {
        }

        public ActivityIndicator Loader
        {
            // Created hidden and stopped on first access; nothing here adds it to a layout.
            get { return _loader ?? (_loader = new ActivityIndicator{IsRunning = false, IsVisible = false, IsEnabled = false, WidthRequest = 32, HeightRequest = 32, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand }); }
        }

        public new View Content
        {
            get
            {
                return base.Content;
            }
            set
            {
                // The value must be non-null. It is made white and, unless this page is a
                // QBaseListPage, placed in a ScrollView with padding 10 on every side. This hides
                // the base property, so assigning through a ContentPage reference skips all of
                // this.
                value.BackgroundColor = Color.White;
                var view = !(this is QBaseListPage) ? new ScrollView
                {
                    Padding = new Thickness(10),
                    Content = value
                } : value;
                
                base.Content = view;
            }
        }

        public void StartLoader()
        {
            // ContentView is not assigned in this class, so a subclass must set it before either
            // loader method runs.
            ContentView.IsVisible = false;
            Loader.IsVisible = Loader.IsEnabled = Loader.IsRunning = true;
        }

        public void StopLoader()
        {
            ContentView.IsVisible = true;
            Loader.IsVisible = Loader.IsEnabled = Loader.IsRunning = false;
        }

        protected void Initialize()
        {
            Content = GetInitLoader();
        }

        public static StackLayout GetInitLoader()
        {
            return
                new StackLayout()
                {
                    BackgroundColor = Color.White,
                    Children =
                    {
                        new ActivityIndicator
                            {
                                IsRunning = true,
                                IsVisible = true,
                                IsEnabled = true,
                                WidthRequest = 32,
                                HeightRequest = 32,
                                HorizontalOptions = LayoutOptions.Center,
                                VerticalOptions = LayoutOptions.Center
                            }
                    },
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };
        }

        public QMainPage MainPage { get; set; }
    }
}
