/*
 * Drives the app inside the test process to check how errors reach the user. A phone with default
 * settings loads App and the menu is opened. Two exceptions are then sent through ErrorHandler
 * against that first main page.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Onkruiden.Core;
using Onkruiden.Core.Common.Utils;
using PhonePlatform;
using Xamarin.Forms;
using Xunit;

namespace Onkruiden.Tests
{
    public class AppErrorTests
    {
        [Fact]
        public void SigillResetsTheAppAndOtherErrorsShowAnAlert()
        {
            var phone = Phone.Start(new Settings(), new StringWriter());
            phone.Load(() => Task.FromResult<Application>(new App()));
            var first = Application.Current.MainPage;
            var menuShown = phone.Execute("tap open menu");

            ErrorHandler.HandleException(first, new Exception("kapot"));
            Assert.Contains("ALERT Fout: kapot", phone.Execute("show"));
            phone.Execute("ok");
            Assert.Same(first, Application.Current.MainPage);

            // An exception with the message SIGILL, sent through the extension form, instead
            // rebuilds the app: the main page changes and shows Informatie without the menu that
            // was open before.
            new Exception("SIGILL").HandleException(first);
            var reset = phone.Execute("show");
            Assert.NotSame(first, Application.Current.MainPage);
            Assert.Contains("# Informatie", reset);
            Assert.DoesNotContain("# Menu", reset);
            Assert.Contains("# Menu", menuShown);
        }
    }
}
