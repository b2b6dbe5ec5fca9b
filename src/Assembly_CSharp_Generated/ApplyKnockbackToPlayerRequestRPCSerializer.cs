/*
 * Defines an empty serializer component and an empty Burst ISystem for
 * ApplyKnockbackToPlayerRequestRPC, grouped under RpcCommandRequestSystemGroup and created after
 * RpcSystem.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.NetCode;

namespace Assembly_CSharp_Generated
{
    internal struct Assembly_CSharp_Generated_ApplyKnockbackToPlayerRequestRPCSerializer : IComponentData
    {
    }

    [UpdateInGroup(typeof(RpcCommandRequestSystemGroup))]
    [CreateAfter(typeof(RpcSystem))]
    [BurstCompile]
    internal struct Assembly_CSharp_Generated_ApplyKnockbackToPlayerRequestRPCRpcCommandRequestSystem : ISystem
    {
    }
}
