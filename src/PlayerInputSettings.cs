/*
 * An IInputComponentData struct that declares no fields; its event helper leaves the input
 * unchanged.
 */
using Unity.NetCode;

public struct PlayerInputSettings : IInputComponentData
{
}
