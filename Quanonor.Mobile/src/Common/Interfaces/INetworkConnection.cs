/*
 * Checks the network on request and exposes whether a connection exists.
 */
namespace Quanonor.Mobile.Common.Interfaces
{
    public interface INetworkConnection
    {
        void CheckNetworkConnection();
        bool IsConnected { get; }
    }
}
