/*
 * Checks the tower's core loop end to end: boot progress, the first-run guide, building floors
 * with cash or diamonds, and moving cash from the floors through the elevator and warehouse to the
 * bank, plus what a pause or restart keeps. The scene is read through Play's text output, Text and
 * Host.Find. Saves are read through PlayerPrefs and PlayerPrefsExt, where per-stage values sit
 * under PlayerPrefsExt.For("Country1").
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Boot, the first-run guide, building floors, production and saving.</summary>
public class TowerTests : GameTest
{
    const string Tower = "ScrollView/Content/Tower/";

    [Fact]
    public void BootCountsTheLoadingUpToMainSceneAndTheFirstGuide()
    {
        // Player.Start boots the game from scratch so progress can be sampled mid-load. The
        // pattern accepts two-digit percentages from 10 to 89.
        Player.Start();
        string loading = Play("wait 0.3", "text Canvas/ProgressText");
        Assert.Matches(@"Canvas/ProgressText: [1-8]\d %", loading);
        string screen = Play("wait 2", "screen");
        Assert.Contains("Canvas/TopPanel/CashBoard: 0", screen);
        Assert.Contains("Canvas/GuideHelper/Dialog/Message: Tap the button to build your first floor.", screen);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheGuideLeadsToTheFirstCashAndEndsGuidingMode()
    {
        Start();
        Assert.True(Game.IsGuidingMode());
        Tutorial();
        Assert.Equal("10", Text("Canvas/TopPanel/CashBoard"));
        Assert.False(Game.IsGuidingMode());
        Assert.True(PlayerPrefsExt.For("Country1").GetBool(Key.GUIDEDONE));
        Assert.False(Host.Find("Canvas/GuideHelper").activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CashBuildsTheNextFloorAndShortCashGreysTheButton()
    {
        Start();
        Tutorial();
        // After the tutorial the bank holds 10, less than the 200 price, so the click reports the
        // button cannot be pressed and the floor count stays 1.
        Assert.Contains("cannot press", Play("click " + Tower + "ExtentPoint/TopMost/NewShaftButton"));
        Assert.Equal(1, Game.m_TotalShaftNumber);
        // 10 plus 190 is exactly the 200 price, so building leaves 0.
        Game.AddCash(190);
        Assert.Equal("200", Text(Tower + "ExtentPoint/TopMost/NewShaftButton/Price"));
        Play("click " + Tower + "ExtentPoint/TopMost/NewShaftButton");
        Assert.Equal(2, Game.m_TotalShaftNumber);
        Assert.Equal(0, Game.TotalCash);
        Assert.Equal("2", Text(Tower + "Shafts/Shaft(Clone)/Number"));
    }

    [Fact]
    public void DiamondsBuildAFloorAndTooFewOpenTheDiamondLessDialog()
    {
        Start();
        Tutorial();
        // With no diamonds the diamond button opens the CashLessDialog titled for diamonds. 40
        // diamonds then buy floor 2 exactly, leaving 0.
        Play("click " + Tower + "ExtentPoint/TopMost/NewShaftDiamondButton");
        Assert.Equal("CashLessDialog", MenuController.Current.name);
        Assert.Contains("diamonds", Text("CashLessDialog".Insert(0, "Canvas/") + "/Title").ToLower());
        Game.TotalSuperCash = 40;
        Play("click Canvas/CashLessDialog/Close", "click " + Tower + "ExtentPoint/TopMost/NewShaftDiamondButton");
        Assert.Equal(2, Game.m_TotalShaftNumber);
        Assert.Equal(0, Game.TotalSuperCash);
    }

    [Fact]
    public void TheLastFloorPutsTheRoofAndTheStatueButtonInPlaceOfTheBuildButtons()
    {
        Start();
        Tutorial();
        // Fourteen calls take the tower from 1 floor to 15.
        for (int i = 2; i <= 15; i++) Game.NewShaft(true);
        Play("wait 0.1");
        Assert.True(Host.Find(Tower + "ExtentPoint/TopMost/Roof").activeSelf);
        Assert.True(Host.Find(Tower + "ExtentPoint/TopMost/StatueButton").activeSelf);
        Assert.False(Host.Find(Tower + "ExtentPoint/TopMost/NewShaftButton").activeSelf);
        Assert.False(Host.Find(Tower + "ExtentPoint/TopMost/crane").activeSelf);
    }

    [Fact]
    public void TapsCarryCashFromBothFloorsToTheBank()
    {
        Start();
        Tutorial();
        Game.AddCash(190);
        // Tapping both floors fills them with 10 and 100, a total of 110.
        Play("click " + Tower + "ExtentPoint/TopMost/NewShaftButton", "wait 1",
            "tap " + Tower + "Shafts/Shaft", "tap " + Tower + "Shafts/Shaft(Clone)", "wait 4");
        Assert.Equal("10", Text(Tower + "Shafts/Shaft/Cash"));
        Assert.Equal("100", Text(Tower + "Shafts/Shaft(Clone)/Cash"));
        Play("tap " + Tower + "Elevator", "wait 8");
        // The load is read from the elevator's capacity rather than fixed, and floor 2 keeps 110
        // minus that load. For example, a capacity of 60 would leave 50.
        double load = Elevator.Instance.capacity;
        Assert.Equal("coin " + CashUtil.CashToString(load), Text(Tower + "ElevatorHouse/HouseCash"));
        Assert.Equal(CashUtil.CashToString(110 - load), Text(Tower + "Shafts/Shaft(Clone)/Cash"));
        // The warehouse moves its capacity into the bank, and the rest of the load stays in the
        // elevator house.
        Play("tap " + Tower + "WareHouse", "wait 13");
        Assert.Equal(WareHouse.Instance.capacity, Game.TotalCash, 6);
        Assert.Equal("coin " + CashUtil.CashToString(load - WareHouse.Instance.capacity), Text(Tower + "ElevatorHouse/HouseCash"));
    }

    [Fact]
    public void QuitAndStartBringBackCashDiamondsFloorsAndLevels()
    {
        Start();
        Tutorial();
        // 10 plus 1190 is 1200; the 200 floor price leaves the 1000 checked after the restart.
        Game.AddCash(1190);
        Game.TotalSuperCash = 7;
        Play("click " + Tower + "ExtentPoint/TopMost/NewShaftButton");
        // The first floor is expected at level 4 after Boost(3) and a reload.
        Find<ShaftController>(Tower + "Shafts/Shaft").Model.Boost(3);
        Restart();
        Assert.Equal(1000, Game.TotalCash);
        Assert.Equal(7, Game.TotalSuperCash);
        Assert.Equal(2, Game.m_TotalShaftNumber);
        Assert.Equal(4, Find<ShaftController>(Tower + "Shafts/Shaft").Model.level);
        Assert.False(Game.IsGuidingMode());
    }

    [Fact]
    public void PauseSavesAndASaveOfAnotherVersionIsReset()
    {
        Start();
        Tutorial();
        // Pausing writes the cash, the floor count and the quit time.
        Play("pause");
        Assert.Equal(10, PlayerPrefsExt.GetDouble(Key.CASH));
        Assert.Equal(1, PlayerPrefsExt.For("Country1").GetInt(Key.SHAFTNUM));
        Assert.NotNull(PlayerPrefsExt.For("Country1").GetDate(Key.QUITTIME));
        Player.Quit();
        // A different version number is written straight into PlayerPrefs. The next start then
        // discards the save, so cash is 0 and the guide runs again.
        PlayerPrefs.SetInt(Key.VERSION, 8);
        PlayerPrefs.Save();
        Start();
        Assert.Equal(0, Game.TotalCash);
        Assert.True(Game.IsGuidingMode());
    }

    [Fact]
    public void NewFloorPricesGrowPerFloorAndTheFirstTakesNoDiamonds()
    {
        Start();
        // Floor 3 costs 4000 cash, and the first floor costs no diamonds.
        Assert.Equal(4000, Shaft.CashForNewShaft(3));
        Assert.Equal(0, Shaft.SupercashForNewShaft(1));
    }
}
