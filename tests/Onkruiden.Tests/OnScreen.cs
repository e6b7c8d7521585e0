using System.IO;
using System.Threading.Tasks;
using PhonePlatform;
using Xamarin.Forms;

namespace Onkruiden.Tests
{
    /// <summary>
    /// Shows a page on the stand-in phone in this process, for the library's controls.
    /// </summary>
    class OnScreen
    {
        public Phone Phone { get; }
        public StringWriter Reports { get; } = new StringWriter();

        public OnScreen(Page page, string platform = "Android")
        {
            Phone = Phone.Start(new Settings { Platform = platform }, Reports);
            Phone.Load(() => Task.FromResult(new Application { MainPage = page }));
        }

        public string Do(string command)
        {
            return Phone.Execute(command);
        }
    }
}
