// Stand-in for Unity's UnityEngine.Random: a System.Random under Unity's static API.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();
        static Random() { Host.Resetting += () => rng = new System.Random(); }
        /// <summary>
        /// A seed gives the sequence of System.Random, not the one Unity's generator gives for that
        /// seed.
        /// </summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int min, int max) => min < max ? rng.Next(min, max) : min > max ? max + 1 + rng.Next(min - max) : min;
        public static float Range(float min, float max) => min + rng.Next(0, 0x1000001) / (float)0x1000000 * (max - min);
        public static float value => Range(0f, 1f);
    }
}
