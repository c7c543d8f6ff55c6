// Stand-in for UnityEngine's Time, Random, Debug, Application, Screen and SystemInfo (no Unity here): simulated time, console logging, a fixed device.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Time
    {
        static float s_Time, s_Unscaled, s_Real, s_Delta, s_UnscaledDelta, s_FixedTime, s_TimeScale = 1f;
        static bool s_InFixed;
        static int s_Frame;

        public static float time => s_InFixed ? s_FixedTime : s_Time;
        public static float deltaTime => s_InFixed ? fixedDeltaTime : s_Delta;
        public static float unscaledTime => s_Unscaled;
        public static float unscaledDeltaTime => s_UnscaledDelta;
        public static float realtimeSinceStartup => s_Real;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount => s_Frame;
        public static float timeScale
        {
            get => s_TimeScale;
            set { if (value < 0) throw new ArgumentException("Time.timeScale can't be negative"); s_TimeScale = value; }
        }

        internal static void Advance(float dt)
        {
            s_Frame++;
            s_UnscaledDelta = dt;
            s_Unscaled += dt;
            s_Real += dt;
            s_Delta = dt * s_TimeScale;
            s_Time += s_Delta;
        }
        internal static void BeginFixed() { s_InFixed = true; s_FixedTime += fixedDeltaTime; }
        internal static void EndFixed() { s_InFixed = false; }
        internal static void Reset()
        {
            s_Time = s_Unscaled = s_Real = s_Delta = s_UnscaledDelta = s_FixedTime = 0;
            s_TimeScale = 1f; fixedDeltaTime = 0.02f; s_InFixed = false; s_Frame = 0;
        }
    }

    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        /// <summary>
        /// NextDouble stays below 1, so maxInclusive is never returned here, while Unity's float
        /// Range can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)s_Rng.NextDouble() * (maxInclusive - minInclusive);
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive > minInclusive) return s_Rng.Next(minInclusive, maxExclusive);
            if (maxExclusive < minInclusive) return s_Rng.Next(maxExclusive + 1, minInclusive + 1);
            return minInclusive;
        }
        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = s_Rng.NextDouble() * Math.PI * 2, r = Math.Sqrt(s_Rng.NextDouble());
                return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
            }
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message, null);
        public static void LogWarning(object message) => Write(LogType.Warning, message, null);
        public static void LogError(object message) => Write(LogType.Error, message, null);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.ToString());
        /// <summary>
        /// Nothing is drawn here, while in Unity the line shows in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message is Object o && Object.IsNull(o) ? "null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
            Console.Out.WriteLine(prefix + text);
            if (type == LogType.Exception && stackTrace != null) Console.Out.WriteLine(stackTrace);
            if (stackTrace == null) stackTrace = type == LogType.Log ? "" : new StackTrace(2, false).ToString();
            Application.RaiseLog(text, stackTrace, type);
        }
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            if (logMessageReceived == null) return;
            foreach (LogCallback cb in logMessageReceived.GetInvocationList())
                try { cb(condition, stackTrace, type); } catch (Exception e) { Console.Out.WriteLine("Exception: in log handler: " + e); }
        }
        internal static void ClearLogCallbacks() { logMessageReceived = null; }

        public static string persistentDataPath
        {
            get { string p = Engine.dataPath; Directory.CreateDirectory(p); return p; }
        }
        public static string version => "1.0"; // the player settings' bundle version
        public static int targetFrameRate { get; set; } = -1;
        public static bool isMobilePlatform => true;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void Quit() => Engine.Quit();
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        static int s_Width = 1080, s_Height = 1920;
        public static int width => s_Width;
        public static int height => s_Height;
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static Rect safeArea => new Rect(0, 0, s_Width, s_Height);
        /// <summary>
        /// The refresh rate is fixed at 60 here, while Unity reports the display's own rate.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = s_Width, height = s_Height, refreshRate = 60 };
        public static Resolution[] resolutions => new[] { currentResolution };
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width; s_Height = height; fullScreen = fullscreen;
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This is the operating system's description here, not the device model name that Unity
        /// reports.
        /// </summary>
        public static string deviceModel => RuntimeInformation.OSDescription;
        /// <summary>
        /// The name is fixed here, while Unity gives "Null Device" only when running without
        /// graphics and otherwise the graphics card's name.
        /// </summary>
        public static string graphicsDeviceName => "Null Device";
        public static int processorCount => Environment.ProcessorCount;
        /// <summary>
        /// The value is always 0 here, while Unity reports the processor's frequency in MHz where
        /// it is known.
        /// </summary>
        public static int processorFrequency => 0;
        public static string processorType => RuntimeInformation.ProcessArchitecture.ToString();
    }
}
