/*
 * Device services: the screen bounds as a Rectangle, and closing the app.
 */
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.Interfaces
{
    public interface IDeviceHelper
    {
        Rectangle GetDimensions();
        void CloseApp();
    }
}
