/*
 * Updates ground-contact state for the locally owned player entity in predicted client simulation.
 * Each update, for entities with a transform, velocity and IsPlayerGrounded component, it casts a
 * ray along the physics world's gravity and runs a box overlap at the entity's position and
 * rotation. The box result decides boxIsGrounded and drives the lastGrounded counter.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Physics;
using Unity.Physics.Systems;
using Unity.Transforms;
using Vector3 = UnityEngine.Vector3;

[BurstCompile]
[UpdateInGroup(typeof(PredictedSimulationSystemGroup))]
public partial class DetectPlayerGrounded : SystemBase
{
	[UnityEngine.Scripting.Preserve]
	protected override void OnCreate()
	{
		// Holds off updates until a physics world singleton exists, because the checks below query
		// physics.
		RequireForUpdate<PhysicsWorldSingleton>();
	}

	[BurstCompile]
	[UnityEngine.Scripting.Preserve]
	protected override void OnUpdate()
	{
		// Grounding is computed only in client worlds, so the server never updates these
		// components here.
		if (World.IsServer()) return;

		var cmdBuffer = new EntityCommandBuffer(Unity.Collections.Allocator.Temp);

		float distance = 0.9f;

		Vector3 extents = new Vector3(0.3f, 0.3f, 0.3f);

		foreach (var (transform, velocity, isPlayerGrounded) in
		SystemAPI.
		Query<RefRO<LocalTransform>, RefRO<PhysicsVelocity>, RefRW<IsPlayerGrounded>>().
		WithAll<GhostOwnerIsLocal>()
		)
		{
			// sphereIsGrounded is cleared on every pass and not set again in this loop.
			isPlayerGrounded.ValueRW.sphereIsGrounded = false;
			float3 rayEnd = transform.ValueRO.Position + new float3{ x = 0, y = -extents.y - 0.01f, z = 0};

			Ray rayDown = new Ray
			{
				Origin = transform.ValueRO.Position,
				Direction = PhysicsWorldContainer.getMidPlayerPhysicsWorld().worldRef.Gravity
			};

			PhysicsCheck.ShootRay(rayDown, out RaycastHit hitResults, distance);

			PhysicsCheck.OverlapBoxCheckBool(transform.ValueRO.Position, extents, out var isBoxGrounded, transform.ValueRO.Rotation, 1);

			if (isBoxGrounded)
			{
				isPlayerGrounded.ValueRW.boxIsGrounded = isBoxGrounded;
				// lastGrounded counts down: it resets to 100 on any grounded update and drops by
				// one per airborne update, so three airborne updates after touching ground leave
				// 97.
				isPlayerGrounded.ValueRW.lastGrounded = 100;
			}
			else
			{
				isPlayerGrounded.ValueRW.boxIsGrounded = isBoxGrounded;
				isPlayerGrounded.ValueRW.lastGrounded--;
			}

		}
		cmdBuffer.Playback(EntityManager);
		cmdBuffer.Dispose();
	}
}
