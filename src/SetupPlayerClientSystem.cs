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
        foreach (var (playerSetupRequired, playerSoulGroup, entity) in
                 SystemAPI.Query<RefRO<PlayerSetupRequired>, RefRO<PlayerSoulGroup>>()
                     .WithEntityAccess())
        {
        }
    }
}
