// Stand-in for UnityEngine's Animator: parameters, the current state set by Play, speed and the
// controller's clips with the names and lengths the host gives. Clips don't play, and animation
// events are called by the host. Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimationClip : Object
    {
        public float length;
        public bool isLooping;
        public AnimationClip() { }
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class AnimatorOverrideController : RuntimeAnimatorController { }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_Length, m_Start;
        public int shortNameHash => Animator.StringToHash(m_Name ?? "");
        public int fullPathHash => shortNameHash;
        public float length => m_Length;
        /// <summary>
        /// Counts Time.time since Play and ignores speed, which in Unity scales how fast
        /// normalizedTime advances.
        /// </summary>
        public float normalizedTime => m_Length <= 0 ? 1f : (Time.time - m_Start) / m_Length;
        public bool loop => false;
        public bool IsName(string name) => m_Name == name || "Base Layer." + m_Name == name;
        public bool IsTag(string tag) => false;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
        public float weight;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public AnimatorUpdateMode updateMode;
        public bool applyRootMotion;
        public bool keepAnimatorStateOnDisable;
        [NonSerialized] readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        [NonSerialized] readonly HashSet<string> m_Triggers = new HashSet<string>();
        [NonSerialized] string m_State;
        [NonSerialized] float m_StateStart;

        /// <summary>
        /// string.GetHashCode can differ between runs of a .NET process, unlike Unity's
        /// StringToHash, which gives the same hash every run, so hashes saved in one run won't
        /// match the next.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();
        public bool isInitialized => runtimeAnimatorController != null;
        public string CurrentState => m_State;

        public void SetBool(string name, bool value) => m_Params[name] = value;
        public bool GetBool(string name) => m_Params.TryGetValue(name, out object v) && v is bool b && b;
        public void SetInteger(string name, int value) => m_Params[name] = value;
        public int GetInteger(string name) => m_Params.TryGetValue(name, out object v) && v is int i ? i : 0;
        public void SetFloat(string name, float value) => m_Params[name] = value;
        /// <summary>
        /// The damped overload sets the value at once, where Unity eases toward it over dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => m_Params[name] = value;
        public float GetFloat(string name) => m_Params.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetTrigger(string name) => m_Triggers.Add(name);
        public void ResetTrigger(string name) => m_Triggers.Remove(name);
        public bool IsTriggerSet(string name) => m_Triggers.Contains(name);

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { m_State = stateName; m_StateStart = Time.time; }
        /// <summary>
        /// Playing by hash does nothing here, and CrossFade below jumps straight to the state
        /// without blending, unlike Unity.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { }
        public void CrossFade(string stateName, float duration, int layer = -1) => Play(stateName);
        public void Rebind() { m_Params.Clear(); m_Triggers.Clear(); m_State = null; }
        public void Update(float deltaTime) { }
        // As Unity does, a disabled Animator starts over in its default state when enabled again.
        void OnDisable() { if (!keepAnimatorStateOnDisable) m_State = null; }

        AnimationClip Clip(string state) => runtimeAnimatorController?.animationClips.FirstOrDefault(c => c.name == state);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { m_Name = m_State, m_Length = Clip(m_State)?.length ?? 0, m_Start = m_StateStart };
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip c = Clip(m_State) ?? runtimeAnimatorController?.animationClips.FirstOrDefault();
            return c == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = c, weight = 1 } };
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string name) { isPlaying = true; return true; }
        public void Stop() => isPlaying = false;
    }
}
