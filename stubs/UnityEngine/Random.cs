// Stand-in for UnityEngine.Random (Unity engine): a seeded xorshift128 generator whose state can be saved and restored.
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            internal int s0, s1, s2, s3;
        }

        static State s_state = Seeded(Environment.TickCount ^ Guid.NewGuid().GetHashCode());

        static State Seeded(int seed)
        {
            State st;
            st.s0 = seed;
            st.s1 = (int)((uint)st.s0 * 1812433253u + 1u);
            st.s2 = (int)((uint)st.s1 * 1812433253u + 1u);
            st.s3 = (int)((uint)st.s2 * 1812433253u + 1u);
            return st;
        }

        static uint Next()
        {
            uint t = (uint)s_state.s0;
            t ^= t << 11;
            t ^= t >> 8;
            uint s3 = (uint)s_state.s3;
            s_state.s0 = s_state.s1;
            s_state.s1 = s_state.s2;
            s_state.s2 = s_state.s3;
            s_state.s3 = (int)(s3 ^ (s3 >> 19) ^ t);
            return (uint)s_state.s3;
        }

        public static State state { get { return s_state; } set { s_state = value; } }

        public static void InitState(int seed) { s_state = Seeded(seed); }

        // 0..1, both ends included.
        public static float value { get { return (Next() & 0x7FFFFFu) / 8388607f; } }

        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (maxInclusive - minInclusive) * value; }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return (int)(minInclusive + (long)(Next() % (uint)((long)maxExclusive - minInclusive)));
            }
            if (minInclusive > maxExclusive)
            {
                return (int)(minInclusive - (long)(Next() % (uint)((long)minInclusive - maxExclusive)));
            }
            return minInclusive;
        }

        // Hue, saturation and value each drawn in 0..1; opaque.
        public static Color ColorHSV() { return Color.HSVToRGB(value, value, value); }
    }
}
