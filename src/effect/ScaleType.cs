/*
 * Chooses between the original scale (Normal) and the scale at the current time (Time).
 */
using UnityEngine;

namespace effect
{
    public enum ScaleType
    {
        Normal, //原始
        Time, //当前时间点
    }
}
