// Stand-in for Unity's Animator, AnimatorStateInfo and Animation (engine not available here): no clips
// are played; the Animator keeps its parameters and the current state's name and start time as data.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string stateName = "";
        float stateStart = Time.time;

        // Stand-in data: clip length in seconds of every state (there is no controller to read it from).
        public float stateLength { get; set; } = 1f;

        public bool GetBool(string name)
        {
            bool value;
            bools.TryGetValue(name, out value);
            return value;
        }

        // A changed bool takes a transition: the state starts again.
        public void SetBool(string name, bool value)
        {
            if (GetBool(name) != value) EnterState(stateName);
            bools[name] = value;
        }

        // A trigger takes a transition into the state of the same name.
        public void SetTrigger(string name)
        {
            EnterState(name);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(stateName, stateLength, (Time.time - stateStart) / stateLength);
        }

        void EnterState(string name)
        {
            stateName = name;
            stateStart = Time.time;
        }
    }

    public struct AnimatorStateInfo
    {
        string name;
        public float length { get; }
        public float normalizedTime { get; }

        internal AnimatorStateInfo(string name, float length, float normalizedTime)
        {
            this.name = name;
            this.length = length;
            this.normalizedTime = normalizedTime;
        }

        public bool IsName(string name)
        {
            return this.name == name;
        }
    }

    public class Animation : Behaviour
    {
    }
}
