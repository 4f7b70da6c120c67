// Plain stand-in for the Unity engine: Animator and the controllers the host gives it. Clips loop
// and fire their timed events on the object's behaviours, as Unity's animation events do.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public AnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }
    }

    public class AnimationClip : Object
    {
        public float length;
        /// <summary>Played by Animator.Play with this state name.</summary>
        public string state;
        /// <summary>Played while this bool parameter is true.</summary>
        public string boolParameter;
        public readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public AnimationClip(string name, float length, params (float time, string function)[] events)
        {
            this.name = name;
            this.length = length;
            foreach (var e in events) this.events.Add(new AnimationEvent(e.time, e.function));
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public readonly List<AnimationClip> clips = new List<AnimationClip>();
        /// <summary>Played when no state was asked for and no bool clip is on.</summary>
        public AnimationClip defaultClip;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] int playedState;
        [NonSerialized] AnimationClip current;
        [NonSerialized] float clipTime;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        public void Play(string stateName) => Play(StringToHash(stateName));
        public void Play(int stateNameHash) => playedState = stateNameHash;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        /// <summary>The clip playing now, as the host reads it.</summary>
        public AnimationClip CurrentClip => current;

        AnimationClip Pick()
        {
            var ctrl = runtimeAnimatorController;
            if (ctrl == null) return null;
            return ctrl.clips.FirstOrDefault(c => c.boolParameter != null && GetBool(c.boolParameter))
                ?? ctrl.clips.FirstOrDefault(c => c.state != null && playedState != 0 && StringToHash(c.state) == playedState)
                ?? ctrl.defaultClip;
        }

        internal void Advance(float dt)
        {
            if (!enabled) return;
            var clip = Pick();
            float from = clipTime;
            if (clip != current) { current = clip; clipTime = 0; from = -1e-6f; }
            if (clip == null || clip.length <= 0) return;
            float to = from < 0 ? dt * speed : clipTime + dt * speed;
            foreach (var e in clip.events.ToArray())
            {
                // Events between the last time and this one fire, the wrap of the loop included.
                for (float t = e.time; t <= to; t += clip.length)
                {
                    if (t > from && t <= to) Engine.SendToObject(gameObject, e.functionName);
                    if (destroyed || current != clip) return;
                }
            }
            clipTime = to % clip.length;
        }
    }
}
