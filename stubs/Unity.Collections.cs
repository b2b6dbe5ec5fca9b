// Plain stand-in for the engine's Unity.Collections package: the native containers are managed
// collections behind a shared reference, the fixed string is inline UTF-8 bytes, and the data
// stream writes and reads real bytes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Unity.Collections
{
    public enum Allocator { None, Temp, TempJob, Persistent }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class ReadOnlyAttribute : Attribute { }

    public struct NativeArray<T> : IEnumerable<T>, IDisposable where T : unmanaged
    {
        T[] _items;

        /// <summary>
        /// Every container here ignores the allocator argument. Each one is a managed collection
        /// freed by the garbage collector, so Temp memory is not reclaimed at frame end as Unity's
        /// Temp allocations are.
        /// </summary>
        public NativeArray(int length, Allocator allocator) { _items = new T[length]; }
        public NativeArray(T[] items, Allocator allocator) { _items = (T[])items.Clone(); }

        public T this[int index] { get => _items[index]; set => _items[index] = value; }
        public int Length => _items.Length;
        internal T[] Items => _items;

        public T[] ToArray() => (T[])_items.Clone();
        /// <summary>
        /// Dispose drops only this copy's reference, so copies made earlier still reach the same
        /// items and keep working. Disposing a Unity NativeArray frees the memory that every copy
        /// points to. NativeList, NativeHashMap and NativeHashSet dispose in the same way here.
        /// </summary>
        public void Dispose() => _items = null;
        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)_items).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public struct NativeList<T> : IEnumerable<T>, IDisposable where T : unmanaged
    {
        List<T> _items;

        public NativeList(Allocator allocator) : this(0, allocator) { }
        public NativeList(int capacity, Allocator allocator) { _items = new List<T>(capacity); }

        public T this[int index] { get => _items[index]; set => _items[index] = value; }
        public int Length => _items.Count;
        public bool IsEmpty => _items.Count == 0;

        public void Add(T item) => _items.Add(item);
        public void Clear() => _items.Clear();
        public NativeArray<T> ToArray(Allocator allocator) => new NativeArray<T>(_items.ToArray(), allocator);
        public void Dispose() => _items = null;
        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public struct NativeHashMap<TKey, TValue> : IDisposable
        where TKey : unmanaged, IEquatable<TKey> where TValue : unmanaged
    {
        Dictionary<TKey, TValue> _items;

        public NativeHashMap(int capacity, Allocator allocator) { _items = new Dictionary<TKey, TValue>(capacity); }

        public TValue this[TKey key] { get => _items[key]; set => _items[key] = value; }
        public int Count => _items.Count;

        // Throws ArgumentException when the key is already present.
        public void Add(TKey key, TValue value) => _items.Add(key, value);
        public bool ContainsKey(TKey key) => _items.ContainsKey(key);
        public bool TryGetValue(TKey key, out TValue value) => _items.TryGetValue(key, out value);
        public void Dispose() => _items = null;
    }

    public struct NativeHashSet<T> : IDisposable where T : unmanaged, IEquatable<T>
    {
        HashSet<T> _items;

        public NativeHashSet(int capacity, Allocator allocator) { _items = new HashSet<T>(capacity); }

        public int Count => _items.Count;

        public bool Add(T item) => _items.Add(item);
        public bool Contains(T item) => _items.Contains(item);
        public void Dispose() => _items = null;
    }

    // Up to 61 UTF-8 bytes kept inline (64 bytes in all), so it can live in unmanaged components.
    public unsafe struct FixedString64Bytes : IEquatable<FixedString64Bytes>
    {
        public const int Capacity = 61;

        ushort _length;
        fixed byte _bytes[62];

        public FixedString64Bytes(string text)
        {
            this = default;
            byte[] utf8 = Encoding.UTF8.GetBytes(text ?? "");
            int n = utf8.Length;
            if (n > Capacity)
            {
                // Cut before the lead byte of the character that does not fit whole.
                n = Capacity;
                while (n > 0 && (utf8[n] & 0xC0) == 0x80)
                    n--;
            }
            for (int i = 0; i < n; i++)
                _bytes[i] = utf8[i];
            _length = (ushort)n;
        }

        public int Length => _length;

        public static implicit operator FixedString64Bytes(string text) => new FixedString64Bytes(text);
        public static bool operator ==(FixedString64Bytes a, FixedString64Bytes b) => a.Equals(b);
        public static bool operator !=(FixedString64Bytes a, FixedString64Bytes b) => !a.Equals(b);

        public bool Equals(FixedString64Bytes other)
        {
            if (_length != other._length)
                return false;
            for (int i = 0; i < _length; i++)
                if (_bytes[i] != other._bytes[i])
                    return false;
            return true;
        }

        public override bool Equals(object o) => o is FixedString64Bytes s && Equals(s);

        public override int GetHashCode()
        {
            var hash = new HashCode();
            for (int i = 0; i < _length; i++)
                hash.Add(_bytes[i]);
            return hash.ToHashCode();
        }

        public override string ToString()
        {
            fixed (byte* p = _bytes)
                return Encoding.UTF8.GetString(p, _length);
        }
    }

    public struct StreamCompressionModel
    {
        /// <summary>
        /// Default is an empty model here, and the packed writes and reads below ignore it, using a
        /// fixed two-bit width prefix instead. Unity's model holds encoding tables that drive its
        /// packed format, so the packed bits written here differ from Unity's.
        /// </summary>
        public static StreamCompressionModel Default => default;
    }

    // Bits go least significant first into the bytes. Plain writes start on a byte boundary
    // (padding with zero bits); packed writes follow on bit by bit. Copies share one buffer.
    public struct DataStreamWriter
    {
        sealed class State
        {
            public byte[] Buffer;
            public int BitPos;
            public bool Failed;
        }

        // Packed uints: 2 prefix bits pick one of these widths.
        internal static readonly int[] PackedWidths = { 4, 8, 16, 32 };

        readonly State _state;

        public DataStreamWriter(int capacity, Allocator allocator) { _state = new State { Buffer = new byte[capacity] }; }

        public int Length => (_state.BitPos + 7) >> 3;
        public bool HasFailedWrites => _state.Failed;

        public bool WriteUInt(uint value) => Align() && WriteBits(value, 32);
        public bool WriteFloat(float value) => WriteUInt(BitConverter.SingleToUInt32Bits(value));
        public bool WriteDouble(double value) => Align() && WriteBits(BitConverter.DoubleToUInt64Bits(value), 64);

        public bool WritePackedUInt(uint value, StreamCompressionModel model)
        {
            int bucket = value < 16u ? 0 : value < 256u ? 1 : value < 65536u ? 2 : 3;
            return WriteBits((ulong)bucket, 2) && WriteBits(value, PackedWidths[bucket]);
        }

        // One 0 bit when the value's bits equal the baseline's, else a 1 bit and the raw bits.
        public bool WritePackedFloatDelta(float value, float baseline, StreamCompressionModel model)
        {
            uint bits = BitConverter.SingleToUInt32Bits(value);
            if (bits == BitConverter.SingleToUInt32Bits(baseline))
                return WriteBits(0, 1);
            return WriteBits(1, 1) && WriteBits(bits, 32);
        }

        public bool WritePackedDoubleDelta(double value, double baseline, StreamCompressionModel model)
        {
            ulong bits = BitConverter.DoubleToUInt64Bits(value);
            if (bits == BitConverter.DoubleToUInt64Bits(baseline))
                return WriteBits(0, 1);
            return WriteBits(1, 1) && WriteBits(bits, 64);
        }

        /// <summary>
        /// This copies the written bytes into a new array, so later writes do not appear in an
        /// array taken earlier. Unity's AsNativeArray returns a view onto the writer's own buffer
        /// instead.
        /// </summary>
        public NativeArray<byte> AsNativeArray()
        {
            var bytes = new byte[Length];
            Array.Copy(_state.Buffer, bytes, bytes.Length);
            return new NativeArray<byte>(bytes, Allocator.None);
        }

        bool Align()
        {
            int aligned = (_state.BitPos + 7) & ~7;
            if (_state.Failed || aligned > _state.Buffer.Length * 8)
                return Fail();
            _state.BitPos = aligned;
            return true;
        }

        bool WriteBits(ulong value, int count)
        {
            if (_state.Failed || _state.BitPos + count > _state.Buffer.Length * 8)
                return Fail();
            for (int i = 0; i < count; i++, _state.BitPos++)
                if (((value >> i) & 1) != 0)
                    _state.Buffer[_state.BitPos >> 3] |= (byte)(1 << (_state.BitPos & 7));
            return true;
        }

        bool Fail()
        {
            _state.Failed = true;
            return false;
        }
    }

    // Reads what DataStreamWriter wrote, in the same order; reading past the end gives 0.
    public struct DataStreamReader
    {
        readonly byte[] _buffer;
        int _bitPos;
        /// <summary>
        /// A failed read is recorded here but not exposed: unlike Unity's reader, this one has no
        /// HasFailedReads, so callers see only the zero values it returns.
        /// </summary>
        bool _failed;

        public DataStreamReader(NativeArray<byte> data)
        {
            _buffer = data.Items;
            _bitPos = 0;
            _failed = false;
        }


        public uint ReadUInt() => Align() ? (uint)ReadBits(32) : 0u;
        public float ReadFloat() => BitConverter.UInt32BitsToSingle(ReadUInt());
        public double ReadDouble() => BitConverter.UInt64BitsToDouble(Align() ? ReadBits(64) : 0ul);

        public uint ReadPackedUInt(StreamCompressionModel model)
        {
            int bucket = (int)ReadBits(2);
            return _failed ? 0u : (uint)ReadBits(DataStreamWriter.PackedWidths[bucket]);
        }

        public float ReadPackedFloatDelta(float baseline, StreamCompressionModel model)
        {
            if (ReadBits(1) == 0)
                return _failed ? 0f : baseline;
            return BitConverter.UInt32BitsToSingle((uint)ReadBits(32));
        }

        public double ReadPackedDoubleDelta(double baseline, StreamCompressionModel model)
        {
            if (ReadBits(1) == 0)
                return _failed ? 0d : baseline;
            return BitConverter.UInt64BitsToDouble(ReadBits(64));
        }

        bool Align()
        {
            int aligned = (_bitPos + 7) & ~7;
            if (_failed || aligned > _buffer.Length * 8)
            {
                _failed = true;
                return false;
            }
            _bitPos = aligned;
            return true;
        }

        ulong ReadBits(int count)
        {
            if (_failed || _bitPos + count > _buffer.Length * 8)
            {
                _failed = true;
                return 0;
            }
            ulong value = 0;
            for (int i = 0; i < count; i++, _bitPos++)
                value |= (ulong)((_buffer[_bitPos >> 3] >> (_bitPos & 7)) & 1) << i;
            return value;
        }
    }
}

namespace Unity.Collections.LowLevel.Unsafe
{
    // MoveMeteors imports this namespace but calls nothing in it.
    internal static class UnsafeUtility { }
}
