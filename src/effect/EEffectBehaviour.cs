/*
 * Lists effect behaviours: default, or following a line or parabola track.
 */
using SLua;
using UnityEngine;

namespace effect
{
    public enum EEffectBehaviour
    {
        eDefault,
        eLineTrack,
        eParabolaTrack,
    }
}
