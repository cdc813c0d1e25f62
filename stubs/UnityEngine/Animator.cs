// Stand-in for UnityEngine.Animator: it keeps its parameters and a current state, which Play and
// CrossFade set, and the time spent in it; the current clip is named after the state and lasts a
// second. No state machine runs: the host plays states and delivers animation events.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public class AnimationClip : Object
    {
        public float length => 1f;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        /// <summary>Time in the state over the clip's length of one second.</summary>
        public float normalizedTime { get; internal set; }

        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private string state = "Idle";
        private float stateTime;

        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;
        public float speed = 1f;

        public void SetBool(string name, bool value) => parameters[name] = value;

        /// <summary>A bool or a trigger; a trigger stays set, as no transition consumes it here.</summary>
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;

        public void SetTrigger(string name) => parameters[name] = true;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;

        public void Play(string stateName)
        {
            state = stateName;
            stateTime = 0f;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName);

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            new[] { new AnimatorClipInfo { clip = new AnimationClip { name = state } } };

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { state = state, normalizedTime = stateTime };

        internal void Step(float deltaTime)
        {
            if (enabled)
                stateTime += deltaTime * speed;
        }
    }
}
