// Stand-in for the phone platform: the settings a real device would have (platform, device family,
// screen size), read from the command line as --platform, --family and --screen.
using System;
using Xamarin.Forms;

namespace PhonePlatform
{
    public class Settings
    {
        public string Platform { get; set; } = Device.Android;
        public string DeviceFamily { get; set; } = "Windows.Desktop";
        public double ScreenWidth { get; set; } = 360;
        public double ScreenHeight { get; set; } = 640;

        public static Settings Parse(string[] args)
        {
            var settings = new Settings();
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--platform": settings.Platform = args[i + 1]; break;
                    case "--family": settings.DeviceFamily = args[i + 1]; break;
                    case "--screen":
                        var size = args[i + 1].Split('x');
                        settings.ScreenWidth = double.Parse(size[0]);
                        settings.ScreenHeight = double.Parse(size[1]);
                        break;
                    default: throw new ArgumentException("unknown setting " + args[i]);
                }
            }
            return settings;
        }
    }
}
