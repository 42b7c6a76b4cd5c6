// Stand-in for Unity's UnityEngine.Events (engine not available here): callbacks a script registers
// at run time. Listeners live in a delegate, so a cloned object does not carry them (as in Unity).
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] private UnityAction calls;

        public void AddListener(UnityAction call) { calls += call; }
        public void RemoveListener(UnityAction call) { calls -= call; }
        public void RemoveAllListeners() { calls = null; }
        public void Invoke() { if (calls != null) calls(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] private UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) { calls += call; }
        public void RemoveListener(UnityAction<T0> call) { calls -= call; }
        public void RemoveAllListeners() { calls = null; }
        public void Invoke(T0 arg0) { if (calls != null) calls(arg0); }
    }
}
