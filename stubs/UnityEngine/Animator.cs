// Stand-in for the Unity engine (host program), not the engine: Animator as a small table of states the host fills.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state == name;
    }

    /// <summary>
    /// Each state has a length; when it has passed, its endEvent is sent with SendMessage (an animation event),
    /// then `next` plays. The first state added is the default one, which plays again after the object is
    /// deactivated. Clones share the table.
    /// </summary>
    public class Animator : Behaviour
    {
        class State { public float length; public string endEvent, next; }

        Dictionary<string, State> states = new Dictionary<string, State>();
        string first;
        [NonSerialized] string current;
        [NonSerialized] float time;
        [NonSerialized] bool ended;
        [NonSerialized] int plays;

        string Current => current ?? first;

        public void AddState(string name, float length, string endEvent = null, string next = null)
        {
            states[name] = new State { length = length, endEvent = endEvent, next = next };
            first = first ?? name;
        }

        /// <summary>Without a time, a state that is already playing goes on; with one, it starts at that normalized time.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (stateName == Current) return;
                normalizedTime = 0;
            }
            current = stateName;
            ended = false;
            plays++;
            time = states.TryGetValue(stateName, out State s) ? normalizedTime * s.length : 0;
        }

        public void SetTrigger(string name) => Play(name, 0, 0);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(Current);

        internal void Advance()
        {
            if (ended || Current == null || !states.TryGetValue(Current, out State s)) return;
            time += Time.deltaTime;
            if (time < s.length - 1e-4f) return;
            ended = true;
            int p = plays;
            if (s.endEvent != null) gameObject.SendMessage(s.endEvent);
            if (s.next != null && p == plays) Play(s.next, 0, 0);
        }

        internal override void Switched(bool on)
        {
            if (on) return;
            current = null;
            time = 0;
            ended = false;
            plays++;
        }
    }
}
