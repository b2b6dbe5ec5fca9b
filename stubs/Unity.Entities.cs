// Plain stand-in for the engine's Entities package (Unity.Entities, with .Internal and
// .CodeGeneratedRegistry, Unity.Transforms and Unity.Scenes): worlds that create and update the game's
// systems, entities whose components live at fixed addresses, queries, command buffers, SystemAPI and
// the chunk access of the decompiled code (a chunk here is one entity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Unity.Burst.Intrinsics;
using Unity.Collections;
using Unity.Entities.Internal;
using Unity.Jobs;
using Unity.Mathematics;

namespace Unity.Entities
{
    public interface IComponentData { }
    public interface IBufferElementData { }

    public interface ISystem
    {
        void OnCreate(ref SystemState state) { }
        void OnUpdate(ref SystemState state) { }
        void OnDestroy(ref SystemState state) { }
    }

    public interface IJobEntity { }

    public interface IJobChunk
    {
        void Execute(in ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in v128 chunkEnabledMask);
    }

    /// <summary>A type that SystemAPI.Query can hand out for each matching entity.</summary>
    public interface IQueryTypeParameter<TSelf>
    {
        static abstract Type ComponentType { get; }
        static abstract TSelf Create(EntityManager manager, Entity entity);
    }

    [Flags]
    public enum WorldSystemFilterFlags : uint
    {
        Default = 1,
        LocalSimulation = 1 << 8,
        ServerSimulation = 1 << 9,
        ClientSimulation = 1 << 10,
        ThinClientSimulation = 1 << 11,
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class WorldSystemFilterAttribute : Attribute
    {
        public readonly WorldSystemFilterFlags FilterFlags;
        /// <summary>
        /// childDefaultFlags is dropped, so a system inside a group never inherits a default filter
        /// from that group as it does in Unity. Here only the system's own attribute counts.
        /// </summary>
        public WorldSystemFilterAttribute(WorldSystemFilterFlags flags, WorldSystemFilterFlags childDefaultFlags = WorldSystemFilterFlags.Default) { FilterFlags = flags; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class UpdateInGroupAttribute : Attribute
    {
        public readonly Type GroupType;
        public bool OrderFirst;
        public bool OrderLast;
        public UpdateInGroupAttribute(Type groupType) { GroupType = groupType; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public class UpdateBeforeAttribute : Attribute
    {
        public readonly Type SystemType;
        public UpdateBeforeAttribute(Type systemType) { SystemType = systemType; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public class UpdateAfterAttribute : Attribute
    {
        public readonly Type SystemType;
        public UpdateAfterAttribute(Type systemType) { SystemType = systemType; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public class CreateAfterAttribute : Attribute
    {
        /// <summary>
        /// Both creation-order attributes are ignored. CreateSystems decides the order instead:
        /// groups first, then the other systems by full name. Unity orders creation by these
        /// attributes.
        /// </summary>
        public CreateAfterAttribute(Type systemType) { }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public class CreateBeforeAttribute : Attribute
    {
        public CreateBeforeAttribute(Type systemType) { }
    }

    /// <summary>
    /// Nothing in this stub reads this attribute, so a marked system still updates when its queries
    /// match nothing. In Unity such a system skips its update then.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class RequireMatchingQueriesForUpdateAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class BakingVersionAttribute : Attribute
    {
        public BakingVersionAttribute(bool excludeFromBaking) { }
    }

    public static class SystemBaseDelegates
    {
        public delegate void Function(IntPtr systemPtr, IntPtr state);
    }

    public struct Entity : IEquatable<Entity>
    {
        public int Index;
        public int Version;

        public static Entity Null => default;

        public static bool operator ==(Entity a, Entity b) => a.Index == b.Index && a.Version == b.Version;
        public static bool operator !=(Entity a, Entity b) => !(a == b);
        public bool Equals(Entity other) => this == other;
        public override bool Equals(object obj) => obj is Entity other && this == other;
        public override int GetHashCode() => Index * 397 ^ Version;
        public override string ToString() => this == Null ? "Entity.Null" : $"Entity({Index}:{Version})";
    }

    // Tags the engine puts on entities; Simulate counts as present on every entity.
    public struct Prefab : IComponentData { }
    public struct Disabled : IComponentData { }
    public struct Simulate : IComponentData { }

    public struct LinkedEntityGroup : IBufferElementData
    {
        public Entity Value;
    }

    public struct ComponentType
    {
        public Type Type;

        public static ComponentType ReadWrite<T>() => new ComponentType { Type = typeof(T) };
        public static implicit operator ComponentType(Type type) => new ComponentType { Type = type };
    }

    public readonly struct TimeData
    {
        public readonly double ElapsedTime;
        public readonly float DeltaTime;

        public TimeData(double elapsedTime, float deltaTime)
        {
            ElapsedTime = elapsedTime;
            DeltaTime = deltaTime;
        }
    }

    /// <summary>Per-type raw access, so that the stand-in can copy components it only knows by Type.</summary>
    internal abstract unsafe class TypeOps
    {
        private static readonly Dictionary<Type, TypeOps> _cache = new Dictionary<Type, TypeOps>();

        public abstract int Size { get; }
        public abstract object Read(void* source);
        public abstract void Write(void* destination, object value);
        public abstract IList NewList(IEnumerable items);

        public static TypeOps Of(Type type)
        {
            lock (_cache)
            {
                if (!_cache.TryGetValue(type, out var ops))
                    _cache[type] = ops = (TypeOps)Activator.CreateInstance(typeof(TypeOps<>).MakeGenericType(type));
                return ops;
            }
        }
    }

    internal sealed unsafe class TypeOps<T> : TypeOps where T : unmanaged
    {
        public override int Size => sizeof(T);
        public override object Read(void* source) => *(T*)source;
        public override void Write(void* destination, object value) => *(T*)destination = (T)value;
        public override IList NewList(IEnumerable items) => items == null ? new List<T>() : new List<T>(items.Cast<T>());
    }

    /// <summary>Finds and replaces the Entity fields of a value, as command buffers and ghosts need.</summary>
    internal static class EntityFields
    {
        private static readonly Dictionary<Type, FieldInfo[]> _cache = new Dictionary<Type, FieldInfo[]>();

        private static FieldInfo[] Of(Type type)
        {
            lock (_cache)
            {
                if (!_cache.TryGetValue(type, out var fields))
                    _cache[type] = fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(f => f.FieldType == typeof(Entity)).ToArray();
                return fields;
            }
        }

        public static object Remap(object boxed, Func<Entity, Entity> map)
        {
            foreach (var field in Of(boxed.GetType()))
                field.SetValue(boxed, map((Entity)field.GetValue(boxed)));
            return boxed;
        }

        public static T Remap<T>(T value, Func<Entity, Entity> map) => Of(typeof(T)).Length == 0 ? value : (T)Remap((object)value, map);
    }

    internal sealed class EntityData
    {
        public int Version = 1;
        public bool Alive;
        public string Name = "";
        public readonly Dictionary<Type, IntPtr> Components = new Dictionary<Type, IntPtr>();
        public readonly Dictionary<Type, IList> Buffers = new Dictionary<Type, IList>();
        public readonly Dictionary<Type, object> Objects = new Dictionary<Type, object>();

        public bool Has(Type type) => type == typeof(Simulate) || Components.ContainsKey(type) || Buffers.ContainsKey(type) || Objects.ContainsKey(type);
    }

    public sealed unsafe class EntityManager
    {
        private readonly List<EntityData> _slots = new List<EntityData> { new EntityData() };
        private readonly Stack<int> _free = new Stack<int>();

        public World World { get; }

        internal EntityManager(World world) { World = world; }

        internal IEnumerable<Entity> AllEntities()
        {
            for (int i = 1; i < _slots.Count; i++)
                if (_slots[i].Alive)
                    yield return new Entity { Index = i, Version = _slots[i].Version };
        }

        internal EntityData Data(Entity entity)
        {
            if (!Exists(entity))
                throw new ArgumentException($"{entity} does not exist in world {World.Name}");
            return _slots[entity.Index];
        }

        public bool Exists(Entity entity) =>
            entity.Index > 0 && entity.Index < _slots.Count && _slots[entity.Index].Alive && _slots[entity.Index].Version == entity.Version;

        public Entity CreateEntity(params ComponentType[] types)
        {
            int index;
            if (_free.Count > 0)
                index = _free.Pop();
            else
            {
                index = _slots.Count;
                _slots.Add(new EntityData());
            }
            _slots[index].Alive = true;
            var entity = new Entity { Index = index, Version = _slots[index].Version };
            foreach (var type in types)
                AddType(entity, type.Type);
            return entity;
        }

        public void DestroyEntity(Entity entity)
        {
            var data = Data(entity);
            if (data.Buffers.TryGetValue(typeof(LinkedEntityGroup), out var linked))
                foreach (LinkedEntityGroup member in linked.Cast<LinkedEntityGroup>().ToArray())
                    if (member.Value != entity && Exists(member.Value))
                        DestroyEntity(member.Value);
            foreach (var pointer in data.Components.Values)
                NativeMemory.Free((void*)pointer);
            foreach (var companion in data.Objects.Values)
                if (companion is UnityEngine.Component component)
                    UnityEngine.Object.Destroy(component.gameObject);
            data.Components.Clear();
            data.Buffers.Clear();
            data.Objects.Clear();
            data.Alive = false;
            data.Version++;
            data.Name = "";
            _free.Push(entity.Index);
        }

        /// <summary>
        /// Only this one entity is copied, with its LinkedEntityGroup buffer as it stands, so the
        /// copy's list still names the prefab's members. Unity instantiates every member of that
        /// group and points the copy's references at the new members.
        /// </summary>
        public Entity Instantiate(Entity prefab)
        {
            var source = Data(prefab);
            var copy = CreateEntity();
            var data = _slots[copy.Index];
            foreach (var pair in source.Components)
                if (pair.Key != typeof(Prefab))
                    NativeMemory.Copy((void*)pair.Value, AddRaw(copy, pair.Key), (nuint)TypeOps.Of(pair.Key).Size);
            foreach (var pair in source.Buffers)
                data.Buffers[pair.Key] = TypeOps.Of(pair.Key).NewList(pair.Value);
            foreach (var pair in source.Objects)
                data.Objects[pair.Key] = pair.Value is UnityEngine.Object original ? UnityEngine.Object.Instantiate(original) : pair.Value;
            data.Name = source.Name;
            return copy;
        }

        internal void* AddRaw(Entity entity, Type type)
        {
            var data = Data(entity);
            if (!data.Components.TryGetValue(type, out var pointer))
                data.Components[type] = pointer = (IntPtr)NativeMemory.AllocZeroed((nuint)TypeOps.Of(type).Size);
            return (void*)pointer;
        }

        internal void* Pointer(Entity entity, Type type)
        {
            if (!Data(entity).Components.TryGetValue(type, out var pointer))
                throw new ArgumentException($"{entity} has no component {type.Name}");
            return (void*)pointer;
        }

        internal void AddType(Entity entity, Type type)
        {
            if (typeof(IBufferElementData).IsAssignableFrom(type))
            {
                var data = Data(entity);
                if (!data.Buffers.ContainsKey(type))
                    data.Buffers[type] = TypeOps.Of(type).NewList(null);
            }
            else
                AddRaw(entity, type);
        }

        internal bool Has(Entity entity, Type type) => Exists(entity) && _slots[entity.Index].Has(type);

        internal object GetBoxed(Entity entity, Type type) => TypeOps.Of(type).Read(Pointer(entity, type));

        internal void SetBoxed(Entity entity, Type type, object value) => TypeOps.Of(type).Write(AddRaw(entity, type), value);

        internal void RemoveType(Entity entity, Type type)
        {
            var data = Data(entity);
            if (data.Components.Remove(type, out var pointer))
                NativeMemory.Free((void*)pointer);
            data.Buffers.Remove(type);
            data.Objects.Remove(type);
        }

        public bool AddComponent<T>(Entity entity) where T : unmanaged
        {
            bool had = HasComponent<T>(entity);
            AddType(entity, typeof(T));
            return !had;
        }

        public bool AddComponentData<T>(Entity entity, T value) where T : unmanaged, IComponentData
        {
            bool had = HasComponent<T>(entity);
            *(T*)AddRaw(entity, typeof(T)) = value;
            return !had;
        }

        public T GetComponentData<T>(Entity entity) where T : unmanaged, IComponentData => *(T*)Pointer(entity, typeof(T));

        public void SetComponentData<T>(Entity entity, T value) where T : unmanaged, IComponentData => *(T*)Pointer(entity, typeof(T)) = value;

        public bool HasComponent<T>(Entity entity) => Has(entity, typeof(T));

        public bool RemoveComponent<T>(Entity entity)
        {
            bool had = HasComponent<T>(entity);
            if (Exists(entity))
                RemoveType(entity, typeof(T));
            return had;
        }

        public DynamicBuffer<T> AddBuffer<T>(Entity entity) where T : unmanaged, IBufferElementData
        {
            Data(entity).Buffers[typeof(T)] = new List<T>();
            return GetBuffer<T>(entity);
        }

        public DynamicBuffer<T> GetBuffer<T>(Entity entity, bool isReadOnly = false) where T : unmanaged, IBufferElementData
        {
            if (!Data(entity).Buffers.TryGetValue(typeof(T), out var list))
                throw new ArgumentException($"{entity} has no buffer {typeof(T).Name}");
            return new DynamicBuffer<T>((List<T>)list);
        }

        public bool HasBuffer<T>(Entity entity) where T : unmanaged, IBufferElementData => Has(entity, typeof(T));

        public void AddComponentObject(Entity entity, object componentData) => Data(entity).Objects[componentData.GetType()] = componentData;

        public T GetComponentObject<T>(Entity entity) => (T)Data(entity).Objects[typeof(T)];

        public void SetName(Entity entity, string name) => Data(entity).Name = name;

        public EntityQuery CreateEntityQuery(params ComponentType[] types) => new EntityQuery(this, types.Select(t => t.Type), null, null);

        public EntityQuery CreateEntityQuery(EntityQueryBuilder builder) => new EntityQuery(this, builder.All, builder.Any, builder.None);

        /// <summary>
        /// Both methods are empty because jobs in this stub run as soon as they are scheduled, so
        /// there is never one to wait for. Unity's versions block until jobs touching the type have
        /// finished.
        /// </summary>
        public void CompleteDependencyBeforeRO<T>() { }
        public void CompleteDependencyBeforeRW<T>() { }
    }

    public struct EntityQueryMask { }

    public sealed class EntityQuery : IDisposable
    {
        private readonly EntityManager _manager;
        private readonly Type[] _all;
        private readonly Type[] _any;
        private readonly Type[] _none;

        internal EntityQuery(EntityManager manager, IEnumerable<Type> all, IEnumerable<Type> any, IEnumerable<Type> none)
        {
            _manager = manager;
            _all = all?.ToArray() ?? Array.Empty<Type>();
            _any = any?.ToArray() ?? Array.Empty<Type>();
            _none = none?.ToArray() ?? Array.Empty<Type>();
        }

        internal bool Matches(Entity entity)
        {
            if (!_manager.Exists(entity))
                return false;
            var data = _manager.Data(entity);
            if ((data.Has(typeof(Prefab)) && !_all.Contains(typeof(Prefab))) || (data.Has(typeof(Disabled)) && !_all.Contains(typeof(Disabled))))
                return false;
            return _all.All(data.Has) && !_none.Any(data.Has) && (_any.Length == 0 || _any.Any(data.Has));
        }

        /// <summary>
        /// Matches are listed in increasing entity index. Unity walks archetype chunks, so its
        /// visiting order is not this one.
        /// </summary>
        internal List<Entity> Snapshot() => _manager.AllEntities().Where(Matches).ToList();

        public bool IsEmpty => !_manager.AllEntities().Any(Matches);
        public bool IsEmptyIgnoreFilter => IsEmpty;

        public int CalculateEntityCount() => Snapshot().Count;

        public NativeArray<Entity> ToEntityArray(Allocator allocator) => new NativeArray<Entity>(Snapshot().ToArray(), allocator);

        public Entity GetSingletonEntity()
        {
            var matches = Snapshot();
            if (matches.Count != 1)
                throw new InvalidOperationException($"A singleton query matched {matches.Count} entities, not exactly one");
            return matches[0];
        }

        public unsafe RefRW<T> GetSingletonRW<T>() where T : unmanaged, IComponentData => new RefRW<T>((T*)_manager.Pointer(GetSingletonEntity(), typeof(T)));

        public T GetSingleton<T>() where T : unmanaged, IComponentData => GetSingletonRW<T>().ValueRO;

        public void Dispose() { }
    }

    public sealed class EntityQueryBuilder : IDisposable
    {
        internal readonly List<Type> All = new List<Type>();
        internal readonly List<Type> Any = new List<Type>();
        internal readonly List<Type> None = new List<Type>();

        public EntityQueryBuilder(Allocator allocator) { }

        public EntityQueryBuilder WithAll<T1>() { All.Add(typeof(T1)); return this; }
        public EntityQueryBuilder WithAll<T1, T2>() { All.Add(typeof(T1)); All.Add(typeof(T2)); return this; }
        public EntityQueryBuilder WithAllRW<T1>() => WithAll<T1>();
        public EntityQueryBuilder WithAny<T1, T2>() { Any.Add(typeof(T1)); Any.Add(typeof(T2)); return this; }
        public EntityQueryBuilder WithNone<T1>() { None.Add(typeof(T1)); return this; }

        public EntityQuery Build(ref SystemState state) => state.EntityManager.CreateEntityQuery(this);

        /// <summary>The SystemAPI.QueryBuilder form: builds against the running system's world.</summary>
        public EntityQuery Build() => SystemAPI.State.EntityManager.CreateEntityQuery(this);

        public void Reset()
        {
            All.Clear();
            Any.Clear();
            None.Clear();
        }

        public void Dispose() { }
    }

    public unsafe readonly struct RefRO<T> : IQueryTypeParameter<RefRO<T>> where T : unmanaged
    {
        private readonly T* _pointer;
        internal RefRO(T* pointer) { _pointer = pointer; }
        /// <summary>
        /// The pointer stays valid through structural changes to other components. Each component
        /// has its own block, freed only when that component is removed or the entity is destroyed.
        /// In Unity, adding or removing components can move chunk data and invalidate such a
        /// reference.
        /// </summary>
        public ref readonly T ValueRO => ref *_pointer;

        static Type IQueryTypeParameter<RefRO<T>>.ComponentType => typeof(T);
        static RefRO<T> IQueryTypeParameter<RefRO<T>>.Create(EntityManager manager, Entity entity) => new RefRO<T>((T*)manager.Pointer(entity, typeof(T)));
    }

    public unsafe readonly struct RefRW<T> : IQueryTypeParameter<RefRW<T>> where T : unmanaged
    {
        private readonly T* _pointer;
        internal RefRW(T* pointer) { _pointer = pointer; }
        public ref readonly T ValueRO => ref *_pointer;
        public ref T ValueRW => ref *_pointer;

        static Type IQueryTypeParameter<RefRW<T>>.ComponentType => typeof(T);
        static RefRW<T> IQueryTypeParameter<RefRW<T>>.Create(EntityManager manager, Entity entity) => new RefRW<T>((T*)manager.Pointer(entity, typeof(T)));
    }

    public struct DynamicBuffer<T> : IEnumerable<T> where T : unmanaged
    {
        internal readonly List<T> List;
        internal DynamicBuffer(List<T> list) { List = list; }

        public int Length => List.Count;
        public bool IsEmpty => List.Count == 0;
        public T this[int index] { get => List[index]; set => List[index] = value; }
        public ref T ElementAt(int index) => ref CollectionsMarshal.AsSpan(List)[index];
        public int Add(T element)
        {
            List.Add(element);
            return List.Count - 1;
        }
        public void RemoveAt(int index) => List.RemoveAt(index);
        public void Clear() => List.Clear();
        public NativeArray<T> ToNativeArray(Allocator allocator) => new NativeArray<T>(List.ToArray(), allocator);
        public List<T>.Enumerator GetEnumerator() => List.GetEnumerator();
        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public struct BufferLookup<T> where T : unmanaged, IBufferElementData
    {
        private EntityManager _manager;
        internal BufferLookup(EntityManager manager) { _manager = manager; }

        public DynamicBuffer<T> this[Entity entity] => _manager.GetBuffer<T>(entity);
        public bool HasBuffer(Entity entity) => _manager.HasBuffer<T>(entity);
        public void Update(SystemBase system) => _manager = system.EntityManager;
        public void Update(ref SystemState state) => _manager = state.EntityManager;
    }

    public struct ComponentTypeHandle<T> where T : unmanaged
    {
        /// <summary>
        /// The handle holds nothing and Update does nothing, because the chunk access below finds
        /// components by type alone. A Unity handle must be updated each frame before use.
        /// </summary>
        public void Update(ref SystemState state) { }
    }

    public struct ArchetypeChunk
    {
        internal EntityManager Manager;
        internal Entity Entity;
        /// <summary>
        /// Each chunk here is a single entity. Unity chunks hold many entities of one archetype.
        /// </summary>
        public int Count => 1;
    }

    public struct WorldUnmanaged
    {
        internal World World;
        public TimeData Time => World.Time;
        public SystemState GetExistingSystemState<T>() => World.SystemStates.First(s => s.SystemType == typeof(T));
    }

    public sealed class SystemState
    {
        internal readonly World OwnerWorld;
        internal readonly Type SystemType;
        internal object Instance;
        private readonly List<EntityQuery> _required = new List<EntityQuery>();
        private readonly List<EntityQuery> _requiredAny = new List<EntityQuery>();

        internal SystemState(World world, Type systemType)
        {
            OwnerWorld = world;
            SystemType = systemType;
        }

        public bool Enabled { get; set; } = true;
        public JobHandle Dependency { get; set; }
        public World World => OwnerWorld;
        public EntityManager EntityManager => OwnerWorld.EntityManager;
        public WorldUnmanaged WorldUnmanaged => OwnerWorld.Unmanaged;

        public void RequireForUpdate<T>() => _required.Add(EntityManager.CreateEntityQuery(typeof(T)));
        public void RequireForUpdate(EntityQuery query) => _required.Add(query);
        public void RequireAnyForUpdate(params EntityQuery[] queries) => _requiredAny.AddRange(queries);

        public ComponentTypeHandle<T> GetComponentTypeHandle<T>(bool isReadOnly = false) where T : unmanaged => default;

        internal bool ShouldUpdate() => Enabled && _required.All(q => !q.IsEmpty) && (_requiredAny.Count == 0 || _requiredAny.Any(q => !q.IsEmpty));

        /// <summary>Runs a system callback with this state as the one SystemAPI answers for.</summary>
        internal void Run(Action action)
        {
            var previous = SystemAPI.Current;
            SystemAPI.Current = this;
            try { action(); }
            finally { SystemAPI.Current = previous; }
        }
    }

    public abstract class ComponentSystemBase
    {
        internal SystemState State;

        public World World => State.World;
        public EntityManager EntityManager => State.EntityManager;
        public bool Enabled { get => State.Enabled; set => State.Enabled = value; }
        public ref SystemState CheckedStateRef => ref State;

        protected virtual void OnCreateForCompiler() { }
        protected virtual void OnCreate() { }
        protected virtual void OnUpdate() { }
        protected virtual void OnDestroy() { }

        internal void Create()
        {
            State.Run(OnCreateForCompiler);
            State.Run(OnCreate);
        }

        internal void Update()
        {
            if (State.ShouldUpdate())
                State.Run(OnUpdate);
        }

        internal void Destroy() => State.Run(OnDestroy);

        protected void RequireForUpdate<T>() => State.RequireForUpdate<T>();
        protected void RequireAnyForUpdate(params EntityQuery[] queries) => State.RequireAnyForUpdate(queries);
    }

    public abstract class SystemBase : ComponentSystemBase
    {
        protected JobHandle Dependency { get => State.Dependency; set => State.Dependency = value; }

        public void CompleteDependency() => Dependency.Complete();

        protected T GetComponent<T>(Entity entity) where T : unmanaged, IComponentData => EntityManager.GetComponentData<T>(entity);
        protected DynamicBuffer<T> GetBuffer<T>(Entity entity, bool isReadOnly = false) where T : unmanaged, IBufferElementData => EntityManager.GetBuffer<T>(entity, isReadOnly);
        protected BufferLookup<T> GetBufferLookup<T>(bool isReadOnly = false) where T : unmanaged, IBufferElementData => new BufferLookup<T>(EntityManager);
    }

    /// <summary>A system that updates its child systems in their sorted order.</summary>
    public class ComponentSystemGroup : SystemBase
    {
        internal readonly List<SystemState> Children = new List<SystemState>();

        protected override void OnUpdate()
        {
            foreach (var child in Children.ToArray())
                World.UpdateSystem(child);
        }
    }

    public class SimulationSystemGroup : ComponentSystemGroup { }

    /// <summary>
    /// This group updates once per World.Update, like any other group. Unity's fixed-step group
    /// runs its members zero or more times per frame at a fixed rate.
    /// </summary>
    [UpdateInGroup(typeof(SimulationSystemGroup), OrderFirst = true)]
    [UpdateAfter(typeof(NetCode.PredictedSimulationSystemGroup))]
    public class FixedStepSimulationSystemGroup : ComponentSystemGroup { }

    [UpdateInGroup(typeof(SimulationSystemGroup), OrderLast = true)]
    public class LateSimulationSystemGroup : ComponentSystemGroup { }

    public sealed class World : IDisposable
    {
        private static readonly List<World> _all = new List<World>();
        public static IReadOnlyList<World> All => _all;
        public static World DefaultGameObjectInjectionWorld { get; set; }

        internal readonly WorldSystemFilterFlags Kind;
        internal readonly List<SystemState> SystemStates = new List<SystemState>();
        private readonly SystemState _root;

        public string Name { get; }
        public EntityManager EntityManager { get; }
        public TimeData Time { get; private set; }
        public WorldUnmanaged Unmanaged => new WorldUnmanaged { World = this };
        internal bool IsCreated => _all.Contains(this);

        internal World(string name, WorldSystemFilterFlags kind)
        {
            Name = name;
            Kind = kind;
            EntityManager = new EntityManager(this);
            _all.Add(this);
            _root = CreateSystems();
        }

        /// <summary>Advances the time by a fixed 1/60 s and updates the simulation group once.</summary>
        public void Update()
        {
            // Unity's World.Update also runs the initialization and presentation groups, and there
            // the world time follows real frame time instead of a fixed step. Here, after 60 calls
            // ElapsedTime is 1.0, up to floating-point rounding.
            Time = new TimeData(Time.ElapsedTime + 1.0 / 60.0, 1f / 60f);
            UpdateSystem(_root);
        }

        internal void UpdateSystem(SystemState state)
        {
            if (state.Instance is ComponentSystemBase managed)
                managed.Update();
            else if (state.ShouldUpdate())
                state.Run(() => ((ISystem)state.Instance).OnUpdate(ref state));
        }

        public void Dispose()
        {
            foreach (var each in SystemStates.AsEnumerable().Reverse())
            {
                var state = each;
                if (state.Instance is ComponentSystemBase managed)
                    managed.Destroy();
                else
                    state.Run(() => ((ISystem)state.Instance).OnDestroy(ref state));
            }
            foreach (var entity in EntityManager.AllEntities().ToArray())
                if (EntityManager.Exists(entity))
                    EntityManager.DestroyEntity(entity);
            _all.Remove(this);
            if (DefaultGameObjectInjectionWorld == this)
                DefaultGameObjectInjectionWorld = null;
        }

        private bool Accepts(Type type)
        {
            var filter = type.GetCustomAttribute<WorldSystemFilterAttribute>();
            return filter == null || (filter.FilterFlags & (WorldSystemFilterFlags.Default | Kind)) != 0;
        }

        private static bool IsSystem(Type type) =>
            !type.IsAbstract && !type.IsGenericTypeDefinition && !type.ContainsGenericParameters
            && type != typeof(ComponentSystemGroup) && type != typeof(SimulationSystemGroup)
            && (typeof(ComponentSystemBase).IsAssignableFrom(type) || (type.IsValueType && typeof(ISystem).IsAssignableFrom(type)));

        private static Type GroupOf(Type type) => type.GetCustomAttribute<UpdateInGroupAttribute>()?.GroupType ?? typeof(SimulationSystemGroup);

        /// <summary>
        /// Creates every system of the stand-in and of the game's assembly that this world's kind
        /// accepts, groups before their members, and sorts each group's members.
        /// </summary>
        private SystemState CreateSystems()
        {
            var game = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Assembly-CSharp")
                ?? Assembly.Load("Assembly-CSharp");
            var types = typeof(World).Assembly.GetTypes().Concat(game.GetTypes()).Where(t => IsSystem(t) && Accepts(t)).ToList();
            var states = new Dictionary<Type, SystemState>();
            var root = Create(typeof(SimulationSystemGroup), states);
            var groups = types.Where(t => typeof(ComponentSystemGroup).IsAssignableFrom(t)).ToList();
            while (groups.Count > 0)
            {
                var ready = groups.First(g => states.ContainsKey(GroupOf(g)) || !groups.Contains(GroupOf(g)));
                groups.Remove(ready);
                Create(ready, states);
            }
            foreach (var type in types.Where(t => !states.ContainsKey(t)).OrderBy(t => t.FullName))
                Create(type, states);
            foreach (var state in SystemStates)
                if (state.Instance is ComponentSystemGroup group)
                    Sort(group.Children);
            return root;
        }

        private SystemState Create(Type type, Dictionary<Type, SystemState> states)
        {
            var state = new SystemState(this, type);
            states[type] = state;
            SystemStates.Add(state);
            if (type != typeof(SimulationSystemGroup))
                ((ComponentSystemGroup)(states.TryGetValue(GroupOf(type), out var parent) ? parent : states[typeof(SimulationSystemGroup)]).Instance).Children.Add(state);
            if (type.IsValueType)
            {
                state.Instance = Activator.CreateInstance(type);
                state.Run(() => ((ISystem)state.Instance).OnCreate(ref state));
            }
            else
            {
                var system = (ComponentSystemBase)Activator.CreateInstance(type, true);
                system.State = state;
                state.Instance = system;
                system.Create();
            }
            return state;
        }

        /// <summary>OrderFirst members, then the rest, then OrderLast ones; UpdateBefore/UpdateAfter among siblings.</summary>
        private static void Sort(List<SystemState> children)
        {
            int Band(Type t) => t.GetCustomAttribute<UpdateInGroupAttribute>() is { } a ? (a.OrderFirst ? 0 : a.OrderLast ? 2 : 1) : 1;
            var pending = children.OrderBy(c => Band(c.SystemType)).ThenBy(c => c.SystemType.FullName).ToList();
            var after = pending.ToDictionary(c => c.SystemType, c => new HashSet<Type>());
            foreach (var child in pending)
            {
                foreach (var a in child.SystemType.GetCustomAttributes<UpdateAfterAttribute>())
                    if (after.ContainsKey(a.SystemType) && Band(a.SystemType) == Band(child.SystemType))
                        after[child.SystemType].Add(a.SystemType);
                foreach (var b in child.SystemType.GetCustomAttributes<UpdateBeforeAttribute>())
                    if (after.ContainsKey(b.SystemType) && Band(b.SystemType) == Band(child.SystemType))
                        after[b.SystemType].Add(child.SystemType);
            }
            children.Clear();
            while (pending.Count > 0)
            {
                // When no pending system has all its predecessors placed, the first pending one
                // goes next. This breaks an UpdateBefore/UpdateAfter cycle quietly, where Unity
                // reports an error. Constraints naming a system in another band or outside this
                // group were already skipped above.
                var next = pending.FirstOrDefault(c => after[c.SystemType].All(t => children.Any(d => d.SystemType == t))) ?? pending[0];
                pending.Remove(next);
                children.Add(next);
            }
        }
    }

    public sealed class EntityCommandBuffer : IDisposable
    {
        private readonly List<Action<EntityManager>> _commands = new List<Action<EntityManager>>();
        private readonly Dictionary<Entity, Entity> _created = new Dictionary<Entity, Entity>();

        public EntityCommandBuffer(Allocator allocator) { }

        private Entity Placeholder() => new Entity { Index = -1 - _created.Count - _commands.Count, Version = -1 };

        private Entity Map(Entity entity) => entity.Version == -1 && _created.TryGetValue(entity, out var real) ? real : entity;

        private T MapFields<T>(T value) => EntityFields.Remap(value, Map);

        public Entity CreateEntity()
        {
            var placeholder = Placeholder();
            _commands.Add(m => _created[placeholder] = m.CreateEntity());
            return placeholder;
        }

        public Entity Instantiate(Entity prefab)
        {
            var placeholder = Placeholder();
            _commands.Add(m => _created[placeholder] = m.Instantiate(Map(prefab)));
            return placeholder;
        }

        public void DestroyEntity(Entity entity) => _commands.Add(m =>
        {
            if (m.Exists(Map(entity)))
                m.DestroyEntity(Map(entity));
        });

        public void AddComponent<T>(Entity entity, T component) where T : unmanaged, IComponentData =>
            _commands.Add(m => m.AddComponentData(Map(entity), MapFields(component)));

        public void AddComponent<T>(Entity entity) where T : unmanaged, IComponentData => _commands.Add(m => m.AddComponent<T>(Map(entity)));

        public void SetComponent<T>(Entity entity, T component) where T : unmanaged, IComponentData =>
            _commands.Add(m => m.SetComponentData(Map(entity), MapFields(component)));

        public void RemoveComponent<T>(Entity entity) where T : unmanaged, IComponentData => _commands.Add(m => m.RemoveComponent<T>(Map(entity)));

        public DynamicBuffer<T> AddBuffer<T>(Entity entity) where T : unmanaged, IBufferElementData
        {
            var buffer = new DynamicBuffer<T>(new List<T>());
            _commands.Add(m =>
            {
                var target = m.AddBuffer<T>(Map(entity));
                foreach (var element in buffer)
                    target.Add(MapFields(element));
            });
            return buffer;
        }

        public void AppendToBuffer<T>(Entity entity, T element) where T : unmanaged, IBufferElementData =>
            _commands.Add(m => m.GetBuffer<T>(Map(entity)).Add(MapFields(element)));

        public void SetName(Entity entity, string name) => _commands.Add(m => m.SetName(Map(entity), name));

        /// <summary>
        /// Commands run in recorded order, and nothing prevents a second Playback, which would run
        /// them all again and create fresh entities. Unity's default command buffer throws on a
        /// second playback.
        /// </summary>
        public void Playback(EntityManager manager)
        {
            foreach (var command in _commands)
                command(manager);
        }

        public void Dispose() { }
    }

    public static class SystemAPI
    {
        [ThreadStatic] internal static SystemState Current;

        internal static SystemState State => Current ?? throw new InvalidOperationException("SystemAPI is only usable while a system runs");
        private static EntityManager Manager => State.EntityManager;

        public static TimeData Time => State.World.Time;

        public static QueryEnumerable<T1> Query<T1>() where T1 : IQueryTypeParameter<T1> => new QueryEnumerable<T1>(Manager);
        public static QueryEnumerable<T1, T2> Query<T1, T2>() where T1 : IQueryTypeParameter<T1> where T2 : IQueryTypeParameter<T2> => new QueryEnumerable<T1, T2>(Manager);
        public static QueryEnumerable<T1, T2, T3> Query<T1, T2, T3>() where T1 : IQueryTypeParameter<T1> where T2 : IQueryTypeParameter<T2> where T3 : IQueryTypeParameter<T3> => new QueryEnumerable<T1, T2, T3>(Manager);
        public static QueryEnumerable<T1, T2, T3, T4> Query<T1, T2, T3, T4>() where T1 : IQueryTypeParameter<T1> where T2 : IQueryTypeParameter<T2> where T3 : IQueryTypeParameter<T3> where T4 : IQueryTypeParameter<T4> => new QueryEnumerable<T1, T2, T3, T4>(Manager);

        public static EntityQueryBuilder QueryBuilder() => new EntityQueryBuilder(Allocator.Temp);

        public static Entity GetSingletonEntity<T>() => Manager.CreateEntityQuery(typeof(T)).GetSingletonEntity();
        public static RefRW<T> GetSingletonRW<T>() where T : unmanaged, IComponentData => Manager.CreateEntityQuery(typeof(T)).GetSingletonRW<T>();
        public static T GetSingleton<T>() where T : unmanaged, IComponentData => GetSingletonRW<T>().ValueRO;

        public static bool TryGetSingleton<T>(out T value) where T : unmanaged, IComponentData
        {
            var query = Manager.CreateEntityQuery(typeof(T));
            bool single = query.CalculateEntityCount() == 1;
            value = single ? query.GetSingleton<T>() : default;
            return single;
        }

        public static T GetComponent<T>(Entity entity) where T : unmanaged, IComponentData => Manager.GetComponentData<T>(entity);
        public static unsafe RefRO<T> GetComponentRO<T>(Entity entity) where T : unmanaged, IComponentData => new RefRO<T>((T*)Manager.Pointer(entity, typeof(T)));
        public static bool HasComponent<T>(Entity entity) where T : unmanaged, IComponentData => Manager.HasComponent<T>(entity);
        public static DynamicBuffer<T> GetBuffer<T>(Entity entity) where T : unmanaged, IBufferElementData => Manager.GetBuffer<T>(entity);
        public static bool HasBuffer<T>(Entity entity) where T : unmanaged, IBufferElementData => Manager.HasBuffer<T>(entity);

        public static class ManagedAPI
        {
            public struct UnityEngineComponent<T> : IQueryTypeParameter<UnityEngineComponent<T>> where T : UnityEngine.Component
            {
                public T Value;

                static Type IQueryTypeParameter<UnityEngineComponent<T>>.ComponentType => typeof(T);
                static UnityEngineComponent<T> IQueryTypeParameter<UnityEngineComponent<T>>.Create(EntityManager manager, Entity entity) =>
                    new UnityEngineComponent<T> { Value = manager.GetComponentObject<T>(entity) };
            }
        }
    }

    /// <summary>What SystemAPI.Query's WithAll/WithNone/WithAny add, and the entities it then visits.</summary>
    public abstract class QueryDescription
    {
        internal readonly EntityManager Manager;
        internal readonly List<Type> All = new List<Type>();
        internal readonly List<Type> Any = new List<Type>();
        internal readonly List<Type> None = new List<Type>();

        internal QueryDescription(EntityManager manager, params Type[] items)
        {
            Manager = manager;
            All.AddRange(items);
        }

        internal QueryDescription(QueryDescription other)
        {
            Manager = other.Manager;
            All.AddRange(other.All);
            Any.AddRange(other.Any);
            None.AddRange(other.None);
        }

        /// <summary>The entities that matched when the loop began and still match.</summary>
        internal IEnumerable<Entity> Entities()
        {
            // The snapshot plus the recheck lets a loop body make structural changes. Entities
            // destroyed or no longer matching are skipped, and entities created during the loop
            // are not visited. Unity forbids structural changes inside a SystemAPI.Query loop.
            var query = new EntityQuery(Manager, All, Any, None);
            foreach (var entity in query.Snapshot())
                if (query.Matches(entity))
                    yield return entity;
        }
    }

    public sealed class QueryEnumerable<T1> : QueryDescription, IEnumerable<T1> where T1 : IQueryTypeParameter<T1>
    {
        internal QueryEnumerable(EntityManager manager) : base(manager, T1.ComponentType) { }
        public QueryEnumerable<T1> WithAll<T>() { All.Add(typeof(T)); return this; }
        public QueryEnumerable<T1> WithNone<T>() { None.Add(typeof(T)); return this; }
        public QueryEnumerableWithEntity<T1> WithEntityAccess() => new QueryEnumerableWithEntity<T1>(this);
        public IEnumerator<T1> GetEnumerator() => Entities().Select(e => T1.Create(Manager, e)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class QueryEnumerableWithEntity<T1> : QueryDescription, IEnumerable<(T1, Entity)> where T1 : IQueryTypeParameter<T1>
    {
        internal QueryEnumerableWithEntity(QueryDescription query) : base(query) { }
        public QueryEnumerableWithEntity<T1> WithAll<T>() { All.Add(typeof(T)); return this; }
        public QueryEnumerableWithEntity<T1> WithNone<T>() { None.Add(typeof(T)); return this; }
        public IEnumerator<(T1, Entity)> GetEnumerator() => Entities().Select(e => (T1.Create(Manager, e), e)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class QueryEnumerable<T1, T2> : QueryDescription, IEnumerable<(T1, T2)> where T1 : IQueryTypeParameter<T1> where T2 : IQueryTypeParameter<T2>
    {
        internal QueryEnumerable(EntityManager manager) : base(manager, T1.ComponentType, T2.ComponentType) { }
        public QueryEnumerable<T1, T2> WithAll<T>() { All.Add(typeof(T)); return this; }
        public QueryEnumerable<T1, T2> WithNone<T>() { None.Add(typeof(T)); return this; }
        public QueryEnumerableWithEntity<T1, T2> WithEntityAccess() => new QueryEnumerableWithEntity<T1, T2>(this);
        public IEnumerator<(T1, T2)> GetEnumerator() => Entities().Select(e => (T1.Create(Manager, e), T2.Create(Manager, e))).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class QueryEnumerableWithEntity<T1, T2> : QueryDescription, IEnumerable<(T1, T2, Entity)> where T1 : IQueryTypeParameter<T1> where T2 : IQueryTypeParameter<T2>
    {
        internal QueryEnumerableWithEntity(QueryDescription query) : base(query) { }
        public QueryEnumerableWithEntity<T1, T2> WithAll<T>() { All.Add(typeof(T)); return this; }
        public QueryEnumerableWithEntity<T1, T2> WithNone<T>() { None.Add(typeof(T)); return this; }
        public IEnumerator<(T1, T2, Entity)> GetEnumerator() => Entities().Select(e => (T1.Create(Manager, e), T2.Create(Manager, e), e)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class QueryEnumerable<T1, T2, T3> : QueryDescription, IEnumerable<(T1, T2, T3)> where T1 : IQueryTypeParameter<T1> where T2 : IQueryTypeParameter<T2> where T3 : IQueryTypeParameter<T3>
    {
        internal QueryEnumerable(EntityManager manager) : base(manager, T1.ComponentType, T2.ComponentType, T3.ComponentType) { }
        public QueryEnumerable<T1, T2, T3> WithAll<T>() { All.Add(typeof(T)); return this; }
        public QueryEnumerable<T1, T2, T3> WithNone<T>() { None.Add(typeof(T)); return this; }
        public QueryEnumerableWithEntity<T1, T2, T3> WithEntityAccess() => new QueryEnumerableWithEntity<T1, T2, T3>(this);
        public IEnumerator<(T1, T2, T3)> GetEnumerator() => Entities().Select(e => (T1.Create(Manager, e), T2.Create(Manager, e), T3.Create(Manager, e))).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class QueryEnumerableWithEntity<T1, T2, T3> : QueryDescription, IEnumerable<(T1, T2, T3, Entity)> where T1 : IQueryTypeParameter<T1> where T2 : IQueryTypeParameter<T2> where T3 : IQueryTypeParameter<T3>
    {
        internal QueryEnumerableWithEntity(QueryDescription query) : base(query) { }
        public QueryEnumerableWithEntity<T1, T2, T3> WithAll<T>() { All.Add(typeof(T)); return this; }
        public QueryEnumerableWithEntity<T1, T2, T3> WithNone<T>() { None.Add(typeof(T)); return this; }
        public IEnumerator<(T1, T2, T3, Entity)> GetEnumerator() => Entities().Select(e => (T1.Create(Manager, e), T2.Create(Manager, e), T3.Create(Manager, e), e)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class QueryEnumerable<T1, T2, T3, T4> : QueryDescription, IEnumerable<(T1, T2, T3, T4)> where T1 : IQueryTypeParameter<T1> where T2 : IQueryTypeParameter<T2> where T3 : IQueryTypeParameter<T3> where T4 : IQueryTypeParameter<T4>
    {
        internal QueryEnumerable(EntityManager manager) : base(manager, T1.ComponentType, T2.ComponentType, T3.ComponentType, T4.ComponentType) { }
        public QueryEnumerable<T1, T2, T3, T4> WithAll<T>() { All.Add(typeof(T)); return this; }
        public QueryEnumerable<T1, T2, T3, T4> WithNone<T>() { None.Add(typeof(T)); return this; }
        public QueryEnumerableWithEntity<T1, T2, T3, T4> WithEntityAccess() => new QueryEnumerableWithEntity<T1, T2, T3, T4>(this);
        public IEnumerator<(T1, T2, T3, T4)> GetEnumerator() => Entities().Select(e => (T1.Create(Manager, e), T2.Create(Manager, e), T3.Create(Manager, e), T4.Create(Manager, e))).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class QueryEnumerableWithEntity<T1, T2, T3, T4> : QueryDescription, IEnumerable<(T1, T2, T3, T4, Entity)> where T1 : IQueryTypeParameter<T1> where T2 : IQueryTypeParameter<T2> where T3 : IQueryTypeParameter<T3> where T4 : IQueryTypeParameter<T4>
    {
        internal QueryEnumerableWithEntity(QueryDescription query) : base(query) { }
        public QueryEnumerableWithEntity<T1, T2, T3, T4> WithAll<T>() { All.Add(typeof(T)); return this; }
        public QueryEnumerableWithEntity<T1, T2, T3, T4> WithNone<T>() { None.Add(typeof(T)); return this; }
        public IEnumerator<(T1, T2, T3, T4, Entity)> GetEnumerator() => Entities().Select(e => (T1.Create(Manager, e), T2.Create(Manager, e), T3.Create(Manager, e), T4.Create(Manager, e), e)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Scheduling of an IJobEntity: its Execute runs at once for each entity that has what its parameters name.</summary>
    public static class IJobEntityExtensions
    {
        /// <summary>
        /// Execute runs immediately on this thread for every matching entity, and the method
        /// returns a default handle. In Unity the job is scheduled, may run later on worker
        /// threads, and is finished only once its handle completes.
        /// </summary>
        public static JobHandle Schedule<T>(this T job, JobHandle dependsOn = default) where T : struct, IJobEntity
        {
            Run(job);
            return default;
        }

        public static JobHandle ScheduleParallel<T>(this T job, JobHandle dependsOn = default) where T : struct, IJobEntity => Schedule(job, dependsOn);

        public static void Run<T>(this T job) where T : struct, IJobEntity
        {
            var execute = typeof(T).GetMethods().First(m => m.Name == "Execute" && m.GetParameters().All(p => StripRef(p.ParameterType) != typeof(ArchetypeChunk)));
            var parameters = execute.GetParameters();
            var manager = SystemAPI.State.EntityManager;
            var types = parameters.Select(p => StripRef(p.ParameterType)).Select(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(DynamicBuffer<>) ? t.GetGenericArguments()[0] : t).ToArray();
            var query = new EntityQuery(manager, types.Where(t => t != typeof(Entity)), null, null);
            object boxedJob = job;
            foreach (var entity in query.Snapshot())
            {
                var args = new object[parameters.Length];
                for (int i = 0; i < args.Length; i++)
                {
                    var type = StripRef(parameters[i].ParameterType);
                    args[i] = type == typeof(Entity) ? entity
                        : type != types[i] ? Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { manager.Data(entity).Buffers[types[i]] }, null)
                        : manager.GetBoxed(entity, type);
                }
                execute.Invoke(boxedJob, args);
                for (int i = 0; i < args.Length; i++)
                    if (parameters[i].ParameterType.IsByRef && !parameters[i].IsIn && types[i] != typeof(Entity) && types[i] == StripRef(parameters[i].ParameterType))
                        manager.SetBoxed(entity, types[i], args[i]);
            }
        }

        private static Type StripRef(Type type) => type.IsByRef ? type.GetElementType() : type;
    }

    public static class JobChunkExtensions
    {
        public static void RunByRef<T>(ref T job, EntityQuery query) where T : struct, IJobChunk => ScheduleByRef(ref job, query, default);

        public static JobHandle ScheduleByRef<T>(ref T job, EntityQuery query, JobHandle dependsOn) where T : struct, IJobChunk
        {
            var manager = SystemAPI.State.EntityManager;
            int index = 0;
            // Each matching entity is passed as its own one-entity chunk, with running indices and
            // useEnabledMask false, and Execute runs immediately. Unity passes real chunks, with
            // enabled-bit masks where they apply, and runs the job later.
            foreach (var entity in query.Snapshot())
                job.Execute(new ArchetypeChunk { Manager = manager, Entity = entity }, index++, false, default);
            return default;
        }

        public static JobHandle ScheduleParallelByRef<T>(ref T job, EntityQuery query, JobHandle dependsOn) where T : struct, IJobChunk => ScheduleByRef(ref job, query, dependsOn);
    }
}

namespace Unity.Entities.Internal
{
    /// <summary>What the decompiled chunk loops call to reach a chunk's component arrays.</summary>
    public static unsafe class InternalCompilerInterface
    {
        public readonly struct UncheckedRefRO<T> where T : unmanaged
        {
            private readonly T* _pointer;
            internal UncheckedRefRO(T* pointer) { _pointer = pointer; }
            public ref readonly T ValueRO => ref *_pointer;
        }

        public readonly struct UncheckedRefRW<T> where T : unmanaged
        {
            private readonly T* _pointer;
            internal UncheckedRefRW(T* pointer) { _pointer = pointer; }
            public ref readonly T ValueRO => ref *_pointer;
            public ref T ValueRW => ref *_pointer;
        }

        /// <summary>
        /// The chunk's "array" is the single component of its one entity, so only index 0 is valid
        /// in the element accessors below. Unity returns the start of a per-chunk component array.
        /// </summary>
        private static IntPtr Array<T>(ArchetypeChunk chunk) => (IntPtr)chunk.Manager.Pointer(chunk.Entity, typeof(T));

        public static IntPtr UnsafeGetChunkNativeArrayReadOnlyIntPtr<T>(ArchetypeChunk chunk, ref ComponentTypeHandle<T> handle) where T : unmanaged => Array<T>(chunk);
        public static IntPtr UnsafeGetChunkNativeArrayIntPtr<T>(ArchetypeChunk chunk, ref ComponentTypeHandle<T> handle) where T : unmanaged => Array<T>(chunk);
        public static IntPtr UnsafeGetChunkNativeArrayReadOnlyIntPtrWithoutChecks<T>(ref ArchetypeChunk chunk, ref ComponentTypeHandle<T> handle) where T : unmanaged => Array<T>(chunk);
        public static IntPtr UnsafeGetChunkNativeArrayIntPtrWithoutChecks<T>(ref ArchetypeChunk chunk, ref ComponentTypeHandle<T> handle) where T : unmanaged => Array<T>(chunk);

        public static ref T UnsafeGetRefToNativeArrayPtrElement<T>(IntPtr array, int index) where T : unmanaged => ref ((T*)array)[index];
        public static UncheckedRefRO<T> UnsafeGetUncheckedRefRO<T>(IntPtr array, int index) where T : unmanaged => new UncheckedRefRO<T>((T*)array + index);
        public static UncheckedRefRW<T> UnsafeGetUncheckedRefRW<T>(IntPtr array, int index) where T : unmanaged => new UncheckedRefRW<T>((T*)array + index);

        /// <summary>Finds the next run of set bits in a 128-entity mask, starting at firstIndexToCheck.</summary>
        public static bool UnsafeTryGetNextEnabledBitRange(v128 mask, int firstIndexToCheck, out int nextRangeBegin, out int nextRangeEnd)
        {
            bool Bit(int i) => ((i < 64 ? mask.ULong0 >> i : mask.ULong1 >> (i - 64)) & 1UL) != 0;
            nextRangeBegin = firstIndexToCheck;
            while (nextRangeBegin < 128 && !Bit(nextRangeBegin))
                nextRangeBegin++;
            nextRangeEnd = nextRangeBegin;
            while (nextRangeEnd < 128 && Bit(nextRangeEnd))
                nextRangeEnd++;
            return nextRangeBegin < 128;
        }
    }

    public struct InternalEntityQueryEnumerator : IDisposable
    {
        private readonly List<Entity> _entities;
        private readonly EntityQuery _query;
        private readonly EntityManager _manager;
        private int _next;

        public InternalEntityQueryEnumerator(EntityQuery query)
        {
            _query = query;
            _entities = query.Snapshot();
            _manager = SystemAPI.State.EntityManager;
            _next = 0;
        }

        public bool MoveNextEntityRange(out bool movedToNewChunk, out ArchetypeChunk chunk, out int entityStartIndex, out int entityEndIndex)
        {
            while (_next < _entities.Count && !_query.Matches(_entities[_next]))
                _next++;
            movedToNewChunk = _next < _entities.Count;
            // Each step yields one entity as a new chunk with range [0, 1). The match is rechecked
            // so entities changed since the snapshot are skipped. Unity steps through whole chunks
            // and their ranges of enabled entities.
            chunk = movedToNewChunk ? new ArchetypeChunk { Manager = _manager, Entity = _entities[_next++] } : default;
            entityStartIndex = 0;
            entityEndIndex = movedToNewChunk ? 1 : 0;
            return movedToNewChunk;
        }

        public void Dispose() { }
    }
}

namespace Unity.Entities.CodeGeneratedRegistry
{
    public class TypeRegistry { }
}

namespace Unity.Transforms
{
    using Unity.Entities;

    public struct LocalTransform : IComponentData
    {
        public float3 Position;
        public float Scale;
        public quaternion Rotation;

        public float3 Forward() => math.mul(Rotation, new float3(0, 0, 1));
        public float3 Right() => math.mul(Rotation, new float3(1, 0, 0));
    }

    [UpdateInGroup(typeof(SimulationSystemGroup), OrderLast = true)]
    [UpdateAfter(typeof(LateSimulationSystemGroup))]
    public class TransformSystemGroup : ComponentSystemGroup { }
}

namespace Unity.Scenes
{
    // MoveMeteors imports this namespace but calls nothing in it.
    internal static class SceneSystem { }
}
