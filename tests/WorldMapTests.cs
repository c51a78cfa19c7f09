/*
 * Checks the world map's stage states, unlocking and switching stages, idle cash earned by stages
 * not being played, the side panel that collects it, and the statistics list. Many tests set saves
 * directly through WorldMap.Load().Unlock and per-stage PlayerPrefsExt.For(stage) values, then
 * call StayAway before opening the map. Stage indexes are zero-based, so index 1 is Country2 and
 * index 4 is Country5.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The world map, the side panel and statistics; the rules of WorldMap and MapSlice.</summary>
public class WorldMapTests : GameTest
{
    const string Map = "WorldMap/ScrollView/Content/";

    /// <summary>
    /// Shorthand for whether the object at the path is active itself.
    /// </summary>
    static bool Active(string path) { return Host.Find(path).activeSelf; }

    [Fact]
    public void TheMapShowsTheActiveStageTheOneOnSaleAndHidesTheRest()
    {
        Start();
        Tutorial();
        OpenMap();
        // After the tutorial only Country1 is in play. Country2 is on sale with its price,
        // Country3 is unknown rather than locked, and the city land shows its lock without a
        // price.
        Assert.True(Active(Map + "Country1/Outline"));
        Assert.True(Active(Map + "Country2/Lock"));
        Assert.Equal("25aa", Text(Map + "Country2/Cash/Text"));
        Assert.True(Active(Map + "Country3/Unknown"));
        Assert.False(Active(Map + "Country3/Lock"));
        Assert.False(Active(Map + "City1/Unknown"));
        Assert.True(Active(Map + "CityLock"));
        Assert.False(Active(Map + "CityLock/Price"));
        Assert.True(Active(Map + "FutureLock"));
    }

    [Fact]
    public void UnlockingAStageReloadsTheGameThereAndTappingTheFirstBringsItBack()
    {
        Start();
        // EarlyGuides leaves autowork on. Reaching 2.5e16 cash makes the guide point to the world
        // map.
        EarlyGuides();
        Assert.True(SkillsManager.instance.IsAutoworkMode());
        Game.AddCash(2.5e16);
        Assert.Contains("world map", Text("Canvas/GuideHelper/Dialog/Message"));
        OpenMap();
        double cash = Game.TotalCash;
        // Unlocking spends 2.5e16 and reloads the game into Country2 with no floors. It also sets
        // the side-panel unlock time two hours ahead, within 5 s.
        Play("click " + Map + "Country2/Lock", "wait 3");
        Assert.Equal(cash - 2.5e16, Game.TotalCash, 10);
        Assert.Equal("Country2", Game.Stage);
        Assert.Equal("2", ThemeManager.instance.m_SubTheme);
        Assert.Equal(0, Game.m_TotalShaftNumber);
        Assert.Equal(DateTime.Now.AddHours(2), PlayerPrefsExt.GetDate(Key.SIDEPANEL_UNLOCK_TIME).Value, TimeSpan.FromSeconds(5));
        OpenMap();
        Assert.True(Active(Map + "Country2/Outline"));
        Assert.True(Active(Map + "Country3/Lock"));
        // Tapping Country1 reloads its own save: 1 floor at level 2.
        Play("tap " + Map + "Country1", "wait 3");
        Assert.Equal("Country1", Game.Stage);
        Assert.Equal(1, Game.m_TotalShaftNumber);
        Assert.Equal(2, Find<ShaftController>("ScrollView/Content/Tower/Shafts/Shaft").Model.level);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnotherStagesIdleCashCountsUpOnTheMap()
    {
        Start();
        Tutorial();
        // Country2 earns 1 per second. After 100 s away its map label reads 100 to 102, allowing
        // for the seconds the test itself takes. The label keeps counting while open, reaching
        // about 300 after the next StayAway.
        WorldMap.Load().Unlock(1, true);
        PlayerPrefsExt.For("Country2").SetDouble(Key.IDLECASH, 1);
        StayAway(100, "Country2");
        OpenMap();
        Assert.True(Active(Map + "Country2/Cash"));
        Assert.InRange(double.Parse(Text(Map + "Country2/Cash/Text")), 100, 102);
        StayAway(300, "Country2");
        Play("wait 1.1");
        Assert.InRange(double.Parse(Text(Map + "Country2/Cash/Text")), 300, 302);
    }

    [Fact]
    public void TheCityLandUnlocksAfterCountryFiveWithEnoughCash()
    {
        Start();
        Tutorial();
        OpenMap();
        // The city land refuses until Country5 (index 4) is unlocked. Then it shows its price, and
        // opens the CashLessDialog until enough cash is added.
        Play("click " + Map + "CityLock");
        Assert.Equal("Unlock Country 5 first.", Text("Canvas/AlertMessage/Message"));
        WorldMap.Load().Unlock(4, true);
        Restart();
        OpenMap();
        Assert.True(Active(Map + "CityLock/Price"));
        Play("click " + Map + "CityLock");
        Assert.Equal("CashLessDialog", MenuController.Current.name);
        double price = WorldMap.Load().unlockCashForCityLand;
        Game.AddCash(price);
        OpenMap();
        Play("click " + Map + "CityLock");
        // Buying the city land unlocks index 5, removes the city lock, shows City2 on sale and
        // spends the price.
        Assert.True(WorldMap.Load()[5].isUnlocked());
        Assert.False(Active(Map + "CityLock"));
        Assert.True(Active(Map + "City2/Lock"));
        Assert.True(Game.TotalCash < price);
    }

    [Fact]
    public void StagesAreHiddenUntilTheStageBeforeAndTheirLandAreUnlocked()
    {
        Start();
        WorldMap map = WorldMap.Load();
        // Index 2 is hidden while its land is open. Index 5 is hidden because its land is locked.
        // Unlocking 5 opens the land for 6, which stays locked itself.
        Assert.True(map[2].isHidden() && !map[2].isLandLocked());
        Assert.True(map[5].isHidden() && map[5].isLandLocked());
        map.Unlock(5, false);
        Assert.False(map[6].isLandLocked());
        Assert.True(map[6].isLocked());
    }

    /// <summary>The map open with the side panel: Country2, bought over two hours ago, away 100 s at 10 a second.</summary>
    void SidePanelWithCountry2()
    {
        Start();
        Tutorial();
        WorldMap.Load().Unlock(1, true);
        // An unlock time one minute in the past lets the side panel show.
        PlayerPrefsExt.SetDate(Key.SIDEPANEL_UNLOCK_TIME, DateTime.Now.AddMinutes(-1));
        // 10 per second for 100 s is 1000 of idle cash for Country2.
        PlayerPrefsExt.For("Country2").SetDouble(Key.IDLECASH, 10);
        StayAway(100, "Country2");
        OpenMap();
    }

    [Fact]
    public void TheSidePanelCollectsTheOtherStagesIdleCashTwiceAfterAVideo()
    {
        SidePanelWithCountry2();
        Assert.True(Active("WorldMap/SidePanel"));
        const string Bar = "WorldMap/SidePanel/Sidebar/";
        Assert.True(Active(Bar + "List/Country1/Current"));
        Assert.False(Active(Bar + "List/Country2/Current"));
        Assert.False(Active(Bar + "List/Country3"));
        Play("wait 1");
        // Country2 is the only other stage, so the total equals its amount.
        Assert.Equal(Text(Bar + "List/Country2/Coin/Cash"), Text(Bar + "List/Total/Cash"));
        double cash = Game.TotalCash;
        // CollectX2 doubles the amount: 1000 plus a few more seconds at 10 per second gives 2000
        // to 2060.
        Play("click WorldMap/SidePanel/Trigger", "wait 0.5", "click " + Bar + "CollectX2", "wait 5");
        Assert.InRange(Game.TotalCash - cash, 2 * 1000, 2 * 1030);
        double left;
        Game.GetIdleCashForStage("Country2", out left);
        // Country2's idle cash starts again from zero, so only a few seconds at 10 per second, at
        // most 30, remain.
        Assert.InRange(left, 0, 30);
    }

    [Fact]
    public void TheSidePanelsBoostGivesTheIdleBoardsX2ForTenMinutesOnce()
    {
        SidePanelWithCountry2();
        // The boost gives the idle boards a factor of 2 with 596 to 600 of its 600 seconds left. A
        // second tap is refused with an alert.
        Play("wait 0.1", "click WorldMap/SidePanel/Sidebar/Boost", "wait 3.5");
        Increasement inc = Game.GetIdleCashIncreasement();
        Assert.Equal(2f, inc.factor);
        Assert.InRange(inc.remainTime, 596, 600);
        Play("click WorldMap/SidePanel/Sidebar/Boost");
        Assert.Equal("The bonus is at its limit. Try again later.", Text("Canvas/AlertMessage/Message"));
    }

    [Fact]
    public void TheSidePanelWaitsTwoHoursAfterTheFirstStageWasBought()
    {
        Start();
        SidePanel panel = Host.Find("WorldMap/SidePanel").GetComponent<SidePanel>();
        // With no unlock time stored, or one still in the future, CheckActive hides the panel.
        // Only a time already past shows it.
        panel.CheckActive();
        Assert.False(panel.gameObject.activeSelf);
        PlayerPrefsExt.SetDate(Key.SIDEPANEL_UNLOCK_TIME, DateTime.Now.AddHours(2));
        panel.CheckActive();
        Assert.False(panel.gameObject.activeSelf);
        PlayerPrefsExt.SetDate(Key.SIDEPANEL_UNLOCK_TIME, DateTime.Now.AddSeconds(-1));
        panel.CheckActive();
        Assert.True(panel.gameObject.activeSelf);
    }

    [Fact]
    public void StatisticsListEachUnlockedStageWithItsRateFloorsWorkersAndLevels()
    {
        Start();
        Tutorial();
        WorldMap.Load().Unlock(1, true);
        PlayerPrefsExt.For("Country2").SetDouble(Key.IDLECASH, 1500);
        PlayerPrefsExt.For("Country2").SetInt(Key.SHAFTNUM, 3);
        PlayerPrefsExt.For("Country2").SetInt(Key.MICENUM, 5);
        PlayerPrefsExt.For("Country2").SetInt(Key.TOTALLEVEL, 9);
        // Statistics has one row per unlocked stage. Country1's row comes from the play after the
        // tutorial, and Country2's comes from the prefs set above, with 1500 shown as "1.5K/s".
        Play("click BottomBar/SettingsButton", "wait 0.1", "click Canvas/ConfigMenu/Statistics/Button0");
        Assert.Equal("StatisticsMenu", MenuController.Current.name);
        string rows = Play("text Canvas/StatisticsMenu/Content");
        Assert.Contains("Content/StatisticsItem(Clone)/Floors: 1", rows);
        Assert.Contains("Content/StatisticsItem(Clone)/Workers: 2", rows);
        Assert.Contains("Content/StatisticsItem(Clone)/Levels: 3", rows);
        Assert.Contains("Content/StatisticsItem(Clone)/IdleCash: 1.5K/s", rows);
        Assert.Contains("Content/StatisticsItem(Clone)/Levels: 9", rows);
        Assert.Equal(2, Host.Find("Canvas/StatisticsMenu/Content").transform.childCount);
    }
}
