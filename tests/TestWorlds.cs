using System;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Networking.Transport;
using Unity.Transforms;

// The stand-in keeps static state (worlds, connections), so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A server and a client world made and connected as the host does, with the scene entities a join
/// needs: the player and soul-group ghost prefabs in both worlds, EntitySpawnerPrefabs on the server.
/// </summary>
internal sealed class TestWorlds : IDisposable
{
    public const ushort Port = 7979;
    public const int PlayerGhostType = 1;
    public const int SoulGroupGhostType = 2;

    public readonly World Server = ClientServerBootstrap.CreateServerWorld("ServerWorld");
    public readonly World Client = ClientServerBootstrap.CreateClientWorld("ClientWorld");

    public TestWorlds()
    {
        Driver(Server).Listen(NetworkEndpoint.AnyIpv4.WithPort(Port));
        Driver(Client).Connect(Client.EntityManager, NetworkEndpoint.LoopbackIpv4.WithPort(Port));
        foreach (var world in new[] { Server, Client })
        {
            var player = GhostPrefab(world, PlayerGhostType);
            var soulGroup = GhostPrefab(world, SoulGroupGhostType, typeof(SoulGroupTarget));
            if (world == Server)
                Server.EntityManager.AddComponentData(Server.EntityManager.CreateEntity(),
                    new EntitySpawnerPrefabs { PlayerPrefabEntity = player, SoulGroupPrefabEntity = soulGroup });
        }
    }

    public static NetworkStreamDriver Driver(World world) =>
        world.EntityManager.CreateEntityQuery(typeof(NetworkStreamDriver)).GetSingleton<NetworkStreamDriver>();

    /// <summary>A ghost prefab as the scene would bake it: GhostInstance, LocalTransform, Prefab and the given types.</summary>
    public static Entity GhostPrefab(World world, int ghostType, params ComponentType[] types)
    {
        var manager = world.EntityManager;
        var prefab = manager.CreateEntity(types);
        manager.AddComponentData(prefab, new GhostInstance { ghostType = ghostType });
        manager.AddComponentData(prefab, new LocalTransform { Scale = 1f, Rotation = quaternion.identity });
        manager.AddComponent<Prefab>(prefab);
        return prefab;
    }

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
