// Plain stand-in for the engine's Visual Effect Graph package (UnityEngine.VFX): an effect
// component that keeps the vector properties set on it.
using System.Collections.Generic;

namespace UnityEngine.VFX
{
    public class VisualEffect : Behaviour
    {
        private Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();

        public void SetVector4(string name, Vector4 value) => _vectors[name] = value;

        public Vector4 GetVector4(string name) => _vectors.TryGetValue(name, out Vector4 value) ? value : default;

        // A clone gets its own copy of the properties.
        internal override Component CloneTo(GameObject target)
        {
            var copy = (VisualEffect)base.CloneTo(target);
            copy._vectors = new Dictionary<string, Vector4>(_vectors);
            return copy;
        }
    }
}
