/*
 * On the server, after physics, finds players whose trigger events touch the soul deposit hitbox
 * and tags their soul group entities with DepositSouls. The first command buffer is played back as
 * soon as the trigger job finishes, so the query later in the same update already sees those tags.
 * For each tagged group, that pass destroys the soul entities listed in its buffer and clears the
 * buffer. It then queues an announcement RPC and a score RPC for the group's target player, and
 * removes the tag.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using Unity.Physics;
using Unity.Physics.Systems;

[UpdateInGroup(typeof(AfterPhysicsSystemGroup))]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[BurstCompile]
public partial class DepositSoulsServerSystem : SystemBase
{
    protected override void OnCreate()
    {
        RequireForUpdate<SoulDepositTag>();
        RequireForUpdate<Player>();
    }

    [BurstCompile]
    protected override void OnUpdate()
    {
        EntityCommandBuffer _ECB = new(Allocator.TempJob);
        var _playerArray = SystemAPI.QueryBuilder().WithAll<Player, PlayerSoulGroup>().Build().ToEntityArray(Allocator.Temp);
        // Maps each player entity to its soul group entity, so the job can turn the other body of
        // a trigger pair into the group to tag.
        NativeHashMap<Entity, Entity> _playerSoulGroups = new NativeHashMap<Entity, Entity>(_playerArray.Length, Allocator.TempJob);
        foreach (var _player in _playerArray)
        {
            _playerSoulGroups.Add(_player, GetComponent<PlayerSoulGroup>(_player).MySoulGroup);
        }
        _playerArray.Dispose();

        PlayerDepositTriggerJob _depositTriggerJob = new()
        {
            PlayerSoulGroups = _playerSoulGroups,
            DepositHitbox = SystemAPI.GetSingletonEntity<SoulDepositTag>(),
            Ecb = _ECB,
        };

        Dependency = _depositTriggerJob.Schedule(SystemAPI.GetSingleton<SimulationSingleton>(), Dependency);
        // The job must finish before the main thread plays back the buffer it writes into.
        Dependency.Complete();

        // We need to execute this for our buffer processing
        _ECB.Playback(EntityManager);
        _ECB.Dispose();
        // A new buffer is needed because the first one has already been played back and disposed.
        _ECB = new(Allocator.Temp);
        _playerSoulGroups.Dispose();
        
        foreach ((var _target, var _entity) in SystemAPI.Query<RefRO<SoulGroupTarget>>().WithAll<DepositSouls>().WithEntityAccess())
        {
            var _souls = GetBuffer<SoulBufferElement>(_entity, false);
            // The count is read before Clear. For example, three souls give the text "scored 3
            // souls!" and a ScoreToAdd of 3.
            var _SoulsDepositedThisFrame = _souls.Length;
            if (_SoulsDepositedThisFrame > 0)
            {
                foreach (var _soul in _souls)
                {
                    _ECB.DestroyEntity(_soul.Soul);
                }
                _souls.Clear();
                var rpcEntity = _ECB.CreateEntity();
                _ECB.AddComponent(rpcEntity, new PlayAnnouncementAtRPC
                {
                    AnnouncementToPlay = "Player " + GetComponent<PlayerData>(_target.ValueRO.MyTarget).PlayerNumber + " scored " + _SoulsDepositedThisFrame + " souls!",
                    TimeToPlayAt = World.Unmanaged.Time.ElapsedTime
                });
                _ECB.AddComponent<SendRpcCommandRequest>(rpcEntity);
                
                rpcEntity = _ECB.CreateEntity();
                _ECB.AddComponent(rpcEntity, new AddPlayerScore
                {
                    PlayerNumber = GetComponent<PlayerData>(_target.ValueRO.MyTarget).PlayerNumber, ScoreToAdd = _SoulsDepositedThisFrame
                });
                _ECB.AddComponent<SendRpcCommandRequest>(rpcEntity);
            }
            // This runs even when the buffer was empty, so the tag never outlives one pass.
            _ECB.RemoveComponent<DepositSouls>(_entity);
        }
        
        _ECB.Playback(EntityManager);
        _ECB.Dispose();
    }
}        

[BurstCompile]
internal struct PlayerDepositTriggerJob : ITriggerEventsJob
{
    public NativeHashMap<Entity, Entity> PlayerSoulGroups;
    public Entity DepositHitbox;
    public EntityCommandBuffer Ecb;

    public void Execute(TriggerEvent triggerEvent)
    {
        // Only a player touching the deposit zone counts; its soul group is marked for deposit.
        Entity other;
        // Trigger pairs can list the hitbox as either body, so both orders are checked.
        if (triggerEvent.EntityA == DepositHitbox)
            other = triggerEvent.EntityB;
        else if (triggerEvent.EntityB == DepositHitbox)
            other = triggerEvent.EntityA;
        else
            return;

        // Bodies that are not players have no entry and are ignored.
        if (PlayerSoulGroups.TryGetValue(other, out Entity soulGroup))
            Ecb.AddComponent<DepositSouls>(soulGroup);
    }
}

public struct DepositSouls : IComponentData
{
}
