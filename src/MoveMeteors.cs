/*
 * Sets the linear physics velocity of every meteor each fixed simulation step to its stored
 * direction times its speed. OnCreateForCompiler builds the query over MeteorData and
 * PhysicsVelocity and the nested handles, and OnUpdate walks that query with the IFE_178206271_0
 * enumerator. Before iterating a non-empty query, the enumerator waits for pending jobs on both
 * components. It then moves range by range through matching chunks, resolving raw component
 * pointers each time a new chunk begins.
 */
using System;
using System.Runtime.CompilerServices;
using Unity.Collections;
using Unity.Entities;
using Unity.Scenes;
using Unity.Entities.Internal;
using Unity.Physics;
using Unity.Collections.LowLevel.Unsafe;

/// <summary>
/// Runs in FixedStepSimulationSystemGroup, so updates follow the fixed physics step rather than the
/// frame rate.
/// </summary>
[UpdateInGroup(typeof(FixedStepSimulationSystemGroup))]
[global::Unity.Burst.BurstCompile]
[WorldSystemFilter((global::Unity.Entities.WorldSystemFilterFlags)1024, (global::Unity.Entities.WorldSystemFilterFlags)1)]
public class MoveMeteors : SystemBase
{
    private TypeHandle __TypeHandle;
    /// <summary>
    /// The query that OnUpdate iterates. It is built in __AssignQueries and stays unset until
    /// OnCreateForCompiler runs.
    /// </summary>
    private EntityQuery __query_178206271_0;
    [UnityEngine.Scripting.Preserve]
    protected override void OnCreate()
    {
        // OnUpdate is skipped while no entity with MeteorData exists.
        base.RequireForUpdate<MeteorData>();
    }

    [global::Unity.Burst.BurstCompile]
    [global::UnityEngine.Scripting.Preserve]
    protected override void OnUpdate()
    {
        var commandBuffer = new Unity.Entities.EntityCommandBuffer(Unity.Collections.Allocator.Temp);
        // Each iteration yields a read-only MeteorData ref and a writable PhysicsVelocity ref for
        // one entity matched by the query.
        foreach (var (meteorRO, physicsVelocityRW) in IFE_178206271_0.Query(__query_178206271_0, __TypeHandle.__IFE_178206271_0_TypeHandle, ref this.CheckedStateRef))
        {
            // Direction is not normalized here, so the resulting speed is |MovementDirection| ×
            // MovementSpeed. For example, a direction of (0,-1,0) with a speed of 5 gives
            // (0,-5,0), while a direction of length 2 doubles the speed.
            physicsVelocityRW.ValueRW.Linear = meteorRO.ValueRO.MovementDirection * meteorRO.ValueRO.MovementSpeed;
        }
        commandBuffer.Playback(this.EntityManager);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void __AssignQueries(ref SystemState state)
    {
        var entityQueryBuilder = new EntityQueryBuilder(Allocator.Temp);
        // Reads MeteorData and writes PhysicsVelocity, matching the RO and RW handles used by the
        // enumerator.
        __query_178206271_0 = entityQueryBuilder.WithAll<MeteorData>().WithAllRW<global::Unity.Physics.PhysicsVelocity>().Build(ref state);
        entityQueryBuilder.Reset();
        entityQueryBuilder.Dispose();
    }
    /// <summary>
    /// Builds __query_178206271_0 and __TypeHandle, both of which OnUpdate reads, so they must be
    /// in place before the first update.
    /// </summary>
    protected override void OnCreateForCompiler()
    {
        base.OnCreateForCompiler();
        __AssignQueries(ref base.CheckedStateRef);
        __TypeHandle.__AssignHandles(ref base.CheckedStateRef);
    }
    [UnityEngine.Scripting.Preserve]
    public MoveMeteors()
    {
    }
    private readonly struct IFE_178206271_0
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Enumerator Query(EntityQuery entityQuery, TypeHandle typeHandle, ref SystemState state)
        {
            return new Enumerator(entityQuery, typeHandle, ref state);
        }
        /// <summary>
        /// Waits for jobs writing MeteorData and for jobs touching PhysicsVelocity, so that
        /// main-thread reads and writes do not overlap running jobs.
        /// </summary>
        public static void CompleteDependencies(ref SystemState state)
        {
            state.EntityManager.CompleteDependencyBeforeRO<MeteorData>();
            state.EntityManager.CompleteDependencyBeforeRW<global::Unity.Physics.PhysicsVelocity>();
        }
        /// <summary>
        /// Caches the base pointers of the current chunk's two component arrays. Get offsets into
        /// them by entity index.
        /// </summary>
        public struct ResolvedChunk
        {
            public IntPtr item1_IntPtr;

            public IntPtr item2_IntPtr;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public (Unity.Entities.Internal.InternalCompilerInterface.UncheckedRefRO<MeteorData> MeteorRO, Unity.Entities.Internal.InternalCompilerInterface.UncheckedRefRW<global::Unity.Physics.PhysicsVelocity> PhysicsVelocityRW) Get(int index)
            {
                // The refs are unchecked, so the index has to stay within the entity range that
                // MoveNext reported for this chunk.
                return (Unity.Entities.Internal.InternalCompilerInterface.UnsafeGetUncheckedRefRO<MeteorData>(item1_IntPtr, index), Unity.Entities.Internal.InternalCompilerInterface.UnsafeGetUncheckedRefRW<global::Unity.Physics.PhysicsVelocity>(item2_IntPtr, index));
            }

        }

        public struct TypeHandle
        {
            [global::Unity.Collections.ReadOnly]
            private ComponentTypeHandle<MeteorData> item1_ComponentTypeHandle_RO;

            private ComponentTypeHandle<global::Unity.Physics.PhysicsVelocity> item2_ComponentTypeHandle_RW;

            /// <summary>
            /// Passing true requests a read-only handle for MeteorData; false requests a read-write
            /// handle for PhysicsVelocity.
            /// </summary>
            public TypeHandle(ref SystemState systemState)
            {
                item1_ComponentTypeHandle_RO = systemState.GetComponentTypeHandle<MeteorData>(true);
                item2_ComponentTypeHandle_RW = systemState.GetComponentTypeHandle<global::Unity.Physics.PhysicsVelocity>(false);
            }

            public void Update(ref SystemState systemState)
            {
                item1_ComponentTypeHandle_RO.Update(ref systemState);
                item2_ComponentTypeHandle_RW.Update(ref systemState);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ResolvedChunk Resolve(Unity.Entities.ArchetypeChunk archetypeChunk)
            {
                return new ResolvedChunk
                {
                    item1_IntPtr = Unity.Entities.Internal.InternalCompilerInterface.UnsafeGetChunkNativeArrayReadOnlyIntPtrWithoutChecks(ref archetypeChunk, ref item1_ComponentTypeHandle_RO),
                    item2_IntPtr = Unity.Entities.Internal.InternalCompilerInterface.UnsafeGetChunkNativeArrayIntPtrWithoutChecks(ref archetypeChunk, ref item2_ComponentTypeHandle_RW),
                };
            }

        }

        /// <summary>
        /// A struct enumerator over the query's entities. It keeps the current chunk's resolved
        /// pointers and the current position within an entity range.
        /// </summary>
        public struct Enumerator : System.Collections.Generic.IEnumerator<(Unity.Entities.Internal.InternalCompilerInterface.UncheckedRefRO<MeteorData> MeteorRO, Unity.Entities.Internal.InternalCompilerInterface.UncheckedRefRW<global::Unity.Physics.PhysicsVelocity> PhysicsVelocityRW)>
        {
            private Unity.Entities.Internal.InternalEntityQueryEnumerator _entityQueryEnumerator;
            private TypeHandle _typeHandle;
            private ResolvedChunk _resolvedChunk;
            private int _currentEntityIndex;
            private int _endEntityIndex;
            public Enumerator(EntityQuery entityQuery, TypeHandle typeHandle, ref SystemState state)
            {
                // For an empty query, completing jobs and updating handles is skipped; MoveNext
                // then returns false on its first call.
                if (!entityQuery.IsEmptyIgnoreFilter)
                {
                    CompleteDependencies(ref state);
                    typeHandle.Update(ref state);
                }
                _entityQueryEnumerator = new Unity.Entities.Internal.InternalEntityQueryEnumerator(entityQuery);
                // Both indices start at -1, so the first MoveNext bumps the current index to 0,
                // sees 0 ≥ -1, and fetches the first range.
                _currentEntityIndex = -1;
                _endEntityIndex = -1;
                _typeHandle = typeHandle;
                _resolvedChunk = default(ResolvedChunk);
            }

            public void Dispose()
            {
                _entityQueryEnumerator.Dispose();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public bool MoveNext()
            {
                // Within a range, each call only advances the index. For example, a range [0,3)
                // yields 0, 1 and 2, and the fourth call sees 3 ≥ 3 and asks for the next range.
                ++_currentEntityIndex;
                if (_currentEntityIndex >= _endEntityIndex)
                {
                    bool newQueryMatchingChunk;
                    ArchetypeChunk archetypeChunk;
                    int entityStartIndex;
                    int entityEndIndex;
                    if (_entityQueryEnumerator.MoveNextEntityRange(out newQueryMatchingChunk, out archetypeChunk, out entityStartIndex, out entityEndIndex))
                    {
                        // Pointers are re-resolved only when the new range lies in a different
                        // chunk. Consecutive ranges within the same chunk reuse the cached
                        // pointers.
                        if (newQueryMatchingChunk)
                            _resolvedChunk = _typeHandle.Resolve(archetypeChunk);
                        _currentEntityIndex = entityStartIndex;
                        _endEntityIndex = entityEndIndex;
                        return true;
                    }
                    return false;
                }
                return true;
            }
            public (Unity.Entities.Internal.InternalCompilerInterface.UncheckedRefRO<MeteorData> MeteorRO, Unity.Entities.Internal.InternalCompilerInterface.UncheckedRefRW<global::Unity.Physics.PhysicsVelocity> PhysicsVelocityRW) Current
            {
                get
                {
                    return _resolvedChunk.Get(_currentEntityIndex);
                }
            }

            /// <summary>
            /// Returning a copy of itself lets the result of Query be used directly in foreach.
            /// </summary>
            public Enumerator GetEnumerator() { return this; }
            /// <summary>
            /// Only forward iteration through the generic interface is supported. Reset and the
            /// non-generic Current both throw.
            /// </summary>
            public void Reset() { throw new NotImplementedException(); }
            object global::System.Collections.IEnumerator.Current { get { throw new NotImplementedException(); } }
        }

    }
    private struct TypeHandle
    {
        public IFE_178206271_0.TypeHandle __IFE_178206271_0_TypeHandle;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void __AssignHandles(ref SystemState state)
        {
            __IFE_178206271_0_TypeHandle = new IFE_178206271_0.TypeHandle(ref state);
        }
    }
}

/// <summary>
/// Per-meteor motion settings read each fixed step by MoveMeteors. The velocity set there is
/// MovementDirection scaled by MovementSpeed.
/// </summary>
public struct MeteorData : IComponentData
{
    public Unity.Mathematics.float3 MovementDirection;
    public float MovementSpeed;
}
