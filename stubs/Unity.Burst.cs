// Plain stand-in for the engine's Burst compiler package (Unity.Burst): nothing is compiled, the
// attributes are markers and a "compiled" function pointer is the managed delegate's own pointer.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Unity.Burst
{
    [AttributeUsage(AttributeTargets.All)]
    public class BurstCompileAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class BurstDiscardAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }

    public struct FunctionPointer<T>
    {
        public IntPtr Value;
    }

    public static class BurstCompiler
    {
        // Keeps the delegates alive for as long as their pointers may be called.
        private static readonly List<Delegate> _kept = new List<Delegate>();

        public static FunctionPointer<T> CompileFunctionPointer<T>(T function) where T : Delegate
        {
            lock (_kept) _kept.Add(function);
            return new FunctionPointer<T> { Value = Marshal.GetFunctionPointerForDelegate(function) };
        }
    }
}

namespace Unity.Burst.Intrinsics
{
    public struct v128
    {
        public ulong ULong0;
        public ulong ULong1;
    }
}
