/*
 * Turns the setup data on each client-side player into a PlayerData component holding its number,
 * ability and colour. It then removes the PlayerSetupRequired marker, and the system only runs
 * while some entity still has that marker.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;


[BurstCompile, WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class SetupPlayerClientSystem : SystemBase
{
    protected override void OnCreate()
    {
        RequireForUpdate<PlayerSetupRequired>();
    }

    protected override void OnUpdate()
    {
        var ecb = new EntityCommandBuffer(Allocator.Temp);
        foreach (var (playerSetupRequired, playerSoulGroup, entity) in
                 SystemAPI.Query<RefRO<PlayerSetupRequired>, RefRO<PlayerSoulGroup>>()
                     .WithEntityAccess())
        {
            ecb.AddComponent(entity, new PlayerData
            {
                PlayerNumber = playerSetupRequired.ValueRO.PlayerNumber,
                MyAbility = playerSetupRequired.ValueRO.PlayerAbility,
                MyColour = playerSetupRequired.ValueRO.PlayerColor
            });
            // Removed so the player is set up once; later snapshots do not add it back.
            ecb.RemoveComponent<PlayerSetupRequired>(entity);
        }
        // Commands are played back after the loop so that adding and removing components does not
        // disturb the query being iterated.
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}
