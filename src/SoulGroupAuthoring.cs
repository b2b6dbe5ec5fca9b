/*
 * An empty MonoBehaviour, a buffer element holding one Entity, a component holding one Entity, and
 * a field-less tag.
 */
using Unity.Entities;
using UnityEngine;

public class SoulGroupAuthoring : MonoBehaviour
{
}

public struct SoulBufferElement : IBufferElementData
{
    public Entity Soul;
}

public struct SoulGroupTarget : IComponentData
{
    public Entity MyTarget;
}

public struct SoulGroupTag : IComponentData
{
}
