// Plain stand-in for the engine's NetCode package (Unity.NetCode): in-process server and client worlds
// joined by port, RPCs handed from world to world, ghosts copied from the server to its in-game
// connections, and the local player's input components copied back. No sockets, no snapshots.
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Collections;
using Unity.Entities;
using Unity.Networking.Transport;
using Unity.Transforms;

namespace Unity.NetCode
{
    public interface IRpcCommand : IComponentData { }
    public interface IInputComponentData : IComponentData { }
    public interface IGhostComponentSerializerRegistration { }

    public interface IInputEventHelper<T> where T : unmanaged
    {
        void DecrementEvents(ref T input, in T prevInput);
        void IncrementEvents(ref T input, in T lastInput);
    }

    public struct RpcSerializerState { }
    public struct RpcDeserializerState { }

    public interface ICommandDataSerializer<T> where T : unmanaged
    {
        void Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in T data);
        void Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref T data);
        void Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in T data, in T baseline, StreamCompressionModel compressionModel);
        void Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref T data, in T baseline, StreamCompressionModel compressionModel);
        uint CalculateChangeMask(in T snapshot, in T baseline);
    }

    public struct InputBufferData<T> : IBufferElementData where T : unmanaged, IInputComponentData
    {
        public T InternalInput;
    }

    public struct NetworkId : IComponentData
    {
        public int Value;
    }

    public struct NetworkStreamInGame : IComponentData { }

    public struct SendRpcCommandRequest : IComponentData
    {
        public Entity TargetConnection;
    }

    public struct ReceiveRpcCommandRequest : IComponentData
    {
        public Entity SourceConnection;
    }

    public struct GhostInstance : IComponentData
    {
        public int ghostId;
        public int ghostType;
    }

    public struct GhostOwner : IComponentData
    {
        public int NetworkId;
    }

    public struct GhostOwnerIsLocal : IComponentData { }

    [Flags]
    public enum GhostPrefabType
    {
        All = 7,
    }

    [Flags]
    public enum GhostSendType
    {
        OnlyInterpolatedClients = 1,
        OnlyPredictedClients = 2,
    }

    public static class GhostComponentSerializer
    {
        public struct State
        {
            public ComponentType ComponentType;
        }
    }

    public struct ComponentTypeSerializationStrategy
    {
        public FixedString64Bytes DisplayName;
        public ComponentType Component;
        public ulong Hash;
        public short SelfIndex;
        public short SerializerIndex;
        public GhostPrefabType PrefabType;
        public GhostSendType SendTypeOptimization;
        public byte SendForChildEntities;
        public byte IsDefaultSerializer;
        public byte IsInputComponent;
        public byte IsInputBuffer;
        public byte IsTestVariant;
        public byte HasDontSupportPrefabOverridesAttribute;
    }

    /// <summary>The world's ghost serializer registry; its lists live in a static table under Key.</summary>
    public struct GhostComponentSerializerCollectionData : IComponentData
    {
        internal sealed class Lists
        {
            public readonly List<ComponentTypeSerializationStrategy> Strategies = new List<ComponentTypeSerializationStrategy>();
            public readonly List<GhostComponentSerializer.State> Serializers = new List<GhostComponentSerializer.State>();
            public readonly List<(ComponentType Input, ComponentType Buffer)> Inputs = new List<(ComponentType, ComponentType)>();
        }

        internal static readonly Dictionary<int, Lists> Table = new Dictionary<int, Lists>();
        private static int _nextKey = 1;
        internal int Key;

        internal static GhostComponentSerializerCollectionData Create()
        {
            var data = new GhostComponentSerializerCollectionData { Key = _nextKey++ };
            Table[data.Key] = new Lists();
            return data;
        }

        private Lists Data => Table[Key];

        public IReadOnlyList<ComponentTypeSerializationStrategy> SerializationStrategies => Data.Strategies;
        public IReadOnlyList<GhostComponentSerializer.State> Serializers => Data.Serializers;
        public IReadOnlyList<(ComponentType Input, ComponentType Buffer)> InputComponents => Data.Inputs;

        public void AddSerializationStrategy(ref ComponentTypeSerializationStrategy strategy)
        {
            strategy.SelfIndex = (short)Data.Strategies.Count;
            Data.Strategies.Add(strategy);
        }

        public void AddSerializer(GhostComponentSerializer.State state)
        {
            var strategies = Data.Strategies;
            for (int i = 0; i < strategies.Count; i++)
                if (strategies[i].Component.Type == state.ComponentType.Type)
                    strategies[i] = strategies[i] with { SerializerIndex = (short)Data.Serializers.Count };
            Data.Serializers.Add(state);
        }

        public void AddInputComponent(ComponentType input, ComponentType buffer) => Data.Inputs.Add((input, buffer));
    }

    /// <summary>The world's transport: Listen on a server, Connect on a client, matched by port.</summary>
    public struct NetworkStreamDriver : IComponentData
    {
        internal int Key;

        public bool Listen(NetworkEndpoint endpoint) => NetPeer.ByKey(Key).Listen(endpoint.Port);

        public Entity Connect(EntityManager entityManager, NetworkEndpoint endpoint) => NetPeer.ByKey(Key).Connect(endpoint.Port);
    }

    public class ClientServerBootstrap
    {
        /// <summary>
        /// This base method returns false and makes no worlds. The Netcode for Entities base method
        /// creates the default client and server worlds and returns true, so an override that calls
        /// base gets no worlds from this stub.
        /// </summary>
        public virtual bool Initialize(string defaultWorldName) => false;

        public static World CreateServerWorld(string name) => new World(name, WorldSystemFilterFlags.ServerSimulation);

        public static World CreateClientWorld(string name) => new World(name, WorldSystemFilterFlags.ClientSimulation);
    }

    public static class ClientServerWorldExtensions
    {
        public static bool IsServer(this World world) => (world.Kind & WorldSystemFilterFlags.ServerSimulation) != 0;

        public static bool IsClient(this World world) =>
            (world.Kind & (WorldSystemFilterFlags.ClientSimulation | WorldSystemFilterFlags.ThinClientSimulation)) != 0;
    }

    // Groups and systems that the game's systems and registry name. The generated systems in them are
    // bare: the stand-in's receive and send systems do the work.
    [UpdateInGroup(typeof(SimulationSystemGroup), OrderFirst = true)]
    [UpdateAfter(typeof(NetworkReceiveSystem))]
    [WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation | WorldSystemFilterFlags.ThinClientSimulation)]
    public class GhostInputSystemGroup : ComponentSystemGroup { }

    [UpdateInGroup(typeof(SimulationSystemGroup), OrderFirst = true)]
    [UpdateAfter(typeof(NetworkReceiveSystem))]
    [UpdateAfter(typeof(GhostInputSystemGroup))]
    public class PredictedSimulationSystemGroup : ComponentSystemGroup { }

    [UpdateInGroup(typeof(PredictedSimulationSystemGroup))]
    public class PredictedFixedStepSimulationSystemGroup : ComponentSystemGroup { }

    [UpdateInGroup(typeof(PredictedSimulationSystemGroup), OrderFirst = true)]
    public class CopyCommandBufferToInputSystemGroup : ComponentSystemGroup { }

    [UpdateInGroup(typeof(GhostInputSystemGroup), OrderLast = true)]
    [WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation | WorldSystemFilterFlags.ThinClientSimulation)]
    public class CopyInputToCommandBufferSystemGroup : ComponentSystemGroup { }

    public class RpcCommandRequestSystemGroup : ComponentSystemGroup { }
    public class CommandSendSystemGroup : ComponentSystemGroup { }
    public class CommandReceiveSystemGroup : ComponentSystemGroup { }
    public class CompareCommandSystemGroup : ComponentSystemGroup { }
    public class DefaultVariantSystemGroup : ComponentSystemGroup { }

    /// <summary>Holds the world's GhostComponentSerializerCollectionData singleton, made when the group is.</summary>
    public class GhostComponentSerializerCollectionSystemGroup : ComponentSystemGroup
    {
        private int _key;

        protected override void OnCreate()
        {
            var data = GhostComponentSerializerCollectionData.Create();
            _key = data.Key;
            EntityManager.AddComponentData(EntityManager.CreateEntity(), data);
        }

        protected override void OnDestroy() => GhostComponentSerializerCollectionData.Table.Remove(_key);
    }

    public struct RpcSystem : ISystem { }

    public struct ApplyCurrentInputBufferElementToInputDataSystem<TInput, THelper> : ISystem
        where TInput : unmanaged, IInputComponentData where THelper : unmanaged, IInputEventHelper<TInput> { }

    /// <summary>
    /// This system and the apply system above are empty. In the real package they copy the input
    /// component into InputBufferData each tick and back out on the server. Here those buffers stay
    /// untouched, and SendInputs sets the server ghost's input components directly.
    /// </summary>
    public struct CopyInputToCommandBufferSystem<TInput, THelper> : ISystem
        where TInput : unmanaged, IInputComponentData where THelper : unmanaged, IInputEventHelper<TInput> { }

    /// <summary>First in the frame: makes pending connections and turns delivered RPCs into entities.</summary>
    [UpdateInGroup(typeof(SimulationSystemGroup), OrderFirst = true)]
    [WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation | WorldSystemFilterFlags.ClientSimulation | WorldSystemFilterFlags.ThinClientSimulation)]
    internal class NetworkReceiveSystem : SystemBase
    {
        private NetPeer _peer;

        protected override void OnCreate()
        {
            _peer = new NetPeer(World);
            EntityManager.AddComponentData(EntityManager.CreateEntity(), new NetworkStreamDriver { Key = _peer.Key });
        }

        protected override void OnUpdate() => _peer.Receive();

        protected override void OnDestroy() => _peer.Close();
    }

    /// <summary>Last in the frame: sends RPCs, then ghosts (server) or the local player's inputs (client).</summary>
    [UpdateInGroup(typeof(SimulationSystemGroup), OrderLast = true)]
    [UpdateAfter(typeof(TransformSystemGroup))]
    [WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation | WorldSystemFilterFlags.ClientSimulation | WorldSystemFilterFlags.ThinClientSimulation)]
    internal class NetworkSendSystem : SystemBase
    {
        protected override void OnUpdate()
        {
            var peer = NetPeer.Of(World);
            peer.SendRpcs();
            if (World.IsServer())
                peer.SendGhosts();
            else
                peer.SendInputs();
        }
    }

    /// <summary>One end of a connection: the peer at the other end and the connection entity on each side.</summary>
    internal sealed class NetLink
    {
        public NetPeer Peer;
        public Entity Local;
        public Entity Remote;
        public int NetworkId;
    }

    /// <summary>A world's network state (the managed part of its NetworkStreamDriver).</summary>
    internal sealed class NetPeer
    {
        private static readonly List<NetPeer> _peers = new List<NetPeer>();
        private static int _nextKey = 1;

        public readonly int Key = _nextKey++;
        public readonly World World;
        public readonly List<NetLink> Links = new List<NetLink>();
        public readonly List<(Entity Source, Type Type, object Value)> Inbox = new List<(Entity, Type, object)>();
        // Server: ghostId -> server entity, rebuilt at each send. Client: ghostId -> the client's ghost.
        public readonly Dictionary<int, Entity> Ghosts = new Dictionary<int, Entity>();
        private int _listenPort = -1;
        private int _connectPort = -1;
        private Entity _connection;
        private int _nextNetworkId = 1;
        private int _nextGhostId = 1;

        public NetPeer(World world)
        {
            World = world;
            _peers.Add(this);
        }

        private EntityManager Manager => World.EntityManager;

        public static NetPeer ByKey(int key) => _peers.First(p => p.Key == key);
        public static NetPeer Of(World world) => _peers.First(p => p.World == world);

        public bool Listen(ushort port)
        {
            if (_peers.Any(p => p != this && p._listenPort == port))
                return false;
            _listenPort = port;
            return true;
        }

        public Entity Connect(ushort port)
        {
            _connectPort = port;
            _connection = NewConnection(Manager);
            TryConnect();
            return _connection;
        }

        private static Entity NewConnection(EntityManager manager)
        {
            var entity = manager.CreateEntity();
            manager.AddBuffer<LinkedEntityGroup>(entity).Add(new LinkedEntityGroup { Value = entity });
            return entity;
        }

        private void TryConnect()
        {
            if (_connectPort < 0 || Links.Count > 0 || !Manager.Exists(_connection))
                return;
            var server = _peers.FirstOrDefault(p => p._listenPort == _connectPort);
            if (server == null)
                return;
            int id = server._nextNetworkId++;
            var remote = NewConnection(server.Manager);
            server.Manager.AddComponentData(remote, new NetworkId { Value = id });
            // Both ends get the same NetworkId as soon as a listening peer is found, either inside
            // Connect or at the client's next Receive. The real package adds NetworkId only after
            // the connection handshake, which completes some frames later.
            Manager.AddComponentData(_connection, new NetworkId { Value = id });
            Links.Add(new NetLink { Peer = server, Local = _connection, Remote = remote, NetworkId = id });
            server.Links.Add(new NetLink { Peer = this, Local = remote, Remote = _connection, NetworkId = id });
        }

        /// <summary>Drops this world's links; the peers lose their connection entities for it.</summary>
        public void Close()
        {
            _peers.Remove(this);
            foreach (var link in Links)
            {
                link.Peer.Links.RemoveAll(l => l.Peer == this);
                if (link.Peer.World.IsCreated && link.Peer.Manager.Exists(link.Remote))
                    link.Peer.Manager.DestroyEntity(link.Remote);
            }
            Links.Clear();
        }

        public void Receive()
        {
            TryConnect();
            var messages = Inbox.ToArray();
            Inbox.Clear();
            foreach (var (source, type, value) in messages)
            {
                var entity = Manager.CreateEntity();
                Manager.SetBoxed(entity, type, value);
                Manager.AddComponentData(entity, new ReceiveRpcCommandRequest { SourceConnection = source });
            }
        }

        /// <summary>Each IRpcCommand of each request entity goes to its target (Null: every connection).</summary>
        public void SendRpcs()
        {
            foreach (var entity in Manager.CreateEntityQuery(typeof(SendRpcCommandRequest)).Snapshot())
            {
                var target = Manager.GetComponentData<SendRpcCommandRequest>(entity).TargetConnection;
                var rpcs = Manager.Data(entity).Components.Keys.Where(typeof(IRpcCommand).IsAssignableFrom).ToArray();
                foreach (var link in Links.Where(l => target == Entity.Null || l.Local == target))
                    foreach (var type in rpcs)
                        link.Peer.Inbox.Add((link.Remote, type, Manager.GetBoxed(entity, type)));
                Manager.DestroyEntity(entity);
            }
        }

        /// <summary>Numbers new ghosts, then hands every ghost to each in-game connection.</summary>
        public void SendGhosts()
        {
            Ghosts.Clear();
            var ids = new Dictionary<Entity, int>();
            foreach (var entity in Manager.AllEntities().ToArray())
            {
                if (!Manager.Has(entity, typeof(GhostInstance)) || Manager.Has(entity, typeof(Prefab)))
                    continue;
                var ghost = Manager.GetComponentData<GhostInstance>(entity);
                if (ghost.ghostId == 0)
                {
                    ghost.ghostId = _nextGhostId++;
                    Manager.SetComponentData(entity, ghost);
                }
                Ghosts[ghost.ghostId] = entity;
                ids[entity] = ghost.ghostId;
            }
            // Each listed component is copied whole, every frame, into the client's entity. The
            // real package sends only the [GhostField] fields of components that have serializers,
            // and clients interpolate or predict those values.
            var replicated = new HashSet<Type> { typeof(LocalTransform), typeof(Physics.PhysicsVelocity), typeof(GhostInstance), typeof(GhostOwner) };
            var collection = Manager.CreateEntityQuery(typeof(GhostComponentSerializerCollectionData));
            if (!collection.IsEmpty)
                replicated.UnionWith(collection.GetSingleton<GhostComponentSerializerCollectionData>().Serializers.Select(s => s.ComponentType.Type));
            foreach (var link in Links.ToArray())
                if (Manager.Exists(link.Local) && Manager.HasComponent<NetworkStreamInGame>(link.Local))
                    link.Peer.ApplyGhosts(this, ids, replicated, link.NetworkId);
        }

        /// <summary>
        /// Client side of SendGhosts: despawns the ghosts the server lost, spawns the new ones from this
        /// world's prefabs, then sets their replicated components and buffers with Entity fields mapped.
        /// </summary>
        private void ApplyGhosts(NetPeer server, Dictionary<Entity, int> ids, HashSet<Type> replicated, int ownId)
        {
            var source = server.Manager;
            foreach (var id in Ghosts.Keys.Where(id => !server.Ghosts.ContainsKey(id)).ToArray())
            {
                if (Manager.Exists(Ghosts[id]))
                    Manager.DestroyEntity(Ghosts[id]);
                Ghosts.Remove(id);
            }
            var spawned = new HashSet<Entity>();
            foreach (var (id, ghost) in server.Ghosts.OrderBy(p => p.Key))
            {
                if (Ghosts.ContainsKey(id))
                    continue;
                int ghostType = source.GetComponentData<GhostInstance>(ghost).ghostType;
                var prefab = Manager.AllEntities().FirstOrDefault(e => Manager.Has(e, typeof(Prefab))
                    && Manager.Has(e, typeof(GhostInstance)) && Manager.GetComponentData<GhostInstance>(e).ghostType == ghostType);
                if (prefab != Entity.Null)
                    spawned.Add(Ghosts[id] = Manager.Instantiate(prefab));
            }
            Entity Map(Entity e) => ids.TryGetValue(e, out var id) && Ghosts.TryGetValue(id, out var mine) && Manager.Exists(mine) ? mine : Entity.Null;
            foreach (var (id, ghost) in server.Ghosts)
            {
                if (!Ghosts.TryGetValue(id, out var mine) || !Manager.Exists(mine))
                    continue;
                var from = source.Data(ghost);
                var to = Manager.Data(mine);
                bool isNew = spawned.Contains(mine);
                foreach (var type in from.Components.Keys.Where(replicated.Contains))
                    if (isNew || to.Components.ContainsKey(type))
                        Manager.SetBoxed(mine, type, EntityFields.Remap(source.GetBoxed(ghost, type), Map));
                foreach (var (type, list) in from.Buffers)
                    if (type != typeof(LinkedEntityGroup) && !(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(InputBufferData<>))
                        && (isNew || to.Buffers.ContainsKey(type)))
                        to.Buffers[type] = TypeOps.Of(type).NewList(list.Cast<object>().Select(x => EntityFields.Remap(x, Map)).ToArray());
                if (to.Components.ContainsKey(typeof(GhostOwner)) && Manager.GetComponentData<GhostOwner>(mine).NetworkId == ownId)
                    Manager.AddComponent<GhostOwnerIsLocal>(mine);
                else
                    Manager.RemoveComponent<GhostOwnerIsLocal>(mine);
            }
        }

        /// <summary>Client: the input components of its local ghosts go to the server's same ghosts.</summary>
        public void SendInputs()
        {
            foreach (var link in Links)
                foreach (var mine in Manager.CreateEntityQuery(typeof(GhostOwnerIsLocal), typeof(GhostInstance)).Snapshot())
                {
                    if (!link.Peer.Ghosts.TryGetValue(Manager.GetComponentData<GhostInstance>(mine).ghostId, out var ghost) || !link.Peer.Manager.Exists(ghost))
                        continue;
                    // The server ghost gets the client's current input values at the end of the
                    // client's frame, with no tick stamp, buffering or delay as in the real
                    // command stream. The server therefore sees only the latest value, and the
                    // IInputEventHelper methods are never called.
                    foreach (var type in Manager.Data(mine).Components.Keys.Where(typeof(IInputComponentData).IsAssignableFrom))
                        link.Peer.Manager.SetBoxed(ghost, type, Manager.GetBoxed(mine, type));
                }
        }
    }
}
