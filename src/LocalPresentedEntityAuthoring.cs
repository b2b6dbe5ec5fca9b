/*
 * Declares an empty authoring MonoBehaviour and two field-less components,
 * LocalPresentationGameObjectPrefab and PresentationGameObject.
 */
using Unity.Entities;
using UnityEngine;

public class LocalPresentedEntityAuthoring : MonoBehaviour
{
}

public struct LocalPresentationGameObjectPrefab : IComponentData
{
}

public struct PresentationGameObject : IComponentData
{
}
