/*
 * An empty authoring MonoBehaviour and four components: two with no fields, one holding an Entity
 * (MyGroup), one a double time (WasChangedAt).
 */
using Unity.Entities;
using UnityEngine;

public class SoulAuthoring : MonoBehaviour
{
}

public struct Soul : IComponentData
{
}

public struct SoulGroupMember : IComponentData
{
    public Entity MyGroup;
}

public struct SoulFacingDirection : IComponentData
{
}

public struct SoulGroupWasChanged : IComponentData
{
    public double WasChangedAt;
}
