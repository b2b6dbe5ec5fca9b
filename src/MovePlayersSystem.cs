/*
 * Drives player movement first in each predicted fixed step. Camera-relative input sets the
 * horizontal velocity, and jumping sets the vertical speed. Any pending knockback is added once
 * and then cleared, and the body's yaw follows the player rotation.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Physics;
using Unity.Transforms;

[BurstCompile]
[UpdateInGroup(typeof(PredictedFixedStepSimulationSystemGroup), OrderFirst = true)]
public partial struct MovePlayers : ISystem
{
    private const float MoveSpeed = 10f;
    private const float JumpStrength = 8f;

    public void OnCreate(ref SystemState state)
    {
        state.RequireForUpdate<PlayerInput>();
    }

    [BurstCompile]
    public void OnUpdate(ref SystemState state)
    {
        foreach (var (playerInput, transform, velocity, knockback) in
                 SystemAPI.Query<RefRO<PlayerInput>, RefRW<LocalTransform>, RefRW<PhysicsVelocity>, RefRW<Knockback>>()
                     .WithAll<Simulate>())
        {
            // Input is relative to where the camera looks, turned about the vertical only.
            quaternion cameraYaw = quaternion.RotateY(math.radians(playerInput.ValueRO.ClientCameraRotationEuler.y));
            // Scales the yawed input by MoveSpeed. For example, input (0,1) with a camera yaw of
            // 90° rotates to (1,0,0), giving a move of (10,0,0).
            float3 move = math.mul(cameraYaw, new float3(playerInput.ValueRO.ClientInput.x, 0f, playerInput.ValueRO.ClientInput.y)) * MoveSpeed;

            float3 linear = velocity.ValueRO.Linear;
            // Horizontal speed is replaced outright, while vertical speed is kept from physics so
            // falling continues unless a jump overrides it.
            linear.x = move.x;
            linear.z = move.z;
            if (playerInput.ValueRO.IsJumping)
                linear.y = JumpStrength;

            // The knockback is used up here; from the next tick the input sets the horizontal speed again.
            velocity.ValueRW.Linear = linear + knockback.ValueRO.KnockbackValue;
            // Without this reset, the same knockback would be added again every tick.
            knockback.ValueRW.KnockbackValue = float3.zero;

            // Only yaw is applied, so the body stays upright.
            transform.ValueRW.Rotation = quaternion.RotateY(math.radians(playerInput.ValueRO.ClientPlayerRotationEuler.y));
        }
    }
}
