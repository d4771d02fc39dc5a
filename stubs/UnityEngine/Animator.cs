// Stand-in for Unity's Animator and its controller asset: plays the clip of the first true bool state, else the entry
// clip, and sends the clip's animation events to the behaviours on its object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2 }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    // A placeholder clip: its length and its events.
    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode = WrapMode.Once;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent evt) => events.Add(evt);
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip entry;
        internal readonly List<(string name, AnimationClip clip)> states = new List<(string, AnimationClip)>();

        public void AddBoolState(string name, AnimationClip clip) => states.Add((name, clip));
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] AnimationClip clip;
        [NonSerialized] double t;

        /// <summary>
        /// Any name is stored here and one never set reads false; Unity knows only the parameters
        /// declared in the controller and warns when another name is set.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool b) && b;

        void OnEnable()
        {
            clip = null;
            t = 0;
        }

        // One frame: the time moves by deltaTime * speed; each event passed is sent.
        internal void Advance()
        {
            RuntimeAnimatorController ctrl = runtimeAnimatorController;
            if (ctrl == null)
                return;
            // The first bool state whose bool is true plays, else the entry clip, and a change
            // restarts at time 0; Unity instead follows the controller's transitions, with
            // blending between states.
            AnimationClip now = ctrl.entry;
            foreach (var s in ctrl.states)
                if (GetBool(s.name))
                {
                    now = s.clip;
                    break;
                }
            if (now != clip)
            {
                clip = now;
                t = 0;
            }
            if (clip == null || clip.length <= 0 || t >= clip.length)
                return;
            double end = t + (double)Time.deltaTime * speed;
            while (live && clip == now)
            {
                if (end < clip.length)
                {
                    Fire(t, end, false);
                    t = end;
                    break;
                }
                Fire(t, clip.length, true);
                if (clip.wrapMode != WrapMode.Loop)
                {
                    t = clip.length;
                    break;
                }
                end -= clip.length;
                t = 0;
            }
        }

        void Fire(double from, double to, bool toIncluded)
        {
            foreach (AnimationEvent e in clip.events)
                if (live && e.time >= from && (e.time < to || toIncluded && e.time <= to))
                    foreach (Component c in gameObject.components.ToArray())
                        if (c is MonoBehaviour)
                            PlayerLoop.Send(c, e.functionName);
        }
    }
}
