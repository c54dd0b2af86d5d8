// Stand-in for UnityEngine.Application, Screen (+Resolution), SystemInfo and RuntimePlatform, plus
// UnityEngine.Rendering.GraphicsDeviceType. Host-facing: the data dir comes from env GAME_DATA_DIR
// (else ~/.local/share/braingame); OpenURL opens nothing and only logs the link ("OpenURL ...");
// Screen.width/height are settable by the host (default 1080x1920).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "braingame");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "data");
        public static string identifier => "com.example.braingame";
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        // The local stand-ins of the services are always reachable.
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }

    public static class SystemInfo
    {
        // A headless run has no graphics device.
        public static Rendering.GraphicsDeviceType graphicsDeviceType => Rendering.GraphicsDeviceType.Null;
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { OpenGLES2 = 8, Null = 4, OpenGLES3 = 11, Metal = 16, OpenGLCore = 17, Vulkan = 21 }
}
