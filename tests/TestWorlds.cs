using System;
using Unity.Entities;
using Unity.NetCode;
using Unity.Networking.Transport;

// The stand-in keeps static state (worlds, connections), so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A server and a client world made and connected as the host does, each with the scene.</summary>
internal sealed class TestWorlds : IDisposable
{
    public const ushort Port = 7979;

    public readonly World Server = ClientServerBootstrap.CreateServerWorld("ServerWorld");
    public readonly World Client = ClientServerBootstrap.CreateClientWorld("ClientWorld");

    public TestWorlds()
    {
        SceneLoader.Load(Server);
        SceneLoader.Load(Client);
        Driver(Server).Listen(NetworkEndpoint.AnyIpv4.WithPort(Port));
        Driver(Client).Connect(Client.EntityManager, NetworkEndpoint.LoopbackIpv4.WithPort(Port));
        World.DefaultGameObjectInjectionWorld = Client;
    }

    public static NetworkStreamDriver Driver(World world) =>
        world.EntityManager.CreateEntityQuery(typeof(NetworkStreamDriver)).GetSingleton<NetworkStreamDriver>();

    public static Entity Single<T>(World world) => world.EntityManager.CreateEntityQuery(typeof(T)).GetSingletonEntity();

    /// <summary>Runs frames: the server's update, then the client's.</summary>
    public void Update(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            Server.Update();
            Client.Update();
        }
    }

    public void Dispose()
    {
        Client.Dispose();
        Server.Dispose();
    }
}
