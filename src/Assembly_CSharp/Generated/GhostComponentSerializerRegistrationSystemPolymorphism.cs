using Unity.Entities;

namespace Assembly_CSharp.Generated
{
    public partial struct GhostComponentSerializerRegistrationSystem
    {
        internal static partial class Polymorphism
        {
            /// <summary>
            /// The function pointer's body: self points at the system struct, state at a variable
            /// holding its SystemState.
            /// </summary>
            internal static unsafe void Invoke(System.IntPtr self, System.IntPtr state)
            {
                ((GhostComponentSerializerRegistrationSystem*)self)->OnUpdate(ref *(SystemState*)state);
            }
        }
    }
}
