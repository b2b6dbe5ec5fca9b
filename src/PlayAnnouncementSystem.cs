/*
 * Shows timed announcements on the client from two sources: local PlayAnnouncementAt entities and
 * received PlayAnnouncementAtRPC commands. Each update, both queries compare the world's elapsed
 * time with the entity's TimeToPlayAt. Due announcements go to the UI for five seconds, and their
 * entities are destroyed through a command buffer played back at the end. Entities not yet due
 * stay and are checked again next frame.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default)]
[BurstCompile]
public partial class PlayAnnouncementSystem : SystemBase
{
    protected override void OnCreate()
    {
        // The system updates when at least one entity has either announcement component.
        RequireAnyForUpdate(SystemAPI.QueryBuilder()
            .WithAny<PlayAnnouncementAt, PlayAnnouncementAtRPC>()
            .Build());
    }

    [BurstCompile]
    protected override void OnUpdate()
    {
        EntityCommandBuffer ecbSingleton = new EntityCommandBuffer(Allocator.TempJob);
        double time = SystemAPI.Time.ElapsedTime;

        foreach ((var playAt, var entity) in SystemAPI.Query<RefRO<PlayAnnouncementAt>>()
            .WithEntityAccess())
        {
            // For example, with TimeToPlayAt 12.0, a frame at 11.98 skips the entity, and a frame
            // at 12.01 shows it.
            if (time >= playAt.ValueRO.TimeToPlayAt)
            {
                UIManager.Instance.SendAnnouncement(playAt.ValueRO.AnnouncementToPlay.ToString(), 5f);
                ecbSingleton.DestroyEntity(entity);
            }
        }
        
        // RPC announcements count only once tagged as received; otherwise they are handled exactly
        // like the local ones.
        foreach ((var playAt, var entity) in SystemAPI.Query<RefRO<PlayAnnouncementAtRPC>>()
            .WithAll<ReceiveRpcCommandRequest>().WithEntityAccess())
        {
            if (time >= playAt.ValueRO.TimeToPlayAt)
            {
                UIManager.Instance.SendAnnouncement(playAt.ValueRO.AnnouncementToPlay.ToString(), 5f);
                ecbSingleton.DestroyEntity(entity);
            }
        }

        ecbSingleton.Playback(EntityManager);
        ecbSingleton.Dispose();
    }
}

public struct PlayAnnouncementAt : IComponentData
{
    public FixedString64Bytes AnnouncementToPlay;
    /// <summary>
    /// This is compared against this world's SystemAPI.Time.ElapsedTime in seconds.
    /// </summary>
    public double TimeToPlayAt;
}

public struct PlayAnnouncementAtRPC : IRpcCommand
{
    public FixedString64Bytes AnnouncementToPlay;
    public double TimeToPlayAt;
}
