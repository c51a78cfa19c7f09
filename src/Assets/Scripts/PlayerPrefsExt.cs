/*
 * Wraps PlayerPrefs. Prefixed puts its prefix before every key, stores bools as ints, and stores
 * doubles and dates as strings. The static methods pass each call to one shared Prefixed with an
 * empty prefix, so global and per-stage values go through the same conversions. For makes a new
 * Prefixed on each call.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// PlayerPrefs with bools, doubles and dates. For(name) gives the same calls on keys that start with the
/// given name (a stage's own values).
/// </summary>
public static class PlayerPrefsExt
{
    public class Prefixed
    {
        readonly string m_Prefix;

        public Prefixed(string prefix)
        {
            m_Prefix = prefix;
        }

        public int GetInt(string key) { return PlayerPrefs.GetInt(m_Prefix + key); }
        public void SetInt(string key, int value) { PlayerPrefs.SetInt(m_Prefix + key, value); }
        /// <summary>
        /// Any nonzero int reads as true; a missing key gives PlayerPrefs's default 0, so false.
        /// </summary>
        public bool GetBool(string key) { return GetInt(key) != 0; }
        public void SetBool(string key, bool value) { SetInt(key, value ? 1 : 0); }
        public string GetString(string key) { return PlayerPrefs.GetString(m_Prefix + key); }
        public void SetString(string key, string value) { PlayerPrefs.SetString(m_Prefix + key, value); }
        public void DeleteKey(string key) { PlayerPrefs.DeleteKey(m_Prefix + key); }

        public double GetDouble(string key, double defaultValue = 0)
        {
            double value;
            // A missing key gives an empty string, which fails to parse, so defaultValue is
            // returned, as it is for any unparsable text.
            return double.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public void SetDouble(string key, double value)
        {
            // The "R" format and the invariant culture let GetDouble read back the very same
            // double.
            SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        /// <summary>The date written by SetDate or by SetString(date.ToString()); null when absent.</summary>
        public DateTime? GetDate(string key)
        {
            DateTime date;
            // TryParse and SetDate's ToString both use the current culture; the default format
            // keeps whole seconds, so fractions of a second are lost.
            return DateTime.TryParse(GetString(key), out date) ? date : (DateTime?)null;
        }

        public void SetDate(string key, DateTime date)
        {
            SetString(key, date.ToString());
        }
    }

    /// <summary>
    /// The empty prefix leaves global keys exactly as given.
    /// </summary>
    static readonly Prefixed s_Global = new Prefixed(string.Empty);

    public static Prefixed For(string name) { return new Prefixed(name); }

    public static int GetInt(string key) { return s_Global.GetInt(key); }
    public static void SetInt(string key, int value) { s_Global.SetInt(key, value); }
    public static bool GetBool(string key) { return s_Global.GetBool(key); }
    public static void SetBool(string key, bool value) { s_Global.SetBool(key, value); }
    public static double GetDouble(string key, double defaultValue = 0) { return s_Global.GetDouble(key, defaultValue); }
    public static void SetDouble(string key, double value) { s_Global.SetDouble(key, value); }
    public static string GetString(string key) { return s_Global.GetString(key); }
    public static void SetString(string key, string value) { s_Global.SetString(key, value); }
    public static DateTime? GetDate(string key) { return s_Global.GetDate(key); }
    public static void SetDate(string key, DateTime date) { s_Global.SetDate(key, date); }
    public static void DeleteKey(string key) { s_Global.DeleteKey(key); }
    /// <summary>
    /// Clears every key, including each stage's.
    /// </summary>
    public static void DeleteAll() { PlayerPrefs.DeleteAll(); }
    public static void Save() { PlayerPrefs.Save(); }
}
