// Stand-in for Plugin.Connectivity: the device is connected and every host is reachable.
using System;
using System.Threading.Tasks;

namespace Plugin.Connectivity.Abstractions
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public delegate void ConnectivityChangedEventHandler(object sender, ConnectivityChangedEventArgs e);

    public interface IConnectivity
    {
        bool IsConnected { get; }
        Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000);
        event ConnectivityChangedEventHandler ConnectivityChanged;
    }
}

namespace Plugin.Connectivity
{
    using Plugin.Connectivity.Abstractions;

    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new DeviceConnectivity();

        class DeviceConnectivity : IConnectivity
        {
            public bool IsConnected => true;

            public Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000) => Task.FromResult(true);

            /// <summary>
            /// Handlers are discarded and never called, while the plugin raises this event when the
            /// connection changes.
            /// </summary>
            public event ConnectivityChangedEventHandler ConnectivityChanged
            {
                add { }
                remove { }
            }
        }
    }
}
