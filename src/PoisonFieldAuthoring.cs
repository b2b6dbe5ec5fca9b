/*
 * Declares an empty authoring MonoBehaviour and an empty PoisonFieldData component.
 */
using Unity.Entities;
using UnityEngine;

public class PoisonFieldAuthoring : MonoBehaviour
{
}

public struct PoisonFieldData : IComponentData
{
}
