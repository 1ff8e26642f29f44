// Stand-in for UnityEngine's Random (no engine here): an own xorshift generator, seeded and repeatable, with a saveable state.
using System;

namespace UnityEngine
{
    public static class Random
    {
        const int DefaultSeed = 12345;

        [Serializable]
        public struct State
        {
            internal uint x, y, z, w;
        }

        static State s;

        static Random() { InitState(DefaultSeed); }

        public static State state
        {
            get { return s; }
            set { s = value; }
        }

        public static void InitState(int seed)
        {
            // Spread the seed over the four words; the state is never all zero.
            uint v = (uint)seed;
            s.x = v;
            s.y = v * 1812433253u + 1;
            s.z = s.y * 1812433253u + 1;
            s.w = s.z * 1812433253u + 1;
        }

        internal static void ResetSeed() => InitState(DefaultSeed);

        static uint Next()
        {
            uint t = s.x ^ (s.x << 11);
            s.x = s.y;
            s.y = s.z;
            s.z = s.w;
            s.w = s.w ^ (s.w >> 19) ^ t ^ (t >> 8);
            return s.w;
        }

        // 0 to 1, both included.
        public static float value => (Next() & 0x7FFFFF) / (float)0x7FFFFF;

        public static float Range(float min, float max) => min + (max - min) * value;

        // max excluded (min returned when they are equal).
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (max > min) return min + (int)(Next() % (uint)(max - min));
            return min - (int)(Next() % (uint)(min - max));
        }
    }
}
