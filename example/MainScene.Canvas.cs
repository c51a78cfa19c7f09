using System.Linq;
using TEST;
using Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using static Build;

/// <summary>MainScene's objects; the screen's canvas: boards, buttons and menus.</summary>
partial class MainSceneParts
{
    Transform m_Canvas;
    GameObject m_TopPanel, m_Mask, m_ConfigMenu;
    CashBoard m_CashBoard;
    IdleCashBoard m_IdleCashBoard;
    Image m_CashIcon, m_DiamondIcon;
    Button m_DailyRewardsButton, m_WatchAdsButton, m_MapButton, m_LabButton;
    Button[] m_BottomButtons;
    BottomBarController m_BottomBar;
    CollectMenuController m_CollectMenu;
    MenuController m_SkillMenu, m_ShopMenu, m_LanguageMenu;
    IAPMenu m_IAPMenu;
    StatueMenuController m_StatueMenu;
    StatisticsMenu m_StatisticsMenu;
    WatchAdsMenuController m_WatchAdsMenu;
    WheelAdsMenuController m_WheelAdsMenu;
    DailyRewards m_DailyRewards;
    EffectionManager m_Effection;
    ButtonSkill m_ButtonSkill;

    public void BuildCanvas()
    {
        m_Canvas = Go("Canvas", null).transform;
        m_Canvas.gameObject.AddComponent<Canvas>();
        TopPanel();
        m_Mask = Button("Mask", m_Canvas, m_GameManager, "DissmissAll").gameObject;
        m_Mask.SetActive(false);
        BoostMenus();
        m_CollectMenu = CollectMenu();
        IncreaseMenu();
        m_WatchAdsMenu = WatchAdsMenu();
        m_SkillMenu = SkillMenu();
        m_ShopMenu = ShopMenu();
        PurchaseConfirmDialog();
        m_IAPMenu = IAPMenu();
        m_StatueMenu = StatueMenu();
        m_StatisticsMenu = StatisticsMenu();
        m_LanguageMenu = LanguageMenu();
        StarsMenu();
        m_WheelAdsMenu = WheelAdsMenu();
        CashLessDialog();
        m_DailyRewards = DailyRewards();
        m_ConfigMenu = ConfigMenu();
        Guide();
        GameObject alert = Go("AlertMessage", m_Canvas, 0, 2);
        alert.AddComponent<Animator>();
        Text("Message", alert.transform);
        alert.AddComponent<AlertMessage>();
        m_Effection = Add<EffectionManager>("EffectionManager", m_Canvas, "m_AudioClips", new AudioClip[2]);
        GameObject click = Go("ClickEffect", m_Canvas);
        click.AddComponent<Animator>();
        click.AddComponent<ClickEffect>();
    }

    T Board<T>(string name, Transform parent, float y) where T : AbstractCashBoard
    {
        Text board = Text(name, parent, "", -1, y);
        Text factor = Text("Factor", board.transform, "", 2.5f, 0);
        factor.gameObject.AddComponent<Animator>();
        Add<Button>(factor.gameObject);
        OnClick(factor.GetComponent<Button>(), m_GameManager, "ShowIncreaseMenu");
        return Add<T>(board.gameObject, "m_IncreaseFactor", factor, "m_CountingDownTimer", Text("Timer", board.transform, "", 4, 0));
    }

    void TopPanel()
    {
        m_TopPanel = Go("TopPanel", m_Canvas, 0, 8.4f);
        // The tower's touches: the panel is off while the world map shows, whose MapTouchEventMonitor takes the stages' touches.
        m_TopPanel.AddComponent<TouchEventMonitor>();
        Transform top = m_TopPanel.transform;
        m_CashBoard = Board<CashBoard>("CashBoard", top, 0.4f);
        m_IdleCashBoard = Board<IdleCashBoard>("IdleCashBoard", top, -0.4f);
        Text("SuperCashBoard", top, "", 3.5f, 0.4f).gameObject.AddComponent<SuperCashBoard>();
        m_CashIcon = Add<Image>("CashIcon", top, "m_Color", Color.white);
        m_CashIcon.transform.localPosition = new Vector3(-3.5f, 0.4f, 0);
        m_DiamondIcon = Add<Image>("DiamondIcon", top);
        m_DiamondIcon.transform.localPosition = new Vector3(2.5f, 0.4f, 0);
        m_DailyRewardsButton = Button("DailyRewardsButton", top, "", -4, -1.2f);
        m_DailyRewardsButton.gameObject.SetActive(false);
        Button("TestPlusButton", top, "+", 4, -1.2f).gameObject.AddComponent<TestPlusButton>();
        m_DailyRewardsButton.gameObject.AddComponent<ShineEffect>();
        Button("ScrollUpButton", top, m_GameManager, "ScrollUp").transform.localPosition = new Vector3(4.5f, -2.5f, 0);
        Button("ScrollDownButton", m_Canvas, m_GameManager, "ScrollDown").transform.localPosition = new Vector3(4.5f, -7.2f, 0);
    }

    /// <summary>
    /// The bottom bar is made before GameManager: GameManager.Start hides the buttons not yet guided to, and
    /// ButtonSkill and WorldMapButton listen for the cash that brings their guide in their own Start.
    /// </summary>
    public void BuildBottomBar()
    {
        GameObject bar = Go("BottomBar", null, 0, -8.6f);
        string[] names = { "IAPButton", "StoreButton", "WatchAdsButton", "SkillButton", "WorldMapButton", "SettingsButton" };
        Button[] buttons = m_BottomButtons = Many(names.Length, i => Button(names[i], bar.transform, null, -4.5f + 1.8f * i, 0));
        m_WatchAdsButton = buttons[2];
        Add<WatchAdsButtonController>(m_WatchAdsButton.gameObject, "m_Text", Text("Text", m_WatchAdsButton.transform), "m_Icon", Add<Image>("Icon", m_WatchAdsButton.transform));
        m_ButtonSkill = buttons[3].gameObject.AddComponent<ButtonSkill>();
        m_MapButton = buttons[4];
        m_MapButton.gameObject.AddComponent<WorldMapButton>();
        m_BottomBar = Add<BottomBarController>(bar, "m_Buttons", buttons.Take(5).Select(b => b.gameObject).ToArray());
    }

    void WireBottomBar()
    {
        OnClick(m_BottomButtons[0], m_IAPMenu, "Show");
        OnClick(m_BottomButtons[1], m_ShopMenu, "Show");
        OnClick(m_WatchAdsButton, m_WatchAdsMenu, "Show");
        OnClick(m_MapButton, m_GameManager, "OpenWorldMap");
        OnClick(m_BottomButtons[5], m_ConfigMenu, "SetActive", true);
        Set(m_ButtonSkill, "m_SkillMenu", m_SkillMenu, "m_LearningButton", m_LabButton, "m_BoostButton", m_LabCashButton);
    }

    void BoostMenus()
    {
        ElevatorBoostMenu elevator = BoostMenu<ElevatorBoostMenu>("ElevatorBoostMenu", "title_elevator_boost", "Transport", "Load", "LoadingSpeed", "MovingSpeed");
        WareHouseBoostMenu warehouse = BoostMenu<WareHouseBoostMenu>("WareHouseBoostMenu", "title_warehouse_boost", "Transport", "Carriers", "Load", "LoadingSpeed", "MovingSpeed");
        BoostMenu<ShaftBoostMenu>("ShaftBoostMenu", "title_shaft_boost", "Production", "Miners", "Load", "Speed");
        m_ElevatorLevel.m_BoostMenu = elevator;
        m_WareHouseLevel.m_BoostMenu = warehouse;
    }

    T BoostMenu<T>(string name, string titleKey, params string[] items) where T : BoostMenuController
    {
        T menu = Menu<T>(name, m_Canvas, m_Mask, false);
        Transform t = menu.transform;
        menu.gameObject.AddComponent<AudioSource>();
        Slider progress = Add<Slider>("ProgressBar", t);
        Slider slider = Add<Slider>("Switch", t);
        slider.gameObject.AddComponent<CustomSlider>();
        Button reward = Button("Reward", t);
        Add<CollectButton>(reward.gameObject, "m_IsCoin", false, "m_EndMark", m_DiamondIcon.transform);
        Set(menu, "m_Title", Text("Title", t), "m_TitleKey", titleKey, "m_CashForBoost", Text("CashForBoost", t),
            "m_BoostButton", Button("BoostButton", t, ""), "m_ProgressBar", progress, "m_Switch", slider,
            "m_RewardDiamonds", Text("RewardDiamonds", t), "m_ProgressBrief", Text("ProgressBrief", t),
            "m_Items", items.Select(item =>
            {
                Transform row = Go(item, t).transform;
                return Add<BoostItemController>(row.gameObject, "m_Icon", Add<Image>("Icon", row), "m_Brief", Text("Brief", row),
                    "m_Current", Text("Current", row), "m_Addition", Text("Addition", row));
            }).ToArray());
        return menu;
    }

    CollectMenuController CollectMenu()
    {
        var menu = Menu<CollectMenuController>("CollectMenu", m_Canvas, m_Mask);
        Transform t = menu.transform;
        menu.m_Cash = Text("Cash", t);
        menu.m_Date = Text("Date", t);
        menu.m_Collect = Add<CollectButton>(Button("Collect", t, "").gameObject, "m_EndMark", m_CashIcon.transform);
        Button x2 = Button("CollectX2", t, "");
        menu.m_CollectX2 = Add<CollectButton>(x2.gameObject, "m_EndMark", m_CashIcon.transform);
        OnClick(x2, x2.gameObject.AddComponent<RewardedVideoButton>(), "ShowRewardedViedo");
        return menu;
    }

    void IncreaseMenu()
    {
        GameObject title = Go("IncreaseTitle", m_Prefabs);
        Text("Text", title.transform);
        GameObject item = Go("IncreaseItem", m_Prefabs);
        Add<IncreaseItem>(item, "m_TextTimer", Text("Timer", item.transform), "m_TextID", Text("ID", item.transform), "m_TextFactor", Text("Factor", item.transform));
        var menu = Menu<IncreaseMenu>("IncreaseMenu", m_Canvas, m_Mask);
        Set(menu, "m_Content", Go("Content", menu.transform).transform, "m_Title", title, "m_Item", item);
    }

    WatchAdsMenuController WatchAdsMenu()
    {
        var menu = Menu<WatchAdsMenuController>("WatchAdsMenu", m_Canvas, m_Mask, false);
        Transform t = menu.transform;
        Button watch = Button("Watch", t, "");
        Add<LocalizedText>(watch.transform.GetChild(0).gameObject, "key", "watch_ads_button");
        watch.gameObject.AddComponent<RewardedVideoButton>();
        Set(menu, "m_Info", Text("Info", t), "m_RemainTimeText", Text("RemainTime", t), "m_ProgressBar", Add<Slider>("ProgressBar", t));
        return menu;
    }

    MenuController SkillMenu()
    {
        var menu = Menu<MenuController>("SkillMenu", m_Canvas, m_Mask);
        for (int i = 0; i < 5; i++)
        {
            GameObject row = Go("Skill" + i, menu.transform, 0, 3 - 1.5f * i);
            Add<BaseSkillItem>(row, "m_Id", i, "m_Title", Text("Title", row.transform), "m_Brief", Text("Brief", row.transform),
                "m_Button", Button("Button", row.transform, ""), "m_ButtonSkins", new Sprite[3]);
        }
        m_LabButton = Button("LabButton", menu.transform, "");
        return menu;
    }

    MenuController ShopMenu()
    {
        var menu = Menu<MenuController>("ShopMenu", m_Canvas, m_Mask);
        foreach (int price in new[] { 10, 50, 200 })
        {
            GameObject good = Go("Cash" + price, menu.transform);
            Button buy = Button("Buy", good.transform, "");
            Add<CollectButton>(buy.gameObject, "m_EndMark", m_CashIcon.transform);
            Add<GoodForCash>(good, "m_GoodIcon", Add<Image>("Icon", good.transform), "m_Price", price, "m_Text", Text("Cash", good.transform));
        }
        foreach (int[] investment in new[] { new[] { 2, 1, 20 }, new[] { 3, 4, 80 } })
        {
            GameObject good = Go("Income" + investment[0] + "x" + investment[1] + "h", menu.transform);
            Button("Buy", good.transform, "");
            Add<GoodForInvestment>(good, "m_GoodIcon", Add<Image>("Icon", good.transform), "m_Price", investment[2],
                "m_CashIncFactor", (float)investment[0], "m_CashIncDurationInHours", investment[1],
                "m_TextForIncFactor", Text("Factor", good.transform), "m_TextForDuration", Text("Duration", good.transform));
        }
        return menu;
    }

    void PurchaseConfirmDialog()
    {
        var dialog = Menu<PurchaseConfirmDialog>("PurchaseConfirmDialog", m_Canvas, m_Mask);
        Transform t = dialog.transform;
        Set(dialog, "m_GoodIcon", Add<Image>("Icon", t), "m_Price", Text("Price", t), "m_GoodBrief", Text("Brief", t), "m_ComfirmButton", Button("Confirm", t, ""));
    }

    IAPMenu IAPMenu()
    {
        var menu = Menu<IAPMenu>("IAPMenu", m_Canvas, m_Mask, true, "m_IconDiamond", m_DiamondIcon.transform);
        foreach (int diamonds in new[] { 100, 500, 1200 })
        {
            GameObject item = Go("Diamonds" + diamonds, menu.transform);
            Button buy = Button("Buy", item.transform, "");
            buy.gameObject.AddComponent<CollectButton>();
            Add<IAPButton>(buy.gameObject, "productId", "diamonds_" + diamonds);
            Add<ProductItem>(item, "m_NumberDiamonds", diamonds);
        }
        GameObject special = Go("IncomeX2Forever", menu.transform);
        Add<IAPButton>(Button("Buy", special.transform, "").gameObject, "productId", "income_x2_forever");
        Button bought = Button("Bought", special.transform, "");
        bought.gameObject.SetActive(false);
        Add<SpecialProductItem>(special, "m_HiddenButton", bought);
        return menu;
    }

    StatueItem StatueItem(string name, Transform parent, bool current)
    {
        GameObject item = Go(name, parent);
        var statue = Add<StatueItem>(item);
        statue.m_Icon = Add<Image>("Icon", item.transform);
        statue.m_CashUp = Text("CashUp", item.transform);
        if (current)
        {
            statue.m_ButtonUnuse = Button("Unuse", item.transform, "");
            return statue;
        }
        statue.m_Price = Text("Price", item.transform);
        statue.m_ButtonBuild = Button("Build", item.transform, "");
        statue.m_ButtonUse = Button("Use", item.transform, "");
        return statue;
    }

    StatueMenuController StatueMenu()
    {
        GameObject prefab = Go("Statue", m_Prefabs);
        prefab.AddComponent<Animator>();
        prefab.AddComponent<AudioSource>();
        prefab.AddComponent<Rigidbody2D>().isKinematic = true;
        Box(prefab, 1, 1, false);
        prefab.AddComponent<StatueController>();
        var menu = Menu<StatueMenuController>("StatueMenu", m_Canvas, m_Mask, false);
        menu.gameObject.AddComponent<AudioSource>();
        menu.m_Current = StatueItem("Current", menu.transform, true);
        menu.m_Items = Many(4, i => StatueItem("Statue" + (i + 1), menu.transform, false));
        menu.m_ButtonBuild = m_StatueButton;
        menu.m_ButtonConfig = m_StatueConfigButton;
        menu.m_StatueSpawnPoint = m_StatueSpawnPoint;
        menu.m_StatuePrefab = prefab;
        OnClick(m_StatueButton, menu, "Show");
        OnClick(m_StatueConfigButton, menu, "Show");
        return menu;
    }

    StatisticsMenu StatisticsMenu()
    {
        GameObject item = Go("StatisticsItem", m_Prefabs);
        Add<StatisticsItem>(item, "m_Title", Text("Title", item.transform), "m_Icon", Add<Image>("Icon", item.transform),
            "m_Data", new[] { "IdleCash", "Floors", "Workers", "Levels" }.Select(n => Text(n, item.transform)).ToArray());
        var menu = Menu<StatisticsMenu>("StatisticsMenu", m_Canvas, m_Mask);
        Set(menu, "m_Content", Go("Content", menu.transform).transform, "m_ItemPrefab", item.GetComponent<StatisticsItem>());
        return menu;
    }

    MenuController LanguageMenu()
    {
        var menu = Menu<MenuController>("LanguageMenu", m_Canvas, m_Mask);
        var dialog = Menu<ConfirmDialog>("ConfirmDialog", m_Canvas, m_Mask, true, "m_StackStyle", true);
        Transform d = dialog.transform;
        Set(dialog, "m_SubmitButton", Button("Submit", d, ""), "m_CancelButton", Button("Cancel", d, ""), "m_AlertMessage", Text("Message", d));
        foreach (string locale in new[] { "en", "zh", "ja" })
        {
            GameObject selector = Go(locale, menu.transform);
            Add<LanguageSelector>(selector, "m_Locale", locale, "m_Dialog", dialog,
                "m_SelectButton", Button("Select", selector.transform, dialog, "Show"), "m_SelectedButton", Button("Selected", selector.transform));
        }
        return menu;
    }

    void StarsMenu()
    {
        var menu = Menu<StarsMenuController>("StarsMenu", m_Canvas, m_Mask);
        Transform t = menu.transform;
        Set(menu, "m_Text", Text("Message", t), "m_Stars", Many(5, i => Add<Toggle>("Star" + (i + 1), t)),
            "m_Submit", Button("Submit", t, ""), "m_Cancel", Button("Cancel", t, ""));
    }

    WheelAdsMenuController WheelAdsMenu()
    {
        // A mask of its own, that does not dismiss it: the prize is paid only by its Close or x2 button.
        GameObject mask = Add<Image>(Go("WheelAdsMask", m_Canvas, active: false)).gameObject;
        var menu = Menu<WheelAdsMenuController>("WheelAdsMenu", m_Canvas, mask);
        Transform t = menu.transform;
        Image[] icons = Many(2, i => Add<Image>(i == 0 ? "Prize" : "PrizeX2", t));
        foreach (Image icon in icons) Text("Text", icon.transform);
        Button watch = Button("WatchX2", t, "");
        var video = watch.gameObject.AddComponent<RewardedVideoButton>();
        OnClick(watch, video, "ShowRewardedViedo");
        Set(menu, "m_IconSkins", new Sprite[2], "m_Icons", icons, "m_Button", video);
        return menu;
    }

    void CashLessDialog()
    {
        var dialog = Menu<CashLessDialog>("CashLessDialog", m_Canvas, m_Mask, false);
        Transform t = dialog.transform;
        Set(dialog, "m_Title", Text("Title", t), "m_Message", Text("Message", t), "m_Button", Button("Buy", t, ""),
            "m_StoreMenu", m_ShopMenu, "m_PurchaseMenu", m_IAPMenu);
    }

    DailyRewards DailyRewards()
    {
        GameObject page = Go("DailyRewards", m_Canvas, active: false);
        page.AddComponent<AudioSource>();
        GameObject[] days = Many(7, i =>
        {
            GameObject day = Go("Day" + (i + 1), page.transform);
            Text("Cash", day.transform);
            Go("Mask", day.transform);
            Go("outline", day.transform);
            return day;
        });
        Button collect = Button("Collect", page.transform, "");
        Add<CollectButton>(collect.gameObject, "m_IsCoin", false, "m_EndMark", m_DiamondIcon.transform);
        OnClick(Button("Close", page.transform), page, "SetActive", false);
        return Add<DailyRewards>(page, "m_Rewards", days, "m_RewardButton", collect, "m_HUDButton", m_DailyRewardsButton);
    }

    GameObject ConfigMenu()
    {
        GameObject menu = Go("ConfigMenu", m_Canvas);
        string[] names = { "RateUs", "Facebook", "Twitter", "EMail", "Audio", "Music", "Language", "Notification", "Help", "Statistics", "Skill", "Privacy" };
        ConfigItem[] items = names.Select(n =>
        {
            GameObject row = Go(n, menu.transform);
            return Add<ConfigItem>(row, "m_Label", Text("Label", row.transform),
                "m_Buttons", new[] { Button("Button0", row.transform, ""), Button("Button1", row.transform, "") });
        }).ToArray();
        Add<ConfigMenuController>(menu, "m_ConfigItems", items, "m_LanguageMenu", m_LanguageMenu, "m_StatisticsMenu", m_StatisticsMenu);
        OnClick(Button("Close", menu.transform), menu, "SetActive", false);
        return menu;
    }

    void Guide()
    {
        GameObject guide = Go("GuideHelper", m_Canvas);
        guide.AddComponent<Image>();
        guide.AddComponent<Button>();
        Image dialog = Add<Image>("Dialog", guide.transform);
        Text("Message", dialog.transform);
        Add<GuideHelper>(guide, "m_Image", dialog);
    }
}
