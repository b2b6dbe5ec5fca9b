/*
 * Each of the five classes exposes only GetState. GetState builds a new State in which
 * ComponentType is the one field set, and every other field keeps its default. The SystemState
 * argument is accepted but never read, so the result depends only on which class is called.
 */
using Unity.Entities;
using Unity.NetCode;

namespace Assembly_CSharp_Generated
{
    /// <summary>
    /// Ghost component serializers for the five replicated game components. Each State names its
    /// component; GhostComponentSerializerRegistrationSystem adds them to the world's collection.
    /// </summary>
    internal static class Assembly_CSharp_Generated_PlayerSoulGroupGhostComponentSerializer
    {
        /// <summary>
        /// Nothing is cached, so every call builds its State afresh from the same single field.
        /// </summary>
        public static GhostComponentSerializer.State GetState(ref SystemState state)
        {
            // ComponentType is declared with read-write access rather than read-only. The four
            // classes below repeat this exact pattern and differ only in the component type they
            // name.
            return new GhostComponentSerializer.State { ComponentType = ComponentType.ReadWrite<global::PlayerSoulGroup>() };
        }
    }

    internal static class Assembly_CSharp_Generated_SoulGroupMemberGhostComponentSerializer
    {
        public static GhostComponentSerializer.State GetState(ref SystemState state)
        {
            return new GhostComponentSerializer.State { ComponentType = ComponentType.ReadWrite<global::SoulGroupMember>() };
        }
    }

    internal static class Assembly_CSharp_Generated_SoulGroupWasChangedGhostComponentSerializer
    {
        public static GhostComponentSerializer.State GetState(ref SystemState state)
        {
            return new GhostComponentSerializer.State { ComponentType = ComponentType.ReadWrite<global::SoulGroupWasChanged>() };
        }
    }

    internal static class Assembly_CSharp_Generated_SoulGroupTargetGhostComponentSerializer
    {
        public static GhostComponentSerializer.State GetState(ref SystemState state)
        {
            return new GhostComponentSerializer.State { ComponentType = ComponentType.ReadWrite<global::SoulGroupTarget>() };
        }
    }

    internal static class Assembly_CSharp_Generated_PlayerSetupRequiredGhostComponentSerializer
    {
        public static GhostComponentSerializer.State GetState(ref SystemState state)
        {
            return new GhostComponentSerializer.State { ComponentType = ComponentType.ReadWrite<global::PlayerSetupRequired>() };
        }
    }
}
