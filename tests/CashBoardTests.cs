/*
 * These tests check the idle-cash and multiplier rules. Offline earnings are offered in
 * CollectMenu after a quit or a pause, each stage keeps its own saved idle cash in PlayerPrefs,
 * CashBoard holds temporary and lasting factors, and the video's x2 has a cap. StayAway rewrites
 * the stored quit time so that the next Start or resume treats the player as away. LearnAutowork
 * has to run first so that IdleCashRate is above zero. Collected cash arrives only after a wait,
 * so totals are read before the click and after the wait.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Offline earnings, cash multipliers and the video's x2; the rules of the cash boards.</summary>
public class CashBoardTests : GameTest
{
    const string Collect = "Canvas/CollectMenu/";

    [Fact]
    public void StartingAfterAnHourAwayOffersTheIdleCashAndCollectAddsItAfterTheFlight()
    {
        Start();
        Tutorial();
        LearnAutowork();
        // The rate is read before quitting, so the offline payout should be this rate times the
        // seconds away.
        double rate = Game.IdleCashRate;
        Assert.True(rate > 0);
        Player.Quit();
        StayAway(3600);
        Start();
        Assert.Equal("CollectMenu", MenuController.Current.name);
        Assert.StartsWith("0d 1h 0m", Text(Collect + "Date"));
        double cash = Game.TotalCash;
        Play("click " + Collect + "Collect");
        // The click alone adds nothing; the payout lands after the wait.
        Assert.Equal(cash, Game.TotalCash);
        Play("wait 2");
        // The 0.1% tolerance covers the time that passes between StayAway and the checks.
        Assert.Equal(cash + rate * 3600, Game.TotalCash, 1e-3 * rate * 3600);
        Assert.False(Host.Find("Canvas/CollectMenu").activeSelf);
    }

    [Fact]
    public void CollectX2PlaysTheVideoAndAddsTwiceAfterAPauseAndResume()
    {
        Start();
        Tutorial();
        LearnAutowork();
        double rate = Game.IdleCashRate;
        // Pause and resume take the place of quit and start here, and the 1.1-second wait gives
        // CollectMenu time to open.
        Play("pause");
        StayAway(600);
        Play("resume", "wait 1.1");
        Assert.Equal("CollectMenu", MenuController.Current.name);
        double cash = Game.TotalCash;
        // The six-second wait covers the video and the payout, which is twice the offline amount
        // within 1%.
        Play("click " + Collect + "CollectX2", "wait 6");
        Assert.Equal(cash + 2 * rate * 600, Game.TotalCash, 1e-2 * rate * 600);
        Assert.Null(MenuController.Current);
    }

    [Fact]
    public void AwayUnderAMinuteOffersNothing()
    {
        Start();
        Tutorial();
        LearnAutowork();
        Player.Quit();
        StayAway(30);
        Start();
        // Thirty seconds away opens no menu at all.
        Assert.Null(MenuController.Current);
    }

    [Fact]
    public void IdleCashForAStageAddsTheSavedCashAndTime()
    {
        Start();
        // Country2 gets its own values: a rate of 2 per second, 100 seconds away, 50 saved cash
        // and 40 saved seconds. That gives 100 + 40 = 140 seconds and 2 × 100 + 50 = 250 cash, and
        // the ranges allow for the seconds the test itself takes.
        PlayerPrefsExt.For("Country2").SetDouble(Key.IDLECASH, 2);
        StayAway(100, "Country2");
        PlayerPrefsExt.For("Country2").SetDouble(Key.SAVED_IDLECASH, 50);
        PlayerPrefsExt.For("Country2").SetInt(Key.SAVED_TIMESPAN, 40);
        double cash;
        TimeSpan away = Game.GetIdleCashForStage("Country2", out cash);
        Assert.InRange(away.TotalSeconds, 140, 141.5);
        Assert.InRange(cash, 250, 253);
        // Collecting clears the saved cash and restarts the clock, so a second read finds almost
        // nothing.
        Game.CollectIdleCashForStage("Country2");
        Game.GetIdleCashForStage("Country2", out cash);
        Assert.InRange(cash, 0, 2);
        // A stage with no stored quit time reports zero seconds away.
        Assert.Equal(0, Game.GetIdleCashForStage("Country3", out cash).TotalSeconds);
    }

    [Fact]
    public void AnInvestmentShowsItsFactorAndCountdownUntilItRunsOut()
    {
        Start();
        Tutorial();
        // This sets a factor of 2 for 3 seconds, so after 1.1 seconds the board shows 2 seconds
        // left.
        Game.SetCashIncFactor(2, 3);
        Play("wait 1.1");
        Assert.Equal("×2", Text("Canvas/TopPanel/CashBoard/Factor"));
        Assert.Equal("00 m 02 s", Text("Canvas/TopPanel/CashBoard/Timer"));
        // Under x2, adding 10 adds 20, which takes the total from the tutorial's 10 to 30.
        Game.AddCash(10);
        Assert.Equal(30, Game.TotalCash);
        Play("click Canvas/TopPanel/CashBoard/Factor", "wait 0.6");
        Assert.Equal("IncreaseMenu", MenuController.Current.name);
        Assert.Contains("Canvas/IncreaseMenu/Content/IncreaseItem(Clone)/Factor: Income ×2", Play("text Canvas/IncreaseMenu/Content"));
        // Once the 3 seconds are over the factor text is empty and adding 10 adds only 10, from 30
        // to 40.
        Play("wait 3");
        Assert.Equal("", Text("Canvas/TopPanel/CashBoard/Factor"));
        Game.AddCash(10);
        Assert.Equal(40, Game.TotalCash);
    }

    [Fact]
    public void BoardsAddFactorsExtendEqualOnesAndRemoveTemporaryOnes()
    {
        Start();
        Tutorial();
        CashBoard board = Find<CashBoard>("Canvas/TopPanel/CashBoard");
        // A second factor with the same value extends the first instead of adding an entry, and
        // the merged time is 100 − 1 + 50 − 1 = 148.
        board.AddIncreasement(2, 100);
        board.AddIncreasement(2, 50);
        Assert.Equal(1, board.m_Increasements.Count);
        Assert.Equal(100 - 1 + 50 - 1, board.m_Increasements[0].remainTime);
        // Factors add up rather than multiply: 2 + 1.5 = 3.5.
        board.AddIncreasement(1.5f, 0);
        Assert.Equal(3.5f, board.Factor);
        board.AddIncreasement(1f, 100);
        Assert.Equal(2, board.m_Increasements.Count);
        // Removing with true brings Factor back to 2, and 148 seconds then use up the merged entry
        // exactly, so Factor returns to 1 with no entries left.
        board.RemoveIncreasement(true);
        Assert.Equal(2f, board.Factor);
        board.UpdateForSeconds(148);
        Assert.Equal(1f, board.Factor);
        Assert.Equal(0, board.m_Increasements.Count);
    }

    [Fact]
    public void LastingFactorsComeBackAfterARestartAndTheVideoBoostLessTheTimeAway()
    {
        Start();
        Tutorial();
        // The lasting x3 and the video's x2 come back after the restart as 3 + 2 = 5. The video's
        // hour loses the 600 seconds away and is left near 3000. The idle factor's 600 seconds run
        // out while away, so the idle board is back to 1.
        Game.SetCashIncFactorForever(3);
        Game.SetWatchAdsCashIncreasement(2, 3600);
        Game.SetIdleCashIncFactor(2, 600);
        Player.Quit();
        StayAway(600);
        Start();
        Play("wait 1.1");
        CashBoard board = Find<CashBoard>("Canvas/TopPanel/CashBoard");
        Assert.Equal(5f, board.Factor);
        Assert.InRange(Game.GetWatchAdsCashIncreasement().remainTime, 2995, 3000);
        Assert.Equal(1f, Find<IdleCashBoard>("Canvas/TopPanel/IdleCashBoard").Factor);
    }

    [Fact]
    public void TheVideoGivesX2ForThreeHoursAddsThreeMoreAndStopsAtTwentyFour()
    {
        Start();
        Tutorial();
        Game.BottomBar.ShowButton(BottomBarController.BTN_ADS);
        // The 3.5-second wait covers the video, after which the bonus is x2 for three hours and
        // the button shows the time instead of its icon.
        Play("click BottomBar/WatchAdsButton", "click Canvas/WatchAdsMenu/Watch", "wait 3.5");
        Increasement inc = Game.GetWatchAdsCashIncreasement();
        Assert.Equal(2f, inc.factor);
        Assert.InRange(inc.remainTime, 3 * 3600 - 2, 3 * 3600);
        Assert.Equal("3 h 00 m", Text("BottomBar/WatchAdsButton/Text"));
        Assert.False(Host.Find("BottomBar/WatchAdsButton/Icon").activeSelf);
        // A second video adds three hours, making six, less the seconds that have passed.
        Play("click Canvas/WatchAdsMenu/Watch", "wait 3.5");
        Assert.InRange(inc.remainTime, 6 * 3600 - 6, 6 * 3600);
        // From 23 hours a video only fills up to the 24-hour limit.
        inc.remainTime = 23 * 3600;
        Play("click Canvas/WatchAdsMenu/Watch", "wait 3.5");
        Assert.InRange(inc.remainTime, 24 * 3600 - 2, 24 * 3600);
        // At exactly 24 hours the Watch button alerts and no video starts.
        inc.remainTime = 24 * 3600;
        Play("wait 1", "click Canvas/WatchAdsMenu/Watch");
        Assert.Equal("The bonus is at its limit. Try again later.", Text("Canvas/AlertMessage/Message"));
        Assert.False(Ads.RewardedVideoAd.IsShowing);
    }
}
