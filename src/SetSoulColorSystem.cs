/*
 * Runs on the client after ChangeSoulGroupServerSystem and sets the colour on each soul's
 * VisualEffect whenever its group-change timestamp is newer than its last colour update. The
 * colour comes from the group's target player, or a fixed default when the group has no target.
 * Recording the elapsed time afterwards keeps one change from being reapplied every frame.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
using UnityEngine.VFX;

[BurstCompile]
[UpdateAfter(typeof(ChangeSoulGroupServerSystem))]
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class SetSoulColorSystem : SystemBase
{
    protected override void OnCreate()
    {
        // The update is skipped until some entity has SoulColorChanged.
        RequireForUpdate<SoulColorChanged>();
    }

    [BurstCompile]
    protected override void OnUpdate()
    {
        foreach ((RefRO<SoulGroupWasChanged> hasChanged, RefRW<SoulColorChanged> wasChanged, RefRO<SoulGroupMember> soulGroupMember, SystemAPI.ManagedAPI.UnityEngineComponent<VisualEffect> vfx, Entity entity)
            in SystemAPI.Query<RefRO<SoulGroupWasChanged>, RefRW<SoulColorChanged>, RefRO<SoulGroupMember>, SystemAPI.ManagedAPI.UnityEngineComponent<VisualEffect>>().WithEntityAccess())
        {
            // Equal timestamps do nothing, so each group change is applied once.
            if(hasChanged.ValueRO.WasChangedAt > wasChanged.ValueRO.WasChangedAt)
            {
                Vector4 soulColour = new Vector4();

                if (SystemAPI.GetComponent<SoulGroupTarget>(soulGroupMember.ValueRO.MyGroup).MyTarget == Entity.Null)
                {
                    // Default colour for a group with no target.
                    soulColour = new Vector4(0.32f, 0.2f, 0.7f, 1f);
                }
                else
                {
                    soulColour = SystemAPI.GetComponent<PlayerData>(SystemAPI.GetComponent<SoulGroupTarget>(soulGroupMember.ValueRO.MyGroup).MyTarget).MyColour;
                }

                // The name must match the exposed property in the effect graph.
                vfx.Value.SetVector4("SoulColor", soulColour);
                wasChanged.ValueRW.WasChangedAt = SystemAPI.Time.ElapsedTime;
            }
        }
    }
}

public struct SoulColorChanged : IComponentData
{
    /// <summary>
    /// Elapsed world time of the last colour push; a default of zero lets any later group change
    /// trigger an update.
    /// </summary>
    public double WasChangedAt;
}
