/*
 * Declares an empty authoring MonoBehaviour and two field-less component structs.
 */
using Unity.Entities;
using UnityEngine;

public class PresentedEntityAuthoring : MonoBehaviour
{
}

public struct PresentationGameObjectPrefab : IComponentData
{
}

public struct PresentationGameObjectCleanup : IComponentData
{
}
