// Stand-in for UnityEngine.Random (Unity engine): random numbers, rotations and points.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = new System.Random();

        /// <summary>
        /// NextDouble never reaches 1, so value and the float Range never return their upper bound,
        /// whereas Unity's include it.
        /// </summary>
        public static float value => (float)_random.NextDouble();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : _random.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 point;
                do
                {
                    point = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                }
                while (point.sqrMagnitude > 1f);
                return point;
            }
        }

        public static Quaternion rotationUniform
        {
            get
            {
                double u1 = _random.NextDouble();
                double u2 = _random.NextDouble() * 2 * Math.PI;
                double u3 = _random.NextDouble() * 2 * Math.PI;
                float a = (float)Math.Sqrt(1 - u1);
                float b = (float)Math.Sqrt(u1);
                return new Quaternion(a * (float)Math.Sin(u2), a * (float)Math.Cos(u2), b * (float)Math.Sin(u3), b * (float)Math.Cos(u3));
            }
        }
    }
}
