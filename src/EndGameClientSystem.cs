/*
 * Client-only handling of received end-game RPCs: each one's four player scores go to the UI
 * manager's end-game screen, and its entity is then destroyed.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using Unity.Physics.Systems;
using UnityEngine;

[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class EndGameClientSystem : SystemBase
{
	[UnityEngine.Scripting.Preserve]
	protected override void OnCreate()
	{
		RequireForUpdate<EndGameRPC>();
		// The system stays idle until an end-game RPC and a received-RPC marker exist.
		RequireForUpdate<ReceiveRpcCommandRequest>();
	}

	[BurstCompile]
	[UnityEngine.Scripting.Preserve]
	protected override void OnUpdate()
	{
		var cmdbuffer = new EntityCommandBuffer(Allocator.Temp);


		foreach (var (rpc, rpcEntity) in
		SystemAPI.Query<RefRO<EndGameRPC>>()
		.WithEntityAccess()
		.WithAll<ReceiveRpcCommandRequest>())
		{
			var winData = rpc.ValueRO;
			UIManager.Instance.EndGame(winData.Player1Score, winData.Player2Score, winData.Player3Score, winData.Player4Score);
			// Destruction goes through the command buffer because the query cannot be structurally
			// changed mid-iteration, and playback then makes sure each RPC is handled once.
			cmdbuffer.DestroyEntity(rpcEntity);
		}
		cmdbuffer.Playback(EntityManager);
		cmdbuffer.Dispose();
	}
}
