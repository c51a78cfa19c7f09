// Stand-in for the Flurry analytics plug-in (namespace Analytics): no connection to Flurry; sessions and
// events are recorded in Flurry.Events and printed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Analytics
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T s_Instance;

        public static T Instance
        {
            get
            {
                if (!s_Instance)
                {
                    var go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<T>();
                }
                return s_Instance;
            }
        }
    }

    public class Flurry : MonoSingleton<Flurry>
    {
        internal static readonly List<string> Events = new List<string>();

        /// <summary>
        /// Records only the Android key; the plug-in uses the key for the platform it runs on.
        /// </summary>
        public void StartSession(string apiKeyIOS, string apiKeyAndroid) { Record("StartSession " + apiKeyAndroid); }
        public void LogAppVersion(string version) { Record("AppVersion " + version); }
        public void LogEvent(string eventName) { Record(eventName); }
        public void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            Record(eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
        }

        static void Record(string e)
        {
            Events.Add(e);
            System.Console.WriteLine("[Flurry] " + e);
        }
    }

    public static class FlurryAndroid
    {
        /// <summary>
        /// Does nothing here; the plug-in switches Flurry's native logging.
        /// </summary>
        public static void SetLogEnabled(bool enabled) { }
    }
}
