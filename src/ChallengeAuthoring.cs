/*
 * Declares an empty authoring MonoBehaviour, an empty ChallengeData component, and EventDestroyAt,
 * which holds one double.
 */
using Unity.Entities;
using UnityEngine;

public class ChallengeAuthoring : MonoBehaviour
{
}

public struct ChallengeData : IComponentData
{
}

public struct EventDestroyAt : IComponentData
{
    public double TimeToDestroyAt;
}
