#if UNITY_EDITOR
using UnityEditor;
#endif
using Unity.NetCode;
using UnityEngine.Scripting;

[UnityEngine.Scripting.Preserve]
public class GameBoostrap : ClientServerBootstrap
{
  public override bool Initialize(string defaultWorldName)
  {
    return false;
  }

}
