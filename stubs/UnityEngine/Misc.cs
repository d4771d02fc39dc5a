// Stand-in for Unity's small services: Time, Input (the mouse), Screen (fixed 1280 x 720), Random, Debug (to standard
// error), Application.internetReachability (env OFFLINE) and the attributes the game uses.
using System;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s of unscaled time here; Unity's deltaTime is the
        /// measured duration of the previous frame.
        /// </summary>
        const float Step = 1f / 60f;

        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; private set; } = Step;
        static double now, real;

        public static float time => (float)now;
        public static float realtimeSinceStartup => (float)real;
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            timeScale = 1;
            deltaTime = Step;
            now = real = 0;
            frameCount = 0;
        }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = Step * timeScale;
            now += (double)timeScale / 60;
            real += 1.0 / 60;
        }
    }

    // The left button only (0); PlayerLoop's pointer calls drive it.
    public static class Input
    {
        static bool held, down, up;

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Any button other than 0 always reads false here; Unity also reports the right (1) and
        /// middle (2) buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        internal static void Press(Vector2 p)
        {
            mousePosition = p;
            held = down = true;
        }

        internal static void Release()
        {
            held = false;
            up = true;
        }

        internal static void EndFrame() => down = up = false;

        internal static void Reset()
        {
            mousePosition = Vector3.zero;
            held = down = up = false;
        }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
        /// <summary>
        /// NextDouble stays below 1, so maxInclusive itself is never returned here, though Unity's
        /// float Range can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability =>
            Environment.GetEnvironmentVariable("OFFLINE") != null ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
