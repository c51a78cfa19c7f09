using UnityEngine;

public static class CashUtil
{
    static readonly string[] UNITS = { "", "K", "M", "B", "T" };

    /// <summary>
    /// Cash as at most three digits and a unit per thousand: 1.5K, 20M, 3B, 4T, then aa, ab .. az, ba ..
    /// </summary>
    public static string CashToString(double cash)
    {
        if (cash < 1000)
        {
            return cash.ToString("0.##");
        }
        int exp = (int)System.Math.Floor(System.Math.Log10(cash) / 3);
        string unit = exp < UNITS.Length ? UNITS[exp]
            : "" + (char)('a' + (exp - UNITS.Length) / 26) + (char)('a' + (exp - UNITS.Length) % 26);
        return (cash / System.Math.Pow(1000, exp)).ToString("0.##") + unit;
    }
}

public static class ColorUtil
{
    public static readonly Color red = new Color(1f, 0.25f, 0.25f);
}

public static class ThisPlatform
{
    static float Aspect
    {
        get { return (float)System.Math.Max(Screen.width, Screen.height) / System.Math.Min(Screen.width, Screen.height); }
    }

    /// <summary>A tablet's screen, 4:3 and the like.</summary>
    public static bool IsPad { get { return Aspect < 1.5f; } }

    /// <summary>A tall phone screen with a notch, 19.5:9 and the like.</summary>
    public static bool IsIphoneX { get { return Aspect > 2.1f; } }
}

namespace Util
{
    public static class Math
    {
        public static double Clamp(double value, double min, double max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }
}
