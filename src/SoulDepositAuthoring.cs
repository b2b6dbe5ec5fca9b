/*
 * An empty MonoBehaviour and SoulDepositTag, a component with no fields that marks an entity by
 * presence alone.
 */
using Unity.Entities;
using UnityEngine;

public class SoulDepositAuthoring : MonoBehaviour
{
}

public struct SoulDepositTag : IComponentData
{
}
