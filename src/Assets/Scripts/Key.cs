/// <summary>
/// The PlayerPrefs keys. Keys kept per stage are read and written through PlayerPrefsExt.For(stage),
/// which puts the stage's name before them.
/// </summary>
public static class Key
{
    /// <summary>
    /// Every key begins with a dot, so a stage key reads as the stage name, a dot and the key:
    /// For("Country1") with UNLOCKED gives Country1.unlocked, while a global key keeps its leading
    /// dot, as with .stage. All the values are distinct, because PlayerPrefs keeps every key in one
    /// namespace.
    /// </summary>
    public const string VERSION = ".version";
    public const string INITIALIZED = ".initialized";
    public const string LOCALE = ".locale";
    /// <summary>
    /// Holds the name of the stage being played; WorldMap.Current reads and writes it as a global
    /// key.
    /// </summary>
    public const string STAGE = ".stage";
    /// <summary>
    /// A per-stage bool: MapSlice.isUnlocked reads it and WorldMap.Unlock sets it to true under the
    /// stage's name.
    /// </summary>
    public const string UNLOCKED = ".unlocked";
    public const string QUITTIME = ".quit_time";
    public const string CASH = ".cash";
    public const string SUPERCASH = ".supercash";
    public const string CONVERT_RATE = ".convert_rate";
    public const string MAX_GLOBAL_SHAFTID = ".max_global_shaftid";
    public const string MAXIDLECASH = ".max_idle_cash";
    // Per stage.
    public const string IDLECASH = ".idle_cash";
    public const string SAVED_IDLECASH = ".saved_idle_cash";
    public const string SAVED_TIMESPAN = ".saved_timespan";
    public const string SHAFTNUM = ".shaft_num";
    public const string TOTALLEVEL = ".total_level";
    public const string MICENUM = ".mice_num";
    public const string GUIDEDONE = ".guide_done";
    public const string SHOW_BOOSTBTNS = ".show_boost_buttons";
    public const string STATUE = ".statue";
    // Guides.
    public const string GUIDE_DAILY_REWARDS = ".guide_daily_rewards";
    public const string GUIDE_LEARN_SKILLS = ".guide_learn_skills";
    public const string GUIDE_LUCKY_WHEEL = ".guide_lucky_wheel";
    public const string GUIDE_NEW_BUILDING = ".guide_new_building";
    public const string GUIDE_WATCH_ADS = ".guide_watch_ads";
    // Daily rewards and the lucky wheel.
    public const string REWARDDATE = ".reward_date";
    public const string REWARDDAYS = ".reward_days";
    public const string DIALDATE = ".dial_date";
    public const string DIALTIMES = ".dial_times";
    public const string DIALSTYLE = ".dial_style";
    // Settings and rating.
    public const string NOSOUND = ".no_sound";
    public const string NOMUSIC = ".no_music";
    public const string NONOTIFY = ".no_notify";
    public const string GOOD_RATE_COUNT = ".good_rate_count";
    public const string DID_SIGNIFICANT_EVENT = ".did_significant_event";
    public const string SIDEPANEL_UNLOCK_TIME = ".sidepanel_unlock_time";
}
