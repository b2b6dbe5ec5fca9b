using Unity.Collections;
using Unity.Mathematics;
using Unity.Physics;

public static class PhysicsCheck
{
    // Casts the ray over distance units along its direction, against every collider.
    public static bool ShootRay(Ray ray, out RaycastHit hit, float distance)
    {
        return PhysicsWorldContainer.getMidPlayerPhysicsWorld().PhysicsWorld.CastRay(new RaycastInput
        {
            Start = ray.Origin,
            End = ray.Origin + math.normalizesafe(ray.Direction) * distance,
            Filter = new CollisionFilter { BelongsTo = ~0u, CollidesWith = ~0u }
        }, out hit);
    }

    // Tells whether a box of these half extents overlaps a collider of the layer (bit 1 << layer).
    public static void OverlapBoxCheckBool(float3 position, float3 halfExtents, out bool isOverlapping, quaternion rotation, int layer)
    {
        var hits = new NativeList<DistanceHit>(Allocator.Temp);
        PhysicsWorldContainer.getMidPlayerPhysicsWorld().PhysicsWorld.OverlapBox(position, rotation, halfExtents, ref hits,
            new CollisionFilter { BelongsTo = ~0u, CollidesWith = 1u << layer });
        isOverlapping = hits.Length > 0;
        hits.Dispose();
    }
}
