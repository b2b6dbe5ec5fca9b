/*
 * An empty MonoBehaviour and TornadoDisasterData, a component with no fields.
 */
using Unity.Entities;
using UnityEngine;

public class TornadoDisasterAuthoring : MonoBehaviour
{
}

public struct TornadoDisasterData : IComponentData
{
}
