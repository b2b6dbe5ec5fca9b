/*
 * Round-trips a `PlayerInput` through the generated input buffer serializer, in both the full form
 * and the delta form against a baseline. It also checks that the change mask is zero for equal
 * inputs and non-zero after one field changes.
 */
using Assembly_CSharp_Generated;
using Unity.Collections;
using Unity.Mathematics;
using Unity.NetCode;
using Xunit;

public class SerializerTests
{
    /// <summary>
    /// Only `ClientInput.x` depends on the argument, so two calls with different values differ in
    /// exactly that field.
    /// </summary>
    private static InputBufferData<PlayerInput> Input(float x) => new InputBufferData<PlayerInput>
    {
        InternalInput = new PlayerInput
        {
            ClientInput = new float2(x, -0.5f),
            IsJumping = true,
            IsUsingAbility = false,
            LastUsedAbilityAt = 12.125,
            LastAttackedAt = 3.3,
            IsAttacking = true,
            ClientPlayerRotationEuler = new float3(0, 90, 0),
            ClientCameraRotation = quaternion.RotateY(1.2f),
            ClientCameraRotationEuler = new float3(10, 68.75f, 0),
        }
    };

    private static PlayerInput RoundTrip(bool delta, InputBufferData<PlayerInput> data, InputBufferData<PlayerInput> baseline)
    {
        var serializer = new Assembly_CSharp_Generated_PlayerInputPlayerInputInputBufferDataSerializer();
        var writer = new DataStreamWriter(256, Allocator.Temp);
        if (delta)
            serializer.Serialize(ref writer, default, data, baseline, StreamCompressionModel.Default);
        else
            serializer.Serialize(ref writer, default, data);
        // Checks that the whole input fit in the 256-byte buffer before reading it back.
        Assert.False(writer.HasFailedWrites);
        var reader = new DataStreamReader(writer.AsNativeArray());
        // The target starts as default, so any field the deserializer fails to restore shows up as
        // a mismatch.
        var read = default(InputBufferData<PlayerInput>);
        if (delta)
            serializer.Deserialize(ref reader, default, ref read, baseline, StreamCompressionModel.Default);
        else
            serializer.Deserialize(ref reader, default, ref read);
        return read.InternalInput;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void FullAndDeltaFormsReadBackEveryField(bool delta)
    {
        var data = Input(0.75f);
        var baseline = Input(0.25f);
        // The baseline also differs in `LastAttackedAt` (1 against 3.3), so the delta form must
        // carry two changed fields, one a double.
        baseline.InternalInput.LastAttackedAt = 1;
        Assert.Equal(data.InternalInput, RoundTrip(delta, data, baseline));
    }

    [Fact]
    public void ChangeMaskIsSetOnlyWhenAFieldDiffers()
    {
        var serializer = new Assembly_CSharp_Generated_PlayerInputPlayerInputInputBufferDataSerializer();
        var changed = Input(0.75f);
        changed.InternalInput.ClientCameraRotation.value.w = 0.5f;
        Assert.Equal(0u, serializer.CalculateChangeMask(Input(0.75f), Input(0.75f)));
        // Changing only the w component of the camera rotation must give mask 1, while identical
        // inputs give 0.
        Assert.Equal(1u, serializer.CalculateChangeMask(changed, Input(0.75f)));
    }
}
