using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using UnityEngine;

[UpdateInGroup(typeof(GhostInputSystemGroup))]
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial struct HandleClientPlayerInput : ISystem
{
    private const double AttackCooldown = 0.5;
    private const double AbilityCooldown = 2;

    public void OnCreate(ref SystemState state)
    {
        state.RequireForUpdate<PlayerInput>();
    }

    public void OnUpdate(ref SystemState state)
    {
        // No main camera yet: no input to read.
        Camera camera = Camera.main;
        if (camera == null) return;

        Quaternion cameraRotation = camera.transform.rotation;
        Vector3 cameraEuler = cameraRotation.eulerAngles;
        double time = SystemAPI.Time.ElapsedTime;

        foreach (var (playerInput, isPlayerGrounded) in SystemAPI.Query<RefRW<PlayerInput>, RefRO<IsPlayerGrounded>>().WithAll<GhostOwnerIsLocal>())
        {
            playerInput.ValueRW.ClientInput = new float2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            // A press, not a hold, within the grounded grace ticks: only the client knows them, so the server jumps on this alone.
            playerInput.ValueRW.IsJumping = Input.GetButtonDown("Jump") && isPlayerGrounded.ValueRO.lastGrounded > 0;
            playerInput.ValueRW.ClientCameraRotation = cameraRotation;
            playerInput.ValueRW.ClientCameraRotationEuler = cameraEuler;
            // The player faces where the camera looks, turned about the vertical only.
            playerInput.ValueRW.ClientPlayerRotationEuler = new float3(0f, cameraEuler.y, 0f);

            // PlayerAttackSystem clears IsAttacking and stamps LastAttackedAt.
            if (Input.GetMouseButton(0) && time >= playerInput.ValueRO.LastAttackedAt + AttackCooldown)
                playerInput.ValueRW.IsAttacking = true;

            if (Input.GetMouseButton(1) && time >= playerInput.ValueRO.LastUsedAbilityAt + AbilityCooldown)
            {
                playerInput.ValueRW.IsUsingAbility = true;
                playerInput.ValueRW.LastUsedAbilityAt = time;
            }
            else
            {
                playerInput.ValueRW.IsUsingAbility = false;
            }
        }
    }
}
