// A stand-in for the Unity engine, for building and running Titan outside Unity: only the
// members that Titan's Logger calls. Unity itself is not rebuilt here.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time {
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        public static float time {
            get { return (float)clock.Elapsed.TotalSeconds; }
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.Out.Write(message);
        }

        public static void LogWarning(object message) {
            Console.Out.Write(message);
        }

        public static void LogError(object message) {
            Console.Error.Write(message);
        }
    }
}
