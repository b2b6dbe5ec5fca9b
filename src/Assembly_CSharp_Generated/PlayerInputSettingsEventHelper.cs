/*
 * Implements the input event helper for PlayerInputSettings. Both interface methods forward to
 * public methods whose bodies are empty, so incrementing or decrementing events leaves the input
 * exactly as it was passed in.
 */
using Unity.NetCode;

namespace Assembly_CSharp_Generated
{
    internal struct Assembly_CSharp_Generated_PlayerInputSettingsEventHelper : IInputEventHelper<global::PlayerInputSettings>
    {
        public void DecrementEvents(ref global::PlayerInputSettings input, in global::PlayerInputSettings prevInput)
        {
        }
        /// <summary>
        /// This explicit interface member only forwards to the public method above, so calls
        /// through the interface behave the same as direct calls.
        /// </summary>
        void IInputEventHelper<global::PlayerInputSettings>.DecrementEvents(ref global::PlayerInputSettings inputData, in global::PlayerInputSettings prevInputData)
        {
            DecrementEvents(ref inputData, in prevInputData);
        }
        public void IncrementEvents(ref global::PlayerInputSettings input, in global::PlayerInputSettings lastInput)
        {
        }
        void IInputEventHelper<global::PlayerInputSettings>.IncrementEvents(ref global::PlayerInputSettings inputData, in global::PlayerInputSettings lastInputData)
        {
            IncrementEvents(ref inputData, in lastInputData);
        }
    }
}
