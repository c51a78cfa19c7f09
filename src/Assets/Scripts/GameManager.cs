/*
 * Runs one game scene: it keeps a single static instance, loads or wipes saved progress by a
 * stored schema version, builds the stack of shafts from the saved count, and owns cash, super
 * cash and the idle cash rate. Saved values go through PlayerPrefsExt, some globally and some
 * through the per-stage store returned by PlayerPrefsExt.For. Backup writes them on pause, quit,
 * destroy, when a newer manager wakes and after each new shaft, then raises OnGameQuit and
 * OnBackup for listeners. Awake runs before Start in Unity, and Start relies on the stage name and
 * time source that Awake sets. The class also sends analytics and Facebook events, schedules local
 * reminders, plays audio, limits scrolling and runs the first-run guides as shafts unlock.
 */
using Analytics;
using Assets.SimpleAndroidNotifications;
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Unity;

public class GameManager : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// Set in Awake. When a second manager wakes, the old one is backed up before this field points
    /// to the new one, and Backup only runs for the manager held here, so only the newest instance
    /// saves.
    /// </summary>
    public static GameManager Instance;
    /// <summary>
    /// Vertical spacing between shafts in local units; used to place each new shaft, move the
    /// extent point and compute TotalShaftHeight.
    /// </summary>
    public float m_ShaftHeight;
    /// <summary>
    /// Filled in Awake from WorldMap.Current; the Stage getter reloads it from saved data if it is
    /// still empty.
    /// </summary>
    private string m_StageName;
    [HideInInspector]
    public int m_TotalShaftNumber;
    

    [SerializeField]
    private bool m_ClearPrefs = false;

    [SerializeField]
    private GameObject m_ShaftPrefab;
    [SerializeField]
    private Transform m_ExtentPoint;
    [SerializeField]
    private Transform m_FirstShaft;
    [SerializeField]
    private Transform m_Midground;
    [SerializeField]
    private GameObject m_WorldMap;
    [SerializeField]
    private CollectMenuController m_CollectMenu;
    // Daily reward
    [SerializeField]
    private DailyRewards m_DailyRewardsPage;
    [SerializeField]
    private Button m_DailyRewardsButton;
    [SerializeField]
    private Button m_NewShaftButton;
    [SerializeField]
    private Button m_WorldMapButton;
    [SerializeField]
    private Button m_CasinoButton;
    [SerializeField]
    private LuckyWheelController m_LuckyWheel;
    [SerializeField]
    private Button m_WatchAdsButton;
    [SerializeField]
    private Button m_MapUnlockButton;
    [SerializeField]
    private BottomBarController m_BottomBar;

    /// <summary>
    /// Set in Start from this object, while Awake calls Init on the same component before that;
    /// several methods check it for null.
    /// </summary>
    private SkillsManager m_SkillsManager;
    // Button.
    [HideInInspector]
    public List<GameObject> m_BoostButtons = new List<GameObject>();
    #endregion

    #region Properties
    /// <summary>
    /// Local position of the first shaft, read in Start; later shafts use this x and this y plus
    /// their index times m_ShaftHeight.
    /// </summary>
    private Vector3 m_Position;
    private RectTransform m_Rect;

    // Cash
    private double m_IdleCashRate = 0;
    /// <summary>
    /// Source of Now(); set in Awake from the UnbiasedTime component on the localization object, so
    /// Now() only works after that point in Awake.
    /// </summary>
    private UnbiasedTime m_UnbiasedTime;

    // Audio
    private AudioSource m_AudioSource;
    [SerializeField]
    private AudioClip m_AudioAlert;
    [SerializeField]
    private AudioClip[] m_AudioClicked;
    [SerializeField]
    private AudioClip m_AudioClipGraceful;
    [SerializeField]
    private AudioClip m_AudioUpgradeSuccess;
    [SerializeField]
    private ScrollRect m_ScrollView;
    [SerializeField]
    private AudioClip m_AudioShowMenu;

    /// <summary>
    /// Cash balance; change it through TotalCash so the cash factor and OnCashChanged apply, or
    /// through AddCashWithoutInc to skip the factor.
    /// </summary>
    private double m_TotalCash = 0;
    private int m_TotalSuperCash = 0;

    [SerializeField]
    private CashBoard m_CashBoard;
    [SerializeField]
    private IdleCashBoard m_IdleCashBoard;
    
    public BottomBarController BottomBar { get {
            return m_BottomBar;
        } }

    public int MaxShaftNumber { get {
            // Per-stage cap from GetMaxShaftNumberForStage, looked up from the current stage ID on
            // every read.
            return GetMaxShaftNumberForStage(GetStageID());
        } }
    public float TotalShaftHeight { get {
            // One shaft height more than the shafts built, e.g. 3 shafts of height 100 give 400.
            return ((m_TotalShaftNumber+1) * m_ShaftHeight);
        } }
    #endregion

    public event BackupAction OnBackup;
    public event BackupAction OnGameQuit;

    /// <summary>
    /// Saved-data schema number; Awake wipes all saved data when the stored number is missing (0)
    /// or larger than this, and in debug builds whenever it differs.
    /// </summary>
    private static readonly int VERSION = 7;

    [HideInInspector]
    public string Stage {
        // Loads the stage name lazily from the global STAGE key when it is null or empty.
        get {
            if (String.IsNullOrEmpty(m_StageName)) {
                m_StageName = PlayerPrefsExt.GetString(Key.STAGE);
            }
            return m_StageName;
        }
        set {
            // Only a real change is written, saved at once and followed by Reload, which leaves
            // this scene; setting the same name does nothing.
            if (value != m_StageName) {
                PlayerPrefsExt.SetString(Key.STAGE, value);
                PlayerPrefsExt.Save();
                Reload();
            }
        }
    }

    public delegate void BackupAction();

    #region AddShaftAction
    [HideInInspector]
    public delegate void NewShaftAction();
    [HideInInspector]
    public event NewShaftAction OnNewShaft;

    public int NextShaftNumber {
        get {
            // Next shaft number, capped at MaxShaftNumber: with 14 of 15 built it returns 15, and
            // with 15 of 15 it still returns 15.
            if (m_TotalShaftNumber < MaxShaftNumber) {
                return m_TotalShaftNumber + 1;
            }
            return MaxShaftNumber;
        }
    }
    #endregion
    #region DoubleAction
    public delegate void OnIdleCashChangedAction();
    [HideInInspector]
    public event OnIdleCashChangedAction OnIdleCashChanged;
    public double IdleCashRate {
        get {
            return m_IdleCashRate;
        }
    }

    /// <summary>
    /// Recomputes the idle cash rate only outside guiding mode and while the skills manager is in
    /// autowork mode.
    /// </summary>
    public void UpdateIdleCashRate() {
        if (IsGuidingMode()) {
            return;
        }
        if (!m_SkillsManager.AutoworkMode) {
            return;
        }
        double shaftSpeed = 0;
        foreach (var shaftController in m_Shafts) {
            shaftSpeed += shaftController.Model.speed;
        }
        double elevatorSpeed = Elevator.Instance.speed;
        double wareHouseSpeed = WareHouse.Instance.speed;
        // Output is limited by the slowest part of the chain: summed shaft speed against elevator
        // and warehouse speed, then divided by 10. Example: shafts 3 and 5 (sum 8), elevator 6,
        // warehouse 10 give min(6, 10, 8) / 10 = 0.6.
        double currentRate = Math.Min(Math.Min(elevatorSpeed, wareHouseSpeed), shaftSpeed) / 10.0;
        // A lower result is ignored, so the stored rate only rises; listeners are told when it
        // rises or stays equal.
        if (currentRate < m_IdleCashRate) {
            return;
        }
        m_IdleCashRate = currentRate;
        if (OnIdleCashChanged != null) {
            OnIdleCashChanged.Invoke();
        }
    }
    #endregion

    // Use this for initialization
    void Start()
    {
        // The world map starts hidden and is shown by OpenWorldMap.
        m_WorldMap.SetActive(false);

        m_Position = m_FirstShaft.localPosition;
        m_Rect = GetComponent<RectTransform>();
        m_AudioSource = GetComponent<AudioSource>();
        m_SkillsManager = GetComponent<SkillsManager>();
        // Create Shafts.
        int shaftNum = PlayerPrefsExt.For(m_StageName).GetInt(Key.SHAFTNUM);

        // Outside guiding mode there is at least one shaft; in guiding mode with nothing saved, no
        // shaft is built and the new-shaft guide starts further down.
        if (shaftNum == 0 && !IsGuidingMode()) {
            shaftNum = 1;
        }
        // Each NewShaft(false) call also runs Backup(quit: false), so the saved count is rewritten
        // as the stack is rebuilt, with no unlock events logged.
        for (int i = 0; i < shaftNum; ++i) {
            NewShaft(false);
        }
        
        // Listeners are told once after loading so displays show the values read in Awake.
        if (OnCashChanged != null) {
            OnCashChanged.Invoke();
        }
        if (OnIdleCashChanged != null) {
            OnIdleCashChanged.Invoke();
        }

        // The daily rewards page is optional; when present, its button opens it, and it is checked
        // only once its guide has been shown.
        if (m_DailyRewardsPage != null) {
            m_DailyRewardsButton.onClick.AddListener(() => {
                m_DailyRewardsPage.Show();
            });
            if (PlayerPrefsExt.GetBool(Key.GUIDE_DAILY_REWARDS)) {
                m_DailyRewardsPage.Check();
            }
        }
        
        this.InitFlurry();
        // Cancels pending reminders and may open the collect menu one second later.
        this.ShowCollectMenu();

        // 1 second update.
        InvokeRepeating("FreshCountingDownTimer", 0.0f, 1.0f);

        // Hides bottom-bar buttons whose guides have not run yet.
        ResetBottomButtons();
        // A count of zero only remains here in guiding mode, so this starts the first-run guide on
        // the new-shaft button.
        if (shaftNum == 0) {
            GuideHelper.instance.Show(new GuideItem(m_NewShaftButton, "guide01", new List<Type> { typeof(ButtonNewShaft), }));
        }
        // Scrolling stays off during guiding mode until FinishGuidingMode turns it back on.
        if (IsGuidingMode()) {
            m_ScrollView.enabled = false;
        }
    }

    /// <summary>
    /// Starts the analytics session with the platform keys from the SDK config and logs VERSION as
    /// the app version.
    /// </summary>
    private void InitFlurry() {
        FlurryAndroid.SetLogEnabled(true);
        MonoSingleton<Flurry>.Instance.StartSession(SDKConfigManager.Instance.config.flurry_apikey_ios, SDKConfigManager.Instance.config.flurry_apikey_android);
        MonoSingleton<Flurry>.Instance.LogAppVersion(VERSION.ToString());
        MonoSingleton<Flurry>.Instance.LogEvent("scene_start");
    }
    /// <summary>
    /// Copies the string values into an object-valued dictionary, the parameter form the Facebook
    /// calls below take.
    /// </summary>
    Dictionary<string, object> ConvertLogParams(Dictionary<string, string> parameters) {
        Dictionary<string, object> fbiParams = new Dictionary<string, object>();
        foreach (var entry in parameters) {
            fbiParams[entry.Key] = entry.Value;
        }
        return fbiParams;
    }
    /// <summary>
    /// Every event goes to Flurry; it goes to Facebook as well only once that SDK has initialized,
    /// and is not sent there otherwise.
    /// </summary>
    public void LogEvent(string eventName) {
        MonoSingleton<Flurry>.Instance.LogEvent(eventName);
        if (FB.IsInitialized) {
            FB.LogAppEvent(eventName);
        }
    }
    public void LogEvent(string eventName, Dictionary<string, string> parameters) {
        MonoSingleton<Flurry>.Instance.LogEvent(eventName, parameters);
        if (FB.IsInitialized) {
            FB.LogAppEvent(eventName, parameters: ConvertLogParams(parameters));
        }
    }
    // callback eventually for IAP.
    public void LogPurchase(float priceAmount, string priceCurrency, Dictionary<string, string> iapParams) {
        // Purchases are sent only to Facebook, and only after its SDK has initialized.
        if (FB.IsInitialized) {
            FB.LogPurchase(priceAmount, priceCurrency, ConvertLogParams(iapParams));
        }
    }
    /// <summary>
    /// Runs on return from pause: resets both cash boards, reloads skills, rechecks daily rewards
    /// once their guide has run, and may reopen the collect menu.
    /// </summary>
    void OnResume() {
        LogEvent("RESUME");
        m_IdleCashBoard.Reset();
        m_CashBoard.Reset();
        
        if (m_SkillsManager != null) {
            m_SkillsManager.LoadSkills();
        }
        if (m_DailyRewardsPage != null && PlayerPrefsExt.GetBool(Key.GUIDE_DAILY_REWARDS)) {
            m_DailyRewardsPage.Check();
        }

        this.ShowCollectMenu();
    }

    private void ShowCollectMenu() {
        // Pending reminders are removed on every call, even when the menu is not shown.
        this.CancelAllLocalNotifications();
        if (GuideHelper.instance.isShowing()) {
            return;
        }
        // Skipped while a guide is up or while the current menu is the wheel ads menu.
        if (MenuController.Current as WheelAdsMenuController) {
            return;
        }
        // The menu is only offered in autowork mode with a nonzero idle rate and when no rewarded
        // video or purchase is in progress.
        if (m_SkillsManager != null && !RewardedVideoButton.IsPlaying() && !IAPMenu.IsPurchasing && m_SkillsManager.IsAutoworkMode() && m_IdleCashRate != 0) {
            // An open menu is reset in place; otherwise it opens after one second through Invoke
            // by name, so InternalShowCollectMenu must keep its name.
            if (m_CollectMenu.isShowing()) {
                m_CollectMenu.Reset();
            } else {
                Invoke("InternalShowCollectMenu", 1.0f);
            }
        }
    }

    private void InternalShowCollectMenu() {
        m_CollectMenu.Show();
    }

    #region MonoBehaviour
    /// <summary>
    /// Prepares saved data before any Start runs: sets the singleton, checks the schema version,
    /// does first-run setup, loads cash, super cash and idle rate, then starts the SDKs.
    /// </summary>
    void Awake()
    {
        // Make sure the scene have one GameManger only.
        if (Instance == null) {
            Instance = this;
        } else {
            // The previous manager saves a full backup while it is still Instance, because Backup
            // does nothing for a manager that is no longer Instance.
            Instance.Backup();
            Instance = this;
        }
        int version = PlayerPrefsExt.GetInt(Key.VERSION);
        // Missing or newer saved data is wiped in any build; a debug build also wipes any other
        // differing version, while a release build keeps data from an older version.
        if (version == 0 || version > VERSION) {
            PlayerPrefsExt.DeleteAll();
        } else if (Debug.isDebugBuild && version != VERSION) {
            PlayerPrefsExt.DeleteAll();
        }
        // After a wipe the INITIALIZED flag is gone, so the version is stored and the first world
        // map is unlocked and made current.
        if (!PlayerPrefsExt.GetBool(Key.INITIALIZED)) {
            PlayerPrefsExt.SetInt(Key.VERSION, VERSION);
            // Unlock Firt World Map by default.
            WorldMap.Load().Unlock(0, save: true);
            WorldMap.Current = WorldMap.Name(0);
            PlayerPrefsExt.SetBool(Key.INITIALIZED, true);
        }
        // The current map's stage is also unlocked on every start; the name must be set before
        // GetStageID, Stage and Start use it.
        m_StageName = WorldMap.Current;
        WorldMap.Load().Unlock(GetStageID(), save: true);

        // Prepare all data.
        m_TotalShaftNumber = 0;
        m_TotalSuperCash = PlayerPrefsExt.GetInt(Key.SUPERCASH);
        m_TotalCash = PlayerPrefsExt.GetDouble(Key.CASH, 0);
        // The idle rate is read per stage; going through Stage also fills m_StageName if it were
        // still empty.
        m_IdleCashRate = PlayerPrefsExt.For(Stage).GetDouble(Key.IDLECASH, 0); 
        m_UnbiasedTime = LocalizationManager.instance.GetComponent<UnbiasedTime>();
        ThemeManager.instance.Reset();
        GetComponent<SkillsManager>().Init();
        Now();

        // Init Facebook
        this.FacebookInit();

        // Init Appirater
        this.AppiraterInit();

        // Seeds Unity's random generator from the local clock ticks; the cast to int keeps the low
        // 32 bits.
        UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);
    }
    void OnDestroy()
    {
        // On destroy the full backup runs, but popups are not closed.
        Backup(destroy: true);
    }
    /// <summary>
    /// Hides the world map and the daily rewards page, leaving the page open while its guide is
    /// running.
    /// </summary>
    public void ClosePopup() {
        m_WorldMap.SetActive(false);
        if (m_DailyRewardsPage != null && !m_DailyRewardsPage.m_IsGuiding)
        {
            m_DailyRewardsPage.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Saves progress, only for the manager that is Instance. With quit set it also records quit
    /// time, totals and the refreshed idle rate and schedules the reminder; cash, super cash, shaft
    /// count and idle rate are saved in every case.
    /// </summary>
    void Backup(bool quit = true, bool destroy = false)
    {
        if (Instance == this) {
            if (quit) {
                // Quit time is kept globally and per stage; GetIdleCashForStage reads the
                // per-stage value to pay idle cash.
                PlayerPrefsExt.SetString(Key.QUITTIME, Now().ToString());
                PlayerPrefsExt.For(Stage).SetString(Key.QUITTIME, Now().ToString());
                PlayerPrefsExt.For(Stage).SetInt(Key.TOTALLEVEL, CalcTotalLevels());
                PlayerPrefsExt.For(Stage).SetInt(Key.MICENUM, CalcTotalMiceNumber());
                // Refreshed before IDLECASH is written below, so the saved rate is the latest.
                UpdateIdleCashRate();
                ScheduleLocalNotification();
                // Popups stay open when destroying, and during a guide, a rewarded video or a
                // purchase.
                if (!destroy && !GuideHelper.instance.isShowing() && !RewardedVideoButton.IsPlaying() && !IAPMenu.IsPurchasing) {
                    ClosePopup();
                }
            }
            PlayerPrefsExt.SetInt(Key.SUPERCASH, TotalSuperCash);
            PlayerPrefsExt.SetDouble(Key.CASH, TotalCash);
            PlayerPrefsExt.For(Stage).SetInt(Key.SHAFTNUM, m_TotalShaftNumber);
            PlayerPrefsExt.For(Stage).SetDouble(Key.IDLECASH, m_IdleCashRate);
            // MAXIDLECASH is a high-water mark kept across stages; GetMaxIdleRate reads it.
            if (PlayerPrefsExt.GetDouble(Key.MAXIDLECASH) < m_IdleCashRate) {
                PlayerPrefsExt.SetDouble(Key.MAXIDLECASH, m_IdleCashRate);
            }
            if (quit && OnGameQuit != null) {
                OnGameQuit.Invoke();
            }
            if (OnBackup != null) {
                OnBackup.Invoke();
            }
            // One save after the listeners run, so values they write are stored too.
            PlayerPrefsExt.Save();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // While the combined rewarded video is showing, pause and resume are ignored; the resume
        // only clears the flag, so no backup or resume logic runs around the ad.
        if (CombineRewardedVideoButton.isShowing) {
            if (pauseStatus == false) {
                // Resume
                CombineRewardedVideoButton.isShowing = false;
            }
            return;
        }
        // Pausing saves a full backup; resuming reruns the resume logic and reactivates Facebook.
        if (pauseStatus == true) {
            Backup();
        } else {
            OnResume();
            this.FacebookResume();
        }
    }

    void OnApplicationFocus(bool focusStatus){
    }

    void OnApplicationQuit()
    {
        Backup();
    }
    #endregion
    #region ShaftOperation
    /// <summary>
    /// Controllers for all shafts in build order, index i holding shaft number i + 1; used for the
    /// idle rate, total levels and mice counts.
    /// </summary>
    List<ShaftController> m_Shafts = new List<ShaftController>();

    /// <summary>
    /// Adds the next shaft on top of the stack. The first call reuses the scene's first shaft and
    /// later calls create one from the prefab; unlock is true for a shaft the player just bought
    /// and adds analytics, rating and guide prompts.
    /// </summary>
    public void NewShaft(bool unlock = false)
    {        
        ShaftController shaftController = null;
        if (m_TotalShaftNumber == 0) {
            shaftController = m_FirstShaft.GetComponent<ShaftController>();
            shaftController.gameObject.SetActive(true);
        } else {
            shaftController = Instantiate(m_ShaftPrefab).GetComponent<ShaftController>();
            // Placed above the first shaft by the count so far: with 2 shafts built and height
            // 100, the new one goes at first y + 200.
            Vector3 position = new Vector3(m_Position.x, m_Position.y + m_TotalShaftNumber * m_ShaftHeight);
            shaftController.transform.SetParent(m_FirstShaft.transform.parent);
            shaftController.transform.localPosition = position;
            shaftController.transform.localScale = Vector3.one;
        }
        // The extent point moves up one shaft height per shaft.
        m_ExtentPoint.localPosition += new Vector3(0f, m_ShaftHeight, 0f);
        // Pre-increment numbers shafts from 1, so the first shaft is number 1.
        shaftController.m_ShaftNumber = ++m_TotalShaftNumber;
        m_Shafts.Add(shaftController);

        // Extend map.
        if (m_Rect != null) {
            // Still has maximum shaft height.
            float maxHeight = m_Rect.offsetMax.y - m_Rect.offsetMin.y;
            // Resize: offsetMax.y becomes the rect's current height, and offsetMin.y becomes the
            // midground's y scale times the shaft height.
            float minHeight = m_Midground.localScale.y * m_ShaftHeight;
            m_Rect.offsetMax = new Vector2(m_Rect.offsetMax.x, maxHeight);
            m_Rect.offsetMin = new Vector2(m_Rect.offsetMin.x, minHeight);
        }

        // Listeners run after the shaft is counted and added to m_Shafts, so they see the new
        // total.
        if (OnNewShaft != null)
        {
            OnNewShaft.Invoke();
        }
        if (unlock) {
            LogEvent("UNLOCK_FLOOR", new Dictionary<string, string> {
                { "stage", m_StageName },
                { "number", m_TotalShaftNumber.ToString() }, });
            // Reaching the stage cap also logs that the building is finished.
            if (m_TotalShaftNumber == MaxShaftNumber) {
                LogEvent("BUILDING_FINISH", new Dictionary<string, string> {
                    { "stage", m_StageName },
                });
            }

            // In stage 0 the rate prompt waits for more than 5 shafts, and shafts 2 and 3 start
            // the daily rewards and watch-ads guides; other stages allow the rate prompt from
            // shaft 2.
            if (GetStageID() == 0) {
                if (m_TotalShaftNumber > 5) {
                    this.ShowRateMenu(0.1f);
                }
                if (m_TotalShaftNumber == 2) {
                    this.ShowGuideForDailyRewards();
                }

                if (m_TotalShaftNumber == 3) {
                    this.ShowGuideForWatchAds();
                }
            } else if (m_TotalShaftNumber > 1) {
                this.ShowRateMenu(0.1f);
            }
            this.UpdateMaxShaftID(shaftController.m_ShaftNumber);
        }
        // Saves without quit so the new shaft count is stored right away; no reminder is
        // scheduled.
        Backup(quit: false);
    }
    #endregion

    #region Alert
    public delegate void AlertAction(string message);
    public event AlertAction OnAlert;

    public void ShowNoEnoughCash() {
        Alert("no_enough_cash");
    }
    /// <summary>
    /// Nothing happens, not even the sound, unless something listens to OnAlert; the key is
    /// localized before it is passed on.
    /// </summary>
    public void Alert(string key) {
        if (OnAlert != null) {
            String message = LocalizationManager.instance.GetLocalizedValue(key);
            PlayAudioSource(m_AudioAlert);
            OnAlert.Invoke(message);
        }
    }
    #endregion
    /// <summary>
    /// Works out the idle cash a stage earned since its saved quit time and returns the idle
    /// duration. Cash is board factor times stored rate times elapsed seconds, plus any amount set
    /// aside by CancelCollectIdleCashForStage; e.g. factor 1.5, rate 2 and one hour give 10800 plus
    /// the saved amount.
    /// </summary>
    public TimeSpan GetIdleCashForStage(string stageName, out double idleCash) {
        Debug.Log("Boot caculating the idle cash..");
        double idleCashRate = PlayerPrefsExt.For(stageName).GetDouble(Key.IDLECASH, 0);
        // With no positive rate, both cash and duration are zero and any saved amount is not
        // added.
        if (idleCashRate <= 0) {
            idleCash = 0;
            return new TimeSpan();
        }
        DateTime lastTime = DateTime.Parse(PlayerPrefsExt.For(stageName).GetString(Key.QUITTIME));
        TimeSpan timespan = Now().Subtract(lastTime);
        Debug.Log(string.Format("Boot LastTime is {0}, timespan is {1}", lastTime, timespan));
        idleCash = m_IdleCashBoard.Factor * idleCashRate * timespan.TotalSeconds;
        idleCash += PlayerPrefsExt.For(stageName).GetDouble(Key.SAVED_IDLECASH, 0);
        int savedTimespan = PlayerPrefsExt.For(stageName).GetInt(Key.SAVED_TIMESPAN);

        // Seconds set aside earlier are added so the duration covers the uncollected time too.
        return timespan + new TimeSpan(0, 0, savedTimespan);
    }

    /// <summary>
    /// Sets the amount and seconds aside for the stage so the next GetIdleCashForStage adds them; a
    /// null stage means the current one.
    /// </summary>
    public void CancelCollectIdleCashForStage(string stageName, double idleCash, int totalSeconds) {
        if (stageName == null) stageName = m_StageName;
        PlayerPrefsExt.For(stageName).SetDouble(Key.SAVED_IDLECASH, idleCash);
        PlayerPrefsExt.For(stageName).SetInt(Key.SAVED_TIMESPAN, totalSeconds);
    }

    /// <summary>
    /// Marks idle cash as taken: quit time becomes now and the set-aside values are cleared, so
    /// counting starts again from zero.
    /// </summary>
    public void CollectIdleCashForStage(string stageName = null) {
        if (stageName == null) stageName = m_StageName;
        PlayerPrefsExt.For(stageName).SetString(Key.QUITTIME, Now().ToString());
        PlayerPrefsExt.For(stageName).DeleteKey(Key.SAVED_IDLECASH);
        PlayerPrefsExt.For(stageName).DeleteKey(Key.SAVED_TIMESPAN);
        
    }

    /// <summary>
    /// Debug builds only; goes through TotalCash, so the cash factor also applies to the tenfold
    /// gain.
    /// </summary>
    public void TestAddCash() {
        if (Debug.isDebugBuild) {
            TotalCash *= 10;
        }
    }

    /// <summary>
    /// The first cash earned ends guiding mode; the amount then passes through TotalCash and its
    /// factor.
    /// </summary>
    public void AddCash(double cash) {
        if (this.IsGuidingMode()) {
            FinishGuidingMode();
        }
        TotalCash += cash;
    }

    /// <summary>
    /// Guiding mode is per stage and lasts until GUIDEDONE is set for that stage.
    /// </summary>
    public bool IsGuidingMode() {
        return !PlayerPrefsExt.For(Stage).GetBool(Key.GUIDEDONE);
    }

    /// <summary>
    /// Ends the guide for the current stage, starts autowork in the skills manager and turns
    /// scrolling back on.
    /// </summary>
    public void FinishGuidingMode() {
        PlayerPrefsExt.For(Stage).SetBool(Key.GUIDEDONE, true);
        if (m_SkillsManager != null) {
            m_SkillsManager.Autowork();
        }
        m_ScrollView.enabled = true;
    }

    #region Notification
    void CancelAllLocalNotifications() {
        NotificationManager.CancelAll();
    }

    /// <summary>
    /// Replaces any pending reminder with one at the next 12:00 or 18:00 local time, unless
    /// reminders are turned off.
    /// </summary>
    void ScheduleLocalNotification() {
        this.CancelAllLocalNotifications();
        if (PlayerPrefsExt.GetBool(Key.NONOTIFY)) {
            Debug.Log("Notification is disabled!");
            return;
        }
        Debug.Log("Prepareing notification..");
        String title = LocalizationManager.instance.GetLocalizedValue("alert_title");
        String message = LocalizationManager.instance.GetLocalizedValue("alert_body");
        DateTime time = DateTime.Now;
        // Hours 0 to 11 aim at noon today, 12 to 17 at 18:00 today, and later at noon tomorrow;
        // e.g. 11:40 gives 20 minutes and 19:00 gives 17 hours.
        if (DateTime.Now.Hour <= 11) {
            time = new DateTime(time.Year, time.Month, time.Day, 12, 0, 0);
        } else if (DateTime.Now.Hour <= 17) {
            time = new DateTime(time.Year, time.Month, time.Day, 18, 0, 0);
        } else {
            time = new DateTime(time.Year, time.Month, time.Day, 12, 0, 0).AddDays(1);
        }
        TimeSpan diff = time - DateTime.Now;
        NotificationManager.Send(diff, title, message, new Color(1, 0.3f, 0.15f), NotificationIcon.Bell);
    }
    #endregion
    /// <summary>
    /// Cancels reminders, closes menus and clears the static warehouse and elevator controllers
    /// before loading the Loading scene.
    /// </summary>
    public void Reload() {
        this.CancelAllLocalNotifications();
        MenuController.DismissCurrent();
        WareHouseController.Instance = null;
        ElevatorCarController.Instance = null;
        SceneManager.LoadScene("Loading");
    }

    // Audio
    public bool isAudioOn() {
        return !PlayerPrefsExt.GetBool(Key.NOSOUND);
    }

    public void TurnOnAudio(bool on = true) {
        PlayerPrefsExt.SetBool(Key.NOSOUND, !on);
    }

    /**
     * Play audio source.
     */
    public void PlayAudioSource(AudioSource source, float scale = 1.0f, bool loop = false) {
        // Plays only with sound on; while the world map is open only sources in the manager's own
        // mixer group play. With loop set the source plays its own clip, otherwise a one-shot at
        // the given volume scale.
        if (isAudioOn() && source != null) {
            if (!m_WorldMap.activeSelf || source.outputAudioMixerGroup == m_AudioSource.outputAudioMixerGroup) {
                if (!loop) {
                    source.PlayOneShot(source.clip, scale);
                } else {
                    source.Play();
                }
            }
        }
    }
    public void PlayAudioSource(AudioSource source, AudioClip audioClip, float scale = 1.0f) {
        if (isAudioOn() && source != null && audioClip != null) {
            if (!m_WorldMap.activeSelf || source.outputAudioMixerGroup == m_AudioSource.outputAudioMixerGroup) {
                source.PlayOneShot(audioClip, scale);
            }
        }
    }
    /// <summary>
    /// Plays the clip on the manager's own AudioSource.
    /// </summary>
    public void PlayAudioSource(AudioClip audioClip, float scale = 1.0f) {
        PlayAudioSource(m_AudioSource, audioClip, scale);
    }

    public void OnButtonClicked(bool isConfig) {
        if (!isConfig) {
            // Uses the second clip of m_AudioClicked, so the array needs at least two entries;
            // config buttons play nothing.
            PlayAudioSource(m_AudioClicked[1]);
        }
    }

    public void PlayGraceful() {
        // Volume scale 5 is passed to PlayOneShot.
        PlayAudioSource(m_AudioClipGraceful, 5);
    }
    public void PlayUpgradeSuccess() {
        this.PlayAudioSource(m_AudioUpgradeSuccess);
    }

    public bool isMusicOn() {
        return ThemeManager.instance.isMusicOn();
    }

    public void TurnOnMusic(bool on = true) {
        ThemeManager.instance.TurnOnMusic(on);
    }
    public bool isNotificationEnabled() {
        return !PlayerPrefsExt.GetBool(Key.NONOTIFY);
    }
    /// <summary>
    /// Saved at once; disabling also cancels any pending reminder, while enabling schedules nothing
    /// until the next full backup.
    /// </summary>
    public void EnableNotification(bool enable = true) {
        PlayerPrefsExt.SetBool(Key.NONOTIFY, !enable);
        PlayerPrefsExt.Save();
        if (!enable) {
            this.CancelAllLocalNotifications();
        }
    }

    /// <summary>
    /// Sum of shaft levels plus the elevator and warehouse levels when those exist; Backup saves it
    /// as TOTALLEVEL.
    /// </summary>
    public int CalcTotalLevels() {
        int levels = 0;
        foreach (var shaft in m_Shafts) {
            levels += shaft.Model.level;
        }
        if (Elevator.Instance != null) {
            levels += Elevator.Instance.level;
        }
        if (WareHouse.Instance != null) {
            levels += WareHouse.Instance.level;
        }
        return levels;
    }

    public int CalcTotalMiceNumber() {
        int number = 0;
        foreach (var shaft in m_Shafts) {
            number += shaft.Model.number;
        }
        // Without a warehouse instance it still counts one.
        if (WareHouse.Instance != null) {
            number += WareHouse.Instance.number;
        } else {
            number += 1; // Warehouse 
        }
        return number;
    }

    public void DissmissAll() {
        MenuController.DismissCurrent();
    }

    public void DismissTopMenu() {
        MenuController.DismissTopMenu();
    }

    #region NoCheat
    /// <summary>
    /// Drops the time of day, keeping year, month and day.
    /// </summary>
    public DateTime GetDate(DateTime time) {
        return new DateTime(time.Year, time.Month, time.Day);
    }

    /// <summary>
    /// Current time from the unbiased clock, used for quit times and idle cash instead of
    /// DateTime.Now.
    /// </summary>
    public DateTime Now() {
        return m_UnbiasedTime.Now();
    }
    #endregion
    /// <summary>
    /// Highest idle rate seen: the saved high-water mark or the current rate, whichever is larger.
    /// </summary>
    public double GetMaxIdleRate() {
        double maxIdleRate = PlayerPrefsExt.GetDouble(Key.MAXIDLECASH);
        if (maxIdleRate < m_IdleCashRate) {
            maxIdleRate = m_IdleCashRate;
        }
        return maxIdleRate;
    }

    public bool IsWorldMapOpened() {
        return m_WorldMap.activeSelf;
    }

    public int GetLandID() {
        return WorldMap.Load()[m_StageName].locationId;
    }

    public string GetLandName() {
        return WorldMap.Load()[m_StageName].location;
    }

    public int GetStageID() {
        return GetStageID(m_StageName);
    }

    public int GetStageID(string name) {
        return WorldMap.Load()[name].id;
    }

    /// <summary>
    /// Stage IDs 0 to 4 allow 15 shafts, 5 to 9 allow 20, and 10 or more allow 25.
    /// </summary>
    public int GetMaxShaftNumberForStage(int stageId) {
        return stageId < 5 ? 15 : stageId < 10 ? 20 : 25;
    }

    /// <summary>
    /// Numbers shafts across all stages by adding the sizes of every earlier stage. Examples: stage
    /// 2 shaft 4 gives 4 + 2*15 = 34; stage 7 shaft 3 gives 3 + 75 + 2*20 = 118; stage 12 shaft 4
    /// gives 4 + 75 + 100 + 2*25 = 229.
    /// </summary>
    public int GetGlobalShaftID(int stageId, int shaftId) {
        if (stageId < 5) {
            return shaftId + stageId * this.GetMaxShaftNumberForStage(0);
        } else if (stageId < 10) {
            return shaftId + 5 * this.GetMaxShaftNumberForStage(0) + (stageId - 5) * this.GetMaxShaftNumberForStage(5);
        } else {
            return shaftId + 5 * this.GetMaxShaftNumberForStage(0) + 5 * this.GetMaxShaftNumberForStage(5) + (stageId - 10) * this.GetMaxShaftNumberForStage(10);
        }
    }

    /// <summary>
    /// True when shaftId is a multiple of the band's size, 15, 20 or 25; e.g. 15 or 30 for a stage
    /// below 5.
    /// </summary>
    public bool IsMaxShaftID(int stageId, int shaftId) {
        if (stageId < 5) {
            return shaftId % 15 == 0;
        } else if (stageId < 10) {
            return shaftId % 20 == 0;
        } else {
            return shaftId % 25 == 0;
        }
    }

    public int GetGlobalShaftID(int shaftId = 1) {
        return this.GetGlobalShaftID(this.GetStageID(), shaftId);
    }

    /// <summary>
    /// Only a new overall highest global shaft updates MAX_GLOBAL_SHAFTID and CONVERT_RATE.
    /// </summary>
    public void UpdateMaxShaftID(int shaftId) {
        int globalShaftId = this.GetGlobalShaftID(shaftId);
        if (globalShaftId > PlayerPrefsExt.GetInt(Key.MAX_GLOBAL_SHAFTID)) {
            PlayerPrefsExt.SetInt(Key.MAX_GLOBAL_SHAFTID, globalShaftId);

            // The rate uses the next shaft to buy, or the last one when the stage is full: the
            // cash price divided by the super cash price for that index.
            int newShaftIndex = m_TotalShaftNumber == MaxShaftNumber ? MaxShaftNumber : m_TotalShaftNumber + 1;
            double convertRate = Shaft.CashForNewShaft(newShaftIndex) / Shaft.SupercashForNewShaft(newShaftIndex);
            PlayerPrefsExt.SetDouble(Key.CONVERT_RATE, convertRate);
        }
    }

    // Max:   0.5 ~ 0.9
    // Min:   0.06 ~ 0.1
    public float ScrollMax { get { return 0.5f + 0.4f * m_TotalShaftNumber / this.MaxShaftNumber; } }
    /// <summary>
    /// The lower bound falls from 0.1 by 0.04 over 25 shafts, e.g. 10 shafts give 0.084; ScrollMax
    /// rises from 0.5 to 0.9 as the stage fills, e.g. 6 of 15 shafts give 0.66.
    /// </summary>
    public float ScrollMin {
        get { return 0.1f - 0.04f * m_TotalShaftNumber / 25; }
    }

    public void ScrollUp()
    {
        m_ScrollView.verticalNormalizedPosition = ScrollMax;
    }

    public void ScrollDown()
    {
        m_ScrollView.verticalNormalizedPosition = ScrollMin;
    }

    /// <summary>
    /// Moves to the bottom only when the current position is outside the ScrollMin to ScrollMax
    /// range.
    /// </summary>
    public void ScrollDown2() {
        float position = m_ScrollView.verticalNormalizedPosition;
        if (position > ScrollMax || position < ScrollMin) {
            ScrollDown();
        }
    }

    /// <summary>
    /// Activates the app with Facebook, initializing the SDK first when needed and activating from
    /// the init callback.
    /// </summary>
    public void FacebookInit() {
        if (FB.IsInitialized) {
            FB.ActivateApp();
        } else {
            //Handle FB.Init
            FB.Init(delegate() {
                FB.ActivateApp();
            });
        }
    }
    public void FacebookResume() {
        if (FB.IsInitialized) {
            FB.ActivateApp();
        } else {
            //Handle FB.Init
            FB.Init(delegate() {
                FB.ActivateApp();
            });
        }
    }

    public void AppiraterInit() {
    }

    #region Guiding
    void ShowGuideForLuckyWheel2() {
        m_WorldMap.GetComponent<WorldMapController>().ScrollToLeft();
        GuideHelper.instance.Show(new GuideItem(m_CasinoButton));
    }
    /// <summary>
    /// Runs once per hookup: it removes itself, puts the lucky wheel into guiding mode and, after
    /// half a second, scrolls the map and points the guide at the casino button.
    /// </summary>
    void WorldMapButtonOnClick() {
        m_WorldMapButton.onClick.RemoveListener(WorldMapButtonOnClick);
        m_LuckyWheel.m_IsGuidingMode = true;
        Invoke("ShowGuideForLuckyWheel2", 0.5f);
    }

    /// <summary>
    /// Shown only once, since the flag is set as soon as the guide starts; the map button is
    /// revealed and hooked to WorldMapButtonOnClick first.
    /// </summary>
    private void ShowGuideForLuckyWheelInternal() {
        if (!PlayerPrefsExt.GetBool(Key.GUIDE_LUCKY_WHEEL)) {
            m_BottomBar.ShowButton(BottomBarController.BTN_MAP);
            m_WorldMapButton.onClick.AddListener(WorldMapButtonOnClick);
            GuideHelper.instance.Show(new GuideItem(m_WorldMapButton, "guide08", new List<Type> { typeof(WorldMapButton), }));
            PlayerPrefsExt.SetBool(Key.GUIDE_LUCKY_WHEEL, true);
        }
    }

    /// <summary>
    /// Delays the lucky wheel guide by one second through Invoke by name.
    /// </summary>
    public void ShowGuideForLuckyWheel() {
        Invoke("ShowGuideForLuckyWheelInternal", 1.0f);
    }
    /// <summary>
    /// Reveals the daily rewards button and marks its page as guiding, so ClosePopup leaves it
    /// open. It also sets the flag that Start and OnResume check before running daily reward
    /// checks.
    /// </summary>
    public void ShowGuideForDailyRewards() {
        if (!PlayerPrefsExt.GetBool(Key.GUIDE_DAILY_REWARDS)) {
            m_DailyRewardsButton.gameObject.SetActive(true);
            m_DailyRewardsPage.m_IsGuiding = true;
            GuideHelper.instance.Show(new GuideItem(m_DailyRewardsButton, "guide07"));
            PlayerPrefsExt.SetBool(Key.GUIDE_DAILY_REWARDS, true);
        }
    }
    /// <summary>
    /// Reveals the ads button and guides to it once; ResetBottomButtons keeps that button hidden
    /// until this flag is set.
    /// </summary>
    public void ShowGuideForWatchAds() {
        if (!PlayerPrefsExt.GetBool(Key.GUIDE_WATCH_ADS)) {
            m_BottomBar.ShowButton(BottomBarController.BTN_ADS);
            GuideHelper.instance.Show(new GuideItem(m_WatchAdsButton, "guide09"));
            PlayerPrefsExt.SetBool(Key.GUIDE_WATCH_ADS, true);
        }
    }

    private void ShowGuideForNewMapInternal() {
        m_MapUnlockButton.onClick.AddListener(delegate () {
            return;
        });
        GuideHelper.instance.Show(new GuideItem(m_MapUnlockButton));
    }

    void WorldMapButtonOnClick2() {
        m_WorldMapButton.onClick.RemoveListener(WorldMapButtonOnClick2);
        this.Invoke("ShowGuideForNewMapInternal", 0.8f);
    }
    /// <summary>
    /// Once only: reveals the map button, and when it is clicked, removes that handler and after
    /// 0.8 seconds points the guide at the map unlock button.
    /// </summary>
    public void ShowGuideForNewMap() {
        if (!PlayerPrefsExt.GetBool(Key.GUIDE_NEW_BUILDING)) {
            m_BottomBar.ShowButton(BottomBarController.BTN_MAP);
            m_WorldMapButton.onClick.AddListener(WorldMapButtonOnClick2);
            GuideHelper.instance.Show(new GuideItem(m_WorldMapButton, "guide10", new List<Type> { typeof(WorldMapButton), }));
            PlayerPrefsExt.SetBool(Key.GUIDE_NEW_BUILDING, true);
            PlayerPrefs.Save();
        }
    }
    #endregion
    /// <summary>
    /// Records for this stage that boost buttons are shown and activates each registered one.
    /// </summary>
    public void ShowBoostButtons() {
        PlayerPrefsExt.For(m_StageName).SetBool(Key.SHOW_BOOSTBTNS, true);
        foreach (GameObject boostButton in m_BoostButtons) {
            boostButton.SetActive(true);
        }
    }

    /// <summary>
    /// Skill, IAP and store buttons stay hidden until the learn-skills guide has run, the ads
    /// button until the watch-ads guide, and the map button until the lucky wheel guide.
    /// </summary>
    private void ResetBottomButtons() {
        if (!PlayerPrefsExt.GetBool(Key.GUIDE_LEARN_SKILLS)) {
            m_BottomBar.HideButton(BottomBarController.BTN_SKILL);
            m_BottomBar.HideButton(BottomBarController.BTN_IAP);
            m_BottomBar.HideButton(BottomBarController.BTN_STORE);
        }
        if (!PlayerPrefsExt.GetBool(Key.GUIDE_WATCH_ADS)) {
            m_BottomBar.HideButton(BottomBarController.BTN_ADS);
        }
        if (!PlayerPrefsExt.GetBool(Key.GUIDE_LUCKY_WHEEL)) {
            m_BottomBar.HideButton(BottomBarController.BTN_MAP);
        }
    }

    public void OnMenuShow() {
        PlayAudioSource(m_AudioShowMenu, 3.0f);
    }

    /// <summary>
    /// Closes open menus before showing the map, so the map and a menu are not both up.
    /// </summary>
    public void OpenWorldMap() {
        DissmissAll();
        m_WorldMap.SetActive(true);
        PlayGraceful();
    }

    /// <summary>
    /// Stops asking once GOOD_RATE_COUNT reaches 2. Each call marks a significant event and shows
    /// the rating menu when a draw from 0 to 1 is at or below probability, so 0.1 gives about one
    /// in ten.
    /// </summary>
    public void ShowRateMenu(float probability = 0.1f) {
        int count = PlayerPrefsExt.GetInt(Key.GOOD_RATE_COUNT);
        if (count >= 2) {
            return;
        }
        PlayerPrefsExt.SetBool(Key.DID_SIGNIFICANT_EVENT, true);
        float randomKey = UnityEngine.Random.Range(0.0f, 1.0f);
        if (randomKey <= probability) {
            StarsMenuController.instance.Show();
        }
    }
    #region Cash
    public delegate void CashChangedAction();
    public event CashChangedAction OnCashChanged;

    /// <summary>
    /// Multiplier on cash gains: the cash board factor, plus WatchAdsPromoteRate - 1 while a
    /// watch-ads boost exists and skills are loaded; e.g. factor 2 and rate 1.5 give 2.5.
    /// </summary>
    public float m_CashIncFactor { get {
            Increasement increasement = GetWatchAdsCashIncreasement();
            if (increasement == null || m_SkillsManager == null) {
                return m_CashBoard.Factor;
            }
            return m_CashBoard.Factor + m_SkillsManager.WatchAdsPromoteRate - 1;
    } }
    public float m_IdleCashIncFactor { get {
            return m_IdleCashBoard.Factor;
    } }

    [HideInInspector]
    public double TotalCash {
        get {
            return m_TotalCash;
        }
        // Only gains are scaled: with factor 2, setting 150 from 100 adds 2 * 50 and leaves 200.
        // Spending or equal values are stored as given, and listeners are told in every case.
        set {
            if (value > m_TotalCash) {
                m_TotalCash += m_CashIncFactor * (value - m_TotalCash);
            } else {
                m_TotalCash = value;
            }
            if (OnCashChanged != null) {
                OnCashChanged.Invoke();
            }
        }
    }
    [HideInInspector]
    public int TotalSuperCash {
        get {
            return m_TotalSuperCash;
        }
        set {
            m_TotalSuperCash = value;
            if (OnCashChanged != null) {
                OnCashChanged.Invoke();
            }
        }
    }

    public void SetCashIncFactor(float factor, int time) {
        m_CashBoard.AddIncreasement(factor, time);
    }

    public void RemoveCashIncFactor(bool isStatue = false) {
        m_CashBoard.RemoveIncreasement(isStatue);
    }

    public void SetIdleCashIncFactor(float factor, int time) {
        m_IdleCashBoard.AddIncreasement(factor, time);
    }

    public void RemoveIdleCashIncFactor() {
        m_IdleCashBoard.RemoveIncreasement();
    }

    /// <summary>
    /// long.MaxValue as the duration makes the boost effectively permanent.
    /// </summary>
    public void SetIdleCashIncFactorForever(float factor) {
        m_IdleCashBoard.AddIncreasement(factor, long.MaxValue);
    }

    public void SetCashIncFactorForever(float factor) {
        m_CashBoard.AddIncreasement(factor, long.MaxValue);
    }

    public void TestCashIncFactor(float factor) {
        SetCashIncFactor(factor, 120);
    }

    public void AddSuperCash(int supercash) {
        this.TotalSuperCash += supercash;
    }

    /// <summary>
    /// Adds cash without the cash factor, unlike TotalCash and AddCash.
    /// </summary>
    public void AddCashWithoutInc(double cash) {
        this.m_TotalCash += cash;
        if (OnCashChanged != null) {
            OnCashChanged.Invoke();
        }
    }

    // Show/Hide.
    public void ShowIncreaseMenu() {
        IncreaseMenu.Create(m_CashBoard.m_Increasements, m_IdleCashBoard.m_Increasements).Show();
    }

    /// <summary>
    /// Added as a temporary boost on the cash board; m_CashIncFactor looks for it through
    /// GetWatchAdsCashIncreasement.
    /// </summary>
    public void SetWatchAdsCashIncreasement(float factor, long time) {
        m_CashBoard.AddIncreasement(factor, time, temp: true);
    }

    public Increasement GetWatchAdsCashIncreasement() {
        return m_CashBoard.WatchAdsIncreasement;
    }

    /// <summary>
    /// First idle boost that is not forever, or null when every boost is forever or there is none.
    /// </summary>
    public Increasement GetIdleCashIncreasement() {
        List<Increasement> increasements = m_IdleCashBoard.GetAllIncreasements;
        foreach (var increasement in increasements) {
            if (!increasement.Forever)
                return increasement;
        }
        return null;
    }
    #endregion
    /// <summary>
    /// Called by name every second through InvokeRepeating in Start, so it must keep its name; each
    /// call advances both boards by one second.
    /// </summary>
    protected void FreshCountingDownTimer() {
        m_IdleCashBoard.UpdateForSeconds(1);
        m_CashBoard.UpdateForSeconds(1);
    }

    /// <summary>
    /// Diamonds times the CONVERT_RATE stored by UpdateMaxShaftID.
    /// </summary>
    public double ConvertDiamondsToCash(int diamonds) {

        double convertRate = PlayerPrefsExt.GetDouble(Key.CONVERT_RATE);
        return diamonds * convertRate;
    }
}
