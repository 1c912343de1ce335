/*
 * Holds one animation event: the animation id, a time and the event name.
 */
using UnityEngine;
using SLua;

namespace player
{
    public struct ModelAnimationEventData
    {
        public int idAnimation;
        public float fTime;

        public string strEventName;
    }
}
