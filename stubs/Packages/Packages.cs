// Stand-ins for editor and rendering packages whose names the game's files use: NaughtyAttributes
// (Inspector attributes), Cinemachine, Visual Scripting, Spine's SkeletonAnimation (state only),
// UIElements and U2D. Not the packages.
using System;
using UnityEngine;

namespace NaughtyAttributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public class FoldoutAttribute : Attribute { public FoldoutAttribute(string name) { } }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public class BoxGroupAttribute : Attribute { public BoxGroupAttribute(string name = "") { } }
    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute { public ButtonAttribute(string text = null) { } }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class LabelAttribute : Attribute { public LabelAttribute(string label) { } }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ReadOnlyAttribute : Attribute { }
}

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour { public int Priority = 10; public Transform Follow, LookAt; }
}

namespace Unity.VisualScripting
{
    public static class ComponentHolderProtocol
    {
        public static T AddComponent<T>(this UnityEngine.Object uo) where T : Component =>
            (uo as GameObject ?? ((Component)uo).gameObject).AddComponent<T>();
    }
}

namespace Spine
{
    public class TrackEntry { public string Animation; public bool Loop; }
    public class AnimationState
    {
        public TrackEntry Current { get; private set; }
        /// <summary>
        /// Only records the request: the track index is ignored and Current holds the latest call,
        /// whereas Spine keeps an entry per track, plays it, and stores an Animation object, not a
        /// name.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => Current = new TrackEntry { Animation = animationName, Loop = loop };
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public float timeScale = 1f;
        public Spine.AnimationState AnimationState { get; } = new Spine.AnimationState();
    }
}

namespace UnityEngine.UIElements
{
    public class UIDocument : MonoBehaviour { }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object { }
}
