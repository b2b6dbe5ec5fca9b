// Plain stand-in for the engine's physics package (Unity.Physics, with .Systems): sphere, box and capsule
// colliders, a step that moves and lands bodies and reports their contacts, and ray and overlap queries.
using System;
using System.Collections.Generic;
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Transforms;
using static Unity.Mathematics.math;

namespace Unity.Physics
{
    public struct PhysicsVelocity : IComponentData { public float3 Linear, Angular; }

    public struct PhysicsStep : IComponentData
    {
        public float3 Gravity;

        public static PhysicsStep Default => new PhysicsStep { Gravity = new float3(0f, -9.81f, 0f) };
    }

    public struct PhysicsGravityFactor : IComponentData { public float Value; }

    public struct CollisionFilter
    {
        public uint BelongsTo, CollidesWith;

        public static CollisionFilter Default => new CollisionFilter { BelongsTo = ~0u, CollidesWith = ~0u };

        internal static bool Accepts(CollisionFilter a, CollisionFilter b) => (a.CollidesWith & b.BelongsTo) != 0 && (b.CollidesWith & a.BelongsTo) != 0;
    }

    // A sphere, box or capsule that moves, turns and scales with the entity's LocalTransform.
    public struct PhysicsCollider : IComponentData
    {
        internal Shape Local;

        public static PhysicsCollider CreateSphere(float radius, CollisionFilter filter, bool isTrigger = false, float3 center = default) =>
            new PhysicsCollider { Local = new Shape { A = center, B = center, Radius = radius, Filter = filter, IsTrigger = isTrigger } };

        public static PhysicsCollider CreateBox(float3 size, CollisionFilter filter, bool isTrigger = false, float3 center = default) =>
            new PhysicsCollider { Local = new Shape { IsBox = true, A = center, B = center, Half = size * 0.5f, Filter = filter, IsTrigger = isTrigger } };

        public static PhysicsCollider CreateCapsule(float3 vertex0, float3 vertex1, float radius, CollisionFilter filter, bool isTrigger = false) =>
            new PhysicsCollider { Local = new Shape { A = vertex0, B = vertex1, Radius = radius, Filter = filter, IsTrigger = isTrigger } };
    }

    public struct CollisionEvent { public Entity EntityA, EntityB; }

    public struct TriggerEvent { public Entity EntityA, EntityB; }

    public interface ICollisionEventsJob { void Execute(CollisionEvent collisionEvent); }

    public interface ITriggerEventsJob { void Execute(TriggerEvent triggerEvent); }

    // Each Schedule runs the job at once over the events of the world's latest step.
    public static class ICollisionEventsJobExtensions
    {
        /// <summary>
        /// Runs Execute for each event at the moment of the call and hands back inputDeps
        /// unchanged, unlike Unity, which schedules a job and returns a new handle for it.
        /// </summary>
        public static JobHandle Schedule<T>(this T job, SimulationSingleton simulation, JobHandle inputDeps) where T : struct, ICollisionEventsJob
        {
            foreach (var each in PhysicsWorlds.Get(simulation.Key).Collisions)
                job.Execute(each);
            return inputDeps;
        }
    }

    public static class ITriggerEventsJobExtensions
    {
        public static JobHandle Schedule<T>(this T job, SimulationSingleton simulation, JobHandle inputDeps) where T : struct, ITriggerEventsJob
        {
            foreach (var each in PhysicsWorlds.Get(simulation.Key).Triggers)
                job.Execute(each);
            return inputDeps;
        }
    }

    public struct SimulationSingleton : IComponentData { internal int Key; }

    public enum QueryInteraction { Default, IgnoreTriggers }

    public struct Ray { public float3 Origin, Direction; }

    public struct RaycastInput
    {
        public float3 Start, End;
        public CollisionFilter Filter;
    }

    public struct RaycastHit
    {
        public Entity Entity;
        public float3 Position;
        public float Fraction;
    }

    public struct DistanceHit
    {
        public Entity Entity;
    }

    // Queries over its world's colliders as they are when called.
    public struct PhysicsWorldSingleton : IComponentData
    {
        internal int Key;

        public bool CastRay(RaycastInput input, out RaycastHit hit) => PhysicsWorlds.CastRay(Key, input, out hit);

        public bool OverlapSphere(float3 position, float radius, ref NativeList<DistanceHit> hits, CollisionFilter filter, QueryInteraction queryInteraction = QueryInteraction.Default) =>
            PhysicsWorlds.Overlap(Key, new Shape { A = position, B = position, Radius = radius }, ref hits, filter, queryInteraction);

        public bool OverlapCapsule(float3 point1, float3 point2, float radius, ref NativeList<DistanceHit> hits, CollisionFilter filter, QueryInteraction queryInteraction = QueryInteraction.Default) =>
            PhysicsWorlds.Overlap(Key, new Shape { A = point1, B = point2, Radius = radius }, ref hits, filter, queryInteraction);

        public bool OverlapBox(float3 center, quaternion orientation, float3 halfExtents, ref NativeList<DistanceHit> hits, CollisionFilter filter, QueryInteraction queryInteraction = QueryInteraction.Default) =>
            PhysicsWorlds.Overlap(Key, new Shape { IsBox = true, A = center, B = center, Half = halfExtents, Rotation = orientation }, ref hits, filter, queryInteraction);
    }

    // A collider in world space: a box (centre A, Rotation, Half) or the points within Radius of the
    // segment A-B (a sphere when A == B).
    internal struct Shape
    {
        public Entity Entity;
        public bool IsBox, IsTrigger, Dynamic;
        public float3 A, B, Half;
        public float Radius;
        public quaternion Rotation;
        public CollisionFilter Filter;

        public Shape Moved(float3 by) => this with { A = A + by, B = B + by };
    }

    // The physics of each world, found by the key that its singletons hold.
    internal static class PhysicsWorlds
    {
        private static readonly Dictionary<int, (EntityManager Manager, CollisionEvent[] Collisions, TriggerEvent[] Triggers)> _worlds =
            new Dictionary<int, (EntityManager, CollisionEvent[], TriggerEvent[])>();
        private static int _lastKey;

        public static int Register(EntityManager manager)
        {
            _worlds[++_lastKey] = (manager, new CollisionEvent[0], new TriggerEvent[0]);
            return _lastKey;
        }

        public static void Remove(int key) => _worlds.Remove(key);

        public static (EntityManager Manager, CollisionEvent[] Collisions, TriggerEvent[] Triggers) Get(int key) =>
            _worlds.TryGetValue(key, out var world) ? world : throw new InvalidOperationException("This physics world is gone");

        private static List<Entity> Matching(EntityManager manager, params Type[] types) => new EntityQuery(manager, types, null, null).Snapshot();

        private static List<Shape> Shapes(EntityManager manager)
        {
            var shapes = new List<Shape>();
            foreach (var entity in Matching(manager, typeof(PhysicsCollider)))
            {
                var shape = Ref<PhysicsCollider>(manager, entity).Local;
                var t = manager.HasComponent<LocalTransform>(entity) ? Ref<LocalTransform>(manager, entity) : new LocalTransform { Scale = 1f, Rotation = quaternion.identity };
                shape.Entity = entity;
                shape.Dynamic = manager.HasComponent<PhysicsVelocity>(entity);
                shape.A = t.Position + mul(t.Rotation, shape.A * t.Scale);
                shape.B = t.Position + mul(t.Rotation, shape.B * t.Scale);
                shape.Half *= t.Scale;
                shape.Radius *= t.Scale;
                shape.Rotation = t.Rotation;
                shapes.Add(shape);
            }
            return shapes;
        }

        // Moves the bodies, records the contacts of moving ones, then lands the falling ones on static solids.
        public static void Step(int key, float deltaTime)
        {
            var manager = Get(key).Manager;
            var steps = Matching(manager, typeof(PhysicsStep));
            float3 gravity = (steps.Count == 1 ? Ref<PhysicsStep>(manager, steps[0]) : PhysicsStep.Default).Gravity;
            foreach (var entity in Matching(manager, typeof(PhysicsVelocity), typeof(LocalTransform)))
            {
                ref var velocity = ref Ref<PhysicsVelocity>(manager, entity);
                // Gravity reaches a body here only when it has PhysicsGravityFactor, unlike Unity,
                // where a dynamic body without that component falls with a factor of 1.
                if (manager.HasComponent<PhysicsGravityFactor>(entity))
                    velocity.Linear += gravity * (Ref<PhysicsGravityFactor>(manager, entity).Value * deltaTime);
                // Only linear velocity is applied here; Angular never turns the body, unlike
                // Unity, which integrates both.
                Ref<LocalTransform>(manager, entity).Position += velocity.Linear * deltaTime;
            }

            var shapes = Shapes(manager);
            var collisions = new List<CollisionEvent>();
            var triggers = new List<TriggerEvent>();
            // Every touching pair that involves a moving body and passes the filters is reported
            // here, unlike Unity, which raises collision events only for colliders whose material
            // asks for them.
            for (int i = 0; i < shapes.Count; i++)
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape a = shapes[i], b = shapes[j];
                    if (!(a.Dynamic || b.Dynamic) || !CollisionFilter.Accepts(a.Filter, b.Filter) || Geometry.Gap(a, b, out _) > Geometry.Touch)
                        continue;
                    if (a.IsTrigger || b.IsTrigger)
                        triggers.Add(new TriggerEvent { EntityA = a.Entity, EntityB = b.Entity });
                    else
                        collisions.Add(new CollisionEvent { EntityA = a.Entity, EntityB = b.Entity });
                }
            _worlds[key] = (manager, collisions.ToArray(), triggers.ToArray());

            float3 up = lengthsq(gravity) > 0f ? -normalize(gravity) : new float3(0f, 1f, 0f);
            // The only contact response here lifts gravity-driven bodies out of static solids,
            // unlike Unity, whose solver also separates moving bodies from each other.
            foreach (var body in shapes)
            {
                if (!body.Dynamic || body.IsTrigger || !manager.HasComponent<PhysicsGravityFactor>(body.Entity) || !manager.HasComponent<LocalTransform>(body.Entity))
                    continue;
                var moved = body;
                foreach (var ground in shapes)
                {
                    if (ground.Dynamic || ground.IsTrigger || !CollisionFilter.Accepts(body.Filter, ground.Filter) || Geometry.Gap(moved, ground, out _) >= 0f)
                        continue;
                    // Bisects for the smallest lift along up that leaves the body touching the ground.
                    float low = 0f, high = Geometry.Support(ground, up) + Geometry.Support(moved, -up) + 0.01f;
                    for (int step = 0; step < 40; step++)
                        if (Geometry.Gap(moved.Moved(up * ((low + high) * 0.5f)), ground, out _) < 0f)
                            low = (low + high) * 0.5f;
                        else
                            high = (low + high) * 0.5f;
                    moved = moved.Moved(up * high);
                    Ref<LocalTransform>(manager, body.Entity).Position += up * high;
                    ref var velocity = ref Ref<PhysicsVelocity>(manager, body.Entity);
                    velocity.Linear += up * max(0f, -dot(velocity.Linear, up));
                }
            }
        }

        private static unsafe ref T Ref<T>(EntityManager manager, Entity entity) where T : unmanaged => ref *(T*)manager.Pointer(entity, typeof(T));

        public static bool Overlap(int key, Shape query, ref NativeList<DistanceHit> hits, CollisionFilter filter, QueryInteraction interaction)
        {
            int before = hits.Length;
            foreach (var shape in Shapes(Get(key).Manager))
            {
                if (!CollisionFilter.Accepts(filter, shape.Filter) || (shape.IsTrigger && interaction == QueryInteraction.IgnoreTriggers))
                    continue;
                if (Geometry.Gap(query, shape, out _) <= Geometry.Touch)
                    hits.Add(new DistanceHit { Entity = shape.Entity });
            }
            return hits.Length > before;
        }

        public static bool CastRay(int key, RaycastInput input, out RaycastHit hit)
        {
            hit = default;
            float3 delta = input.End - input.Start;
            foreach (var shape in Shapes(Get(key).Manager))
                if (CollisionFilter.Accepts(input.Filter, shape.Filter) && Geometry.Ray(shape, input.Start, delta, out float fraction)
                    && (hit.Entity == Entity.Null || fraction < hit.Fraction))
                    hit = new RaycastHit { Entity = shape.Entity, Position = input.Start + delta * fraction, Fraction = fraction };
            return hit.Entity != Entity.Null;
        }
    }

    internal static class Geometry
    {
        public const float Touch = 1e-4f;

        private static float At(float3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
        private static float3 Axis(int i) => new float3(i == 0 ? 1f : 0f, i == 1 ? 1f : 0f, i == 2 ? 1f : 0f);
        private static float3 Clamp(float3 v, float3 h) => new float3(clamp(v.x, -h.x, h.x), clamp(v.y, -h.y, h.y), clamp(v.z, -h.z, h.z));
        private static float3 ToBox(Shape box, float3 point) => mul(conjugate(box.Rotation), point - box.A);
        private static float3 FromBox(Shape box, float3 local) => box.A + mul(box.Rotation, local);

        // Where a function that is convex on [0, 1] is least, by ternary search.
        private static float Least(Func<float, float> f)
        {
            float low = 0f, high = 1f;
            for (int i = 0; i < 64; i++)
                if (f(low + (high - low) / 3f) <= f(high - (high - low) / 3f))
                    high -= (high - low) / 3f;
                else
                    low += (high - low) / 3f;
            return (low + high) * 0.5f;
        }

        // The farthest extent of the shape along direction.
        public static float Support(Shape s, float3 direction)
        {
            if (!s.IsBox)
                return max(dot(s.A, direction), dot(s.B, direction)) + s.Radius * length(direction);
            float extent = dot(s.A, direction);
            for (int i = 0; i < 3; i++)
                extent += At(s.Half, i) * abs(dot(mul(s.Rotation, Axis(i)), direction));
            return extent;
        }

        // The separation of two shapes, negative when they overlap (for two boxes, the widest
        // separating-axis gap), and the point of other nearest to query.
        public static float Gap(Shape query, Shape other, out float3 position)
        {
            if (query.IsBox && other.IsBox)
            {
                position = FromBox(other, Clamp(ToBox(other, query.A), other.Half));
                return BoxBox(query, other);
            }
            float3 onQuery, onOther;
            if (!query.IsBox && !other.IsBox)
                Segments(query.A, query.B, other.A, other.B, out onQuery, out onOther);
            else if (other.IsBox)
                SegmentBox(query, other, out onQuery, out onOther);
            else
                SegmentBox(other, query, out onOther, out onQuery);
            position = onOther + normalizesafe(onQuery - onOther) * other.Radius;
            return distance(onQuery, onOther) - query.Radius - other.Radius;
        }

        // The closest points of the segments p1-q1 and p2-q2 (either may be a point).
        private static void Segments(float3 p1, float3 q1, float3 p2, float3 q2, out float3 c1, out float3 c2)
        {
            float3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
            float a = dot(d1, d1), b = dot(d1, d2), c = dot(d1, r), e = dot(d2, d2), f = dot(d2, r), denominator = a * e - b * b;
            float s = denominator > 1e-9f * a * e ? clamp((b * f - c * e) / denominator, 0f, 1f) : 0f;
            float t = e > 1e-12f ? (b * s + f) / e : 0f;
            if (t < 0f || t > 1f || e <= 1e-12f)
            {
                t = clamp(t, 0f, 1f);
                s = a > 1e-12f ? clamp((t * b - c) / a, 0f, 1f) : 0f;
            }
            c1 = p1 + d1 * s;
            c2 = p2 + d2 * t;
        }

        // The distance from a segment to a box is convex along the segment.
        private static void SegmentBox(Shape segment, Shape box, out float3 onSegment, out float3 onBox)
        {
            float3 start = ToBox(box, segment.A), delta = ToBox(box, segment.B) - start;
            float3 point = start + delta * (lengthsq(delta) > 0f ? Least(t => lengthsq(start + delta * t - Clamp(start + delta * t, box.Half))) : 0f);
            onSegment = FromBox(box, point);
            onBox = FromBox(box, Clamp(point, box.Half));
        }

        private static float BoxBox(Shape x, Shape y)
        {
            var axes = new float3[15];
            for (int i = 0; i < 3; i++)
            {
                axes[i] = mul(x.Rotation, Axis(i));
                axes[3 + i] = mul(y.Rotation, Axis(i));
            }
            for (int i = 0; i < 9; i++)
                axes[6 + i] = cross(axes[i / 3], axes[3 + i % 3]);
            float gap = float.MinValue;
            foreach (var axis in axes)
                if (lengthsq(axis) > 1e-10f)
                {
                    var unit = normalize(axis);
                    gap = max(gap, abs(dot(y.A - x.A, unit)) - (Support(x, unit) - dot(x.A, unit)) - (Support(y, unit) - dot(y.A, unit)));
                }
            return gap;
        }

        // Where start + delta * [0, 1] enters the shape, bisected before the nearest approach (the
        // distance is convex along the ray). A ray that starts inside does not hit.
        public static bool Ray(Shape s, float3 start, float3 delta, out float fraction)
        {
            float Distance(float t) => Gap(new Shape { A = start + delta * t, B = start + delta * t }, s, out _);
            float low = 0f, high = Least(Distance);
            fraction = high;
            if (Distance(0f) <= 0f || Distance(high) > Touch)
                return false;
            for (int i = 0; i < 40; i++)
                if (Distance((low + high) * 0.5f) > 0f)
                    low = (low + high) * 0.5f;
                else
                    high = (low + high) * 0.5f;
            fraction = high;
            return true;
        }
    }
}

namespace Unity.Physics.Systems
{
    [UpdateInGroup(typeof(FixedStepSimulationSystemGroup), OrderLast = true)]
    public class PhysicsSystemGroup : ComponentSystemGroup { }

    [UpdateInGroup(typeof(FixedStepSimulationSystemGroup), OrderLast = true)]
    [UpdateAfter(typeof(PhysicsSystemGroup))]
    public class AfterPhysicsSystemGroup : ComponentSystemGroup { }

    // Makes the world's physics singletons and steps the world once per update.
    [UpdateInGroup(typeof(PhysicsSystemGroup))]
    internal class PhysicsStepSystem : SystemBase
    {
        private int _key;

        protected override void OnCreate()
        {
            _key = PhysicsWorlds.Register(EntityManager);
            var singletons = EntityManager.CreateEntity();
            EntityManager.AddComponentData(singletons, new SimulationSingleton { Key = _key });
            EntityManager.AddComponentData(singletons, new PhysicsWorldSingleton { Key = _key });
        }

        protected override void OnUpdate() => PhysicsWorlds.Step(_key, SystemAPI.Time.DeltaTime);

        protected override void OnDestroy() => PhysicsWorlds.Remove(_key);
    }
}
