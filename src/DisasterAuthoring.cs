/*
 * Declares an empty authoring MonoBehaviour and an empty DisasterData component struct.
 */
using Unity.Entities;
using UnityEngine;

public class DisasterAuthoring : MonoBehaviour
{
}

public struct DisasterData : IComponentData
{
}
