/*
 * Asks the platform INetworkConnection service to re-check connectivity before reading
 * IsConnected, so each call reports the current state.
 */
using Quanonor.Mobile.Common.Interfaces;
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.Utils
{
    public static class ConnectionHelper
    {
        public static bool IsConnectedToInternet()
        {
            var net = DependencyService.Get<INetworkConnection>();
            net.CheckNetworkConnection();
            return net.IsConnected;
        }
    }
}
