// Replaces the SmartBeat crash reporting SDK: keeps the key, user, extra data and breadcrumbs it is given; nothing is sent.
using System.Collections.Generic;

namespace SmartBeat
{
    public static class SmartBeat
    {
        public static readonly Dictionary<string, string> ExtraData = new Dictionary<string, string>();
        public static readonly List<string> Breadcrumbs = new List<string>();

        public static string ApiKey { get; private set; }
        public static string UserId { get; private set; }
        public static bool ScreenshotEnabled { get; private set; }
        public static bool LogEnabled { get; private set; }
        public static bool Paused { get; private set; }

        public static void init(string apiKey)
        {
            ApiKey = apiKey;
        }

        public static void enableScreenshot()
        {
            ScreenshotEnabled = true;
        }

        public static void disableScreenshot()
        {
            ScreenshotEnabled = false;
        }

        public static void enableLog()
        {
            LogEnabled = true;
        }

        public static void addExtraData(string key, string value)
        {
            ExtraData[key] = value;
        }

        public static void onPause(bool pause)
        {
            Paused = pause;
        }

        public static void setUserId(string userId)
        {
            UserId = userId;
        }

        public static void leaveBreadcrumb(string content)
        {
            Breadcrumbs.Add(content);
        }
    }
}
