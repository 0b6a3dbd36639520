// Stand-in of the Unity engine: Time, Debug, Application and LayerMask.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static int frameCount;

        /// <summary>Seconds at the start of this frame: 0.02 per frame run.</summary>
        public static float time => (float)(frameCount * 0.02);
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(Text(message));

        public static void LogError(object message) => Console.Out.WriteLine("[Error] " + Text(message));

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        /// <summary>The exception's type, message and stack, without the frames of the stand-in's own machinery.</summary>
        internal static void LogException(Exception e)
        {
            string[] machinery = { " System.Reflection.", " UnityEngine.World.", " UnityEngine.Coroutines.", " UnityEngine.SceneManagement.SceneManager." };
            string[] frames = (e.StackTrace ?? "").Split(Environment.NewLine);
            string stack = string.Join(Environment.NewLine, Array.FindAll(frames, f => !Array.Exists(machinery, m => f.Contains(m))));
            Console.Out.WriteLine("[Error] " + e.GetType().Name + ": " + e.Message + Environment.NewLine + stack);
        }

        static string Text(object message) => message == null ? "Null" : message.ToString();
    }

    public static class Application
    {
        internal static bool quitRequested;

        /// <summary>The folder PERSISTENT_DATA_PATH names, else persistentData/ in the current folder; made when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "persistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Ends the run once the current frame is over.</summary>
        public static void Quit() => quitRequested = true;
    }

    /// <summary>A bit per layer: a collider matches when bit (1 &lt;&lt; gameObject.layer) is set.</summary>
    public struct LayerMask
    {
        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int bits) => new LayerMask { value = bits };

        public override string ToString() => value.ToString();
    }
}
