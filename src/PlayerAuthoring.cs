/*
 * Declares an empty authoring MonoBehaviour plus the player's components: tags, a soul group
 * entity reference, and grounding state.
 */
using Unity.Entities;
using UnityEngine;

public class PlayerAuthoring : MonoBehaviour
{
}

public struct Player : IComponentData
{
}

public struct PlayerSoulGroup : IComponentData
{
    public Entity MySoulGroup;
}

public struct IsPlayerGrounded : IComponentData
{
    public bool sphereIsGrounded;
    public bool boxIsGrounded;
    /// <summary>
    /// HandleClientPlayerInput allows a jump only while this value is above zero.
    /// </summary>
    public int lastGrounded;
}

public struct SoulWorldCollider : IComponentData
{
}

public struct ColliderRequiredTag : IComponentData
{
}

public struct FreezeRotationTag : IComponentData
{
}
