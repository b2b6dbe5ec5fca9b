/*
 * Declares an empty authoring MonoBehaviour and two field-less tag components for the camera.
 */
using Unity.Entities;
using UnityEngine;

public class PlayerCameraAuthoring : MonoBehaviour
{
}

public struct PlayerCameraTag : IComponentData
{
}

public struct PlayerCameraFollowTarget : IComponentData
{
}
