/*
 * Declares three field-less Burst systems for the PlayerInput input buffer data, one each in
 * NetCode's command send, command receive and command compare groups. None of the three declares
 * any methods of its own.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.NetCode;

namespace Assembly_CSharp_Generated
{
    [UpdateInGroup(typeof(CommandSendSystemGroup))]
    [BurstCompile]
    internal struct Assembly_CSharp_Generated_PlayerInputPlayerInputInputBufferDataSendCommandSystem : ISystem
    {
    }

    [UpdateInGroup(typeof(CommandReceiveSystemGroup))]
    [BurstCompile]
    internal struct Assembly_CSharp_Generated_PlayerInputPlayerInputInputBufferDataReceiveCommandSystem : ISystem
    {
    }

    [UpdateInGroup(typeof(CompareCommandSystemGroup))]
    [BurstCompile]
    internal struct Assembly_CSharp_Generated_PlayerInputPlayerInputInputBufferDataCompareCommandSystem : ISystem
    {
    }
}
