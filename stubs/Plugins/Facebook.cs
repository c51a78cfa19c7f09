// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): no connection to Facebook; the app events
// the game logs are recorded in FB.Events and printed.
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        internal static readonly List<string> Events = new List<string>();

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp() { Record("ActivateApp"); }

        /// <summary>
        /// Records the event without valueToSum, which the SDK sends along with it.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Record(logEvent + Format(parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Record("Purchase " + logPurchase + " " + currency + Format(parameters));
        }

        static string Format(Dictionary<string, object> parameters)
        {
            return parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
        }

        static void Record(string e)
        {
            Events.Add(e);
            System.Console.WriteLine("[FB] " + e);
        }
    }
}
