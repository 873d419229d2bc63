// Stand-in for the game engine's platform and log (UnityEngine), which can't run here.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(StandIn.PersistentDataPath).FullName; }
        }

        public static bool isEditor
        {
            get { return StandIn.IsEditor; }
        }

        public static RuntimePlatform platform
        {
            get { return StandIn.Platform; }
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return StandIn.DeviceModel; }
        }
    }

    /// <summary>
    /// Writes plain text to standard output or standard error, unlike Unity, which records each
    /// message with its stack trace in its console log.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
