/*
 * Declares an empty authoring MonoBehaviour paired with an empty LavaFloodDisasterData component.
 */
using Unity.Entities;
using UnityEngine;

public class LavaFloodDisasterAuthoring : MonoBehaviour
{
}

public struct LavaFloodDisasterData : IComponentData
{
}
