/*
 * These tests cover the daily reward calendar and the lucky wheel on the world map. The helpers
 * build on one another: SecondFloor follows the boost guide and builds the second floor, which
 * brings on the daily-reward guide, and FirstReward then collects day one. DaysLater and the DIAL
 * keys rewrite stored dates and counters in PlayerPrefs, so a Restart or a reopened wheel sees a
 * different day. Prizes reach the totals only after a wait, and the spin test seeds
 * UnityEngine.Random to fix where the wheel stops.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Daily rewards and the lucky wheel.</summary>
public class RewardTests : GameTest
{
    const string Page = "Canvas/DailyRewards/";
    const string Wheel = "WorldMap/LuckyWheel/";

    /// <summary>The boost guide followed at 20 cash, then the second floor built with 200.</summary>
    void SecondFloor()
    {
        // The tutorial leaves 10, and these 10 more make the 20 at which the boost guide appears.
        // That boost spends the 20, and the 200 added next pays for the new floor.
        Game.AddCash(10);
        Play("click Canvas/GuideHelper", "click Canvas/GuideHelper/ButtonBoostLevel(Clone)", "wait 1", "click Canvas/GuideHelper/BoostButton(Clone)");
        Game.AddCash(200);
        Play("click ScrollView/Content/Tower/ExtentPoint/TopMost/NewShaftButton");
    }

    /// <summary>The guided first reward, collected.</summary>
    void FirstReward()
    {
        SecondFloor();
        Play("click Canvas/GuideHelper", "click Canvas/GuideHelper/DailyRewardsButton(Clone)", "wait 0.6",
            "click Canvas/GuideHelper/Collect(Clone)", "wait 2");
    }

    static void DaysLater(int days)
    {
        // The last reward date is moved back by the given days, so the next start sees that many
        // days as passed.
        PlayerPrefsExt.SetString(Key.REWARDDATE, DateTime.Now.AddDays(-days).ToString());
    }

    [Fact]
    public void TheSecondFloorGuidesToTheFirstRewardThenToTheLuckyWheel()
    {
        Start();
        Tutorial();
        SecondFloor();
        // Building the second floor shows the daily rewards button and a guide message about it.
        Assert.True(Host.Find("Canvas/TopPanel/DailyRewardsButton").activeSelf);
        Assert.Contains("daily", Text("Canvas/GuideHelper/Dialog/Message").ToLower());
        Play("click Canvas/GuideHelper", "click Canvas/GuideHelper/DailyRewardsButton(Clone)", "wait 0.6");
        Assert.Equal("20", Text(Page + "Day1/Cash"));
        Play("click Canvas/GuideHelper/Collect(Clone)");
        // Day one pays 20 diamonds only after the two-second wait. The page then closes, and a
        // second later the map button and the wheel guide appear.
        Assert.Equal(0, Game.TotalSuperCash);
        Play("wait 2");
        Assert.Equal(20, Game.TotalSuperCash);
        Assert.False(Host.Find("Canvas/DailyRewards").activeSelf);
        Play("wait 1");
        Assert.True(Host.Find("BottomBar/WorldMapButton").activeSelf);
        Assert.Contains("wheel", Text("Canvas/GuideHelper/Dialog/Message").ToLower());
    }

    [Fact]
    public void ADayLaterTheNextRewardWaitsAndTheSameDayNothing()
    {
        Start();
        Tutorial();
        FirstReward();
        Restart();
        // On the same day a restart keeps the rewards button hidden.
        Assert.False(Host.Find("Canvas/TopPanel/DailyRewardsButton").activeSelf);
        DaysLater(1);
        Restart();
        Assert.True(Host.Find("Canvas/TopPanel/DailyRewardsButton").activeSelf);
        Play("click Canvas/TopPanel/DailyRewardsButton", "wait 0.1");
        // One day later day 2 offers 50 and day 1 is masked as taken. Collecting brings the
        // diamonds to 20 + 50 = 70 and the day count to 2.
        Assert.Equal("50", Text(Page + "Day2/Cash"));
        Assert.True(Host.Find(Page + "Day1/Mask").activeSelf);
        Play("click " + Page + "Collect", "wait 2");
        Assert.Equal(70, Game.TotalSuperCash);
        Assert.Equal(2, PlayerPrefsExt.GetInt(Key.REWARDDAYS));
    }

    [Fact]
    public void AfterSevenDaysTheCycleStartsAgainAndTwoMissedDaysResetIt()
    {
        Start();
        Tutorial();
        FirstReward();
        // With seven days counted, the next day starts the cycle again: it pays day one's 20 on
        // top of the 20 held, making 40, and the count drops back to 1.
        PlayerPrefsExt.SetInt(Key.REWARDDAYS, 7);
        DaysLater(1);
        Restart();
        Play("click Canvas/TopPanel/DailyRewardsButton", "wait 0.1", "click " + Page + "Collect", "wait 2");
        Assert.Equal(40, Game.TotalSuperCash);
        Assert.Equal(1, PlayerPrefsExt.GetInt(Key.REWARDDAYS));
        // After two days away the streak is lost: the count is 0, the date is cleared and the
        // button stays hidden.
        DaysLater(2);
        Restart();
        Assert.False(Host.Find("Canvas/TopPanel/DailyRewardsButton").activeSelf);
        Assert.Equal(0, PlayerPrefsExt.GetInt(Key.REWARDDAYS));
        Assert.Equal("", PlayerPrefsExt.GetString(Key.REWARDDATE));
    }

    void OpenWheel()
    {
        // The wheel is opened from the map's casino button after OpenMap, and it reads its day,
        // count and style from PlayerPrefs each time it opens.
        OpenMap();
        Play("click WorldMap/ScrollView/Content/CasinoButton", "wait 0.1");
    }

    void RichAtTheWheel(int diamonds)
    {
        Start();
        Tutorial();
        // With 1e6 cash, the given diamonds and the conversion rate set to 5, a spin can be paid
        // in either wheel style.
        PlayerPrefsExt.SetDouble(Key.CONVERT_RATE, 5);
        Game.AddCash(1e6);
        Game.TotalSuperCash = diamonds;
        OpenWheel();
    }

    [Fact]
    public void ASpinStopsOnATrophyThatTheDialogOffersAndClosingAddsIt()
    {
        RichAtTheWheel(1000);
        int style = PlayerPrefsExt.GetInt(Key.DIALSTYLE);
        // The style depends on the day of the month: a remainder of 2 or 6 after dividing by 7
        // gives style 1, anything else style 0. For example, day 9 gives 2 and style 1, while day
        // 10 gives 3 and style 0. The price label shows 10 for style 1 and 50 for style 0.
        Assert.Equal(DateTime.Now.Day % 7 == 2 || DateTime.Now.Day % 7 == 6 ? 1 : 0, style);
        Assert.Equal(style == 0 ? "50" : "10", Text(Wheel + "Price"));
        // A day starts with ten spins.
        Assert.Equal("Spins left today: 10", Text(Wheel + "RemainTimes"));
        // Seeded: the first draw is the rare 1000 (segment 6), drawn again: the last segment, 9.
        UnityEngine.Random.InitState(21);
        Play("click " + Wheel + "Spin", "wait 0.5");
        // Half a second after Spin the dial turns with a negative angular velocity, and four
        // seconds later it has stopped and one spin is used.
        Assert.True(Find<Rigidbody2D>(Wheel + "Dial").angularVelocity < 0);
        Play("wait 4");
        Assert.Equal(0, Find<Rigidbody2D>(Wheel + "Dial").angularVelocity);
        Assert.Equal("Spins left today: 9", Text(Wheel + "RemainTimes"));
        // The dial has ten 36-degree segments, so the stop angle divided by 36 gives the segment:
        // 330 degrees, for example, is segment 9.
        int id = Mathf.FloorToInt(Host.Find(Wheel + "Dial").transform.eulerAngles.z) / 36;
        Assert.Equal(9, id);
        string prize = Text(Wheel + "Dial/Prize" + id);
        Assert.Equal("WheelAdsMenu", MenuController.Current.name);
        Assert.Equal(prize, Text("Canvas/WheelAdsMenu/Prize/Text"));
        double cash = Game.TotalCash;
        int diamonds = Game.TotalSuperCash;
        Play("click Canvas/WheelAdsMenu/Close", "wait 2");
        // A prize is paid in diamonds or in cash, so whichever total changed is formatted and
        // compared with the prize label.
        Assert.Equal(prize, Game.TotalSuperCash != diamonds ? (Game.TotalSuperCash - diamonds).ToString() : CashUtil.CashToString(Game.TotalCash - cash));
    }

    [Fact]
    public void X2PlaysTheVideoAndTheLastSpinOfTheDayIsTheTenth()
    {
        RichAtTheWheel(10000);
        // The 4.5-second wait covers a whole spin and opens the prize dialog.
        Play("click " + Wheel + "Spin", "wait 4.5");
        int diamonds = Game.TotalSuperCash;
        double cash = Game.TotalCash;
        string twice = Text("Canvas/WheelAdsMenu/PrizeX2/Text");
        // WatchX2 plays the video, and after five seconds the amount on the doubled label has been
        // paid.
        Play("click Canvas/WheelAdsMenu/WatchX2", "wait 5");
        Assert.Equal(twice, Game.TotalSuperCash != diamonds ? (Game.TotalSuperCash - diamonds).ToString() : CashUtil.CashToString(Game.TotalCash - cash));
        // The back key closes the prize dialog as its Close does: the prize is paid and the map can close.
        Play("click " + Wheel + "Spin", "wait 4.5");
        diamonds = Game.TotalSuperCash;
        cash = Game.TotalCash;
        string prize = Text("Canvas/WheelAdsMenu/Prize/Text");
        Play("back", "wait 2");
        Assert.Equal(prize, Game.TotalSuperCash != diamonds ? (Game.TotalSuperCash - diamonds).ToString() : CashUtil.CashToString(Game.TotalCash - cash));
        // With the stored spins set to zero, closing and reopening the wheel reads that count, so
        // Spin alerts instead of turning.
        PlayerPrefsExt.SetInt(Key.DIALTIMES, 0);
        Play("click WorldMap/Close");
        OpenWheel();
        Play("click " + Wheel + "Spin");
        Assert.Equal("No spins left today. Come back tomorrow!", Text("Canvas/AlertMessage/Message"));
    }

    [Fact]
    public void ShortOfCashTheNormalWheelAlertsAndShortOfDiamondsTheSuperWheelOffersDiamonds()
    {
        Start();
        Tutorial();
        PlayerPrefsExt.SetDouble(Key.CONVERT_RATE, 5);
        // Because the stored date is today, the wheel keeps the counter of 10 instead of resetting
        // it. In style 0 the tutorial's cash is too little and Spin alerts. In style 1, short of
        // diamonds, it opens IAPMenu under the "Super Wheel" title.
        PlayerPrefsExt.SetDate(Key.DIALDATE, DateTime.Now.Date);
        PlayerPrefsExt.SetInt(Key.DIALTIMES, 10);
        PlayerPrefsExt.SetInt(Key.DIALSTYLE, 0);
        OpenWheel();
        Play("click " + Wheel + "Spin");
        Assert.Equal("Not enough cash!", Text("Canvas/AlertMessage/Message"));
        PlayerPrefsExt.SetInt(Key.DIALSTYLE, 1);
        Play("click WorldMap/Close");
        OpenWheel();
        Play("click " + Wheel + "Spin");
        Assert.Equal("IAPMenu", MenuController.Current.name);
        Assert.Equal("Super Wheel", Text(Wheel + "Title"));
    }

    [Fact]
    public void TheWheelGivesTenSpinsAgainTheNextDay()
    {
        Start();
        Tutorial();
        PlayerPrefsExt.SetInt(Key.DIALTIMES, 3);
        PlayerPrefsExt.SetDate(Key.DIALDATE, DateTime.Now.Date);
        OpenWheel();
        // When the stored date is today, the counter of 3 is kept.
        Assert.Equal(3, PlayerPrefsExt.GetInt(Key.DIALTIMES));
        Play("click WorldMap/Close");
        // With yesterday's date, reopening the wheel gives back ten spins and stores today's date.
        PlayerPrefsExt.SetDate(Key.DIALDATE, DateTime.Now.Date.AddDays(-1));
        OpenWheel();
        Assert.Equal(10, PlayerPrefsExt.GetInt(Key.DIALTIMES));
        Assert.Equal(DateTime.Now.Date, PlayerPrefsExt.GetDate(Key.DIALDATE));
    }
}
