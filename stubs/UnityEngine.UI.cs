// Plain stand-in for the engine's UnityEngine.UI package: a Button with its click event.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        // A clone gets its own event rather than sharing the original's listeners.
        internal override Component CloneTo(GameObject target)
        {
            var copy = (Button)base.CloneTo(target);
            copy.onClick = new ButtonClickedEvent();
            return copy;
        }

        public class ButtonClickedEvent : UnityEvent { }
    }
}
