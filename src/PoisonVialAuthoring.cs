/*
 * Declares an empty authoring MonoBehaviour and a PoisonVialTag component that has no fields.
 */
using Unity.Entities;
using UnityEngine;

public class PoisonVialAuthoring : MonoBehaviour
{
}

public struct PoisonVialTag : IComponentData
{
}
