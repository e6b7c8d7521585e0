using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace Onkruiden.Tests
{
    /// <summary>
    /// Runs the start program as a user would, on a fresh personal folder that later runs keep.
    /// </summary>
    class AppSession
    {
        public string Home { get; } = Directory.CreateTempSubdirectory("onkruiden").FullName;

        public string Documents => Path.Combine(Home, "Documents");

        /// <summary>
        /// The screens: the first one shown, then one after each command.
        /// </summary>
        public string[] Run(string platform, params string[] commands)
        {
            return Run(platform, null, commands);
        }

        /// <summary>
        /// As Run, with a change made to the device once the first screen shows.
        /// </summary>
        public string[] Run(string platform, Action afterStart, params string[] commands)
        {
            var settings = platform == "UWP" ? "--platform UWP --family Windows.Mobile" : "--platform " + platform;
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Onkruiden.Start.dll") + " " + settings)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            start.Environment["HOME"] = Home;
            using (var process = Process.Start(start))
            {
                var first = "";
                for (var line = process.StandardOutput.ReadLine(); !string.IsNullOrEmpty(line); line = process.StandardOutput.ReadLine())
                    first += line + "\n";
                afterStart?.Invoke();
                foreach (var command in commands)
                    process.StandardInput.WriteLine(command);
                process.StandardInput.Close();
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return Regex.Split(first + "\n" + output, @"^> .*\n", RegexOptions.Multiline);
            }
        }
    }
}
