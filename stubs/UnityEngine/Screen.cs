// Stand-in for the Unity engine: UnityEngine.Screen, SleepTimeout, QualitySettings and SystemInfo.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Screen, quality and system values are fixed or kept in fields. The screen starts at 1024 by
    /// 768 at 60 Hz and reports 96 dpi, where Unity reports the real display.
    /// </summary>
    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        static Resolution s_resolution = new Resolution { width = 1024, height = 768, refreshRate = 60 };

        public static int width { get { return s_resolution.width; } }
        public static int height { get { return s_resolution.height; } }
        public static float dpi { get { return 96f; } }
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool showCursor { get; set; } = true;
        public static Resolution currentResolution { get { return s_resolution; } }
        public static Resolution[] resolutions { get { return new[] { s_resolution }; } }

        public static void SetResolution(int w, int h, bool full) { SetResolution(w, h, full, 0); }

        public static void SetResolution(int w, int h, bool full, int preferredRefreshRate)
        {
            s_resolution = new Resolution { width = w, height = h, refreshRate = preferredRefreshRate == 0 ? 60 : preferredRefreshRate };
            fullScreen = full;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class QualitySettings
    {
        static int s_level = 3;
        public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
        public static int GetQualityLevel() { return s_level; }
        public static void SetQualityLevel(int index) { s_level = index; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_level = index; }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static string processorType { get { return Environment.ProcessorCount + " cores"; } }
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
        public static string deviceModel { get { return "PC"; } }
    }
}
