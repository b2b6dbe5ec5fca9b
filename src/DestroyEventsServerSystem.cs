/*
 * Runs only in the server world and destroys each entity whose EventDestroyAt time has passed,
 * checking every frame while any such entity exists.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.NetCode;

[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class DestroyEventsServerSystem : SystemBase
{
    protected override void OnCreate()
    {
        RequireForUpdate<EventDestroyAt>();
    }

    [BurstCompile]
    protected override void OnUpdate()
    {
        var ecb = new EntityCommandBuffer(Unity.Collections.Allocator.Temp);
        double time = SystemAPI.Time.ElapsedTime;
        foreach (var (destroyTime, entity) in SystemAPI.Query<RefRO<EventDestroyAt>>().WithEntityAccess()) 
        {
            if(time >= destroyTime.ValueRO.TimeToDestroyAt)
            {
                ecb.DestroyEntity(entity);
            }
            
        }
        // Deletions are queued during the query and applied here afterwards, because destroying
        // entities mid-iteration would be a structural change inside the loop.
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}
