// Replaces the Adjust SDK (com.adjust.sdk): keeps the configuration and the events it is given; nothing is sent.
using System.Collections.Generic;

namespace com.adjust.sdk
{
    public enum AdjustEnvironment
    {
        Sandbox,
        Production
    }

    public enum AdjustLogLevel
    {
        Verbose,
        Debug,
        Info,
        Warn,
        Error,
        Assert,
        Suppress
    }

    public class AdjustConfig
    {
        public string appToken;
        public AdjustEnvironment environment;
        public AdjustLogLevel logLevel = AdjustLogLevel.Info;

        public AdjustConfig(string appToken, AdjustEnvironment environment)
        {
            this.appToken = appToken;
            this.environment = environment;
        }

        public void setLogLevel(AdjustLogLevel logLevel)
        {
            this.logLevel = logLevel;
        }
    }

    public class AdjustEvent
    {
        public string eventToken;
        public double revenue;
        public string currency;
        public readonly Dictionary<string, string> callbackParameters = new Dictionary<string, string>();

        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }

        public void addCallbackParameter(string key, string value)
        {
            callbackParameters[key] = value;
        }

        public void setRevenue(double amount, string currency)
        {
            revenue = amount;
            this.currency = currency;
        }
    }

    public static class Adjust
    {
        public static AdjustConfig Config { get; private set; }
        public static readonly List<AdjustEvent> TrackedEvents = new List<AdjustEvent>();

        public static void start(AdjustConfig adjustConfig)
        {
            // A null config is stored as given; the Adjust SDK logs it as missing and does not
            // start.
            Config = adjustConfig;
        }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            // Null events are added too; the SDK drops them.
            TrackedEvents.Add(adjustEvent);
        }
    }
}
