/*
 * Registers one builder per scene name with Host; MenuScreen and Loading share the same builder.
 * Startup only creates manager objects. MainScene creates the theme manager and camera, then
 * builds the tower and bottom bar, creates GameManager, and gives it to the scene parts before the
 * canvas, world map and wiring are built.
 */
using GALDAVIK;
using TEST;
using Unity;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The scenes, built in code: each holds the objects and serialized fields that the game's scripts look up
/// or are wired to, named after the field or script they stand for, and the wiring no script makes.
/// </summary>
public static partial class Scenes
{
    public const float ShaftHeight = 2f;
    const float ElevatorX = -3.5f;

    public static void Register()
    {
        Host.RegisterScene("Startup", Startup);
        Host.RegisterScene("MenuScreen", LoadingScene);
        Host.RegisterScene("Loading", LoadingScene);
        Host.RegisterScene("MainScene", MainScene);
    }

    static void Startup()
    {
        var localization = new GameObject("LocalizationManager");
        localization.AddComponent<LocalizationManager>();
        localization.AddComponent<UnbiasedTime>();
        new GameObject("SDKConfigManager").AddComponent<SDKConfigManager>();
        new GameObject("StartupManager").AddComponent<StartupManager>();
    }

    static void LoadingScene()
    {
        GameObject canvas = Go("Canvas", null);
        Add<LoadingScreen>("LoadingScreen", canvas.transform,
            "m_ProgressSlider", Add<Slider>("ProgressSlider", canvas.transform), "m_ProgressText", Text("ProgressText", canvas.transform));
    }

    static void MainScene()
    {
        var theme = new GameObject("ThemeManager");
        theme.AddComponent<AudioSource>();
        theme.AddComponent<ThemeManager>();

        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        // A size of 9.6 shows 19.2 units of height, the height of the tower's scroll view.
        camera.AddComponent<Camera>().orthographicSize = 9.6f;

        // Inactive, so the prefabs built under it run no scripts.
        GameObject prefabs = Go("Prefabs", null, active: false);
        var scene = new MainSceneParts(prefabs.transform);
        scene.BuildTower();
        scene.BuildBottomBar();
        var manager = new GameObject("GameManager");
        manager.AddComponent<AudioSource>();
        manager.AddComponent<SkillsManager>();
        manager.AddComponent<BackKeyMonitor>();
        // m_GameManager is set before BuildCanvas, BuildWorldMap and Wire run.
        scene.m_GameManager = manager.AddComponent<GameManager>();
        scene.BuildCanvas();
        scene.BuildWorldMap();
        scene.Wire();
    }
}
