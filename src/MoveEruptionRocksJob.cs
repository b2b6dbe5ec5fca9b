/*
 * Steers each eruption rock toward its impact point and pushes its physics body along its current
 * heading. The per-entity Execute turns the rock's LocalTransform rotation part of the way toward
 * EruptionRockData.ImpactPoint, then sets PhysicsVelocity.Linear from the new forward vector and
 * MovementSpeed. The chunk-level Execute gets the three component arrays of a chunk through
 * __TypeHandle and calls the per-entity Execute for each entity, or only for enabled entities when
 * a mask is supplied. InternalCompilerQueryAndHandleData builds the matching query and handles,
 * and copies its handles into the job before giving it to JobChunkExtensions, so its Init has to
 * run first.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Unity.Entities;
using Unity.Entities.Internal;
using Unity.Burst.Intrinsics;
using Unity.Jobs;
using Unity.Mathematics;
using EntityQueryMask = Unity.Entities.EntityQueryMask;

/// <summary>
/// A Burst-compiled job struct that serves as both IJobEntity and IJobChunk. Its only state is
/// __TypeHandle, which is copied in from InternalCompilerQueryAndHandleData before each run or
/// schedule.
/// </summary>
[global::Unity.Burst.BurstCompile]
public struct MoveEruptionRocksJob : global::Unity.Entities.IJobEntity, global::Unity.Entities.IJobChunk
{
    /// <summary>
    /// Holds the component type handles that the chunk Execute uses to find each component array.
    /// Until InternalCompilerQueryAndHandleData copies a filled TypeHandle in, these handles are
    /// default values.
    /// </summary>
    private InternalCompilerQueryAndHandleData.TypeHandle __TypeHandle;

    /// <summary>
    /// Runs once per rock per job run. The turn step is not scaled by elapsed time, so the turn
    /// rate is in radians per run, not per second.
    /// </summary>
    [global::Unity.Burst.BurstCompile]
    public void Execute(in global::EruptionRockData rockData, ref global::Unity.Transforms.LocalTransform transform, ref global::Unity.Physics.PhysicsVelocity physicsVelocity)
    {
        // Builds the rotation whose forward axis points from the rock toward ImpactPoint, with
        // world +Y as the up hint.
        var targetRotation =
            quaternion.LookRotation(math.normalize(rockData.ImpactPoint - transform.Position), new float3(0, 1, 0));

        // math.angle gives the angle between the current and target rotations. This angle is the
        // divisor below, so the zero case is handled separately.
        var remainingAngle = math.abs(math.angle(transform.Rotation, targetRotation));
        // An exact zero would make the slerp factor divide by zero, so the rotation is set
        // straight to the target instead.
        if (remainingAngle == 0)
        {
            transform.Rotation = targetRotation;
        }
        else
        {
            // The slerp factor caps each step at RotationSpeedRadians. For example, with a
            // remaining angle of 0.5 and a speed of 0.1, t = 0.2 and the rock turns 0.1 rad. With
            // a remaining angle of 0.05, t = min(1, 2) = 1, so the rock lands exactly on the
            // target.
            transform.Rotation = math.slerp(transform.Rotation, targetRotation,
                math.min(1, rockData.RotationSpeedRadians / remainingAngle));
        }

        // Velocity follows the rotation that was just updated, not the straight line to
        // ImpactPoint. This makes the rock curve toward the target as it turns.
        physicsVelocity.Linear = (transform.Forward() * rockData.MovementSpeed);
    }


    /// <summary>
    /// Resolves raw pointers to the chunk's EruptionRockData (read-only), LocalTransform and
    /// PhysicsVelocity arrays. It then feeds matching elements at the same index to the per-entity
    /// Execute. There are three paths: no mask, a mask with few enabled ranges, and a mask walked
    /// bit by bit.
    /// </summary>
    public void Execute(in global::Unity.Entities.ArchetypeChunk chunk, int chunkIndexInQuery,
        bool useEnabledMask, in global::Unity.Burst.Intrinsics.v128 chunkEnabledMask)
    {
        // EruptionRockData is fetched through the read-only accessor, which matches the `in`
        // parameter and the read-only handle.
        var chunkEntityDataPtrRO000 =
            InternalCompilerInterface.UnsafeGetChunkNativeArrayReadOnlyIntPtr<global::EruptionRockData>(
                chunk, ref __TypeHandle.__EruptionRockData_RO_ComponentTypeHandle);
        var chunkEntityDataPtrRW000 =
            InternalCompilerInterface.UnsafeGetChunkNativeArrayIntPtr<global::Unity.Transforms.LocalTransform>(
                chunk, ref __TypeHandle.__Unity_Transforms_LocalTransform_RW_ComponentTypeHandle);
        var chunkEntityDataPtrRW001 =
            InternalCompilerInterface.UnsafeGetChunkNativeArrayIntPtr<global::Unity.Physics.PhysicsVelocity>(
                chunk, ref __TypeHandle.__Unity_Physics_PhysicsVelocity_RW_ComponentTypeHandle);
        int chunkEntityCount = chunk.Count;
        int indexInChunk = 0;
        // Without an enabled mask, every entity from 0 to chunk.Count - 1 is processed, and the
        // method returns early.
        if (!useEnabledMask)
        {
            for (var entityIndexInChunk = 0; entityIndexInChunk < chunkEntityCount; ++entityIndexInChunk)
            {
                ref var nativeArrayPtrElement000 =
                    ref InternalCompilerInterface.UnsafeGetRefToNativeArrayPtrElement<
                        global::EruptionRockData>(chunkEntityDataPtrRO000, entityIndexInChunk);
                ref var nativeArrayPtrElement001 =
                    ref InternalCompilerInterface.UnsafeGetRefToNativeArrayPtrElement<
                        global::Unity.Transforms.LocalTransform>(chunkEntityDataPtrRW000, entityIndexInChunk);
                ref var nativeArrayPtrElement002 =
                    ref InternalCompilerInterface.UnsafeGetRefToNativeArrayPtrElement<
                        global::Unity.Physics.PhysicsVelocity>(chunkEntityDataPtrRW001, entityIndexInChunk);
                Execute(in nativeArrayPtrElement000, ref nativeArrayPtrElement001, ref nativeArrayPtrElement002);
                indexInChunk += 1;
            }

            return;
        }

        // x ^ (x << 1) sets one bit at each boundary where enabled runs start or end, so the
        // summed popcounts minus one estimate how fragmented the mask is. For example, ULong0 with
        // bits 4–6 set gives boundaries at bits 4 and 7, which is 2. ULong1 = 0 adds 0, so 2 - 1 =
        // 1 ≤ 4, and range walking is chosen.
        if (math.countbits(chunkEnabledMask.ULong0 ^ (chunkEnabledMask.ULong0 << 1)) +
            math.countbits(chunkEnabledMask.ULong1 ^ (chunkEnabledMask.ULong1 << 1)) - 1 <= 4)
        {
            var rangeEntityIndex = 0;
            var rangeEntityIndexEnd = 0;
            // Each call searches from the previous range's end and returns the next half-open run
            // [rangeEntityIndex, rangeEntityIndexEnd) of set bits. The loop stops when no set bits
            // remain.
            while (InternalCompilerInterface.UnsafeTryGetNextEnabledBitRange(chunkEnabledMask, rangeEntityIndexEnd,
                       out rangeEntityIndex, out rangeEntityIndexEnd))
            {
                for (; rangeEntityIndex < rangeEntityIndexEnd; ++rangeEntityIndex)
                {
                    ref var nativeArrayPtrElement006 =
                        ref InternalCompilerInterface.UnsafeGetRefToNativeArrayPtrElement<
                            global::EruptionRockData>(chunkEntityDataPtrRO000, rangeEntityIndex);
                    ref var nativeArrayPtrElement007 =
                        ref InternalCompilerInterface.UnsafeGetRefToNativeArrayPtrElement<
                            global::Unity.Transforms.LocalTransform>(chunkEntityDataPtrRW000, rangeEntityIndex);
                    ref var nativeArrayPtrElement008 =
                        ref InternalCompilerInterface.UnsafeGetRefToNativeArrayPtrElement<
                            global::Unity.Physics.PhysicsVelocity>(chunkEntityDataPtrRW001, rangeEntityIndex);
                    Execute(in nativeArrayPtrElement006, ref nativeArrayPtrElement007,
                        ref nativeArrayPtrElement008);
                    indexInChunk += 1;
                }
            }
        }
        else
        {
            // For fragmented masks, each bit is tested in turn. The low 64 bits cover entities
            // 0–63, and the count is capped by chunk.Count, so a chunk of 40 entities tests only
            // bits 0–39.
            var chunkEntityEnabledCountToProcess = math.min(64, chunkEntityCount);
            var chunkEnabledMaskSection = chunkEnabledMask.ULong0;
            for (var chunkEntityIndexInSection = 0;
                 chunkEntityIndexInSection < chunkEntityEnabledCountToProcess;
                 chunkEntityIndexInSection += 1, chunkEnabledMaskSection >>= 1)
            {
                if ((chunkEnabledMaskSection & 1UL) == 0UL)
                    continue;

                ref var nativeArrayPtrElement009 =
                    ref InternalCompilerInterface.UnsafeGetRefToNativeArrayPtrElement<
                        global::EruptionRockData>(chunkEntityDataPtrRO000, chunkEntityIndexInSection);
                ref var nativeArrayPtrElement010 =
                    ref InternalCompilerInterface.UnsafeGetRefToNativeArrayPtrElement<
                        global::Unity.Transforms.LocalTransform>(chunkEntityDataPtrRW000, chunkEntityIndexInSection);
                ref var nativeArrayPtrElement011 =
                    ref InternalCompilerInterface.UnsafeGetRefToNativeArrayPtrElement<
                        global::Unity.Physics.PhysicsVelocity>(chunkEntityDataPtrRW001, chunkEntityIndexInSection);
                Execute(in nativeArrayPtrElement009, ref nativeArrayPtrElement010, ref nativeArrayPtrElement011);
                indexInChunk += 1;
            }

            // The high 64 bits cover entities 64 to chunk.Count - 1. For a count of 100, this loop
            // handles indices 64–99, and it does not run at all when the count is 64 or less.
            chunkEntityEnabledCountToProcess = chunkEntityCount;
            chunkEnabledMaskSection = chunkEnabledMask.ULong1;
            for (var chunkEntityIndexInSection = 64;
                 chunkEntityIndexInSection < chunkEntityEnabledCountToProcess;
                 chunkEntityIndexInSection += 1, chunkEnabledMaskSection >>= 1)
            {
                if ((chunkEnabledMaskSection & 1UL) == 0UL)
                    continue;

                ref var nativeArrayPtrElement012 =
                    ref InternalCompilerInterface.UnsafeGetRefToNativeArrayPtrElement<
                        global::EruptionRockData>(chunkEntityDataPtrRO000, chunkEntityIndexInSection);
                ref var nativeArrayPtrElement013 =
                    ref InternalCompilerInterface.UnsafeGetRefToNativeArrayPtrElement<
                        global::Unity.Transforms.LocalTransform>(chunkEntityDataPtrRW000, chunkEntityIndexInSection);
                ref var nativeArrayPtrElement014 =
                    ref InternalCompilerInterface.UnsafeGetRefToNativeArrayPtrElement<
                        global::Unity.Physics.PhysicsVelocity>(chunkEntityDataPtrRW001, chunkEntityIndexInSection);
                Execute(in nativeArrayPtrElement012, ref nativeArrayPtrElement013, ref nativeArrayPtrElement014);
                indexInChunk += 1;
            }
        }
    }

    /// <summary>
    /// Throws instead of returning, so both the void and the JobHandle overloads below can share
    /// it. Calling any of these Run or Schedule members on the struct raises the exception; the
    /// working entry points are the ones on InternalCompilerQueryAndHandleData.
    /// </summary>
    private JobHandle __ThrowCodeGenException() =>
        throw new System.Exception("This method should have been replaced by source gen.");
    public void Run() => __ThrowCodeGenException();

    public void RunByRef() => __ThrowCodeGenException();

    public void Run(Unity.Entities.EntityQuery query) => __ThrowCodeGenException();

    public void RunByRef(Unity.Entities.EntityQuery query) => __ThrowCodeGenException();

    public JobHandle Schedule(JobHandle dependsOn) => __ThrowCodeGenException();

    public JobHandle ScheduleByRef(JobHandle dependsOn) => __ThrowCodeGenException();

    public JobHandle Schedule(Unity.Entities.EntityQuery query, JobHandle dependsOn) => __ThrowCodeGenException();

    public JobHandle ScheduleByRef(Unity.Entities.EntityQuery query, JobHandle dependsOn) => __ThrowCodeGenException();

    public void Schedule() => __ThrowCodeGenException();

    public void ScheduleByRef() => __ThrowCodeGenException();

    public void Schedule(Unity.Entities.EntityQuery query) => __ThrowCodeGenException();

    public void ScheduleByRef(Unity.Entities.EntityQuery query) => __ThrowCodeGenException();

    public JobHandle ScheduleParallel(JobHandle dependsOn) => __ThrowCodeGenException();

    public JobHandle ScheduleParallelByRef(JobHandle dependsOn) => __ThrowCodeGenException();

    public JobHandle ScheduleParallel(Unity.Entities.EntityQuery query, JobHandle dependsOn) => __ThrowCodeGenException();

    public JobHandle ScheduleParallelByRef(Unity.Entities.EntityQuery query, JobHandle dependsOn) => __ThrowCodeGenException();

    public JobHandle ScheduleParallel(Unity.Entities.EntityQuery query, JobHandle dependsOn,
        Unity.Collections.NativeArray<int> chunkBaseEntityIndices) => __ThrowCodeGenException();

    public JobHandle ScheduleParallelByRef(Unity.Entities.EntityQuery query, JobHandle dependsOn,
        Unity.Collections.NativeArray<int> chunkBaseEntityIndices) => __ThrowCodeGenException();

    public void ScheduleParallel() => __ThrowCodeGenException();

    public void ScheduleParallelByRef() => __ThrowCodeGenException();

    public void ScheduleParallel(Unity.Entities.EntityQuery query) => __ThrowCodeGenException();

    public void ScheduleParallelByRef(Unity.Entities.EntityQuery query) => __ThrowCodeGenException();

    /// <summary>
    /// JobChunkExtensions invokes this IJobChunk entry point for each chunk. It forwards
    /// unfilteredChunkIndex into the chunkIndexInQuery parameter.
    /// </summary>
    void global::Unity.Entities.IJobChunk.Execute(in global::Unity.Entities.ArchetypeChunk chunk, int unfilteredChunkIndex,
        bool useEnabledMask, in global::Unity.Burst.Intrinsics.v128 chunkEnabledMask)
    {
        Execute(in chunk, unfilteredChunkIndex, useEnabledMask, in chunkEnabledMask);
    }

    /// <summary>
    /// Pairs the job's query with its component handles. Init fills both, and the Run and Schedule
    /// helpers install the handles into a job before running or scheduling it.
    /// </summary>
    public struct InternalCompilerQueryAndHandleData
    {
        public TypeHandle __TypeHandle;
        public global::Unity.Entities.EntityQuery DefaultQuery;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void __AssignQueries(ref global::Unity.Entities.SystemState state)
        {
            var entityQueryBuilder = new global::Unity.Entities.EntityQueryBuilder(global::Unity.Collections.Allocator.Temp);
            // The query lists exactly the three components that the per-entity Execute takes.
            // EruptionRockData is a read access; LocalTransform and PhysicsVelocity are
            // read-write.
            DefaultQuery = entityQueryBuilder
                .WithAll<global::EruptionRockData>()
                .WithAllRW<global::Unity.Transforms.LocalTransform>()
                .WithAllRW<global::Unity.Physics.PhysicsVelocity>()
                .Build(ref state);
            // The Temp builder is only needed to produce the query, so it is released right after
            // Build.
            entityQueryBuilder.Reset();
            entityQueryBuilder.Dispose();
        }

        /// <summary>
        /// With assignDefaultQuery false, DefaultQuery stays unset, so the caller must pass its own
        /// query to Run or Schedule. Handles are assigned in either case.
        /// </summary>
        public void Init(ref global::Unity.Entities.SystemState state, bool assignDefaultQuery)
        {
            if (assignDefaultQuery)
                __AssignQueries(ref state);
            __TypeHandle.__AssignHandles(ref state);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Run(ref MoveEruptionRocksJob job, global::Unity.Entities.EntityQuery query)
        {
            // The job reads component arrays only through its own __TypeHandle, so the handles are
            // copied in before the job reaches JobChunkExtensions.
            job.__TypeHandle = __TypeHandle;
            global::Unity.Entities.JobChunkExtensions.RunByRef(ref job, query);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public JobHandle Schedule(ref MoveEruptionRocksJob job, global::Unity.Entities.EntityQuery query, JobHandle dependency)
        {
            job.__TypeHandle = __TypeHandle;
            return global::Unity.Entities.JobChunkExtensions.ScheduleByRef(ref job, query, dependency);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public JobHandle ScheduleParallel(ref MoveEruptionRocksJob job, global::Unity.Entities.EntityQuery query, JobHandle dependency)
        {
            job.__TypeHandle = __TypeHandle;
            return global::Unity.Entities.JobChunkExtensions.ScheduleParallelByRef(ref job, query, dependency);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void UpdateBaseEntityIndexArray(ref MoveEruptionRocksJob job, Unity.Entities.EntityQuery query, ref Unity.Entities.SystemState state)
        {
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public JobHandle UpdateBaseEntityIndexArray(ref MoveEruptionRocksJob job, Unity.Entities.EntityQuery query, JobHandle dependency, ref Unity.Entities.SystemState state)
        {
            return dependency;
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AssignEntityManager(ref MoveEruptionRocksJob job, Unity.Entities.EntityManager entityManager)
        {
        }

        /// <summary>
        /// Holds one component handle for each component the job touches. The read-only flag on
        /// EruptionRockData lets the job dependency system treat it as a read access.
        /// </summary>
        public struct TypeHandle
        {
            [global::Unity.Collections.ReadOnly] public ComponentTypeHandle<global::EruptionRockData>
                __EruptionRockData_RO_ComponentTypeHandle;

            public ComponentTypeHandle<global::Unity.Transforms.LocalTransform>
                __Unity_Transforms_LocalTransform_RW_ComponentTypeHandle;

            public ComponentTypeHandle<global::Unity.Physics.PhysicsVelocity>
                __Unity_Physics_PhysicsVelocity_RW_ComponentTypeHandle;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void __AssignHandles(ref global::Unity.Entities.SystemState state)
            {
                // Passing true requests a read-only handle and false a read-write one, matching
                // the query's WithAll and WithAllRW.
                __EruptionRockData_RO_ComponentTypeHandle = state.GetComponentTypeHandle<global::EruptionRockData>(true);
                __Unity_Transforms_LocalTransform_RW_ComponentTypeHandle =
                    state.GetComponentTypeHandle<global::Unity.Transforms.LocalTransform>(false);
                __Unity_Physics_PhysicsVelocity_RW_ComponentTypeHandle =
                    state.GetComponentTypeHandle<global::Unity.Physics.PhysicsVelocity>(false);
            }

            public void Update(ref global::Unity.Entities.SystemState state)
            {
                __EruptionRockData_RO_ComponentTypeHandle.Update(ref state);
                __Unity_Transforms_LocalTransform_RW_ComponentTypeHandle.Update(ref state);
                __Unity_Physics_PhysicsVelocity_RW_ComponentTypeHandle.Update(ref state);
            }
        }
    }

    public struct InternalCompiler
    {
        [Conditional("ENABLE_UNITY_COLLECTIONS_CHECKS")]
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void CheckForErrors(int scheduleType)
        {
        }
    }
}
