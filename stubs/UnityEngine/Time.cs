// Stand-in for UnityEngine.Time and Random. Frames are a fixed Time.frameTime apart, with one fixed
// step a frame; deltaTime is the fixed step inside FixedUpdate. Random is seeded by Host.Reset.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal const float frameTime = 0.02f;

        public static float time => (float)Host.now;
        public static float deltaTime { get; internal set; } = frameTime;
        public static float fixedDeltaTime { get; set; } = frameTime;
        public static int frameCount { get; internal set; }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random(0);

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);

        /// <summary>An int from min to max, max excluded.</summary>
        public static int Range(int min, int max) => max > min ? generator.Next(min, max) : min;

        public static float value => (float)generator.NextDouble();

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                    v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                while (v.sqrMagnitude > 1f);
                return v;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
