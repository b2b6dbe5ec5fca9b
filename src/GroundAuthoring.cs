/*
 * Declares an empty authoring MonoBehaviour and the field-less GroundTag component, which
 * SceneLoader puts on the ground box.
 */
using Unity.Entities;
using UnityEngine;

public class GroundAuthoring : MonoBehaviour
{
}

public struct GroundTag : IComponentData
{
}
