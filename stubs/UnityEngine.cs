// Plain stand-in for the engine's UnityEngine core module: game objects, behaviours and a frame
// loop the host drives, time, logging, input read from a device state the host sets, and the
// vector, rotation and colour value types (convertible to the Unity.Mathematics types).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Unity.Mathematics;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;

        public virtual string name { get; set; }

        // Immediate: a GameObject's behaviours get OnDestroy and leave the frame loop.
        public static void Destroy(Object obj)
        {
            if (obj == null || obj._destroyed) return;
            obj._destroyed = true;
            if (obj is GameObject go)
            {
                GameObject._live.Remove(go);
                foreach (Component c in go._components.ToArray())
                    Destroy(c);
            }
            else if (obj is Component component)
            {
                component.gameObject._components.Remove(component);
                if (component is MonoBehaviour mb) PlayerLoop.Call(mb, "OnDestroy");
            }
        }

        // Clones the whole GameObject; for a component, returns the clone's matching component.
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go) return (T)(Object)go.Clone();
            var component = (Component)(Object)original;
            List<Component> source = component.gameObject._components;
            return (T)(Object)component.gameObject.Clone()._components[source.IndexOf(component)];
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> _live = new List<GameObject>();
        internal readonly List<Component> _components = new List<Component>();

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            _live.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public string tag { get; set; } = "Untagged";

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
                if (c is T found) return found;
            return default;
        }

        private Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
                if (!_components.Exists(required.Type.IsInstanceOfType)) AddComponent(required.Type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            _components.Add(c);
            if (c is MonoBehaviour mb) PlayerLoop.Join(mb);
            return c;
        }

        internal GameObject Clone()
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy._components.Clear();
            foreach (Component c in _components)
                copy._components.Add(c.CloneTo(copy));
            copy.transform = (Transform)copy._components[0];
            foreach (Component c in copy._components.ToArray())
                if (c is MonoBehaviour mb) { mb._started = false; PlayerLoop.Join(mb); }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // A shallow copy bound to the target; types holding references to their own state override.
        internal virtual Component CloneTo(GameObject target)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = target;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _started;
    }

    // No parent hierarchy: the rotation is a world value.
    public class Transform : Component
    {
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value, Vector3.up);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject._live)
                {
                    Camera camera = go.activeSelf && go.tag == "MainCamera" ? go.GetComponent<Camera>() : null;
                    if (camera != null && camera.enabled) return camera;
                }
                return null;
            }
        }
    }

    // Stand-in only: the host calls RunFrame once per frame.
    public static class PlayerLoop
    {
        private static readonly string[] _methodNames = { "Awake", "Start", "Update", "LateUpdate", "OnDestroy" };
        private static readonly Dictionary<Type, MethodInfo[]> _methods = new Dictionary<Type, MethodInfo[]>();
        private static readonly List<MonoBehaviour> _live = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> _pending = new List<MonoBehaviour>();

        public static void RunFrame()
        {
            Time.Advance();
            _live.AddRange(_pending);
            _pending.Clear();
            _live.RemoveAll(b => b._destroyed);
            MonoBehaviour[] frame = _live.ToArray();
            foreach (MonoBehaviour b in frame)
                if (Runs(b) && !b._started) { b._started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in frame)
                if (Runs(b) && b._started) Call(b, "Update");
            foreach (var world in Unity.Entities.World.All.ToArray())
                world.Update();
            foreach (MonoBehaviour b in frame)
                if (Runs(b) && b._started) Call(b, "LateUpdate");
            Input.EndFrame();
        }

        // Added behaviours get Awake now and join the loop from the next frame.
        internal static void Join(MonoBehaviour b)
        {
            _pending.Add(b);
            Call(b, "Awake");
        }

        internal static void Call(MonoBehaviour b, string method)
        {
            Type type = b.GetType();
            if (!_methods.TryGetValue(type, out MethodInfo[] methods))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                methods = new MethodInfo[_methodNames.Length];
                for (int i = 0; i < methods.Length; i++)
                    for (Type t = type; methods[i] == null && t != typeof(MonoBehaviour); t = t.BaseType)
                        methods[i] = t.GetMethod(_methodNames[i], flags, null, Type.EmptyTypes, null);
                _methods[type] = methods;
            }
            methods[Array.IndexOf(_methodNames, method)]?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        private static bool Runs(MonoBehaviour b) => !b._destroyed && b.enabled && b.gameObject.activeSelf;
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            time = frameCount / 60f;
        }
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
    }

    // Reads the device state that the host sets with the Set methods (stand-in only).
    public static class Input
    {
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        private static readonly HashSet<string> _held = new HashSet<string>();
        private static readonly HashSet<string> _down = new HashSet<string>();

        public static float GetAxis(string axisName) => _axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static bool GetButtonDown(string buttonName) => _down.Contains(buttonName);
        public static bool GetMouseButton(int button) => _held.Contains(MouseName(button));

        public static void SetAxis(string axisName, float value) => _axes[axisName] = value;

        // Going from up to down makes the button "down" until the end of the next frame.
        public static void SetButton(string buttonName, bool pressed)
        {
            if (!pressed) _held.Remove(buttonName);
            else if (_held.Add(buttonName)) _down.Add(buttonName);
        }

        public static void SetMouseButton(int button, bool pressed) => SetButton(MouseName(button), pressed);

        internal static void EndFrame() => _down.Clear();

        private static string MouseName(int button) => "\0mouse" + button;
    }

    [Serializable]
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => default;
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);

        public float magnitude => MathF.Sqrt(Dot(this, this));
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float s) => new Vector3(a.x * s, a.y * s, a.z * s);
        public static Vector3 operator *(float s, Vector3 a) => a * s;
        public static Vector3 operator /(Vector3 a, float s) => new Vector3(a.x / s, a.y / s, a.z / s);

        public static implicit operator float3(Vector3 v) => new float3(v.x, v.y, v.z);
        public static implicit operator Vector3(float3 v) => new Vector3(v.x, v.y, v.z);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    [Serializable]
    public struct Vector4
    {
        public float x, y, z, w;

        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static bool operator ==(Vector4 a, Vector4 b) => a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w;
        public static bool operator !=(Vector4 a, Vector4 b) => !(a == b);
        public override bool Equals(object obj) => obj is Vector4 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z, w);

        public static implicit operator float4(Vector4 v) => new float4(v.x, v.y, v.z, v.w);
        public static implicit operator Vector4(float4 v) => new Vector4(v.x, v.y, v.z, v.w);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2}, {w:F2})";
    }

    [Serializable]
    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        // Degrees in 0..360; the rotation is Z, then X, then Y (yaw about world up last).
        public Vector3 eulerAngles
        {
            get
            {
                float sinX = -2f * (y * z - w * x);
                if (MathF.Abs(sinX) < 0.99999f)
                    return new Vector3(Degrees(MathF.Asin(sinX)),
                        Degrees(MathF.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y))),
                        Degrees(MathF.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z))));
                return new Vector3(Degrees(MathF.CopySign(MathF.PI / 2f, sinX)),
                    Degrees(MathF.Atan2(2f * (w * y - x * z), 1f - 2f * (y * y + z * z))), 0f);
            }
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            const float halfRadians = MathF.PI / 360f;
            var qx = new Quaternion(MathF.Sin(x * halfRadians), 0f, 0f, MathF.Cos(x * halfRadians));
            var qy = new Quaternion(0f, MathF.Sin(y * halfRadians), 0f, MathF.Cos(y * halfRadians));
            var qz = new Quaternion(0f, 0f, MathF.Sin(z * halfRadians), MathF.Cos(z * halfRadians));
            return qy * qx * qz;
        }

        // Turns +z onto forward, with +y as near to upwards as forward allows.
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized;
            if (f.magnitude == 0f) return identity;
            Vector3 r = Vector3.Cross(upwards, f).normalized;
            if (r.magnitude == 0f)
            {
                Vector3 any = MathF.Abs(f.x) < 0.9f ? Vector3.right : Vector3.up;
                r = (any - f * Vector3.Dot(any, f)).normalized;
            }
            Vector3 u = Vector3.Cross(f, r);
            float trace = r.x + u.y + f.z;
            if (trace > 0f)
            {
                float s = MathF.Sqrt(trace + 1f) * 2f;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4f);
            }
            if (r.x > u.y && r.x > f.z)
            {
                float s = MathF.Sqrt(1f + r.x - u.y - f.z) * 2f;
                return new Quaternion(s / 4f, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z)
            {
                float s = MathF.Sqrt(1f + u.y - r.x - f.z) * 2f;
                return new Quaternion((u.x + r.y) / s, s / 4f, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            float t = MathF.Sqrt(1f + f.z - r.x - u.y) * 2f;
            return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, t / 4f, (r.y - u.x) / t);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var axis = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2f * Vector3.Cross(axis, v);
            return v + q.w * t + Vector3.Cross(axis, t);
        }

        public static implicit operator quaternion(Quaternion q) => new quaternion(new float4(q.x, q.y, q.z, q.w));
        public static implicit operator Quaternion(quaternion q) => new Quaternion(q.value.x, q.value.y, q.value.z, q.value.w);

        private static float Degrees(float radians)
        {
            float d = radians * (180f / MathF.PI) % 360f;
            return d < 0f ? (d + 360f) % 360f : d;
        }
    }

    [Serializable]
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);
        public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
        public static implicit operator float4(Color c) => new float4(c.r, c.g, c.b, c.a);
        public static implicit operator Color(float4 v) => new Color(v.x, v.y, v.z, v.w);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { Type = requiredComponent; }

        public Type Type { get; }
    }
}

namespace UnityEngine.Scripting
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class PreserveAttribute : Attribute { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction _calls;

        public void AddListener(UnityAction call) => _calls += call;
        public void RemoveListener(UnityAction call) => _calls -= call;
        public void Invoke() => _calls?.Invoke();
    }
}
