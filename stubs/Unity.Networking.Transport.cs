// Plain stand-in for the engine's transport package (Unity.Networking.Transport): only the endpoint.
// There are no sockets; the NetCode stand-in matches a connect to a listen by port on this machine.
namespace Unity.Networking.Transport
{
    public struct NetworkEndpoint
    {
        private readonly bool _loopback;

        public ushort Port { get; }

        private NetworkEndpoint(bool loopback, ushort port)
        {
            _loopback = loopback;
            Port = port;
        }

        public static NetworkEndpoint AnyIpv4 => new NetworkEndpoint(false, 0);
        public static NetworkEndpoint LoopbackIpv4 => new NetworkEndpoint(true, 0);

        public NetworkEndpoint WithPort(ushort port) => new NetworkEndpoint(_loopback, port);

        public override string ToString() => (_loopback ? "127.0.0.1:" : "0.0.0.0:") + Port;
    }
}
