/*
 * Shows an exception message in an alert on the given page. The one exception is the message
 * "SIGILL", which resets the app through App.Reset instead. The extension overload only forwards
 * its arguments.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace Onkruiden.Core.Common.Utils
{
    public static class ErrorHandler
    {
        public static void HandleException(this Exception ex,Page reference)
        {
           HandleException(reference,ex);
        }

        public static void HandleException(Page reference,Exception ex)
        {
            if (ex.Message == "SIGILL")
            {
                App.Reset();
                return;
            }
           
            
            // The alert is queued onto the main thread from a background task, so the caller
            // returns without waiting for the dialog.
            Task.Run(() =>
                Device.BeginInvokeOnMainThread(async () =>
               await reference.DisplayAlert(TextResources.TtlError, ex.Message, TextResources.BtnOk)));
        }
    }
}
