/*
 * Once the client has a network connection and lobby player data, marks each connection as in-game
 * and sends the server an RPC carrying the chosen ability, then schedules an announcement. All
 * changes are queued in a temporary command buffer and applied after the loop. The lobby data
 * entity is destroyed in that pass.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;

/// <summary>
/// Request an in-game connection. The ghosts will not start spawning until this is sent
/// </summary>
[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
internal partial struct GoInGameClientSystem : ISystem
{
  public void OnCreate(ref SystemState state)
  {
    // Both requirements keep the system idle until a connection and lobby data exist.
    state.RequireForUpdate<NetworkId>();
    state.RequireForUpdate<PlayerDataFromLobby>();
  }

  [BurstCompile]
  public void OnUpdate(ref SystemState state)
  {
    var commandBuffer = new EntityCommandBuffer(Allocator.Temp);
    var playerData = SystemAPI.GetSingletonEntity<PlayerDataFromLobby>();
    // WithNone skips connections already marked in-game, so each connection is handled only once.
    foreach (var (id, entity) in SystemAPI.Query<RefRO<NetworkId>>().WithEntityAccess().WithNone<NetworkStreamInGame>())
    {
      commandBuffer.AddComponent<NetworkStreamInGame>(entity);
      var req = commandBuffer.CreateEntity();
      commandBuffer.AddComponent(req, new GoInGameRequestRPC { PlayerAbility = SystemAPI.GetSingleton<PlayerDataFromLobby>().PlayerAbility }); // Pass ability ref to server
      commandBuffer.AddComponent<SendRpcCommandRequest>(req);
      // Destroying the lobby data removes a RequireForUpdate dependency, so the system stops
      // updating after playback.
      commandBuffer.DestroyEntity(playerData);

      var announcementEntity = commandBuffer.CreateEntity();
      commandBuffer.AddComponent<PlayAnnouncementAt>(announcementEntity, new() { AnnouncementToPlay = "It's time to RUMBLE!", TimeToPlayAt = 8});
    }
    // Playback happens after the loop because structural changes are not allowed while the query
    // is being iterated.
    commandBuffer.Playback(state.EntityManager);
    commandBuffer.Dispose();
  }
}

public struct GoInGameRequestRPC : IRpcCommand
{
  public PlayerAbility PlayerAbility;
}

public struct PlayerDataFromLobby : IComponentData
{
  public PlayerAbility PlayerAbility;
}
