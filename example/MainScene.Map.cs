using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>MainScene's objects; the world map with its stages, land locks, side panel and layers, and the wiring between the parts.</summary>
partial class MainSceneParts
{
    GameObject m_WorldMap;
    WorldMapController m_MapController;
    Image m_MapCashIcon, m_MapDiamondIcon;
    Button m_CasinoButton, m_MapUnlockButton, m_LabCashButton;
    LuckyWheelController m_LuckyWheel;
    LaboratoryController m_Laboratory;

    /// <summary>Where a stage stands on the map, from the left end of the map's content.</summary>
    public static Vector2 StagePosition(int id) { return new Vector2(5 + 2.6f * id, id % 2 == 0 ? -1 : 1); }

    public void BuildWorldMap()
    {
        m_WorldMap = Go("WorldMap", null);
        m_WorldMap.AddComponent<Canvas>();
        Transform map = m_WorldMap.transform;
        GameObject top = Go("TopPanel", map, 0, 8.4f);
        m_MapCashIcon = Add<Image>("CashIcon", top.transform);
        m_MapDiamondIcon = Add<Image>("DiamondIcon", top.transform);
        Text("SuperCashBoard", top.transform, "", 3.5f, 0).gameObject.AddComponent<SuperCashBoard>();
        Button close = Button("Close", map, "", 4.5f, 8.4f);

        GameObject view = Go("ScrollView", map);
        ((RectTransform)view.transform).sizeDelta = new Vector2(10.8f, 19.2f);
        var content = (RectTransform)Go("Content", view.transform, -5.4f, 0).transform;
        content.sizeDelta = new Vector2(45, 19.2f);
        content.pivot = new Vector2(0, 0.5f);
        var scroll = Add<ScalableScrollRect>(view, "m_Vertical", false, "m_Content", content);

        m_CasinoButton = Button("CasinoButton", content, "", 2, 0);
        for (int id = 0; id < WorldMap.Count; id++) Stage(id, content);
        GameObject waves = Go("Waves", content, 22, -7);
        waves.AddComponent<WaveMoving>();
        Add<SpriteRenderer>("Wave", waves.transform).gameObject.AddComponent<Animator>();
        waves.transform.GetChild(0).gameObject.AddComponent<WaveController>();
        LandLock("CityLock", content, 5, "alert_unlock_city_land");
        LandLock("FutureLock", content, 10, "alert_unlock_future_land");

        SidePanel side = SidePanel(map, content);
        m_MapController = Add<WorldMapController>(m_WorldMap, "m_Close", close, "m_SidePanel", side, "m_MainTopPanel", m_TopPanel, "m_ScrollRect", scroll);
        m_WorldMap.AddComponent<MapTouchEventMonitor>();
        LuckyWheel(map, close);
        Laboratory(map);
    }

    void Stage(int id, Transform content)
    {
        Vector2 at = StagePosition(id);
        GameObject stage = Go(WorldMap.Name(id), content, at.x, at.y);
        stage.AddComponent<SpriteRenderer>();
        stage.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(1, 1), new Vector2(-1, 1) };
        stage.AddComponent<TouchProxy>();
        Button unlock = Button("Lock", stage.transform, "");
        if (id == 1) m_MapUnlockButton = unlock;
        foreach (string name in new[] { "Unknown", "Switch", "Statue" }) Add<Image>(name, stage.transform);
        Text("Text", Add<Image>("Cash", stage.transform).transform);
        Go("Outline", stage.transform);
        Add<MapMinesController>(stage, "m_StageID", id, "m_Canvas", m_WorldMap);
    }

    void LandLock(string name, Transform content, int firstStage, string alert)
    {
        Vector2 at = StagePosition(firstStage + 2);
        Button button = Button(name, content, null, at.x, 0);
        Text("Text", Go("Price", button.transform).transform);
        Add<LandLockButton>(button.gameObject, "m_FirstStageID", firstStage, "m_AlertMsgID", alert, "m_Canvas", m_WorldMap.GetComponent<Canvas>());
    }

    SidePanel SidePanel(Transform map, Transform content)
    {
        GameObject panel = Go("SidePanel", map, 7.4f, 0);
        ((RectTransform)panel.transform).sizeDelta = new Vector2(4, 12);
        GameObject mask = Go("Mask", panel.transform);
        var side = Add<SidePanel>(panel, "m_TriggerButton", Button("Trigger", panel.transform, "", -2.4f, 0),
            "m_CloseButton", Button("Close", panel.transform, ""), "m_Map", content, "m_Mask", mask);
        GameObject bar = Go("Sidebar", panel.transform);
        GameObject list = Go("List", bar.transform);
        var total = Add<SidebarTotalCash>("Total", list.transform);
        total.m_TotalCash = Text("Cash", total.transform);
        SidebarItemController[] items = Many(WorldMap.Count, id =>
        {
            GameObject row = Go(WorldMap.Name(id), list.transform);
            Text status = Text("Status", row.transform);
            Add<Unity.LocalizedText>(status.gameObject, "key", "idle_income");
            Image coin = Add<Image>("Coin", row.transform);
            Text("Cash", coin.transform);
            return Add<SidebarItemController>(row, "m_StageID", id, "m_Current", Text("Current", row.transform, "◀"), "m_Status", status, "m_Coin", coin, "m_Sum", total);
        });
        Button collect = Button("CollectX2", bar.transform, "");
        var collectVideo = collect.gameObject.AddComponent<RewardedVideoButton>();
        OnClick(collect, collectVideo, "ShowRewardedViedo");
        Button boost = Button("Boost", bar.transform, "");
        bar.AddComponent<VerticalLayoutGroup>();
        Add<SidebarController>(bar, "m_SidePanel", side, "m_CollectX2", Add<CollectButton>(collect.gameObject, "m_EndMark", m_MapCashIcon.transform),
            "m_BoostButton", boost.gameObject.AddComponent<RewardedVideoButton>(), "m_Items", items, "m_ScorllView", list.AddComponent<LayoutElement>());
        return side;
    }

    void LuckyWheel(Transform map, Button close)
    {
        GameObject wheel = Go("LuckyWheel", map, active: false);
        Transform t = wheel.transform;
        wheel.AddComponent<AudioSource>();
        GameObject dial = Go("Dial", t);
        dial.AddComponent<Rigidbody2D>().isKinematic = true;
        GameObject[] trophies = Many(10, i =>
        {
            Transform prize = Text("Prize" + i, dial.transform).transform;
            prize.localRotation = Quaternion.Euler(0, 0, 36 * i + 18);
            GameObject trophy = Add<Image>("Trophy", prize).gameObject;
            trophy.AddComponent<KeepRotation>();
            return trophy;
        });
        Button spin = Button("Spin", t, "");
        spin.gameObject.AddComponent<CollectButton>();
        m_LuckyWheel = Add<LuckyWheelController>(wheel, "m_WorldMap", m_MapController, "m_Button", spin, "m_PriceLabel", Text("Price", t),
            "m_ButtonIcon", Add<Image>("PriceIcon", t), "m_RemainTimesLabel", Text("RemainTimes", t),
            "m_CashIcon", m_MapCashIcon.gameObject, "m_SuperCashIcon", m_MapDiamondIcon.gameObject, "m_Trophies", trophies,
            "m_Background", Add<Image>("Background", t), "m_DialPanel", dial.AddComponent<SpriteRenderer>(), "m_Title", Text("Title", t),
            "m_IAPMenu", m_IAPMenu, "m_AdsMenu", m_WheelAdsMenu, "m_CloseButton", close, "m_AudioClips", new AudioClip[2]);
        OnClick(m_CasinoButton, m_LuckyWheel, "Show", false);
    }

    void Laboratory(Transform map)
    {
        GameObject lab = Go("Laboratory", map, active: false);
        Transform t = lab.transform;
        lab.AddComponent<Animator>();
        SkillButton[] Skills(string land) => Many(5, i =>
        {
            Button b = Button(land + (i + 1), t, "");
            b.gameObject.AddComponent<Animator>();
            return b.gameObject.AddComponent<SkillButton>();
        });
        m_LabCashButton = Button("CashButton", t);
        Button supercash = Button("SupercashButton", t);
        m_Laboratory = Add<LaboratoryController>(lab, "m_WorldMap", m_MapController,
            "m_CountrySkills", Skills("Country"), "m_CitySkills", Skills("City"), "m_FutureSkills", Skills("Future"),
            "m_CashButton", m_LabCashButton, "m_SupercashButton", supercash,
            "m_CashAmount", Text("CashAmount", m_LabCashButton.transform), "m_SupercashAmount", Text("SupercashAmount", supercash.transform),
            "m_Icon", Add<Image>("Icon", t), "m_Description", Text("Description", t), "m_Default", Text("Default", t),
            "m_Animator", lab.GetComponent<Animator>());
        OnClick(m_LabButton, m_Laboratory, "Show", false);
    }

    public void Wire()
    {
        Set(m_GameManager, "m_ShaftHeight", Scenes.ShaftHeight, "m_ShaftPrefab", m_ShaftPrefab, "m_ExtentPoint", m_ExtentPoint,
            "m_FirstShaft", m_FirstShaft, "m_Midground", m_Midground, "m_WorldMap", m_WorldMap, "m_CollectMenu", m_CollectMenu,
            "m_DailyRewardsPage", m_DailyRewards, "m_DailyRewardsButton", m_DailyRewardsButton, "m_NewShaftButton", m_NewShaftButton,
            "m_WorldMapButton", m_MapButton, "m_CasinoButton", m_CasinoButton, "m_LuckyWheel", m_LuckyWheel,
            "m_WatchAdsButton", m_WatchAdsButton, "m_MapUnlockButton", m_MapUnlockButton, "m_BottomBar", m_BottomBar,
            "m_AudioClicked", new AudioClip[2], "m_ScrollView", m_ScrollView, "m_CashBoard", m_CashBoard, "m_IdleCashBoard", m_IdleCashBoard);
        Set(m_Effection, "m_TopCashIcons", new[] { m_CashIcon.gameObject, m_MapCashIcon.gameObject },
            "m_TopDiamondIcons", new[] { m_DiamondIcon.gameObject, m_MapDiamondIcon.gameObject });
        Set(m_IAPMenu, "m_IconDiamondInMapView", m_MapDiamondIcon.transform);
        Add<MapTouchEventMask>(m_Mask, "m_EventMonitor", m_WorldMap.GetComponent<MapTouchEventMonitor>());
        WireBottomBar();
    }
}
