// Stand-in for UnityEngine.Time (Unity engine): frame and fixed-step time, scaled by timeScale; advanced by Engine.Frame.
namespace UnityEngine
{
    public static class Time
    {
        private static double _time;
        private static double _fixedTime;
        private static float _deltaTime;
        private static bool _inFixedStep;

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float time => (float)timeAsDouble;

        public static double timeAsDouble => _inFixedStep ? _fixedTime : _time;

        /// <summary>
        /// Scaled frame time; inside FixedUpdate, the fixed step.
        /// </summary>
        public static float deltaTime => _inFixedStep ? fixedDeltaTime : _deltaTime;

        public static int frameCount { get; private set; }

        internal static void BeginFrame(float unscaledDeltaTime)
        {
            frameCount++;
            _deltaTime = unscaledDeltaTime * timeScale;
            _time += _deltaTime;
        }

        /// <summary>
        /// Starts the next fixed step if scaled time has reached it.
        /// </summary>
        internal static bool BeginFixedStep()
        {
            if (_fixedTime + fixedDeltaTime > _time + 1e-6)
            {
                return false;
            }
            _fixedTime += fixedDeltaTime;
            _inFixedStep = true;
            return true;
        }

        internal static void EndFixedStep()
        {
            _inFixedStep = false;
        }

        internal static void Reset()
        {
            _time = 0;
            _fixedTime = 0;
            _deltaTime = 0f;
            _inFixedStep = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
