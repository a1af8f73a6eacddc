// A plain stand-in for the engine's UI package: an image and a clickable button.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
        // A clone gets its own event, with the listeners the original was given.
        internal override Object Copy()
        {
            var copy = (Button)base.Copy();
            copy.onClick = new UnityEvent { calls = new System.Collections.Generic.List<UnityAction>(onClick.calls) };
            return copy;
        }
    }
}
