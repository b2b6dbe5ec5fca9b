/*
 * Pairs the default world's PhysicsWorldSingleton with its PhysicsStep settings; both are read
 * fresh on each call to the factory.
 */
using Unity.Entities;
using Unity.Physics;

public struct PhysicsWorldContainer
{
    public PhysicsWorldSingleton PhysicsWorld;
    public PhysicsStep worldRef;

    // The physics of World.DefaultGameObjectInjectionWorld; with no PhysicsStep singleton there,
    // its gravity is the default one.
    public static PhysicsWorldContainer getMidPlayerPhysicsWorld()
    {
        var entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;
        var stepQuery = entityManager.CreateEntityQuery(typeof(PhysicsStep));
        // GetSingleton throws unless exactly one matching entity exists. The IsEmpty check guards
        // the PhysicsStep lookup, but the physics world lookup has no such guard.
        return new PhysicsWorldContainer
        {
            PhysicsWorld = entityManager.CreateEntityQuery(typeof(PhysicsWorldSingleton)).GetSingleton<PhysicsWorldSingleton>(),
            worldRef = stepQuery.IsEmpty ? PhysicsStep.Default : stepQuery.GetSingleton<PhysicsStep>()
        };
    }
}
