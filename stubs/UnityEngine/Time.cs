// Stand-in for the Unity engine's UnityEngine.Time, UnityEngine.Random and UnityEngine.Mathf: the
// frame clock the host advances, random integers with an exclusive top, and Abs.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Seconds the current frame advanced the clock.</summary>
        public static float deltaTime { get; internal set; }

        /// <summary>Seconds since the start, as the frames advanced it.</summary>
        internal static float time { get; set; }
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        /// <summary>A random integer from minInclusive up to maxExclusive - 1 (minInclusive when the two are equal).</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return generator.Next(minInclusive, maxExclusive);
        }
    }

    public static class Mathf
    {
        public static int Abs(int value)
        {
            return System.Math.Abs(value);
        }
    }
}
