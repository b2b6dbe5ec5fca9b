/*
 * Declares an empty authoring MonoBehaviour and a PlayerCollider component that has no fields.
 */
using Unity.Entities;
using UnityEngine;

public class PlayerColliderAuthoring : MonoBehaviour
{
}

public struct PlayerCollider : IComponentData
{
}
