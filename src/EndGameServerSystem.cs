/*
 * Runs only in the server world: once elapsed time reaches the EndGameTime deadline, it reads the
 * player scores from UIManager and queues an EndGameRPC carrying them for Netcode to send.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;

[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class EndGameServerSystem : SystemBase
{
    protected override void OnCreate()
    {
        RequireForUpdate<EndGameTime>();
    }

    [BurstCompile]
    protected override void OnUpdate()
    {
        SystemAPI.TryGetSingleton(out EndGameTime endGameTime);

        if(SystemAPI.Time.ElapsedTime >= endGameTime.TimeToEndGameAt)
        {
            // Indices 0 to 3 are read below, so the list must hold at least four scores.
            NativeList<int> scores = UIManager.Instance.GetScores();
            Entity requestEntity = EntityManager.CreateEntity();
            EntityManager.AddComponentData(requestEntity, new EndGameRPC
            {
                Player1Score = scores[0],
                Player2Score = scores[1],
                Player3Score = scores[2],
                Player4Score = scores[3],
            });
            EntityManager.AddComponent<SendRpcCommandRequest>(requestEntity);
            // Removing the singleton means RequireForUpdate stops this system from updating, so
            // the RPC is queued only once.
            EntityManager.DestroyEntity(SystemAPI.GetSingletonEntity<EndGameTime>());
        }
    }
}

public struct EndGameTime : IComponentData
{
    public double TimeToEndGameAt;
}

public struct EndGameRPC : IRpcCommand
{
    public int Player1Score;
    public int Player2Score;
    public int Player3Score;
    public int Player4Score;
}
