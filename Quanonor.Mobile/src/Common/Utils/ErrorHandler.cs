/*
 * Shows an error as an alert on the given page. HandleException starts the alert without waiting,
 * while HandleExceptionAsync completes only once the user dismisses it.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.Utils
{
    public static class ErrorHandler
    {
        public static void HandleException(string title, string error, string buttonText, Page context) 
        {
           context.DisplayAlert(title, error, buttonText);
        }

        public static async Task HandleExceptionAsync(string title, string error, string buttonText, Page context)
        {
            await context.DisplayAlert(title, error, buttonText);
        }
    }
}
