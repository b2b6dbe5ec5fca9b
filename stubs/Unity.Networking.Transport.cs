// Plain stand-in for the engine's transport package (Unity.Networking.Transport): only the endpoint.
// There are no sockets; the NetCode stand-in matches a connect to a listen by port on this machine.
namespace Unity.Networking.Transport
{
    public struct NetworkEndpoint
    {
        public ushort Port { get; private set; }

        public static NetworkEndpoint AnyIpv4 => default;
        public static NetworkEndpoint LoopbackIpv4 => default;

        public NetworkEndpoint WithPort(ushort port) => new NetworkEndpoint { Port = port };
    }
}
