/*
 * Encodes the InputBufferData<PlayerInput> command data for the network, plus an event helper
 * whose counting hooks do nothing. The serializer writes the same 17 values in one fixed order,
 * either at full width or as packed deltas against a baseline, and each Deserialize reads them
 * back in that order. CalculateChangeMask reduces all field differences to a single bit. The
 * explicit interface methods forward to the public ones, so a call through the interface and a
 * direct call run the same code.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.NetCode;
using Unity.Mathematics;
using Unity.Collections;

namespace Assembly_CSharp_Generated
{
    /// <summary>
    /// Fulfils IInputEventHelper for PlayerInput. Neither hook reads or writes any field, so an
    /// input passed through it leaves exactly as it came in.
    /// </summary>
    internal struct Assembly_CSharp_Generated_PlayerInputEventHelper : IInputEventHelper<global::PlayerInput>
    {
        /// <summary>
        /// Empty body: the input is left unchanged, whatever prevInput holds.
        /// </summary>
        public void DecrementEvents(ref global::PlayerInput input, in global::PlayerInput prevInput)
        {
        }
        /// <summary>
        /// The interface version only forwards to the public method, so both share the same empty
        /// body.
        /// </summary>
        void IInputEventHelper<global::PlayerInput>.DecrementEvents(ref global::PlayerInput inputData, in global::PlayerInput prevInputData)
        {
            DecrementEvents(ref inputData, in prevInputData);
        }
        /// <summary>
        /// Empty body as well: lastInput is ignored and input is not modified.
        /// </summary>
        public void IncrementEvents(ref global::PlayerInput input, in global::PlayerInput lastInput)
        {
        }
        void IInputEventHelper<global::PlayerInput>.IncrementEvents(ref global::PlayerInput inputData, in global::PlayerInput lastInputData)
        {
            IncrementEvents(ref inputData, in lastInputData);
        }
    }

    /// <summary>
    /// Converts the PlayerInput held in InputBufferData to and from a DataStreamWriter and
    /// DataStreamReader. Each writer method and its matching reader must list the fields in the
    /// same order with the same encodings. Adding, removing or reordering a field on only one side
    /// shifts every value read after it.
    /// </summary>
    internal struct Assembly_CSharp_Generated_PlayerInputPlayerInputInputBufferDataSerializer : ICommandDataSerializer<InputBufferData<global::PlayerInput>>
    {
        /// <summary>
        /// Full encoding with no baseline: 12 floats at 4 bytes, 3 bools as 4-byte uints and 2
        /// doubles at 8 bytes, for 48 + 12 + 16 = 76 bytes per input.
        /// </summary>
        public void Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in InputBufferData<global::PlayerInput> data)
        {
            writer.WriteFloat(data.InternalInput.ClientInput.x);
            writer.WriteFloat(data.InternalInput.ClientInput.y);
            // Bools go out as 1u or 0u because the writer has no bool method. Each one costs a
            // full uint.
            writer.WriteUInt(data.InternalInput.IsJumping ? 1u: 0u);
            writer.WriteUInt(data.InternalInput.IsUsingAbility ? 1u: 0u);
            writer.WriteDouble(data.InternalInput.LastUsedAbilityAt);
            writer.WriteDouble(data.InternalInput.LastAttackedAt);
            writer.WriteUInt(data.InternalInput.IsAttacking ? 1u: 0u);
            writer.WriteFloat(data.InternalInput.ClientPlayerRotationEuler.x);
            writer.WriteFloat(data.InternalInput.ClientPlayerRotationEuler.y);
            writer.WriteFloat(data.InternalInput.ClientPlayerRotationEuler.z);
            // The camera rotation is written as its four raw quaternion components x, y, z, w. The
            // Euler angles follow as separate fields, so both forms travel together.
            writer.WriteFloat(data.InternalInput.ClientCameraRotation.value.x);
            writer.WriteFloat(data.InternalInput.ClientCameraRotation.value.y);
            writer.WriteFloat(data.InternalInput.ClientCameraRotation.value.z);
            writer.WriteFloat(data.InternalInput.ClientCameraRotation.value.w);
            writer.WriteFloat(data.InternalInput.ClientCameraRotationEuler.x);
            writer.WriteFloat(data.InternalInput.ClientCameraRotationEuler.y);
            writer.WriteFloat(data.InternalInput.ClientCameraRotationEuler.z);
        }

        /// <summary>
        /// Reads the 76 bytes in exactly the order Serialize wrote them. It overwrites every field
        /// of data.InternalInput and leaves any other part of data as the caller passed it.
        /// </summary>
        public void Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref InputBufferData<global::PlayerInput> data)
        {
            data.InternalInput.ClientInput.x = reader.ReadFloat();
            data.InternalInput.ClientInput.y = reader.ReadFloat();
            // Any non-zero uint reads as true, so only 0 gives false. A stream written by
            // Serialize always holds 0 or 1.
            data.InternalInput.IsJumping = reader.ReadUInt() != 0u;
            data.InternalInput.IsUsingAbility = reader.ReadUInt() != 0u;
            data.InternalInput.LastUsedAbilityAt = reader.ReadDouble();
            data.InternalInput.LastAttackedAt = reader.ReadDouble();
            data.InternalInput.IsAttacking = reader.ReadUInt() != 0u;
            data.InternalInput.ClientPlayerRotationEuler.x = reader.ReadFloat();
            data.InternalInput.ClientPlayerRotationEuler.y = reader.ReadFloat();
            data.InternalInput.ClientPlayerRotationEuler.z = reader.ReadFloat();
            data.InternalInput.ClientCameraRotation.value.x = reader.ReadFloat();
            data.InternalInput.ClientCameraRotation.value.y = reader.ReadFloat();
            data.InternalInput.ClientCameraRotation.value.z = reader.ReadFloat();
            data.InternalInput.ClientCameraRotation.value.w = reader.ReadFloat();
            data.InternalInput.ClientCameraRotationEuler.x = reader.ReadFloat();
            data.InternalInput.ClientCameraRotationEuler.y = reader.ReadFloat();
            data.InternalInput.ClientCameraRotationEuler.z = reader.ReadFloat();
        }

        /// <summary>
        /// Delta-packed encoding. Floats and doubles are written as their difference from the
        /// matching baseline field, while the three bools are written as packed absolute 0 or 1
        /// values with no baseline. The reader must be given the same baseline and
        /// compressionModel, or every delta decodes to a wrong value.
        /// </summary>
        public void Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in InputBufferData<global::PlayerInput> data, in InputBufferData<global::PlayerInput> baseline, StreamCompressionModel compressionModel)
        {
            writer.WritePackedFloatDelta(data.InternalInput.ClientInput.x, baseline.InternalInput.ClientInput.x, compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientInput.y, baseline.InternalInput.ClientInput.y, compressionModel);
            // The bools do not use the baseline. A jump flag that stays true is sent as a packed 1
            // on every write.
            writer.WritePackedUInt(data.InternalInput.IsJumping ? 1u: 0u, compressionModel);
            writer.WritePackedUInt(data.InternalInput.IsUsingAbility ? 1u: 0u, compressionModel);
            // Doubles use their own delta method, so the two timestamps keep double precision and
            // are not narrowed to float.
            writer.WritePackedDoubleDelta(data.InternalInput.LastUsedAbilityAt, baseline.InternalInput.LastUsedAbilityAt, compressionModel);
            writer.WritePackedDoubleDelta(data.InternalInput.LastAttackedAt, baseline.InternalInput.LastAttackedAt, compressionModel);
            writer.WritePackedUInt(data.InternalInput.IsAttacking ? 1u: 0u, compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientPlayerRotationEuler.x, baseline.InternalInput.ClientPlayerRotationEuler.x, compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientPlayerRotationEuler.y, baseline.InternalInput.ClientPlayerRotationEuler.y, compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientPlayerRotationEuler.z, baseline.InternalInput.ClientPlayerRotationEuler.z, compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientCameraRotation.value.x, baseline.InternalInput.ClientCameraRotation.value.x, compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientCameraRotation.value.y, baseline.InternalInput.ClientCameraRotation.value.y, compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientCameraRotation.value.z, baseline.InternalInput.ClientCameraRotation.value.z, compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientCameraRotation.value.w, baseline.InternalInput.ClientCameraRotation.value.w, compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientCameraRotationEuler.x, baseline.InternalInput.ClientCameraRotationEuler.x, compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientCameraRotationEuler.y, baseline.InternalInput.ClientCameraRotationEuler.y, compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientCameraRotationEuler.z, baseline.InternalInput.ClientCameraRotationEuler.z, compressionModel);
        }

        /// <summary>
        /// Reverses the delta Serialize field by field. Each float or double is rebuilt by applying
        /// the packed difference to the same baseline field, and each bool is read as a packed uint
        /// where non-zero means true.
        /// </summary>
        public void Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref InputBufferData<global::PlayerInput> data, in InputBufferData<global::PlayerInput> baseline, StreamCompressionModel compressionModel)
        {
            data.InternalInput.ClientInput.x = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientInput.x, compressionModel);
            data.InternalInput.ClientInput.y = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientInput.y, compressionModel);
            data.InternalInput.IsJumping = reader.ReadPackedUInt(compressionModel) != 0u;
            data.InternalInput.IsUsingAbility = reader.ReadPackedUInt(compressionModel) != 0u;
            data.InternalInput.LastUsedAbilityAt = reader.ReadPackedDoubleDelta(baseline.InternalInput.LastUsedAbilityAt, compressionModel);
            data.InternalInput.LastAttackedAt = reader.ReadPackedDoubleDelta(baseline.InternalInput.LastAttackedAt, compressionModel);
            data.InternalInput.IsAttacking = reader.ReadPackedUInt(compressionModel) != 0u;
            data.InternalInput.ClientPlayerRotationEuler.x = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientPlayerRotationEuler.x, compressionModel);
            data.InternalInput.ClientPlayerRotationEuler.y = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientPlayerRotationEuler.y, compressionModel);
            data.InternalInput.ClientPlayerRotationEuler.z = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientPlayerRotationEuler.z, compressionModel);
            data.InternalInput.ClientCameraRotation.value.x = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientCameraRotation.value.x, compressionModel);
            data.InternalInput.ClientCameraRotation.value.y = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientCameraRotation.value.y, compressionModel);
            data.InternalInput.ClientCameraRotation.value.z = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientCameraRotation.value.z, compressionModel);
            data.InternalInput.ClientCameraRotation.value.w = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientCameraRotation.value.w, compressionModel);
            data.InternalInput.ClientCameraRotationEuler.x = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientCameraRotationEuler.x, compressionModel);
            data.InternalInput.ClientCameraRotationEuler.y = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientCameraRotationEuler.y, compressionModel);
            data.InternalInput.ClientCameraRotationEuler.z = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientCameraRotationEuler.z, compressionModel);
        }
        public uint CalculateChangeMask(in InputBufferData<global::PlayerInput> snapshot, in InputBufferData<global::PlayerInput> baseline)
        {
            // The comparison is exact !=, so any tiny float difference counts as a change. A NaN
            // field also counts as changed every time, because NaN != NaN is true.
            int changeMask = (snapshot.InternalInput.ClientInput.x != baseline.InternalInput.ClientInput.x) ? 1 : 0;
            changeMask |= (snapshot.InternalInput.ClientInput.y != baseline.InternalInput.ClientInput.y) ? 1 : 0;
            changeMask |= (snapshot.InternalInput.IsJumping != baseline.InternalInput.IsJumping) ? 1 : 0;
            changeMask |= (snapshot.InternalInput.IsUsingAbility != baseline.InternalInput.IsUsingAbility) ? 1 : 0;
            changeMask |= (snapshot.InternalInput.LastUsedAbilityAt != baseline.InternalInput.LastUsedAbilityAt) ? 1 : 0;
            changeMask |= (snapshot.InternalInput.LastAttackedAt != baseline.InternalInput.LastAttackedAt) ? 1 : 0;
            changeMask |= (snapshot.InternalInput.IsAttacking != baseline.InternalInput.IsAttacking) ? 1 : 0;
            changeMask |= (snapshot.InternalInput.ClientPlayerRotationEuler.x != baseline.InternalInput.ClientPlayerRotationEuler.x) ? 1 : 0;
            changeMask |= (snapshot.InternalInput.ClientPlayerRotationEuler.y != baseline.InternalInput.ClientPlayerRotationEuler.y) ? 1 : 0;
            changeMask |= (snapshot.InternalInput.ClientPlayerRotationEuler.z != baseline.InternalInput.ClientPlayerRotationEuler.z) ? 1 : 0;
            // The four quaternion components are tested together as one change test. A change in
            // any single component sets the same bit.
            changeMask |= (snapshot.InternalInput.ClientCameraRotation.value.x != baseline.InternalInput.ClientCameraRotation.value.x ||
                snapshot.InternalInput.ClientCameraRotation.value.y != baseline.InternalInput.ClientCameraRotation.value.y ||
                snapshot.InternalInput.ClientCameraRotation.value.z != baseline.InternalInput.ClientCameraRotation.value.z ||
                snapshot.InternalInput.ClientCameraRotation.value.w != baseline.InternalInput.ClientCameraRotation.value.w) ? 1 : 0;
            changeMask |= (snapshot.InternalInput.ClientCameraRotationEuler.x != baseline.InternalInput.ClientCameraRotationEuler.x) ? 1 : 0;
            changeMask |= (snapshot.InternalInput.ClientCameraRotationEuler.y != baseline.InternalInput.ClientCameraRotationEuler.y) ? 1 : 0;
            changeMask |= (snapshot.InternalInput.ClientCameraRotationEuler.z != baseline.InternalInput.ClientCameraRotationEuler.z) ? 1 : 0;
            // The int is cast straight to uint. The only values it can hold here are 0 and 1.
            return (uint)changeMask;
        }

        /// <summary>
        /// Returns the fixed name "PlayerInput", the same text for every instance and every value
        /// of the data.
        /// </summary>
        public FixedString64Bytes ToFixedString()
        {
            return "PlayerInput";
        }
        /// <summary>
        /// Explicit interface members from here on only forward their arguments. Any change to the
        /// encoding belongs in the public methods above so both call paths stay the same.
        /// </summary>
        void ICommandDataSerializer<InputBufferData<global::PlayerInput>>.Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in InputBufferData<global::PlayerInput> data)
        {
            Serialize(ref writer, in state, in data);
        }
        void ICommandDataSerializer<InputBufferData<global::PlayerInput>>.Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref InputBufferData<global::PlayerInput> data)
        {
            Deserialize(ref reader, in state, ref data);
        }
        void ICommandDataSerializer<InputBufferData<global::PlayerInput>>.Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in InputBufferData<global::PlayerInput> data, in InputBufferData<global::PlayerInput> baseline, StreamCompressionModel compressionModel)
        {
            Serialize(ref writer, in state, in data, in baseline, compressionModel);
        }
        void ICommandDataSerializer<InputBufferData<global::PlayerInput>>.Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref InputBufferData<global::PlayerInput> data, in InputBufferData<global::PlayerInput> baseline, StreamCompressionModel compressionModel)
        {
            Deserialize(ref reader, in state, ref data, in baseline, compressionModel);
        }

        /// <summary>
        /// Forwards to the public CalculateChangeMask, so the interface caller gets the same 0 or 1
        /// result.
        /// </summary>
        uint ICommandDataSerializer<InputBufferData<global::PlayerInput>>.CalculateChangeMask(in InputBufferData<global::PlayerInput> snapshot,
            in InputBufferData<global::PlayerInput> baseline)
        {
            return CalculateChangeMask(in snapshot, in baseline);
        }
    }
}
