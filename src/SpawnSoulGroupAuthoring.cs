/*
 * An empty MonoBehaviour and SoulGroupInitialise, a component with no fields.
 */
using Unity.Entities;
using UnityEngine;

public class SpawnSoulGroupAuthoring : MonoBehaviour
{
}

public struct SoulGroupInitialise : IComponentData
{
}
