using Unity.Entities;
using UnityEngine;

public class VFXAuthoring : MonoBehaviour
{
}

public struct DestroyVFX : IComponentData
{
}

public struct VFXLifetime : IComponentData
{
}
