/*
 * Declares an empty authoring MonoBehaviour plus components that hold prefab entities. SceneLoader
 * puts EntitySpawnerPrefabs, AbilityPrefabs and VFXPrefabs each on its own entity; DisasterPrefabs
 * has no fields.
 */
using Unity.Entities;
using UnityEngine;

public class EntitySpawnerAuthoring : MonoBehaviour
{
}

public struct EntitySpawnerPrefabs : IComponentData
{
    public Entity PlayerPrefabEntity;
    public Entity SoulGroupPrefabEntity;
}

public struct DisasterPrefabs : IComponentData
{
}

public struct AbilityPrefabs : IComponentData
{
    public Entity PoisonVialPrefabEntity;
}

public struct VFXPrefabs : IComponentData
{
    public Entity HitVFXPrefabEntity;
    public Entity SixShooterTracerVFXPrefabEntity;
    public Entity MeteorImpactVFXPrefabEntity;
    public Entity FireVFXPrefabEntity;
    public Entity ScytheSlashVFXPrefabEntity;
}
