/*
 * Moves soul entities between groups on the server, acting on each soul that carries a
 * ChangeSoulGroup request. For each one it checks that both groups hold a SoulBufferElement
 * buffer, and throws if either does not. It then takes the soul out of the old group's buffer,
 * queues its addition to the new group, updates its group reference and change time, and queues
 * removal of the request.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[UpdateAfter(typeof(OrphanSoulsServerSystem))]
public partial class ChangeSoulGroupServerSystem : SystemBase
{
    protected override void OnCreate()
    {
        // Updates are skipped until at least one entity carries a ChangeSoulGroup request.
        RequireForUpdate<ChangeSoulGroup>();
    }

    [BurstCompile]
    protected override void OnUpdate()
    {
        // Removing a component inside the query loop would be a structural change during
        // iteration, so that removal and the buffer append are recorded here and applied after the
        // loop.
        var ecb = new EntityCommandBuffer(Allocator.Temp);

        // Iterate over all souls which have a group change requested
        foreach (var (changeSoulGroup, mySoulGroup, soulGroupWasChanged, entity) in SystemAPI
                     .Query<RefRO<ChangeSoulGroup>, RefRW<SoulGroupMember>, RefRW<SoulGroupWasChanged>>()
                     .WithEntityAccess())
        {
            var newSoulGroup = changeSoulGroup.ValueRO.SoulGroupToMoveTo;
            var oldSoulGroup = mySoulGroup.ValueRO.MyGroup;

            // Sanity checking - soul should be in a buffer
            if (!SystemAPI.HasBuffer<SoulBufferElement>(oldSoulGroup))
            {
                throw new System.Exception("Soul " + entity + " wants to move from group " + oldSoulGroup + " to group " + newSoulGroup + " but it is not currently in a group with a buffer");
            }

            // Sanity checking - new group should be a buffer
            if (!SystemAPI.HasBuffer<SoulBufferElement>(newSoulGroup))
            {
                throw new System.Exception("Soul " + entity + " wants to move from group " + oldSoulGroup + " to group " + newSoulGroup + " but that group does not have a buffer");
            }

            // Remove from old buffer
            var oldBuffer = SystemAPI.GetBuffer<SoulBufferElement>(oldSoulGroup);
            // Only the first matching entry is removed; if the soul is absent, nothing is removed
            // and the move still proceeds.
            for (int i = 0; i < oldBuffer.Length; i++)
            {
                if (oldBuffer.ElementAt(i).Soul == entity)
                {
                    oldBuffer.RemoveAt(i);
                    break;
                }
            }

            // Add to new buffer
            ecb.AppendToBuffer<SoulBufferElement>(newSoulGroup, new SoulBufferElement { Soul = entity });
            // When the old and new groups are the same, the soul is removed now and re-added at
            // playback, ending up last in the buffer.
            mySoulGroup.ValueRW.MyGroup = newSoulGroup;
            soulGroupWasChanged.ValueRW.WasChangedAt = SystemAPI.Time.ElapsedTime;

            // Remove command
            ecb.RemoveComponent<ChangeSoulGroup>(entity);
        }

        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}

public struct ChangeSoulGroup : IComponentData
{
    public Entity SoulGroupToMoveTo;
}
