// Stand-in for the Unity engine (UnityEngine): Animator keeping its parameters and current state; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The state of a layer. States have no clips here: length 0 and already over (normalizedTime 1).</summary>
    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        internal string name;
        public bool IsName(string name) => this.name == name;
    }

    public class Animator : Behaviour
    {
        // Replaced on each write, never changed in place (see ShaderValues).
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private string stateName = "";

        /// <summary>A trigger stays set (GetBool gives true) until ResetTrigger: no state machine consumes it.</summary>
        public void SetTrigger(string name) => SetBool(name, true);
        public void ResetTrigger(string name) => SetBool(name, false);
        public void SetBool(string name, bool value) => bools = new Dictionary<string, bool>(bools) { [name] = value };
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;

        public void Play(string stateName) { this.stateName = stateName; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = 0f, normalizedTime = 1f, name = stateName };
    }
}
