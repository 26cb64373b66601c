// Stand-in for Unity's engine, not Unity: Random, a seeded xorshift128 generator (reseeded by Engine.Reset).
using System;

namespace UnityEngine
{
    public static class Random
    {
        internal const int DefaultSeed = 12345;
        private static uint s_X, s_Y, s_Z, s_W;

        static Random()
        {
            Seed(DefaultSeed);
        }

        internal static void Seed(int seed)
        {
            s_X = (uint)seed;
            s_Y = s_X * 1812433253u + 1u;
            s_Z = s_Y * 1812433253u + 1u;
            s_W = s_Z * 1812433253u + 1u;
        }

        private static uint Next()
        {
            uint t = s_X ^ (s_X << 11);
            s_X = s_Y;
            s_Y = s_Z;
            s_Z = s_W;
            s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
            return s_W;
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        private static float Value => Next() / (float)uint.MaxValue;

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * Value;
        }

        /// <summary>An int in [min, max): the upper bound is excluded (min if max &lt;= min).</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            long span = (long)maxExclusive - minInclusive;
            return (int)(minInclusive + (long)(Next() % (ulong)span));
        }

        /// <summary>A point inside the sphere of radius 1.</summary>
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f)
                    {
                        return v;
                    }
                }
            }
        }
    }
}
