using System;

namespace Utils
{
    public static class LocalMathf
    {
        /// <summary>
        /// True when a and b differ by less than a millionth of the larger one, or by a few float
        /// epsilons near zero.
        /// </summary>
        public static bool Approximately(float a, float b)
        {
            return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
        }
    }
}
