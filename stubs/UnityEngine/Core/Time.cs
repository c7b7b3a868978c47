// Stand-in for Unity's UnityEngine.Time: frame clock advanced by Host.Step.
namespace UnityEngine
{
    public static class Time
    {
        static float _deltaTime, _timeScale = 1f;
        internal static bool inFixedUpdate;
        public static float deltaTime { get { return inFixedUpdate ? fixedDeltaTime : _deltaTime; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static float fixedTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float timeScale { get { return _timeScale; } set { _timeScale = value < 0f ? 0f : value; } }
        internal static float levelLoadTime;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            _deltaTime = dt * _timeScale;
            time += _deltaTime;
            unscaledTime += dt;
            // realtimeSinceStartup only sums the step sizes passed to Advance, unlike Unity, where
            // it follows the real clock whatever the frame length.
            realtimeSinceStartup += dt;
        }

        internal static bool NextFixedStep()
        {
            if (fixedTime + fixedDeltaTime > time + 1e-5f) return false;
            fixedTime += fixedDeltaTime;
            return true;
        }

        internal static void Reset()
        {
            _deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = fixedTime = levelLoadTime = 0f;
            frameCount = 0; _timeScale = 1f; fixedDeltaTime = 0.02f;
            inFixedUpdate = false;
        }
    }
}
