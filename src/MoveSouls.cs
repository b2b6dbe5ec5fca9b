/*
 * Server-only predicted system that snapshots the positions of simulated soul groups and souls
 * into temporary maps. It then runs a job that moves each group member toward its group and apart
 * from crowded groupmates. The job reads only the snapshots, so every soul's step comes from
 * positions taken before the frame's movement, whatever order souls run in. The job is completed
 * inside the update so the maps can be disposed there.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;

[BurstCompile]
[UpdateInGroup(typeof(PredictedFixedStepSimulationSystemGroup))]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[RequireMatchingQueriesForUpdate]
public partial class MoveSouls : SystemBase
{
    /// <summary>
    /// Read-only lookup created once; it has to be refreshed every update before the job uses it.
    /// </summary>
    private BufferLookup<SoulBufferElement> _lookup;
    protected override void OnCreate()
    {
        RequireForUpdate<Soul>();
        _lookup = GetBufferLookup<SoulBufferElement>(true);
    }
    
    [BurstCompile]
    protected override void OnUpdate()
    {
        // TempJob memory because these containers are handed to the scheduled job.
        var soulGroupEntities = SystemAPI.QueryBuilder().WithAll<SoulGroupTag, Simulate>().Build().ToEntityArray(Allocator.TempJob);

        var soulGroupPositions = new NativeHashMap<Entity, float3>(soulGroupEntities.Length, Allocator.TempJob);

        foreach (var soulGroupEntity in soulGroupEntities)
        {
            var soulGroupEntityCopy = soulGroupEntity;
            
            var transform = SystemAPI.GetComponentRO<LocalTransform>(soulGroupEntity);
            soulGroupPositions.Add(soulGroupEntityCopy, transform.ValueRO.Position);
        }

        var soulEntities = SystemAPI.QueryBuilder().WithAll<Soul, Simulate>().Build().ToEntityArray(Allocator.TempJob);
        
        var soulPositions = new NativeHashMap<Entity, float3>(soulEntities.Length, Allocator.TempJob);
        
        foreach (var soulEntity in soulEntities)
        {
            var soulEntityCopy = soulEntity;
            
            var transform = SystemAPI.GetComponentRO<LocalTransform>(soulEntity);
            soulPositions.Add(soulEntityCopy, transform.ValueRO.Position);
        }
        
        // Refreshes the lookup to the current chunk state; a lookup from an earlier frame cannot
        // be used safely.
        _lookup.Update(this);
        
        Dependency = new MoveSoulJob()
        {
            SoulBufferLookup = _lookup,
            GroupPositions = soulGroupPositions,
            SoulPositions = soulPositions,
        }.Schedule(Dependency);
        
        // The job reads both maps, so it must finish before they are disposed below.
        this.CompleteDependency();

        soulGroupEntities.Dispose();
        soulEntities.Dispose();
        soulGroupPositions.Dispose();
        soulPositions.Dispose();
    }
}

[BurstCompile]
public partial struct MoveSoulJob : IJobEntity
{
    // Share of the gap to the group closed each step.
    private const float FollowFraction = 0.05f;
    // Souls of one group closer than this push each other apart, harder the closer they are.
    private const float SeparationDistance = 1f;
    private const float SeparationStrength = 0.1f;

    [ReadOnly] public BufferLookup<SoulBufferElement> SoulBufferLookup;
    [ReadOnly] public NativeHashMap<Entity, float3> GroupPositions;
    [ReadOnly] public NativeHashMap<Entity, float3> SoulPositions;

    public void Execute(Entity entity, in SoulGroupMember soulGroupMember, ref LocalTransform transform)
    {
        var group = soulGroupMember.MyGroup;
        // Members whose group has no snapshot entry, such as an unsimulated group, are left in
        // place.
        if (!GroupPositions.TryGetValue(group, out float3 groupPosition)) return;

        float3 position = transform.Position;
        // A group at x = 10 and a soul at x = 0 gives a step of 0.5 toward the group.
        float3 step = (groupPosition - position) * FollowFraction;

        // Assumes every snapshot group carries a soul buffer listing its members.
        foreach (var other in SoulBufferLookup[group])
        {
            // Skips the soul itself and any listed soul that has no snapshot position.
            if (other.Soul == entity || !SoulPositions.TryGetValue(other.Soul, out float3 otherPosition)) continue;
            float3 away = position - otherPosition;
            float distance = math.length(away);
            // Two souls 0.4 apart each get a push of (1 − 0.4) × 0.1 = 0.06 away from the other,
            // and souls at the same spot get none, since normalizesafe returns zero.
            if (distance < SeparationDistance)
                step += math.normalizesafe(away) * (SeparationDistance - distance) * SeparationStrength;
        }

        // The follow step and all separation pushes are applied together in one move.
        transform.Position = position + step;
    }
}
