// Stand-ins for UnityEngine.Application, Debug, Time, Screen, SystemInfo and Random.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// The setting DATA_PATH moves it (the tests use a temp folder).
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MusicLesson");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Set by Quit; the player's loop ends on it.
        /// </summary>
        public static bool quitRequested { get; internal set; }

        /// <summary>
        /// Here Quit only logs and sets quitRequested for the host's loop to read, while Unity's
        /// Quit ends the player.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        public static float time
        {
            get { return PlayerLoop.s_Time; }
        }

        public static float deltaTime
        {
            get { return PlayerLoop.s_DeltaTime; }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1080 in this stub, unlike Unity, which gives the current screen or window height
        /// in pixels.
        /// </summary>
        public static int height
        {
            get { return 1080; }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
        }
    }

    public static class Random
    {
        private static readonly System.Random s_Random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return s_Random.Next(minInclusive, maxExclusive);
        }
    }
}
