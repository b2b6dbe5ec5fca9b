/*
 * Registers network-serialization data for a set of component types in the shared serializer
 * collection, once, when the system is created. OnCreate looks up the single
 * GhostComponentSerializerCollectionData entity and writes into it by reference. It adds one
 * strategy per component type, then serializer states for the five non-input types, then links
 * each of the two input components to its input buffer type. The attributes create the system
 * after the collection group exists and before DefaultVariantSystemGroup, so the singleton is
 * there to write into. The system does no per-frame work; its first update switches it off.
 */
using System.Runtime.InteropServices;
using Assembly_CSharp_Generated;
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;

namespace Assembly_CSharp.Generated
{
    [BurstCompile]
    [UpdateInGroup(typeof(GhostComponentSerializerCollectionSystemGroup))]
    [CreateAfter(typeof(GhostComponentSerializerCollectionSystemGroup))]
    [CreateBefore(typeof(DefaultVariantSystemGroup))]
    [BakingVersion(true)]
    public partial struct GhostComponentSerializerRegistrationSystem : ISystem, IGhostComponentSerializerRegistration
    {
        /// <summary>
        /// Runs once at system creation and does all of this system's work. The order matters:
        /// strategies are added first, then serializers, then input pairings. Every call writes
        /// into the same singleton through the reference taken at the start.
        /// </summary>
        public void OnCreate(ref SystemState state)
        {
            // The builder uses temporary memory. The `using` frees it, and the query created from
            // it, when OnCreate returns.
            using var collectionQuery = new EntityQueryBuilder(Allocator.Temp).WithAllRW<GhostComponentSerializerCollectionData>();
            using var collectionQueryBuilder = state.EntityManager.CreateEntityQuery(collectionQuery);
            // GetSingletonRW needs exactly one matching entity and throws when there are none or
            // several. CreateAfter on the struct is what makes sure the collection group has
            // already made that entity.
            var strategyCollection = collectionQueryBuilder.GetSingletonRW<GhostComponentSerializerCollectionData>();
            // Taking ValueRW by ref makes each Add call below change the stored component in
            // place, not a local copy that would be thrown away.
            ref var serializationStrategyCollection = ref strategyCollection.ValueRW;
            // The same local is reassigned with a complete initializer before each Add. No field
            // set for one type can leak into the next one's strategy.
            var serializationStrategy = new ComponentTypeSerializationStrategy
            {
                DisplayName = "PlayerInput",
                Component = ComponentType.ReadWrite<global::PlayerInput>(),
                Hash = 1660363348196260094,
                SelfIndex = -1,
                SerializerIndex = -1,
                PrefabType = GhostPrefabType.All,
                SendTypeOptimization = GhostSendType.OnlyPredictedClients | GhostSendType.OnlyInterpolatedClients,
                SendForChildEntities = 0,
                IsDefaultSerializer = 1,
                IsInputComponent = 1,
                IsInputBuffer = 0,
                IsTestVariant = 0,
                HasDontSupportPrefabOverridesAttribute = 0
            };
            // Strategies are added in a fixed sequence of nine: the two input types, each followed
            // by its InputBufferData wrapper, then the five remaining types.
            serializationStrategyCollection.AddSerializationStrategy(ref serializationStrategy);
            // The buffer wrapper has IsInputBuffer = 1 and IsInputComponent = 0, the reverse of
            // PlayerInput above. Each input type is therefore registered twice, once as the
            // component and once as its buffer.
            serializationStrategy = new ComponentTypeSerializationStrategy
            {
                DisplayName = "Unity.NetCode.InputBufferData<PlayerInput>",
                Component = ComponentType.ReadWrite<Unity.NetCode.InputBufferData<global::PlayerInput>>(),
                Hash = 1372260904184580062,
                SelfIndex = -1,
                SerializerIndex = -1,
                PrefabType = GhostPrefabType.All,
                SendTypeOptimization = GhostSendType.OnlyPredictedClients | GhostSendType.OnlyInterpolatedClients,
                SendForChildEntities = 0,
                IsDefaultSerializer = 1,
                IsInputComponent = 0,
                IsInputBuffer = 1,
                IsTestVariant = 0,
                HasDontSupportPrefabOverridesAttribute = 0
            };
            serializationStrategyCollection.AddSerializationStrategy(ref serializationStrategy);
            // Same shape as PlayerInput: marked as an input component and sent to both predicted
            // and interpolated clients.
            serializationStrategy = new ComponentTypeSerializationStrategy
            {
                DisplayName = "PlayerInputSettings",
                Component = ComponentType.ReadWrite<global::PlayerInputSettings>(),
                Hash = 8074811102155990716,
                SelfIndex = -1,
                SerializerIndex = -1,
                PrefabType = GhostPrefabType.All,
                SendTypeOptimization = GhostSendType.OnlyPredictedClients | GhostSendType.OnlyInterpolatedClients,
                SendForChildEntities = 0,
                IsDefaultSerializer = 1,
                IsInputComponent = 1,
                IsInputBuffer = 0,
                IsTestVariant = 0,
                HasDontSupportPrefabOverridesAttribute = 0
            };
            serializationStrategyCollection.AddSerializationStrategy(ref serializationStrategy);
            serializationStrategy = new ComponentTypeSerializationStrategy
            {
                DisplayName = "Unity.NetCode.InputBufferData<PlayerInputSettings>",
                Component = ComponentType.ReadWrite<Unity.NetCode.InputBufferData<global::PlayerInputSettings>>(),
                Hash = 1649509053057925092,
                SelfIndex = -1,
                SerializerIndex = -1,
                PrefabType = GhostPrefabType.All,
                SendTypeOptimization = GhostSendType.OnlyPredictedClients | GhostSendType.OnlyInterpolatedClients,
                SendForChildEntities = 0,
                IsDefaultSerializer = 1,
                IsInputComponent = 0,
                IsInputBuffer = 1,
                IsTestVariant = 0,
                HasDontSupportPrefabOverridesAttribute = 0
            };
            serializationStrategyCollection.AddSerializationStrategy(ref serializationStrategy);
            // From here on, the five types are marked neither as input nor as buffer. These are
            // the types that receive an AddSerializer call further down.
            serializationStrategy = new ComponentTypeSerializationStrategy
            {
                DisplayName = "PlayerSoulGroup",
                Component = ComponentType.ReadWrite<global::PlayerSoulGroup>(),
                Hash = 16501544811603605998,
                SelfIndex = -1,
                SerializerIndex = -1,
                PrefabType = GhostPrefabType.All,
                SendTypeOptimization = GhostSendType.OnlyPredictedClients | GhostSendType.OnlyInterpolatedClients,
                SendForChildEntities = 0,
                IsDefaultSerializer = 1,
                IsInputComponent = 0,
                IsInputBuffer = 0,
                IsTestVariant = 0,
                HasDontSupportPrefabOverridesAttribute = 0
            };
            serializationStrategyCollection.AddSerializationStrategy(ref serializationStrategy);
            serializationStrategy = new ComponentTypeSerializationStrategy
            {
                DisplayName = "SoulGroupMember",
                Component = ComponentType.ReadWrite<global::SoulGroupMember>(),
                Hash = 12578163983404335188,
                SelfIndex = -1,
                SerializerIndex = -1,
                PrefabType = GhostPrefabType.All,
                SendTypeOptimization = GhostSendType.OnlyPredictedClients | GhostSendType.OnlyInterpolatedClients,
                SendForChildEntities = 0,
                IsDefaultSerializer = 1,
                IsInputComponent = 0,
                IsInputBuffer = 0,
                IsTestVariant = 0,
                HasDontSupportPrefabOverridesAttribute = 0
            };
            serializationStrategyCollection.AddSerializationStrategy(ref serializationStrategy);
            serializationStrategy = new ComponentTypeSerializationStrategy
            {
                DisplayName = "SoulGroupWasChanged",
                Component = ComponentType.ReadWrite<global::SoulGroupWasChanged>(),
                Hash = 16116766384466327006,
                SelfIndex = -1,
                SerializerIndex = -1,
                PrefabType = GhostPrefabType.All,
                SendTypeOptimization = GhostSendType.OnlyPredictedClients | GhostSendType.OnlyInterpolatedClients,
                SendForChildEntities = 0,
                IsDefaultSerializer = 1,
                IsInputComponent = 0,
                IsInputBuffer = 0,
                IsTestVariant = 0,
                HasDontSupportPrefabOverridesAttribute = 0
            };
            serializationStrategyCollection.AddSerializationStrategy(ref serializationStrategy);
            serializationStrategy = new ComponentTypeSerializationStrategy
            {
                DisplayName = "SoulGroupTarget",
                Component = ComponentType.ReadWrite<global::SoulGroupTarget>(),
                Hash = 159673826827285018,
                SelfIndex = -1,
                SerializerIndex = -1,
                PrefabType = GhostPrefabType.All,
                SendTypeOptimization = GhostSendType.OnlyPredictedClients | GhostSendType.OnlyInterpolatedClients,
                SendForChildEntities = 0,
                IsDefaultSerializer = 1,
                IsInputComponent = 0,
                IsInputBuffer = 0,
                IsTestVariant = 0,
                HasDontSupportPrefabOverridesAttribute = 0
            };
            serializationStrategyCollection.AddSerializationStrategy(ref serializationStrategy);
            serializationStrategy = new ComponentTypeSerializationStrategy
            {
                DisplayName = "PlayerSetupRequired",
                Component = ComponentType.ReadWrite<global::PlayerSetupRequired>(),
                Hash = 13653581848750377646,
                SelfIndex = -1,
                SerializerIndex = -1,
                PrefabType = GhostPrefabType.All,
                SendTypeOptimization = GhostSendType.OnlyPredictedClients | GhostSendType.OnlyInterpolatedClients,
                SendForChildEntities = 0,
                IsDefaultSerializer = 1,
                IsInputComponent = 0,
                IsInputBuffer = 0,
                IsTestVariant = 0,
                HasDontSupportPrefabOverridesAttribute = 0
            };
            serializationStrategyCollection.AddSerializationStrategy(ref serializationStrategy);
            // Adds one serializer state per non-input type, in the same order as their strategies.
            // The input types and their buffers get no AddSerializer call here.
            serializationStrategyCollection.AddSerializer(Assembly_CSharp_Generated_PlayerSoulGroupGhostComponentSerializer.GetState(ref state));
            serializationStrategyCollection.AddSerializer(Assembly_CSharp_Generated_SoulGroupMemberGhostComponentSerializer.GetState(ref state));
            serializationStrategyCollection.AddSerializer(Assembly_CSharp_Generated_SoulGroupWasChangedGhostComponentSerializer.GetState(ref state));
            serializationStrategyCollection.AddSerializer(Assembly_CSharp_Generated_SoulGroupTargetGhostComponentSerializer.GetState(ref state));
            serializationStrategyCollection.AddSerializer(Assembly_CSharp_Generated_PlayerSetupRequiredGhostComponentSerializer.GetState(ref state));
            // Pairs each input component with the ComponentType of its InputBufferData buffer.
            // These pairings match the two input and two buffer strategies added above.
            serializationStrategyCollection.AddInputComponent(ComponentType.ReadWrite<global::PlayerInput>(), ComponentType.ReadWrite<Unity.NetCode.InputBufferData<global::PlayerInput>>());
            serializationStrategyCollection.AddInputComponent(ComponentType.ReadWrite<global::PlayerInputSettings>(), ComponentType.ReadWrite<Unity.NetCode.InputBufferData<global::PlayerInputSettings>>());
        }

        /// <summary>
        /// The system only exists for its OnCreate work. Setting Enabled to false on the first
        /// update stops the world from calling OnUpdate again.
        /// </summary>
        [BurstCompile]
        public void OnUpdate(ref SystemState state)
        {
            state.Enabled = false;
        }

        /// <summary>
        /// A static entry point with raw pointers for the system and its state. It hands the call
        /// to Polymorphism.Invoke and does nothing else itself.
        /// </summary>
        [BurstCompile]
        [MonoPInvokeCallback(typeof(SystemBaseDelegates.Function))]
        internal static void __codegen__OnUpdate(System.IntPtr self, System.IntPtr state)
        {
            Polymorphism.Invoke(self, state);
        }
        internal static partial class Polymorphism
        {
            /// <summary>
            /// Caches the compiled function pointer so compilation happens at most once per
            /// process. It stays IntPtr.Zero until the first managed call to
            /// GetFunctionPointerDiscard.
            /// </summary>
            private static System.IntPtr Pointer;
            /// <summary>
            /// BurstDiscard removes this method's body from Burst-compiled code. In that path ptr
            /// keeps the Zero it was given, and only managed callers get a compiled pointer.
            /// </summary>
            [BurstDiscard]
            private static void GetFunctionPointerDiscard(ref System.IntPtr ptr)
            {
                // The first managed call compiles __codegen__OnUpdate through the OnUpdateDelegate
                // signature and stores the result. Later calls return the stored value.
                if (Pointer == System.IntPtr.Zero)
                    Pointer = BurstCompiler.CompileFunctionPointer(new OnUpdateDelegate(__codegen__OnUpdate)).Value;
                ptr = Pointer;
            }
        
            private static System.IntPtr GetFunctionPointer()
            {
                // Starts at Zero so callers see Zero whenever the discarded method's body has been
                // stripped and ptr is never assigned.
                System.IntPtr ptr = System.IntPtr.Zero;
                GetFunctionPointerDiscard(ref ptr);
                return ptr;
            }
        }

        /// <summary>
        /// Cdecl with two IntPtr arguments matches __codegen__OnUpdate exactly.
        /// CompileFunctionPointer is built from this delegate type, so the two signatures must stay
        /// in step.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void OnUpdateDelegate(System.IntPtr self, System.IntPtr state);
    }
}
