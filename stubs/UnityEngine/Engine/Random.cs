// Stand-in for Unity's UnityEngine.Random: a System.Random under Unity's static API.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();
        static Random() { Host.Resetting += () => rng = new System.Random(); }
        public static int seed { set => InitState(value); }
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int min, int max) => min < max ? rng.Next(min, max) : min > max ? max + 1 + rng.Next(min - max) : min;
        public static float Range(float min, float max) => min + rng.Next(0, 0x1000001) / (float)0x1000000 * (max - min);
        public static float value => Range(0f, 1f);
        public static Vector2 insideUnitCircle { get { float a = (float)(rng.NextDouble() * 2 * System.Math.PI), r = (float)System.Math.Sqrt(rng.NextDouble()); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); } }
        public static Vector3 onUnitSphere { get { float z = (float)(rng.NextDouble() * 2 - 1), a = (float)(rng.NextDouble() * 2 * System.Math.PI), r = Mathf.Sqrt(1 - z * z); return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z); } }
        public static Vector3 insideUnitSphere => onUnitSphere * (float)System.Math.Pow(rng.NextDouble(), 1.0 / 3.0);
    }
}
