// A plain stand-in for the engine's events.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// Has no RemoveListener or RemoveAllListeners, unlike Unity's UnityEvent.
    /// </summary>
    public class UnityEvent
    {
        internal List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ToList().ForEach(call => call());
    }
}
