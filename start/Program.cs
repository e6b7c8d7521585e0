using System;
using System.Threading.Tasks;
using Onkruiden.Core;
using Onkruiden.Core.Common.Data;
using Onkruiden.Core.Common.Interfaces;
using PhonePlatform;
using Xamarin.Forms;

namespace Onkruiden.Start
{
    /// <summary>
    /// Does a phone head's part: starts the platform, registers the app's services, sets the app up
    /// and loads it. Commands come from standard input.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var phone = Phone.Start(Settings.Parse(args), Console.Out);
            DependencyService.Register<ISqliteHelperRalletec, SqliteHelperRalletec>();
            phone.Run(LoadApplication, Console.In);
        }

        static async Task<Application> LoadApplication()
        {
            await App.Setup();
            App.Version = typeof(App).Assembly.GetName().Version.ToString();
            return new App();
        }
    }
}
