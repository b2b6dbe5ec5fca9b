/*
 * Handles each client's go-in-game request on the server. It gives the connection a player entity
 * and a linked soul-group entity, both owned by that connection, then places and colours them
 * using tables indexed by network id minus one. Each request is rejected if the id falls outside
 * 1..4, the connection is already in game, or the connection already asked earlier in this update.
 * Every change is queued in a command buffer and applied once the loop finishes. Because of that,
 * the in-game check cannot see joins from the same update.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;

[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class GoInGameServerSystem : SystemBase
{
    /// <summary>
    /// One slot per network id, at index id minus one.
    /// </summary>
    NativeArray<Entity> _connectedPlayers = new NativeArray<Entity>(4, Allocator.Persistent);
    NativeList<float3> _spawnPositions =
        new NativeList<float3>(4, Allocator.Persistent)
        {
            new float3(-37.750f, 8.000f, -29.500f),
            new float3(+37.750f, 8.000f, +29.500f),
            new float3(+37.750f, 8.000f, -29.500f),
            new float3(-37.750f, 8.000f, +29.500f)
        };
    NativeList<Color> _playerColors =
        new NativeList<Color>(4, Allocator.Persistent)
        {
            new Color(1f, 0f, 0f, 1f),
            new Color(1f, 1f, 0f, 1f),
            new Color(0f, 1f, 1f, 1f),
            new Color(1f, 0f, 1f, 1f)
        };

    [UnityEngine.Scripting.Preserve]
    protected override void OnCreate()
    {
        RequireForUpdate<NetworkId>();
    }

    [BurstCompile]
    [UnityEngine.Scripting.Preserve]
    protected override void OnUpdate()
    {
        var commandBuffer = new EntityCommandBuffer(Allocator.Temp);
        // Guards against a second request from the same connection in this update. Its
        // NetworkStreamInGame component is only added at playback.
        var joiningClients = new NativeHashSet<Entity>(4, Allocator.Temp);

        foreach (var (receiveRpcCommandRequest, goInGameRequestRPC, entity)
            in SystemAPI.Query<RefRO<ReceiveRpcCommandRequest>, RefRO<GoInGameRequestRPC>>()
            .WithEntityAccess())
        {
            var connectingClient = receiveRpcCommandRequest.ValueRO.SourceConnection;
            var connectingNetworkId = SystemAPI.GetComponent<NetworkId>(connectingClient).Value;

            // Id 3 passes and uses index 2: spawn (+37.75, 8, -29.5) and colour (0, 1, 1). Id 0 or
            // 5 is rejected, because every table holds four entries.
            if (connectingNetworkId < 1
                || connectingNetworkId > _connectedPlayers.Length
                || connectingNetworkId > _spawnPositions.Length
                || connectingNetworkId > _playerColors.Length
                || SystemAPI.HasComponent<NetworkStreamInGame>(connectingClient)
                || !joiningClients.Add(connectingClient))
            {
                // A rejected request is still consumed, so it is not processed again next update.
                commandBuffer.DestroyEntity(entity);
                continue;
            }

            commandBuffer.AddComponent<NetworkStreamInGame>(connectingClient);

            // Throws if no EntitySpawnerPrefabs singleton exists.
            var setup = SystemAPI.GetSingleton<EntitySpawnerPrefabs>();

            var playerEntity = commandBuffer.Instantiate(setup.PlayerPrefabEntity);
            var soulGroupEntity = commandBuffer.Instantiate(setup.SoulGroupPrefabEntity);

            commandBuffer.SetName(playerEntity, "Player " + connectingNetworkId);
            commandBuffer.SetName(soulGroupEntity, "Player " + connectingNetworkId + "'s soul group");

            // The player and soul group reference each other.
            commandBuffer.AddBuffer<SoulBufferElement>(soulGroupEntity);
            commandBuffer.AddComponent(playerEntity, new PlayerSoulGroup { MySoulGroup = soulGroupEntity });
            commandBuffer.SetComponent(soulGroupEntity, new SoulGroupTarget { MyTarget = playerEntity });

            commandBuffer.AddComponent(playerEntity, new GhostOwner { NetworkId = connectingNetworkId });
            commandBuffer.AddComponent(soulGroupEntity, new GhostOwner { NetworkId = connectingNetworkId });
            // Adding the player to the connection's LinkedEntityGroup destroys it together with
            // the connection entity.
            commandBuffer.AppendToBuffer(connectingClient, new LinkedEntityGroup { Value = playerEntity });

            _connectedPlayers[connectingNetworkId - 1] = playerEntity;

            commandBuffer.SetComponent(playerEntity, new LocalTransform
            {
                Position = _spawnPositions[connectingNetworkId - 1],
                Scale = 1f,
                Rotation = quaternion.identity
            });

            commandBuffer.AddComponent(playerEntity, new PlayerSetupRequired
            {
                PlayerNumber = connectingNetworkId,
                PlayerAbility = goInGameRequestRPC.ValueRO.PlayerAbility,
                PlayerColor = _playerColors[connectingNetworkId - 1]
            });

            // Holds the same number, ability and colour as PlayerSetupRequired, in a separate
            // component.
            commandBuffer.AddComponent(playerEntity, new PlayerData
            {
                PlayerNumber = connectingNetworkId,
                MyAbility = goInGameRequestRPC.ValueRO.PlayerAbility,
                MyColour = _playerColors[connectingNetworkId - 1]
            });

            commandBuffer.DestroyEntity(entity);
        }

        // All queued structural changes are applied here, after the query loop, where they can no
        // longer invalidate it.
        commandBuffer.Playback(EntityManager);
        commandBuffer.Dispose();
        joiningClients.Dispose();
    }
}

public struct PlayerSetupRequired : IComponentData
{
    public int PlayerNumber;
    public PlayerAbility PlayerAbility;
    public Color PlayerColor;
}
