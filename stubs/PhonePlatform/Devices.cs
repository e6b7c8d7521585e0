// Stand-in for the phone platform: the device services the app asks of its head, answered from the
// settings and reported as text.
using Onkruiden.Core.Common.Interfaces;
using Onkruiden.Core.Views;
using Quanonor.Mobile.Common.Interfaces;
using Xamarin.Forms;

namespace PhonePlatform
{
    class DeviceHelper : IDeviceHelper
    {
        public Rectangle GetDimensions()
        {
            return new Rectangle(0, 0, Phone.Current.Settings.ScreenWidth, Phone.Current.Settings.ScreenHeight);
        }

        public void CloseApp()
        {
            Phone.Current.Close();
        }
    }

    class SoundPlayer : ISoundPlayer
    {
        public void PlaySound(bool answeredRight)
        {
            Phone.Current.Report("sound: " + (answeredRight ? "right" : "wrong"));
        }
    }

    class UwpHelper : IUwpHelper
    {
        public string DeviceFamily => Phone.Current.Settings.DeviceFamily;
    }

    static class Orientation
    {
        /// <summary>
        /// The quiz pages ask the head to lock the screen in portrait while they show.
        /// </summary>
        public static void Subscribe(object owner)
        {
            MessagingCenter.Subscribe<QuizPage>(owner, "preventLandScape", _ => Lock(true));
            MessagingCenter.Subscribe<QuizPage>(owner, "allowLandScapePortrait", _ => Lock(false));
            MessagingCenter.Subscribe<PlayQuizPage>(owner, "preventLandScape", _ => Lock(true));
            MessagingCenter.Subscribe<PlayQuizPage>(owner, "allowLandScapePortrait", _ => Lock(false));
            MessagingCenter.Subscribe<PlayQuizPageUwp>(owner, "preventLandScape", _ => Lock(true));
            MessagingCenter.Subscribe<PlayQuizPageUwp>(owner, "allowLandScapePortrait", _ => Lock(false));
        }

        static void Lock(bool portrait)
        {
            Phone.Current.Report(portrait ? "orientation: portrait only" : "orientation: portrait and landscape");
        }
    }
}
