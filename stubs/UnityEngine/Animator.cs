// Stand-in for UnityEngine.Animator: parameters, the state played, normalized time and the animation events of the states the player lists.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    public sealed class Animator : Behaviour
    {
        [Serializable] public sealed class State
        {
            public string Name;
            public float Length = 1f;
            public bool Loop;
            public string Next;             // played when a non-looping state reaches its end
            public string SpeedParameter;   // float parameter multiplying the state's speed
            public List<(float time, string method)> Events = new List<(float, string)>();
        }
        [Serializable] sealed class Transition { public string From, To, Trigger; public Func<Animator, bool> When; }
        [Serializable] sealed class Param { public int Hash; public float F; public int I; public bool B; }

        List<State> states = new List<State>();
        List<Transition> transitions = new List<Transition>();
        List<Param> parameters = new List<Param>();
        State current;
        float normalized;
        int plays;

        // ---- set-up used by the player ----
        public State AddState(string name, float length, bool loop, params (float time, string method)[] events)
        {
            var s = new State { Name = name, Length = length, Loop = loop, Events = events.ToList() };
            states.RemoveAll(x => x.Name == name);
            states.Add(s);
            return s;
        }
        public void AddTransition(string toState, string trigger, string fromState = null) =>
            transitions.Add(new Transition { To = toState, Trigger = trigger, From = fromState });
        public void AddTransition(string toState, Func<Animator, bool> when, string fromState = null) =>
            transitions.Add(new Transition { To = toState, When = when, From = fromState });

        // ---- the engine's members ----
        public static int StringToHash(string name)
        {
            unchecked { int h = 23; foreach (char c in name) h = h * 31 + c; return h; }
        }
        /// <summary>
        /// Reading or setting a parameter that is not defined creates it silently here; Unity logs
        /// a warning that the parameter does not exist.
        /// </summary>
        Param P(int hash)
        {
            var p = parameters.FirstOrDefault(x => x.Hash == hash);
            if (p == null) parameters.Add(p = new Param { Hash = hash });
            return p;
        }
        public void SetTrigger(int id) => P(id).B = true;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => P(id).B = value;
        public bool GetBool(string name) => P(StringToHash(name)).B;
        public void SetInteger(string name, int value) => P(StringToHash(name)).I = value;
        public int GetInteger(string name) => P(StringToHash(name)).I;
        public void SetFloat(string name, float value) => P(StringToHash(name)).F = value;

        /// <summary>
        /// The layer is ignored because this stub has a single layer; Unity plays the state on the
        /// layer given.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            // An unknown state name creates a one-second, non-looping state here; Unity only logs
            // a warning that the state could not be found, and plays nothing.
            current = states.FirstOrDefault(s => s.Name == stateName) ?? AddState(stateName, 1f, false);
            normalized = normalizedTime;
            plays++;
            FireEvents(normalizedTime - 1e-4f, normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (current == null && states.Count > 0) Play(states[0].Name);
            return new AnimatorStateInfo { normalizedTime = normalized };
        }

        void Update()
        {
            if (current == null) { if (states.Count == 0) return; Play(states[0].Name); }
            foreach (var t in transitions)
            {
                if (t.To == current.Name || (t.From != null && t.From != current.Name)) continue;
                if (t.Trigger != null ? !P(StringToHash(t.Trigger)).B : !t.When(this)) continue;
                if (t.Trigger != null) P(StringToHash(t.Trigger)).B = false;
                Play(t.To);
                break;
            }
            float mul = current.SpeedParameter != null ? P(StringToHash(current.SpeedParameter)).F : 1f;
            float from = normalized;
            normalized += Time.deltaTime * mul / Math.Max(current.Length, 1e-4f);
            int n = plays;
            FireEvents(from, normalized);
            if (n != plays || current == null || !isActiveAndEnabled) return;
            if (!current.Loop && current.Next != null && normalized >= 1f) Play(current.Next);
        }

        // Sends each event whose time lies in (from, to]; looping states send them every cycle.
        void FireEvents(float from, float to)
        {
            var state = current; int n = plays;
            if (state.Events.Count == 0 || to <= from) return;
            int last = state.Loop ? (int)Math.Floor(to) : 0;
            for (int cycle = state.Loop ? (int)Math.Floor(from) : 0; cycle <= last; cycle++)
                foreach (var (time, method) in state.Events)
                {
                    float at = cycle + time;
                    if (at <= from || at > to) continue;
                    foreach (var b in gameObject.GetComponents<Behaviour>())
                        if (b != this && b.awoken) Engine.Send(b, method);
                    if (n != plays || !isActiveAndEnabled) return;
                }
        }

        // The engine rebinds an animator when its object is deactivated: default state, parameters cleared.
        void OnDisable()
        {
            current = null; normalized = 0f;
            parameters = new List<Param>();
        }
    }
}
