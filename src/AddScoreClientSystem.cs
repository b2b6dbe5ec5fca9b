/*
 * Runs only in client simulation worlds and turns each received AddPlayerScore RPC into a UI score
 * update. Every matching entity is handled and then queued for destruction in a temporary command
 * buffer, so each RPC is applied once and the query is not changed while being iterated.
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
public partial class AddScoreClientSystem : SystemBase
{
    protected override void OnCreate()
    {
        // The update runs only while entities with AddPlayerScore and with
        // ReceiveRpcCommandRequest both exist.
        RequireForUpdate<AddPlayerScore>();
        RequireForUpdate<ReceiveRpcCommandRequest>();
    }

    [BurstCompile]
    protected override void OnUpdate()
    {
        var ecbSingleton = new EntityCommandBuffer(Allocator.Temp);
        foreach ((var addScore, var entity) in SystemAPI.Query<RefRO<AddPlayerScore>>().WithAll<ReceiveRpcCommandRequest>().WithEntityAccess())
        {
            UIManager.Instance.AddScore(addScore.ValueRO.PlayerNumber, addScore.ValueRO.ScoreToAdd);
            ecbSingleton.DestroyEntity(entity);
        }

        // Playback performs the queued destructions; without it the same RPCs would add their
        // score again next frame.
        ecbSingleton.Playback(EntityManager);
        ecbSingleton.Dispose();
    }
}

public struct AddPlayerScore : IRpcCommand
{
    public int PlayerNumber;
    public int ScoreToAdd;
}
