using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps static singletons: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh game for each test: its own PlayerPrefs folder, an empty engine, and the example's commands
/// with what they print.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string m_Dir = Path.Combine(Path.GetTempPath(), "power-company-tests", Guid.NewGuid().ToString("N"));
    readonly TextWriter m_Console = Console.Out;
    readonly StringWriter m_Out = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", m_Dir);
        Host.Reset();
        Console.SetOut(m_Out);
    }

    public void Dispose()
    {
        Host.Reset();
        Console.SetOut(m_Console);
        if (Directory.Exists(m_Dir)) Directory.Delete(m_Dir, true);
    }

    protected static GameManager Game { get { return GameManager.Instance; } }

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected string Play(params string[] commands)
    {
        m_Out.GetStringBuilder().Clear();
        foreach (string command in commands) Player.Execute(command);
        return m_Out.ToString();
    }

    /// <summary>Starts the game as the README's command does and waits until MainScene runs.</summary>
    protected string Start()
    {
        m_Out.GetStringBuilder().Clear();
        Player.Start();
        Host.Run(2);
        return m_Out.ToString();
    }

    /// <summary>Quits and starts again, keeping the PlayerPrefs.</summary>
    protected string Restart()
    {
        Player.Quit();
        return Start();
    }

    /// <summary>Follows the first-run guide to the first cash in the bank.</summary>
    protected void Tutorial()
    {
        Play("click Canvas/GuideHelper", "click Canvas/GuideHelper/NewShaftButton(Clone)", "wait 0.5",
            "click Canvas/GuideHelper", "click Canvas/GuideHelper/Miner(Clone)", "wait 4",
            "click Canvas/GuideHelper", "click Canvas/GuideHelper/Elevator(Clone)", "wait 4",
            "click Canvas/GuideHelper", "click Canvas/GuideHelper/Cargador(Clone)", "wait 12");
    }

    /// <summary>After the first cash, the guides of the level button (at 20 cash) and of automation (at 4000), followed.</summary>
    protected void EarlyGuides()
    {
        Tutorial();
        GameManager.Instance.AddCash(10);
        Play("click Canvas/GuideHelper", "click Canvas/GuideHelper/ButtonBoostLevel(Clone)", "wait 1", "click Canvas/GuideHelper/BoostButton(Clone)");
        GameManager.Instance.AddCash(4000);
        Play("click Canvas/GuideHelper", "click Canvas/GuideHelper/SkillButton(Clone)", "wait 1", "click Canvas/GuideHelper/LabButton(Clone)",
            "wait 1", "click Canvas/GuideHelper/CashButton(Clone)", "wait 1.1", "click WorldMap/Close", "click Canvas/SkillMenu/Close");
    }

    /// <summary>Opens the world map with the bottom bar's button, shown as its lucky-wheel guide would.</summary>
    protected void OpenMap()
    {
        PlayerPrefsExt.SetBool(Key.GUIDE_LUCKY_WHEEL, true);
        GameManager.Instance.BottomBar.ShowButton(BottomBarController.BTN_MAP);
        Play("click BottomBar/WorldMapButton", "wait 0.1");
    }

    /// <summary>Autowork learned, as the laboratory teaches it: every worker works by itself and the idle rate is set.</summary>
    protected void LearnAutowork()
    {
        SkillsManager.instance.GetSkill(SkillsManager.AUTOWORK).level = 1;
        Play("wait 1.1");
    }

    /// <summary>Moves the last quit back by the given seconds, as if the player had stayed away that long.</summary>
    protected static void StayAway(double seconds, string stage = "Country1")
    {
        string time = System.DateTime.Now.AddSeconds(-seconds).ToString();
        PlayerPrefsExt.SetString(Key.QUITTIME, time);
        PlayerPrefsExt.For(stage).SetString(Key.QUITTIME, time);
    }

    protected static T Find<T>(string path) { return Host.Find(path).GetComponent<T>(); }

    protected static string Text(string path) { return Find<UnityEngine.UI.Text>(path).text; }
}
