/*
 * Runs on clients and handles StartChallengeRequestRPC entities received from the server. For each
 * one it shows the matching announcement through UIManager and destroys the RPC entity so it is
 * handled only once.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;

[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class TriggerChallengeClientSystem : SystemBase
{
    /// <summary>
    /// Only ParkourCourse has text; any other value yields an empty announcement.
    /// </summary>
    private string GetChallengeAnnouncement(ChallengeType challengeType)
    {
        if (challengeType == ChallengeType.ParkourCourse)
            return "Parkour course challenge active!";

        return "";
    }

    [Unity.Burst.BurstCompile]
    [UnityEngine.Scripting.Preserve]
    protected override void OnUpdate()
    {
        EntityCommandBuffer entityCommandBuffer = new EntityCommandBuffer(Allocator.TempJob);

        foreach (var (receiveRpc, startChallengeRPC, entity) in
            SystemAPI.Query<RefRO<ReceiveRpcCommandRequest>, RefRO<StartChallengeRequestRPC>>().WithEntityAccess())
        {
            StartChallengeRequestRPC startChallengeRequest = startChallengeRPC.ValueRO;

            // The second argument, 3, is passed with every announcement.
            UIManager.Instance.SendAnnouncement(GetChallengeAnnouncement(startChallengeRequest.ChallengeType), 3);

            //Apply destroy
            entityCommandBuffer.DestroyEntity(entity);
        }

        // Destroying the RPC entities is deferred until after the loop because structural changes
        // during a SystemAPI query are not allowed.
        entityCommandBuffer.Playback(EntityManager);
        entityCommandBuffer.Dispose();
    }
}

public struct StartChallengeRequestRPC : IRpcCommand
{
    public ChallengeType ChallengeType;
}

public enum ChallengeType
{
    ParkourCourse
}
