/*
 * Maps integer type indices to component values read from raw memory, maps system types to their
 * world-filter, update-group, ordering and creation attributes, and creates system instances by
 * type, all through explicit switch cases and exact type comparisons. The three static methods
 * share no mutable state and need no particular call order. Each one is a flat chain of matches
 * ending in an exception when nothing matches. GetSystemAttributes and CreateSystem take the same
 * System.Type keys, and every type CreateSystem accepts also has an entry in GetSystemAttributes,
 * but many attribute entries have no CreateSystem branch. Adding a component or system means
 * adding the case or branch by hand and keeping the index numbering and both type lists aligned.
 */
using Unity.Entities;

namespace Unity.Entities.CodeGeneratedRegistry
{
    /// <summary>
    /// Unity's Preserve attribute keeps this class from being removed by managed code stripping in
    /// player builds.
    /// </summary>
    [UnityEngine.Scripting.Preserve]
    public class AssemblyTypeRegistry
    {
        public static readonly TypeRegistry TypeRegistry;

        /// <summary>
        /// Reads the memory at buffer as the type assigned to typeIndexNoFlags and returns the
        /// result as an object. The caller must pass a non-null pointer to at least as many
        /// readable bytes as that type occupies, laid out as that type. No size, alignment or null
        /// check is made here, so that precondition rests entirely on the caller. Valid indices run
        /// from 0 to 114 with no gaps, and anything else, negatives included, reaches the default
        /// case. Example: 25 reads the bytes as global::Player, 113 reads them as
        /// InputBufferData&lt;PlayerInput&gt;, and 115 throws NotSupportedException.
        /// </summary>
        public static unsafe object ConstructComponentFromBuffer(void* buffer, int typeIndexNoFlags)
        {
            // Casting once to byte* gives one untyped start address. Each case then reinterprets
            // that same address as the pointer type it needs, so every read starts at offset zero
            // of the buffer.
            var data = (byte*) buffer;
            // Each index selects exactly one type. Renumbering or inserting a case in the middle
            // would change what every later index decodes to. Adding new numbers after 114 leaves
            // all existing indices meaning what they did.
            switch (typeIndexNoFlags)
            {
                // Dereferencing the typed pointer reads one whole value of that type from the
                // buffer, and the return converts it to object. Every case below repeats this
                // pattern with only the type changed.
                case 0: return *(global::FightMusicManager*)data;
                case 1: return *(global::MenuMusicManager*)data;
                case 2: return *(global::RandomAudioPitchPlayer*)data;
                // Several names appear in authoring/data pairs on adjacent indices, such as 3 and
                // 4, 7 and 8, 11 and 12, 13 and 14, and 15 and 16. Each member of a pair still has
                // its own index, so reading with the wrong one of the two gives the other type's
                // layout.
                case 3: return *(global::PoisonFieldAuthoring*)data;
                case 4: return *(global::PoisonFieldData*)data;
                case 5: return *(global::PoisonVialAuthoring*)data;
                case 6: return *(global::PoisonVialTag*)data;
                case 7: return *(global::ChallengeAuthoring*)data;
                case 8: return *(global::ChallengeData*)data;
                case 9: return *(global::EventDestroyAt*)data;
                case 10: return *(global::ClientPlayerInputAuthoring*)data;
                case 11: return *(global::DisasterAuthoring*)data;
                case 12: return *(global::DisasterData*)data;
                case 13: return *(global::LavaFloodDisasterAuthoring*)data;
                case 14: return *(global::LavaFloodDisasterData*)data;
                case 15: return *(global::TornadoDisasterAuthoring*)data;
                case 16: return *(global::TornadoDisasterData*)data;
                // Indices 18 to 21 are four separate prefab-holding types, each with its own
                // index. Index 17 belongs to the spawner authoring type, not to any of them.
                case 17: return *(global::EntitySpawnerAuthoring*)data;
                case 18: return *(global::EntitySpawnerPrefabs*)data;
                case 19: return *(global::DisasterPrefabs*)data;
                case 20: return *(global::AbilityPrefabs*)data;
                case 21: return *(global::VFXPrefabs*)data;
                case 22: return *(global::GroundAuthoring*)data;
                case 23: return *(global::GroundTag*)data;
                case 24: return *(global::PlayerAuthoring*)data;
                case 25: return *(global::Player*)data;
                case 26: return *(global::PlayerSoulGroup*)data;
                case 27: return *(global::IsPlayerGrounded*)data;
                // SoulBufferElement at 44 is read like any other entry. The switch does not
                // distinguish buffer elements from plain components; only the index decides.
                case 28: return *(global::SoulWorldCollider*)data;
                case 29: return *(global::ColliderRequiredTag*)data;
                case 30: return *(global::FreezeRotationTag*)data;
                case 31: return *(global::PlayerCameraAuthoring*)data;
                case 32: return *(global::PlayerCameraTag*)data;
                case 33: return *(global::PlayerCameraFollowTarget*)data;
                case 34: return *(global::PlayerColliderAuthoring*)data;
                case 35: return *(global::PlayerCollider*)data;
                case 36: return *(global::SoulAuthoring*)data;
                case 37: return *(global::Soul*)data;
                case 38: return *(global::SoulGroupMember*)data;
                case 39: return *(global::SoulFacingDirection*)data;
                case 40: return *(global::SoulGroupWasChanged*)data;
                case 41: return *(global::SoulDepositAuthoring*)data;
                case 42: return *(global::SoulDepositTag*)data;
                case 43: return *(global::SoulGroupAuthoring*)data;
                // Entries from here to 101 follow no ordering a caller could derive from the type
                // names. Callers must use the exact number assigned in this switch.
                case 44: return *(global::SoulBufferElement*)data;
                case 45: return *(global::SoulGroupTarget*)data;
                case 46: return *(global::SoulGroupTag*)data;
                case 47: return *(global::SpawnSoulGroupAuthoring*)data;
                case 48: return *(global::SoulGroupInitialise*)data;
                case 49: return *(global::SixShooterTracerAuthoring*)data;
                case 50: return *(global::VFXAuthoring*)data;
                case 51: return *(global::DestroyVFX*)data;
                case 52: return *(global::VFXLifetime*)data;
                // PlayerInput (69) and PlayerInputSettings (70) also appear at 113 and 114 wrapped
                // in InputBufferData. The wrapped and plain forms are different types with
                // different indices.
                case 53: return *(global::LocalPresentedEntityAuthoring*)data;
                case 54: return *(global::LocalPresentationGameObjectPrefab*)data;
                case 55: return *(global::PresentationGameObject*)data;
                case 56: return *(global::PresentationGameObjectDestructionManager*)data;
                case 57: return *(global::PresentedEntityAuthoring*)data;
                case 58: return *(global::PresentationGameObjectPrefab*)data;
                case 59: return *(global::PresentationGameObjectCleanup*)data;
                case 60: return *(global::PoisonVialImpact*)data;
                case 61: return *(global::PlayerData*)data;
                case 62: return *(global::EruptionRockImpact*)data;
                case 63: return *(global::MeteorImpact*)data;
                case 64: return *(global::EruptionRockData*)data;
                case 65: return *(global::MeteorData*)data;
                case 66: return *(global::EventSeed*)data;
                case 67: return *(global::PlayFightMusicAt*)data;
                case 68: return *(global::SpawnSoulsRequestRPC*)data;
                case 69: return *(global::PlayerInput*)data;
                case 70: return *(global::PlayerInputSettings*)data;
                case 71: return *(global::OrphanSoulsRequestRPC*)data;
                case 72: return *(global::ApplyKnockbackToPlayerRequestRPC*)data;
                case 73: return *(global::EndGameTime*)data;
                case 74: return *(global::EndGameRPC*)data;
                case 75: return *(global::Knockback*)data;
                case 76: return *(global::SpawnGhostProjectileCommandRequest*)data;
                case 77: return *(global::SpawnVFXRequest*)data;
                case 78: return *(global::StartChallengeRequestRPC*)data;
                case 79: return *(global::StartDisasterRequestRPC*)data;
                case 80: return *(global::ChangeSoulGroup*)data;
                case 81: return *(global::DepositSouls*)data;
                case 82: return *(global::AddPlayerScore*)data;
                case 83: return *(global::DestroySoulGroup*)data;
                case 84: return *(global::OrphanSouls*)data;
                case 85: return *(global::SoulColorChanged*)data;
                // Indices 102 to 112 read serializer structs that pair by name with earlier
                // entries: 102 with 68, 103 with 71, 104 with 72, 105 with 74, 106 with 76, 107
                // with 77, 108 with 78, 109 with 79, 110 with 82, 111 with 87 and 112 with 97. A
                // serializer's index is never the index of the type it names.
                case 86: return *(global::PlayAnnouncementAt*)data;
                case 87: return *(global::PlayAnnouncementAtRPC*)data;
                case 88: return *(global::LoginPlayer*)data;
                case 89: return *(global::Instructions*)data;
                case 90: return *(global::JoinOrCreateLobby*)data;
                case 91: return *(global::LoadMenu*)data;
                case 92: return *(global::FaceMainCamera*)data;
                case 93: return *(global::SetText*)data;
                case 94: return *(global::UIManager*)data;
                case 95: return *(global::TabElement*)data;
                case 96: return *(global::MainMenuTabs*)data;
                // Closed generic types get their own index. A value stored as
                // InputBufferData<PlayerInput> must be read with 113, not with 69, or only the
                // first bytes would be interpreted as a plain PlayerInput.
                case 97: return *(global::GoInGameRequestRPC*)data;
                case 98: return *(global::PlayerDataFromLobby*)data;
                case 99: return *(global::PlayerSetupRequired*)data;
                case 100: return *(global::LobbyManager*)data;
                case 101: return *(global::StartGameManager*)data;
                case 102: return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_SpawnSoulsRequestRPCSerializer*)data;
                case 103: return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_OrphanSoulsRequestRPCSerializer*)data;
                case 104: return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ApplyKnockbackToPlayerRequestRPCSerializer*)data;
                case 105: return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_EndGameRPCSerializer*)data;
                case 106: return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_SpawnGhostProjectileCommandRequestSerializer*)data;
                case 107: return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_SpawnVFXRequestSerializer*)data;
                case 108: return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_StartChallengeRequestRPCSerializer*)data;
                case 109: return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_StartDisasterRequestRPCSerializer*)data;
                case 110: return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_AddPlayerScoreSerializer*)data;
                case 111: return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_PlayAnnouncementAtRPCSerializer*)data;
                case 112: return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_GoInGameRequestRPCSerializer*)data;
                case 113: return *(global::Unity.NetCode.InputBufferData<global::PlayerInput>*)data;
                case 114: return *(global::Unity.NetCode.InputBufferData<global::PlayerInputSettings>*)data;
                // Any index outside 0 to 114 lands here. The exception is thrown before the buffer
                // is dereferenced, so an unknown index never reads memory.
                default: throw new System.NotSupportedException("FATAL: Tried to construct a type that is unknown to the StaticTypeRegistry");
            }
        }

        /// <summary>
        /// Returns a newly allocated array of attribute instances for the given system type. These
        /// attributes say which worlds the system belongs to, which group it updates in, what it
        /// updates or is created relative to, and whether it is Burst-marked. Types are compared by
        /// exact equality from top to bottom, so a derived type or an unlisted type falls through
        /// to the ArgumentException at the end. A null type does too, because Type equality with
        /// null is false. Each call builds fresh objects, so changing a returned array does not
        /// affect later calls.
        /// </summary>
        public static System.Attribute[] GetSystemAttributes(System.Type systemType)
        {
            // The three presentation systems carry WorldSystemFilterFlags.ClientSimulation as the
            // world filter and Default as the child default, so only client worlds pick them up.
            // None of them has a CreateSystem branch.
            if (systemType == typeof(global::PresentationGameObjectCleanupSystem))
            {
                return new System.Attribute[]
                {
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            if (systemType == typeof(global::PresentationGameObjectSpawnSystem))
            {
                return new System.Attribute[]
                {
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // RequireMatchingQueriesForUpdate lets this system update only when one of its queries
            // matches entities. UpdateAfter TransformSystemGroup means it runs once transforms for
            // the frame have been computed.
            if (systemType == typeof(global::PresentationGameObjectSyncSystem))
            {
                return new System.Attribute[]
                {
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new RequireMatchingQueriesForUpdateAttribute(),
                    new UpdateAfterAttribute(typeof(Unity.Transforms.TransformSystemGroup)),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // This entry has only a client filter and no UpdateInGroupAttribute. The system
            // therefore lands in Unity Entities' default SimulationSystemGroup.
            if (systemType == typeof(global::SetPlayerNicknameSystem))
            {
                return new System.Attribute[]
                {
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Burst-marked, server-only, and placed in AfterPhysicsSystemGroup, so it runs after
            // the physics step has produced its results. PoisonVialSystem has no CreateSystem
            // branch.
            if (systemType == typeof(global::PoisonVialSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new UpdateInGroupAttribute(typeof(global::Unity.Physics.Systems.AfterPhysicsSystemGroup)),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // TriggerPlayerAbilities is ordered after HandleClientPlayerInput, which is listed
            // further down in the same GhostInputSystemGroup. UpdateAfter only orders systems
            // inside one group, so both must keep that group for the ordering to hold.
            if (systemType == typeof(global::TriggerPlayerAbilities))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.GhostInputSystemGroup)),
                    new UpdateAfterAttribute(typeof(global::HandleClientPlayerInput)),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // This is the client-filtered challenge trigger. TriggerChallengeServerSystem further
            // down has the same shape but carries the ServerSimulation filter.
            if (systemType == typeof(global::TriggerChallengeClientSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Eruption rock collisions are checked in AfterPhysicsSystemGroup with the server
            // filter. The meteor entry that follows uses the same group with the client filter.
            if (systemType == typeof(global::DetectEruptionRockCollision))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new UpdateInGroupAttribute(typeof(global::Unity.Physics.Systems.AfterPhysicsSystemGroup)),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Same group as DetectEruptionRockCollision, but with ClientSimulation, so meteor
            // collision detection is created in client worlds.
            if (systemType == typeof(global::DetectMeteorCollision))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new UpdateInGroupAttribute(typeof(global::Unity.Physics.Systems.AfterPhysicsSystemGroup)),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // EruptionDisasterSystem is the only disaster system here with the server filter.
            // LavaFlood, LightningStorm, MeteorShower and Tornado all use the client filter. Of
            // those five, only Tornado names a group.
            if (systemType == typeof(global::EruptionDisasterSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Client-only, Burst-marked, and with no group or ordering. The next two disaster
            // entries have the same three attributes.
            if (systemType == typeof(global::LavaFloodDisasterSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            if (systemType == typeof(global::LightningStormDisasterSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            if (systemType == typeof(global::MeteorShowerDisasterSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // FixedStepSimulationSystemGroup advances in fixed time increments that may run zero
            // or several times in one frame. That gives eruption rock movement a
            // frame-rate-independent step on the server.
            if (systemType == typeof(global::MoveEruptionRocks))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new UpdateInGroupAttribute(typeof(FixedStepSimulationSystemGroup)),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // MoveMeteors is in the same fixed-step group as MoveEruptionRocks but has the client
            // filter instead of the server filter.
            if (systemType == typeof(global::MoveMeteors))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new UpdateInGroupAttribute(typeof(FixedStepSimulationSystemGroup)),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Tornado lists its world filter before its group; both attributes are present. It is
            // the only client disaster system in FixedStepSimulationSystemGroup.
            if (systemType == typeof(global::TornadoDisasterSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new UpdateInGroupAttribute(typeof(FixedStepSimulationSystemGroup)),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Client-filtered disaster trigger. TriggerDisasterServerSystem further down is its
            // server-filtered counterpart.
            if (systemType == typeof(global::TriggerDisasterClientSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // FreezeRotation has neither a WorldSystemFilterAttribute nor an
            // UpdateInGroupAttribute. Its worlds and group come from the runtime's defaults rather
            // than from this list. It also has no CreateSystem branch.
            if (systemType == typeof(global::FreezeRotation))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // DetectPlayerGrounded has no world filter but updates in NetCode's
            // PredictedSimulationSystemGroup. Its schedule therefore follows the predicted
            // simulation loop rather than the plain simulation group.
            if (systemType == typeof(global::DetectPlayerGrounded))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.PredictedSimulationSystemGroup)),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Client-filtered end-game system. EndGameServerSystem further down carries the server
            // filter.
            if (systemType == typeof(global::EndGameClientSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Unlike TriggerPlayerAbilities, which is ordered after it, HandleClientPlayerInput is
            // not Burst-marked. It has no CreateSystem branch either.
            if (systemType == typeof(global::HandleClientPlayerInput))
            {
                return new System.Attribute[]
                {
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.GhostInputSystemGroup)),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // MovePlayerCamera is client-only and sits in PredictedFixedStepSimulationSystemGroup
            // after MovePlayers. Within a step it therefore reads whatever MovePlayers has just
            // written. Moving either system to another group would drop that ordering.
            if (systemType == typeof(global::MovePlayerCamera))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.PredictedFixedStepSimulationSystemGroup)),
                    new UpdateAfterAttribute(typeof(global::MovePlayers)),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // OrderFirst puts MovePlayers at the head of PredictedFixedStepSimulationSystemGroup,
            // ahead of every system there not also marked OrderFirst, including MoveSouls and
            // MovePlayerCamera. It carries no world filter and has no CreateSystem branch.
            if (systemType == typeof(global::MovePlayers))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.PredictedFixedStepSimulationSystemGroup)) { OrderFirst = true},
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // PlayerAnimatorSystem and PlayerAttackSystem both carry the client filter. Only
            // PlayerAttackSystem is Burst-marked, and neither has a CreateSystem branch.
            if (systemType == typeof(global::PlayerAnimatorSystem))
            {
                return new System.Attribute[]
                {
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            if (systemType == typeof(global::PlayerAttackSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Client-only, Burst-marked, with no group, so it runs in the default simulation
            // group.
            if (systemType == typeof(global::SetupPlayerClientSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // The server-filtered run begins here. DestroyEvents, EndGame, PlayerKnockback,
            // SpawnGhostProjectile, SpawnVFX, TriggerChallenge and TriggerDisaster server systems
            // all use the same Burst and ServerSimulation pair, with no group or ordering.
            if (systemType == typeof(global::DestroyEventsServerSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Same two attributes as the entry above. No order is declared between the two
            // systems.
            if (systemType == typeof(global::EndGameServerSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Server-only and Burst-marked. Nothing here orders it against the other server
            // systems.
            if (systemType == typeof(global::PlayerKnockbackServerSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Server-only projectile spawning in the default group.
            if (systemType == typeof(global::SpawnGhostProjectileServerSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Server-side VFX spawn entry. SpawnVFXClientSystem and DestroyOldVFXClientSystem
            // further down are the client-filtered VFX systems.
            if (systemType == typeof(global::SpawnVFXServerSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Server-filtered counterpart of TriggerChallengeClientSystem.
            if (systemType == typeof(global::TriggerChallengeServerSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Server-filtered counterpart of TriggerDisasterClientSystem.
            if (systemType == typeof(global::TriggerDisasterServerSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // ChangeSoulGroupServerSystem is ordered after OrphanSoulsServerSystem. Neither entry
            // names a group, so both fall into the default simulation group, where this
            // UpdateAfter orders them.
            if (systemType == typeof(global::ChangeSoulGroupServerSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new UpdateAfterAttribute(typeof(global::OrphanSoulsServerSystem)),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Four server systems share AfterPhysicsSystemGroup: this one,
            // DetectPlayerSoulCollisions, PoisonVialSystem and DetectEruptionRockCollision. No
            // UpdateBefore or UpdateAfter is declared among them.
            if (systemType == typeof(global::DepositSoulsServerSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new UpdateInGroupAttribute(typeof(global::Unity.Physics.Systems.AfterPhysicsSystemGroup)),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // LateSimulationSystemGroup runs at the end of the simulation group. This entry also
            // names ChangeSoulGroupServerSystem in UpdateAfter, although that system declares no
            // group of its own.
            if (systemType == typeof(global::DestroySoulGroupsServerSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new UpdateInGroupAttribute(typeof(LateSimulationSystemGroup)),
                    new UpdateAfterAttribute(typeof(global::ChangeSoulGroupServerSystem)),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Server-only collision detection in AfterPhysicsSystemGroup, with no ordering against
            // the other systems in that group.
            if (systemType == typeof(global::DetectPlayerSoulCollisions))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new UpdateInGroupAttribute(typeof(global::Unity.Physics.Systems.AfterPhysicsSystemGroup)),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Server-only initialisation in the default group, Burst-marked.
            if (systemType == typeof(global::InitialiseSoulGroupServerSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Server-only, in FixedStepSimulationSystemGroup. MoveSoulGroups has no CreateSystem
            // branch.
            if (systemType == typeof(global::MoveSoulGroups))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new UpdateInGroupAttribute(typeof(FixedStepSimulationSystemGroup)),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // RequireMatchingQueriesForUpdate skips MoveSouls on steps where none of its queries
            // match. It is server-only inside PredictedFixedStepSimulationSystemGroup, where
            // MovePlayers runs first because of its OrderFirst flag.
            if (systemType == typeof(global::MoveSouls))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new RequireMatchingQueriesForUpdateAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.PredictedFixedStepSimulationSystemGroup)),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // This is the system named by ChangeSoulGroupServerSystem's UpdateAfter. Keeping both
            // in the same group preserves that order.
            if (systemType == typeof(global::OrphanSoulsServerSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Client-filtered and Burst-marked. Its UpdateAfter names ChangeSoulGroupServerSystem,
            // whose own entry carries the server filter.
            if (systemType == typeof(global::SetSoulColorSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new UpdateAfterAttribute(typeof(global::ChangeSoulGroupServerSystem)),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Server-only spawning over time, with no group or ordering.
            if (systemType == typeof(global::SpawnSoulsOverTimeServerSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // AddScoreClientSystem and PlayAnnouncementSystem both carry only Burst and the client
            // filter.
            if (systemType == typeof(global::AddScoreClientSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            if (systemType == typeof(global::PlayAnnouncementSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // The two client VFX systems declare no order between them.
            if (systemType == typeof(global::DestroyOldVFXClientSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            if (systemType == typeof(global::SpawnVFXClientSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // The go-in-game pair is split by filter. Only GoInGameServerSystem has a CreateSystem
            // branch, so asking CreateSystem for the client one throws.
            if (systemType == typeof(global::GoInGameClientSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            if (systemType == typeof(global::GoInGameServerSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // The ghost serializer registration system has no world filter. It pins creation order
            // as well as update order: created after GhostComponentSerializerCollectionSystemGroup
            // and before DefaultVariantSystemGroup, and updated inside the former.
            if (systemType == typeof(Assembly_CSharp.Generated.GhostComponentSerializerRegistrationSystem))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.GhostComponentSerializerCollectionSystemGroup)),
                    new CreateAfterAttribute(typeof(Unity.NetCode.GhostComponentSerializerCollectionSystemGroup)),
                    new CreateBeforeAttribute(typeof(Unity.NetCode.DefaultVariantSystemGroup)),
                    new BakingVersionAttribute(true),
                };
            }
            // Each input type gets three systems, placed in CommandSendSystemGroup,
            // CommandReceiveSystemGroup and CompareCommandSystemGroup. None of the six entries for
            // PlayerInput and PlayerInputSettings carries a world filter.
            if (systemType == typeof(Assembly_CSharp_Generated.Assembly_CSharp_Generated_PlayerInputPlayerInputInputBufferDataSendCommandSystem))
            {
                return new System.Attribute[]
                {
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.CommandSendSystemGroup)),
                    new global::Unity.Burst.BurstCompileAttribute(),
                };
            }
            // Receive side for PlayerInput, matching the send entry above in attributes except for
            // the group.
            if (systemType == typeof(Assembly_CSharp_Generated.Assembly_CSharp_Generated_PlayerInputPlayerInputInputBufferDataReceiveCommandSystem))
            {
                return new System.Attribute[]
                {
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.CommandReceiveSystemGroup)),
                    new global::Unity.Burst.BurstCompileAttribute(),
                };
            }
            // The compare entry lists the same three kinds of attribute as send and receive, in a
            // different order.
            if (systemType == typeof(Assembly_CSharp_Generated.Assembly_CSharp_Generated_PlayerInputPlayerInputInputBufferDataCompareCommandSystem))
            {
                return new System.Attribute[]
                {
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.CompareCommandSystemGroup)),
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Same send, receive and compare triple as for PlayerInput, here for
            // PlayerInputSettings.
            if (systemType == typeof(Assembly_CSharp_Generated.Assembly_CSharp_Generated_PlayerInputSettingsPlayerInputSettingsInputBufferDataSendCommandSystem))
            {
                return new System.Attribute[]
                {
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.CommandSendSystemGroup)),
                    new global::Unity.Burst.BurstCompileAttribute(),
                };
            }
            if (systemType == typeof(Assembly_CSharp_Generated.Assembly_CSharp_Generated_PlayerInputSettingsPlayerInputSettingsInputBufferDataReceiveCommandSystem))
            {
                return new System.Attribute[]
                {
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.CommandReceiveSystemGroup)),
                    new global::Unity.Burst.BurstCompileAttribute(),
                };
            }
            if (systemType == typeof(Assembly_CSharp_Generated.Assembly_CSharp_Generated_PlayerInputSettingsPlayerInputSettingsInputBufferDataCompareCommandSystem))
            {
                return new System.Attribute[]
                {
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.CompareCommandSystemGroup)),
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Each of the eleven RPC types with a serializer index (102 to 112) in
            // ConstructComponentFromBuffer has a command request system from here on. All eleven
            // sit in RpcCommandRequestSystemGroup and are created after RpcSystem, so RpcSystem
            // already exists when they are created.
            if (systemType == typeof(Assembly_CSharp_Generated.Assembly_CSharp_Generated_SpawnSoulsRequestRPCRpcCommandRequestSystem))
            {
                return new System.Attribute[]
                {
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.RpcCommandRequestSystemGroup)),
                    new CreateAfterAttribute(typeof(Unity.NetCode.RpcSystem)),
                    new global::Unity.Burst.BurstCompileAttribute(),
                };
            }
            // Same attributes as the SpawnSoulsRequestRPC entry. Only the matched type differs.
            if (systemType == typeof(Assembly_CSharp_Generated.Assembly_CSharp_Generated_OrphanSoulsRequestRPCRpcCommandRequestSystem))
            {
                return new System.Attribute[]
                {
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.RpcCommandRequestSystemGroup)),
                    new CreateAfterAttribute(typeof(Unity.NetCode.RpcSystem)),
                    new global::Unity.Burst.BurstCompileAttribute(),
                };
            }
            // Knockback request RPC system; its serializer is index 104 above.
            if (systemType == typeof(Assembly_CSharp_Generated.Assembly_CSharp_Generated_ApplyKnockbackToPlayerRequestRPCRpcCommandRequestSystem))
            {
                return new System.Attribute[]
                {
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.RpcCommandRequestSystemGroup)),
                    new CreateAfterAttribute(typeof(Unity.NetCode.RpcSystem)),
                    new global::Unity.Burst.BurstCompileAttribute(),
                };
            }
            // End-game RPC system; its serializer is index 105.
            if (systemType == typeof(Assembly_CSharp_Generated.Assembly_CSharp_Generated_EndGameRPCRpcCommandRequestSystem))
            {
                return new System.Attribute[]
                {
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.RpcCommandRequestSystemGroup)),
                    new CreateAfterAttribute(typeof(Unity.NetCode.RpcSystem)),
                    new global::Unity.Burst.BurstCompileAttribute(),
                };
            }
            // SpawnGhostProjectileCommandRequest does not end in RPC, but it is handled exactly
            // like the RPC types, with serializer index 106.
            if (systemType == typeof(Assembly_CSharp_Generated.Assembly_CSharp_Generated_SpawnGhostProjectileCommandRequestRpcCommandRequestSystem))
            {
                return new System.Attribute[]
                {
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.RpcCommandRequestSystemGroup)),
                    new CreateAfterAttribute(typeof(Unity.NetCode.RpcSystem)),
                    new global::Unity.Burst.BurstCompileAttribute(),
                };
            }
            // SpawnVFXRequest also lacks the RPC suffix and follows the same pattern, with
            // serializer index 107.
            if (systemType == typeof(Assembly_CSharp_Generated.Assembly_CSharp_Generated_SpawnVFXRequestRpcCommandRequestSystem))
            {
                return new System.Attribute[]
                {
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.RpcCommandRequestSystemGroup)),
                    new CreateAfterAttribute(typeof(Unity.NetCode.RpcSystem)),
                    new global::Unity.Burst.BurstCompileAttribute(),
                };
            }
            // Start-challenge RPC system, paired with serializer 108.
            if (systemType == typeof(Assembly_CSharp_Generated.Assembly_CSharp_Generated_StartChallengeRequestRPCRpcCommandRequestSystem))
            {
                return new System.Attribute[]
                {
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.RpcCommandRequestSystemGroup)),
                    new CreateAfterAttribute(typeof(Unity.NetCode.RpcSystem)),
                    new global::Unity.Burst.BurstCompileAttribute(),
                };
            }
            // Start-disaster RPC system, paired with serializer 109.
            if (systemType == typeof(Assembly_CSharp_Generated.Assembly_CSharp_Generated_StartDisasterRequestRPCRpcCommandRequestSystem))
            {
                return new System.Attribute[]
                {
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.RpcCommandRequestSystemGroup)),
                    new CreateAfterAttribute(typeof(Unity.NetCode.RpcSystem)),
                    new global::Unity.Burst.BurstCompileAttribute(),
                };
            }
            // AddPlayerScore, paired with serializer 110, is handled as an RPC here despite its
            // name.
            if (systemType == typeof(Assembly_CSharp_Generated.Assembly_CSharp_Generated_AddPlayerScoreRpcCommandRequestSystem))
            {
                return new System.Attribute[]
                {
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.RpcCommandRequestSystemGroup)),
                    new CreateAfterAttribute(typeof(Unity.NetCode.RpcSystem)),
                    new global::Unity.Burst.BurstCompileAttribute(),
                };
            }
            // Announcement RPC system, paired with serializer 111.
            if (systemType == typeof(Assembly_CSharp_Generated.Assembly_CSharp_Generated_PlayAnnouncementAtRPCRpcCommandRequestSystem))
            {
                return new System.Attribute[]
                {
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.RpcCommandRequestSystemGroup)),
                    new CreateAfterAttribute(typeof(Unity.NetCode.RpcSystem)),
                    new global::Unity.Burst.BurstCompileAttribute(),
                };
            }
            // Go-in-game RPC system, paired with serializer 112.
            if (systemType == typeof(Assembly_CSharp_Generated.Assembly_CSharp_Generated_GoInGameRequestRPCRpcCommandRequestSystem))
            {
                return new System.Attribute[]
                {
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.RpcCommandRequestSystemGroup)),
                    new CreateAfterAttribute(typeof(Unity.NetCode.RpcSystem)),
                    new global::Unity.Burst.BurstCompileAttribute(),
                };
            }
            // Closed generic types are matched exactly, so the PlayerInput and PlayerInputSettings
            // instantiations each need their own branch. OrderFirst in
            // CopyCommandBufferToInputSystemGroup, plus UpdateBefore
            // PredictedFixedStepSimulationSystemGroup, declares that the buffered input is applied
            // before the fixed-step prediction group.
            if (systemType == typeof(Unity.NetCode.ApplyCurrentInputBufferElementToInputDataSystem<global::PlayerInput, Assembly_CSharp_Generated.Assembly_CSharp_Generated_PlayerInputEventHelper>))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.CopyCommandBufferToInputSystemGroup)) { OrderFirst = true},
                    new UpdateBeforeAttribute(typeof(Unity.NetCode.PredictedFixedStepSimulationSystemGroup)),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // The flags combine ClientSimulation and ThinClientSimulation with a bitwise OR, so
            // thin client worlds get this system as well as full client worlds. Only this entry
            // and its PlayerInputSettings twin below include ThinClientSimulation.
            if (systemType == typeof(Unity.NetCode.CopyInputToCommandBufferSystem<global::PlayerInput, Assembly_CSharp_Generated.Assembly_CSharp_Generated_PlayerInputEventHelper>))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.CopyInputToCommandBufferSystemGroup)),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation | WorldSystemFilterFlags.ThinClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // PlayerInputSettings twin of the apply system above, with identical attributes.
            if (systemType == typeof(Unity.NetCode.ApplyCurrentInputBufferElementToInputDataSystem<global::PlayerInputSettings, Assembly_CSharp_Generated.Assembly_CSharp_Generated_PlayerInputSettingsEventHelper>))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.CopyCommandBufferToInputSystemGroup)) { OrderFirst = true},
                    new UpdateBeforeAttribute(typeof(Unity.NetCode.PredictedFixedStepSimulationSystemGroup)),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // PlayerInputSettings twin of the copy system above, including the thin client flag.
            if (systemType == typeof(Unity.NetCode.CopyInputToCommandBufferSystem<global::PlayerInputSettings, Assembly_CSharp_Generated.Assembly_CSharp_Generated_PlayerInputSettingsEventHelper>))
            {
                return new System.Attribute[]
                {
                    new global::Unity.Burst.BurstCompileAttribute(),
                    new UpdateInGroupAttribute(typeof(Unity.NetCode.CopyInputToCommandBufferSystemGroup)),
                    new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation | WorldSystemFilterFlags.ThinClientSimulation, WorldSystemFilterFlags.Default),
                    new global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(),
                };
            }
            // Reached for null, derived or unlisted types. No fallback attribute array is
            // returned.
            throw new System.ArgumentException("FATAL: GetSystemAttributes asked to create an unknown Type.");
        }

        /// <summary>
        /// Creates a new instance of the system named by systemType by calling new with no
        /// arguments, using the same exact Type comparisons as GetSystemAttributes. It covers fewer
        /// types than that method. PoisonVialSystem, MovePlayers, HandleClientPlayerInput,
        /// FreezeRotation, MoveSoulGroups, GoInGameClientSystem, the presentation systems, and
        /// every input, command and RPC system listed there all have no branch here and throw. Null
        /// also ends in the ArgumentException, and each call returns a new object.
        /// </summary>
        public static object CreateSystem(System.Type systemType)
        {
            // The branches follow the same order as the matching entries in GetSystemAttributes,
            // with types that have no branch here simply skipped.
            if (systemType == typeof(global::TriggerPlayerAbilities))
            {
                return new global::TriggerPlayerAbilities();
            }
            if (systemType == typeof(global::TriggerChallengeClientSystem))
            {
                return new global::TriggerChallengeClientSystem();
            }
            // This method ignores world filters. Server-filtered and client-filtered systems are
            // constructed the same way, and placing them in the right world is left to whatever
            // uses the attributes.
            if (systemType == typeof(global::DetectEruptionRockCollision))
            {
                return new global::DetectEruptionRockCollision();
            }
            if (systemType == typeof(global::DetectMeteorCollision))
            {
                return new global::DetectMeteorCollision();
            }
            if (systemType == typeof(global::EruptionDisasterSystem))
            {
                return new global::EruptionDisasterSystem();
            }
            if (systemType == typeof(global::LavaFloodDisasterSystem))
            {
                return new global::LavaFloodDisasterSystem();
            }
            if (systemType == typeof(global::LightningStormDisasterSystem))
            {
                return new global::LightningStormDisasterSystem();
            }
            if (systemType == typeof(global::MeteorShowerDisasterSystem))
            {
                return new global::MeteorShowerDisasterSystem();
            }
            // MoveEruptionRocks and MoveMeteors, both fixed-step systems in GetSystemAttributes,
            // are constructed here with no group or step information attached.
            if (systemType == typeof(global::MoveEruptionRocks))
            {
                return new global::MoveEruptionRocks();
            }
            if (systemType == typeof(global::MoveMeteors))
            {
                return new global::MoveMeteors();
            }
            if (systemType == typeof(global::TornadoDisasterSystem))
            {
                return new global::TornadoDisasterSystem();
            }
            if (systemType == typeof(global::TriggerDisasterClientSystem))
            {
                return new global::TriggerDisasterClientSystem();
            }
            // DetectPlayerGrounded, which carries no world filter in GetSystemAttributes, is built
            // the same way as the filtered systems around it.
            if (systemType == typeof(global::DetectPlayerGrounded))
            {
                return new global::DetectPlayerGrounded();
            }
            if (systemType == typeof(global::EndGameClientSystem))
            {
                return new global::EndGameClientSystem();
            }
            // MovePlayerCamera is constructed here, but MovePlayers, which it is ordered after,
            // has no branch. Asking for MovePlayers throws.
            if (systemType == typeof(global::MovePlayerCamera))
            {
                return new global::MovePlayerCamera();
            }
            if (systemType == typeof(global::SetupPlayerClientSystem))
            {
                return new global::SetupPlayerClientSystem();
            }
            // The server-filtered run starts here, mirroring the same run in GetSystemAttributes.
            if (systemType == typeof(global::DestroyEventsServerSystem))
            {
                return new global::DestroyEventsServerSystem();
            }
            if (systemType == typeof(global::EndGameServerSystem))
            {
                return new global::EndGameServerSystem();
            }
            if (systemType == typeof(global::PlayerKnockbackServerSystem))
            {
                return new global::PlayerKnockbackServerSystem();
            }
            if (systemType == typeof(global::SpawnGhostProjectileServerSystem))
            {
                return new global::SpawnGhostProjectileServerSystem();
            }
            if (systemType == typeof(global::SpawnVFXServerSystem))
            {
                return new global::SpawnVFXServerSystem();
            }
            if (systemType == typeof(global::TriggerChallengeServerSystem))
            {
                return new global::TriggerChallengeServerSystem();
            }
            if (systemType == typeof(global::TriggerDisasterServerSystem))
            {
                return new global::TriggerDisasterServerSystem();
            }
            // ChangeSoulGroupServerSystem, OrphanSoulsServerSystem and
            // DestroySoulGroupsServerSystem are all constructible here. Their relative order comes
            // only from the attributes, not from the order of these branches.
            if (systemType == typeof(global::ChangeSoulGroupServerSystem))
            {
                return new global::ChangeSoulGroupServerSystem();
            }
            if (systemType == typeof(global::DepositSoulsServerSystem))
            {
                return new global::DepositSoulsServerSystem();
            }
            if (systemType == typeof(global::DestroySoulGroupsServerSystem))
            {
                return new global::DestroySoulGroupsServerSystem();
            }
            if (systemType == typeof(global::DetectPlayerSoulCollisions))
            {
                return new global::DetectPlayerSoulCollisions();
            }
            if (systemType == typeof(global::InitialiseSoulGroupServerSystem))
            {
                return new global::InitialiseSoulGroupServerSystem();
            }
            // MoveSouls is constructed here while MoveSoulGroups, its fixed-step neighbour in
            // GetSystemAttributes, is not.
            if (systemType == typeof(global::MoveSouls))
            {
                return new global::MoveSouls();
            }
            if (systemType == typeof(global::OrphanSoulsServerSystem))
            {
                return new global::OrphanSoulsServerSystem();
            }
            // SetSoulColorSystem is constructible even though it carries the client filter and
            // names a server system in its UpdateAfter. This method does not look at either.
            if (systemType == typeof(global::SetSoulColorSystem))
            {
                return new global::SetSoulColorSystem();
            }
            if (systemType == typeof(global::SpawnSoulsOverTimeServerSystem))
            {
                return new global::SpawnSoulsOverTimeServerSystem();
            }
            if (systemType == typeof(global::AddScoreClientSystem))
            {
                return new global::AddScoreClientSystem();
            }
            if (systemType == typeof(global::PlayAnnouncementSystem))
            {
                return new global::PlayAnnouncementSystem();
            }
            if (systemType == typeof(global::DestroyOldVFXClientSystem))
            {
                return new global::DestroyOldVFXClientSystem();
            }
            if (systemType == typeof(global::SpawnVFXClientSystem))
            {
                return new global::SpawnVFXClientSystem();
            }
            // Last branch. GoInGameClientSystem has no counterpart branch, so it falls through to
            // the exception.
            if (systemType == typeof(global::GoInGameServerSystem))
            {
                return new global::GoInGameServerSystem();
            }
            // Any type without a branch above ends here, including types that GetSystemAttributes
            // does describe.
            throw new System.ArgumentException("FATAL: CreateSystem asked to create an unknown type. Only subclasses of ComponentSystemBase can be constructed.");
        }
    }
}
