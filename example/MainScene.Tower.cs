/*
 * Builds the main scene's tower out of plain GameObjects: a scroll view whose content holds the
 * tower root, the floors, the elevator house and car, the warehouse and the top of the building.
 * BuildTower first makes the view, content and tower, then the first floor in the scene and a
 * second copy under the prefabs parent, then the extent point that TopMost hangs the roof and
 * new-floor buttons from, and last the elevator and warehouse. Each script is added together with
 * pairs of field names and the objects built for them, and the objects that later code needs are
 * kept in fields.
 */
using GALDAVIK;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>MainScene's objects; the tower: floors, elevator, warehouse and the top of the building.</summary>
partial class MainSceneParts
{
    /// <summary>
    /// The x of the elevator column: the elevator top, house, bottom and car, and each floor's
    /// trigger and anchor all sit at this x, so the car lines up with every floor.
    /// </summary>
    const float ElevatorX = -3.5f;
    /// <summary>
    /// Both the Shafts container and ExtentPoint start this far above the tower root, so the top of
    /// the building begins at the first floor's height.
    /// </summary>
    const float FirstFloorY = 3.5f;

    public GameManager m_GameManager;
    /// <summary>
    /// Parent of the floor prefab; Scenes.MainScene passes an inactive object, so the prefab's
    /// scripts do not run there.
    /// </summary>
    readonly Transform m_Prefabs;

    ScrollRect m_ScrollView;
    Transform m_Tower, m_ExtentPoint, m_FirstShaft, m_Midground, m_StatueSpawnPoint;
    GameObject m_ShaftPrefab;
    Button m_NewShaftButton, m_StatueButton, m_StatueConfigButton;
    ButtonBoostLevel m_ElevatorLevel, m_WareHouseLevel;

    public MainSceneParts(Transform prefabs)
    {
        m_Prefabs = prefabs;
    }

    public void BuildTower()
    {
        // The view is a root object, 10.8 by 19.2 units, which is the screen height of a camera
        // with orthographic size 9.6.
        GameObject view = Go("ScrollView", null);
        ((RectTransform)view.transform).sizeDelta = new Vector2(10.8f, 19.2f);
        // One finger scrolls the tower up and down; GameManager's calls scroll it too.
        m_ScrollView = Add<ScrollRect>(view, "m_Horizontal", false);
        GameObject background = Go("Background", view.transform);
        Add<SpriteRenderer>(background);
        Add<ThemeController>(background, "key", "background?");
        // The content is placed at y 9.6, half the view's height, and its pivot is at its top
        // edge, so its top meets the view's top edge.
        var content = (RectTransform)Go("Content", view.transform, 0, 9.6f).transform;
        content.sizeDelta = new Vector2(10.8f, 19.2f);
        content.pivot = new Vector2(0.5f, 1f);
        m_ScrollView.content = content;

        Add<ScaleDetector>(content.gameObject, "m_ScrollRect", m_ScrollView);
        // The tower root sits 15.6 below the content's top, so 3.6 above the bottom of the
        // 19.2-high content.
        m_Tower = Go("Tower", content, 0, -15.6f).transform;
        Add<ExtentScrollView>(content.gameObject, "m_GameScene", m_Tower);
        Add<BackgroundManipulator>(background, "m_Foreground", m_Tower.gameObject);
        m_Midground = Go("Midground", m_Tower).transform;
        Add<ThemeController>(m_Midground.gameObject, "key", "foreground?");
        Add<SpriteRenderer>(m_Midground.gameObject);

        // The first floor is built inactive in the scene, and the copy under the prefabs parent is
        // active itself but sits under an inactive parent.
        Transform shafts = Go("Shafts", m_Tower, 0, FirstFloorY).transform;
        m_FirstShaft = Shaft("Shaft", shafts, true).transform;
        m_ShaftPrefab = Shaft("Shaft", m_Prefabs, false);

        // TopMost parents everything to ExtentPoint, so the roof, crane and buttons move together
        // whenever this point moves.
        m_ExtentPoint = Go("ExtentPoint", m_Tower, 0, FirstFloorY).transform;
        Box(Go("ElevatorTop", m_ExtentPoint, ElevatorX, 0.5f), 1, 1, true, "ElevatorTop");
        // TopMost needs m_ExtentPoint, and Elevator and WareHouse need m_Tower, so both fields
        // must be set before these calls.
        TopMost();
        Elevator();
        WareHouse();
    }

    /// <summary>A floor: the first one in the tower (built by the first cash), the others from the prefab.</summary>
    GameObject Shaft(string name, Transform parent, bool first)
    {
        // active is !first: the scene's first floor starts hidden, while the prefab copy starts
        // active.
        GameObject shaft = Go(name, parent, active: !first);
        // This floor Animator is handed to the miner as its m_FloorAnimator.
        var floorAnimator = shaft.AddComponent<Animator>();
        // A 6 by 1.8 box shifted 1 to the right, so it spans x -2 to 4 around the floor's origin.
        Box(shaft, 6, 1.8f).offset = new Vector2(1, 0);
        // The number starts as "1" and sits 0.6 above the empty cash text, both at x -2.2.
        Text number = Text("Number", shaft.transform, "1", -2.2f, 0.6f);
        Text cash = Text("Cash", shaft.transform, "", -2.2f, 0);

        GameObject miner = Worker("Miner", shaft.transform, 1, -0.3f);
        Add<MinerController>(miner, "m_FloorAnimator", floorAnimator, "m_MaxDeltaTime", 0.3f);
        GameObject battery = Go("Battery", shaft.transform, -2.8f, -0.5f);
        battery.AddComponent<Animator>();
        Add<BatteryAnimation>(battery, "m_SpriteKeys", new[] { "battery0", "battery1", "battery2" });
        Go("crane-body", shaft.transform, 3.5f, 1);
        // The trigger stands in the elevator column at floor height, 1 wide and 1.5 high.
        Box(Go("ShaftTrigger", shaft.transform, ElevatorX, 0), 1, 1.5f, true, "Shaft");

        var controller = Add<ShaftController>(shaft,
            "m_ShaftNumberText", number, "m_CashText", cash,
            "m_Anchor", Go("Anchor", shaft.transform, ElevatorX, 0).transform,
            "m_ButtonBoostLevel", LevelButton(shaft.transform, 3.5f, -0.6f, first),
            "m_ButtonAutomatic", AutomaticButton(shaft.transform, 3.5f, 0.4f),
            "m_FloatingArrow", Add<FloatingArrow>("FloatingArrow", shaft.transform),
            "m_MsgKey", "guide02");
        // The move button targets the controller itself, so it can only be made after Add has
        // returned the controller.
        Set(controller, "m_MoveButton", Button("MoveButton", shaft.transform, controller, "OnTouched"));
        // The floor's button for each worker's place, as AddMiner places them (the miner's own button is the guide's).
        float[] places = { 1, 2, 0 };
        for (int i = 0; i < places.Length; i++)
            Button("WorkerButton" + i, shaft.transform, controller, "Clicked", i).transform.localPosition = new Vector3(places[i], -0.3f, 0);
        return shaft;
    }

    /// <summary>A worker: its picture (a guide clones it as a button) and its kinematic body.</summary>
    static GameObject Worker(string name, Transform parent, float x, float y)
    {
        GameObject worker = Go(name, parent, x, y);
        worker.AddComponent<SpriteRenderer>();
        worker.AddComponent<Animator>();
        worker.AddComponent<Image>();
        worker.AddComponent<Button>();
        // A kinematic body is not moved by gravity or collisions, only by its scripts.
        worker.AddComponent<Rigidbody2D>().isKinematic = true;
        return worker;
    }

    /// <summary>
    /// Each level button gets its own floating arrow child; the menu stays null unless one is
    /// passed.
    /// </summary>
    static ButtonBoostLevel LevelButton(Transform parent, float x, float y, bool guide, BoostMenuController menu = null)
    {
        Button button = Button("ButtonBoostLevel", parent, "", x, y);
        Add<FloatingArrow>("FloatingArrow", button.transform);
        return Add<ButtonBoostLevel>(button.gameObject, "m_Guide", guide, "m_BoostMenu", menu);
    }

    static ButtonAutomatic AutomaticButton(Transform parent, float x, float y)
    {
        Button button = Button("ButtonAutomatic", parent, null, x, y);
        Add<RawImage>("Icon", button.transform);
        Text countingDown = Text("CountingDown", button.transform);
        // The countdown text starts hidden.
        countingDown.gameObject.SetActive(false);
        return Add<ButtonAutomatic>(button.gameObject, "m_CountingDown", countingDown);
    }

    void TopMost()
    {
        GameObject top = Go("TopMost", m_ExtentPoint);
        Go("crane", top.transform, 3, 0.5f);
        // The roof starts inactive: a 9 by 0.4 box half a unit below the top.
        Box(Go("Roof", top.transform, 0, -0.5f, active: false), 9, 0.4f, false, "Roof");
        m_StatueSpawnPoint = Go("StatueSpawnPoint", top.transform, 0, 2.5f).transform;
        // The cash button is at x -1 and the diamond button, with cash false, is at x 2;
        // TopMostController gets them in that order.
        m_NewShaftButton = NewShaftButton("NewShaftButton", top.transform, true, -1);
        Button diamonds = NewShaftButton("NewShaftDiamondButton", top.transform, false, 2);
        m_StatueButton = Button("StatueButton", top.transform, "", -3, 0.5f);
        m_StatueButton.gameObject.SetActive(false);
        m_StatueConfigButton = Button("StatueConfigButton", top.transform, null, 0, 1.5f);
        // With its Button component disabled, the config button stays visible but does not respond
        // to clicks.
        m_StatueConfigButton.enabled = false;
        Add<TopMostController>(top, "m_NewShaftButtons", new[] { m_NewShaftButton, diamonds },
            "m_BuildStatueButton", m_StatueButton, "m_StatueSpawnPoint", m_StatueSpawnPoint);
    }

    static Button NewShaftButton(string name, Transform parent, bool cash, float x)
    {
        Button button = Button(name, parent, null, x, 0);
        button.gameObject.AddComponent<ButtonClick>();
        Add<FloatingArrow>("FloatingArrow", button.transform);
        Add<ButtonNewShaft>(button.gameObject, "m_Text", Text("Price", button.transform), "m_UseCash", cash);
        return button;
    }

    void Elevator()
    {
        // The elevator column stacks upward from the tower root: house at 1.2, bottom trigger at
        // 1.6, car at 2, and floors from 3.5.
        GameObject house = Go("ElevatorHouse", m_Tower, ElevatorX, 1.2f);
        Text houseCash = Text("HouseCash", house.transform, "", 0, -0.4f);
        m_ElevatorLevel = LevelButton(house.transform, 0, -0.9f, false);
        ButtonAutomatic automatic = AutomaticButton(house.transform, 1.2f, -0.9f);
        Box(Go("ElevatorBottom", m_Tower, ElevatorX, 1.6f), 1, 0.5f, true, "ElevatorBottom");

        GameObject car = Go("Elevator", m_Tower, ElevatorX, 2f);
        car.AddComponent<Rigidbody2D>().isKinematic = true;
        Box(car, 0.8f, 0.8f, false);
        car.AddComponent<AudioSource>();
        car.AddComponent<Image>();
        car.AddComponent<Button>();
        SpriteRenderer[] batteries = Many(3, i => Go("Battery" + i, car.transform).AddComponent<SpriteRenderer>());
        var controller = Add<ElevatorCarController>(car,
            "m_ButtonBoostLevel", m_ElevatorLevel, "m_CashForCarText", Text("CarCash", car.transform, "", 0, 0.6f),
            "m_CashForHouseText", houseCash, "m_Batteries", batteries,
            "m_FloatingArrow", Add<FloatingArrow>("FloatingArrow", car.transform), "m_ButtonAutomatic", automatic,
            "m_MsgKey", "guide03");
        // As with the floors, the move button is made after the controller so that it can target
        // it.
        Set(controller, "m_MoveButton", Button("MoveButton", car.transform, controller, "OnTouched"));
    }

    void WareHouse()
    {
        // The 8-wide box, shifted 0.5 to the right, spans x -3.5 to 4.5, so its left edge lies on
        // the elevator column.
        GameObject house = Go("WareHouse", m_Tower, 0, 0);
        Box(house, 8, 1.5f).offset = new Vector2(0.5f, 0);
        // The worker starts at x 3, the same x as StartPoint; EndPoint is at x -2.5.
        GameObject cargador = Worker("Cargador", house.transform, 3, 0);
        cargador.AddComponent<AudioSource>();
        Add<SpriteRenderer>("Batteries", cargador.transform);
        Text cash = Text("CashText", cargador.transform, "", 0, 0.6f);
        cash.gameObject.AddComponent<SelfDestory>();
        Host.AddAnimationEvent(cash.gameObject.AddComponent<Animator>(), "Dismiss", "Destory", 1f);
        var worker = Add<CargadorController>(cargador, "m_CashText", cash,
            "m_StartPoint", Go("StartPoint", house.transform, 3, 0).transform,
            "m_EndPoint", Go("EndPoint", house.transform, -2.5f, 0).transform);
        m_WareHouseLevel = LevelButton(house.transform, 2, -0.6f, false);
        var controller = Add<WareHouseController>(house, "m_Cargador", worker, "m_ButtonBoostLevel", m_WareHouseLevel,
            "m_ButtonAutomatic", AutomaticButton(house.transform, 3.5f, -0.6f),
            "m_FloatingArrow", Add<FloatingArrow>("FloatingArrow", house.transform), "m_MsgKey", "guide04", "m_GapSize", 0.5f);
        // The move button is made after the controller so that it can target it.
        Set(controller, "m_MoveButton", Button("MoveButton", house.transform, controller, "OnTouched"));
    }
}
