// Stand-in for UnityEngine's Random (engine static class, the random number generator): the members the game calls.
using System;

namespace UnityEngine
{
    // Unity's generator: xorshift128, seeded as the engine seeds it.
    public static class Random
    {
        static uint s_X, s_Y, s_Z, s_W;
        static int s_Seed;

        static Random() { seed = Environment.TickCount; }

        public static int seed
        {
            get { return s_Seed; }
            set
            {
                s_Seed = value;
                s_X = (uint)value;
                s_Y = s_X * 1812433253u + 1u;
                s_Z = s_Y * 1812433253u + 1u;
                s_W = s_Z * 1812433253u + 1u;
            }
        }

        static uint Next()
        {
            uint t = s_X ^ (s_X << 11);
            s_X = s_Y; s_Y = s_Z; s_Z = s_W;
            s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
            return s_W;
        }

        // [0, 1], both ends included
        public static float value { get { return (Next() & 0x007FFFFF) / 8388607f; } }

        // max included
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // max excluded
        public static int Range(int min, int max)
        {
            if (min < max) return min + (int)(Next() % (uint)(max - min));
            if (min > max) return min - (int)(Next() % (uint)(min - max));
            return min;
        }
    }
}
