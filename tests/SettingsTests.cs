/*
 * These tests cover the settings menu and other shared menu behaviour. They check that toggles
 * keep their state across a Restart, that the language changes through a confirmation and a
 * reload, and that rate-us leads to the stars menu. They also cover notifications scheduled on
 * quit and pause, the debug build's cash button, and how the back key and the mask close stacked
 * menus. Opened links are not followed: the tests look for the "[OpenURL]" lines that Play
 * captures from the console.
 */
using System;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using Xunit;

/// <summary>Settings, language, rating, notifications, the debug build, closing menus.</summary>
public class SettingsTests : GameTest
{
    const string Config = "Canvas/ConfigMenu/";

    /// <summary>
    /// The 0.1-second wait gives the menu time to open.
    /// </summary>
    void OpenSettings() { Play("click BottomBar/SettingsButton", "wait 0.1"); }

    static bool Active(string path) { return Host.Find(path).activeSelf; }

    [Fact]
    public void SoundMusicAndNotificationsSwitchOffAndStaySoAfterARestart()
    {
        Start();
        Tutorial();
        OpenSettings();
        Assert.Equal("Sound", Text(Config + "Audio/Label"));
        // Each row's Button0 switches its setting off, and Button1 is then shown in its place.
        Play("click " + Config + "Audio/Button0", "click " + Config + "Music/Button0", "click " + Config + "Notification/Button0");
        Assert.False(Game.isAudioOn());
        Assert.False(Game.isMusicOn());
        Assert.False(Game.isNotificationEnabled());
        Assert.True(Active(Config + "Audio/Button1"));
        // The off states survive the restart, and Music's Button1 turns music back on.
        Restart();
        OpenSettings();
        Assert.False(Active(Config + "Music/Button0"));
        Assert.True(Active(Config + "Music/Button1"));
        Play("click " + Config + "Music/Button1");
        Assert.True(Game.isMusicOn());
        Play("click " + Config + "Close");
        Assert.False(Active("Canvas/ConfigMenu"));
    }

    [Fact]
    public void ChoosingJapaneseAsksToConfirmThenReloadsInJapanese()
    {
        Start();
        Tutorial();
        OpenSettings();
        Play("click " + Config + "Language/Button0", "wait 0.1");
        // The Select button of the language already in use is hidden.
        Assert.False(Active("Canvas/LanguageMenu/en/Select"));
        Play("click Canvas/LanguageMenu/ja/Select", "wait 0.1");
        Assert.Equal("Switch the language to 日本語?", Text("Canvas/ConfirmDialog/Message"));
        // Confirming stores the locale "ja" and reloads within the three seconds, and the idle
        // board's text stays in Japanese after a Restart.
        Play("click Canvas/ConfirmDialog/Submit", "wait 3");
        Assert.Equal("ja", PlayerPrefs.GetString(Key.LOCALE));
        Assert.Equal("0/秒", Text("Canvas/TopPanel/IdleCashBoard"));
        Restart();
        Assert.Equal("0/秒", Text("Canvas/TopPanel/IdleCashBoard"));
    }

    [Fact]
    public void RateUsOpensTheRatingAfterSomethingSignificantElseTheStore()
    {
        Start();
        Tutorial();
        OpenSettings();
        // Before any significant event, Rate Us goes straight to the store link, and each other
        // row opens its own link.
        Assert.Contains("[OpenURL] market://details?id=com.example.powercompany", Play("click " + Config + "RateUs/Button0"));
        Assert.Contains("[OpenURL] https://facebook.com/placeholder-page", Play("click " + Config + "Facebook/Button0"));
        Assert.Contains("[OpenURL] mailto:support@example.com", Play("click " + Config + "EMail/Button0"));
        Assert.Contains("[OpenURL] https://support.example/helps/helps-for-power-company/", Play("click " + Config + "Help/Button0"));
        Assert.Contains("[OpenURL] https://support.example/helps/tips-for-power-company/", Play("click " + Config + "Skill/Button0"));
        Assert.Contains("[OpenURL] https://support.example/privacy-policy/", Play("click " + Config + "Privacy/Button0"));
        // Once a significant event is stored, Rate Us opens StarsMenu instead.
        PlayerPrefsExt.SetBool(Key.DID_SIGNIFICANT_EVENT, true);
        Play("click " + Config + "RateUs/Button0");
        Assert.Equal("StarsMenu", MenuController.Current.name);
    }

    [Fact]
    public void FourOrFiveStarsOpenTheStoreAndCountAGoodRatingFewerSayThanks()
    {
        Start();
        Tutorial();
        StarsMenuController.instance.Show();
        // Two stars ask what could be better, and submitting only thanks the player and leaves the
        // good-rating count at 0.
        Play("wait 0.1", "click Canvas/StarsMenu/Star2");
        Assert.Equal("What can we do better?", Text("Canvas/StarsMenu/Message"));
        Play("click Canvas/StarsMenu/Submit");
        Assert.Equal("Thanks for your rating!", Text("Canvas/AlertMessage/Message"));
        Assert.Equal(0, PlayerPrefsExt.GetInt(Key.GOOD_RATE_COUNT));
        StarsMenuController.instance.Show();
        // Five stars point to the store, and submitting opens it and counts one good rating.
        Play("wait 0.1", "click Canvas/StarsMenu/Star5");
        Assert.Equal("Awesome! Please rate us in the store!", Text("Canvas/StarsMenu/Message"));
        Assert.Contains("[OpenURL] market://details?id=", Play("click Canvas/StarsMenu/Submit"));
        Assert.Equal(1, PlayerPrefsExt.GetInt(Key.GOOD_RATE_COUNT));
        // With two good ratings stored, ShowRateMenu opens nothing.
        PlayerPrefsExt.SetInt(Key.GOOD_RATE_COUNT, 2);
        Game.ShowRateMenu(1f);
        Assert.Null(MenuController.Current);
    }

    [Fact]
    public void StarsToggleUpToTheOnePressedAndPressingTheLastOnAgainTakesItOff()
    {
        Start();
        StarsMenuController.instance.Show();
        // The five toggles are compared in the order GetComponentsInChildren returns them.
        var stars = Host.Find("Canvas/StarsMenu").GetComponentsInChildren<UnityEngine.UI.Toggle>();
        Play("wait 0.1", "click Canvas/StarsMenu/Star3");
        Assert.Equal(new[] { true, true, true, false, false }, stars.Select(s => s.isOn));
        // Pressing the highest star that is on again turns only that one off, so three stars
        // become two. Pressing Star5 and then Star1 leaves one star and the sorry message.
        Play("click Canvas/StarsMenu/Star3");
        Assert.Equal(new[] { true, true, false, false, false }, stars.Select(s => s.isOn));
        Play("click Canvas/StarsMenu/Star5", "click Canvas/StarsMenu/Star1");
        Assert.Equal(new[] { true, false, false, false, false }, stars.Select(s => s.isOn));
        Assert.Equal("Sorry! Tell us what to improve.", Text("Canvas/StarsMenu/Message"));
    }

    static DateTime NextNotificationTime(DateTime now)
    {
        // Before noon this gives noon today, from noon to 17:59 it gives 18:00 today, and later it
        // gives noon tomorrow. For example, 09:30 leads to 12:00, 14:10 to 18:00 and 20:00 to noon
        // the next day.
        return now.Hour <= 11 ? now.Date.AddHours(12) : now.Hour <= 17 ? now.Date.AddHours(18) : now.Date.AddDays(1).AddHours(12);
    }

    [Fact]
    public void QuittingSchedulesTheNextNotificationUnlessTheyAreOff()
    {
        Start();
        Tutorial();
        Play("quit");
        // Quitting schedules exactly one notification, due within five seconds of that time.
        ScheduledNotification n = NotificationManager.Scheduled.Single();
        Assert.Equal(NextNotificationTime(DateTime.Now), n.Due, TimeSpan.FromSeconds(5));
        Assert.Equal("Your cash is waiting!", n.Title);
        // Starting clears the schedule and pausing sets it again.
        Start();
        Assert.Empty(NotificationManager.Scheduled);
        Play("pause");
        Assert.Single(NotificationManager.Scheduled);
        Play("resume");
        OpenSettings();
        // Turning notifications off while paused removes the scheduled one, and a later quit
        // schedules none.
        Play("pause", "click " + Config + "Notification/Button0");
        Assert.Empty(NotificationManager.Scheduled);
        Play("quit");
        Assert.Empty(NotificationManager.Scheduled);
    }

    [Fact]
    public void TheDebugBuildsPlusButtonMultipliesCashByTenAndAReleaseHidesIt()
    {
        // The variable is set only around the first Start, and finally clears it even when an
        // assertion fails, so the restart and every later test run as a release.
        Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", "1");
        try
        {
            Start();
            Tutorial();
            // The plus button turns the tutorial's 10 into 100.
            Play("click Canvas/TopPanel/TestPlusButton");
            Assert.Equal(100, Game.TotalCash);
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", null);
        }
        // As a release the button is hidden and TestAddCash leaves the 100 unchanged.
        Restart();
        Assert.False(Active("Canvas/TopPanel/TestPlusButton"));
        Game.TestAddCash();
        Assert.Equal(100, Game.TotalCash);
    }

    [Fact]
    public void TheMaskClosesTheMenuAndTheBackKeyClosesAStackedMenuFirst()
    {
        Start();
        Tutorial();
        OpenSettings();
        Play("click " + Config + "Language/Button0", "wait 0.1", "click Canvas/LanguageMenu/zh/Select", "wait 0.1");
        Assert.True(Active("Canvas/ConfirmDialog"));
        // The first back closes only ConfirmDialog and leaves LanguageMenu and the mask open, and
        // the second back closes both.
        Play("back");
        Assert.False(Active("Canvas/ConfirmDialog"));
        Assert.True(Active("Canvas/LanguageMenu"));
        Assert.True(Active("Canvas/Mask"));
        Play("back");
        Assert.False(Active("Canvas/LanguageMenu"));
        Assert.False(Active("Canvas/Mask"));
        // Clicking the mask closes the dialog and the menu together, leaving no current menu.
        Play("click " + Config + "Language/Button0", "wait 0.1", "click Canvas/LanguageMenu/zh/Select", "wait 0.1", "click Canvas/Mask");
        Assert.False(Active("Canvas/ConfirmDialog"));
        Assert.False(Active("Canvas/LanguageMenu"));
        Assert.Null(MenuController.Current);
    }
}
