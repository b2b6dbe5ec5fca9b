/*
 * Client-world system gated on PlayerInput existing; it defines no per-frame update.
 */
using Unity.Entities;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
partial struct PlayerAnimatorSystem : ISystem
{
    public void OnCreate(ref SystemState state)
    {
        state.RequireForUpdate<PlayerInput>();
    }
}
