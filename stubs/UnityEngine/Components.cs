// Stand-in for Unity's physics, effect and animation components (UnityEngine): the members this
// project calls, each holding what is set on it. Physics is not rebuilt: MovePosition moves the
// transform at once, and the host sends the trigger messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public void MovePosition(Vector2 position)
        {
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D { }

    public class TrailRenderer : Component
    {
        public int positionCount;
        public void Clear() { positionCount = 0; }
    }

    public class ParticleSystem : Component
    {
        public float startDelay;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public float length;
        public static implicit operator bool(AnimationState s) { return !ReferenceEquals(s, null); }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public void AddClip(AnimationClip clip, string newName)
        {
            states[newName] = new AnimationState { length = clip.length };
        }

        public AnimationState this[string name]
        {
            get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; }
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }
}
