/*
 * Feeds raw touches, taps and clicks through Play and checks how the tower and map views respond:
 * scrolling, pinch zoom, the scroll-up button and background parallax. Two timed effects are also
 * checked: the coin flight to the diamond icon and a floor's battery animation. Touch steps give
 * screen coordinates, a step with two points is a two-finger touch, and "release" ends the
 * gesture. Values that come from motion are compared to three decimal places.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Dragging and pinching the views, the scroll buttons, the coin flights and the animations.</summary>
public class ViewTests : GameTest
{
    [Fact]
    public void DraggingScrollsTheTowerWithinItsBoundsButNotWhileTheFirstGuideLeads()
    {
        Start();
        // This leaves the guide active after the first floor is built, so the 100-pixel drag that
        // follows must not move the content.
        Play("click Canvas/GuideHelper", "click Canvas/GuideHelper/NewShaftButton(Clone)", "wait 0.5");
        Transform content = Host.Find("ScrollView/Content").transform;
        float y = content.localPosition.y;
        Play("touch 540 1000", "touch 540 900", "release");
        Assert.Equal(y, content.localPosition.y);
        // After AddCash(10), the same 100-pixel drag moves the content down by 1 unit.
        Game.AddCash(10);
        Play("touch 540 1000", "touch 540 900", "release");
        Assert.Equal(y - 1f, content.localPosition.y, 3);
        // An 800-pixel drag runs into the bound, pinning the scroll at the top (normalized
        // position 1).
        Play("touch 540 900", "touch 540 100", "release");
        Assert.Equal(1f, Find<ScrollRect>("ScrollView").verticalNormalizedPosition);
    }

    [Fact]
    public void PinchingZoomsTheTowerAndTheMapBetweenTheirLeastAndMostScale()
    {
        Start();
        Tutorial();
        Transform tower = Host.Find("ScrollView/Content").transform;
        // Spreading two fingers from 200 to 400 pixels apart doubles the scale. The ScrollRect is
        // disabled while zoomed.
        Play("touch 440 1000 640 1000", "touch 340 1000 740 1000");
        Assert.Equal(2f, tower.localScale.x, 3);
        Assert.False(Find<ScrollRect>("ScrollView").enabled);
        // A much wider spread stops at the largest scale, 4.
        Play("touch 0 1000 1080 1000", "touch -500 1000 1580 1000", "release");
        Assert.Equal(4f, tower.localScale.x);
        // Pinching down to 10 pixels stops at scale 1, where scrolling is enabled again.
        Play("touch 0 1000 1000 1000", "touch 500 1000 510 1000", "release", "touch 500 1000", "release");
        Assert.Equal(1f, tower.localScale.x);
        Assert.True(Find<ScrollRect>("ScrollView").enabled);
        Transform map = Host.Find("WorldMap/ScrollView/Content").transform;
        OpenMap();
        // The map stops at its largest scale, 3, and is back at 1 when it is opened again.
        Play("touch 440 1000 640 1000", "touch 0 1000 1080 1000", "release");
        Assert.Equal(3f, map.localScale.x);
        Play("click WorldMap/Close", "click BottomBar/WorldMapButton");
        Assert.Equal(1f, map.localScale.x);
    }

    [Fact]
    public void EveryCoinOfAFlightReachesTheIconAndIsDestroyed()
    {
        Start();
        Tutorial();
        Game.AddCash(640);
        Play("click Canvas/GuideHelper", "click Canvas/GuideHelper/ButtonBoostLevel(Clone)", "slide Canvas/ShaftBoostMenu/Switch 0.5",
            "click Canvas/ShaftBoostMenu/BoostButton", "wait 0.5");
        // The boost through the guide sends 30 coins toward this icon and grants 10 diamonds.
        Vector3 icon = Host.Find("Canvas/TopPanel/DiamondIcon").transform.position;
        var coins = Host.Find("Canvas").GetComponentsInChildren<FlyingCoin>();
        Assert.Equal(30, coins.Length);
        Play("wait 1.5");
        // After 1.5 s every coin sits on the icon. 0.1 s later they are all destroyed, which Unity
        // reports as == null.
        Assert.All(coins, c => Assert.Equal(0f, Vector3.Distance(c.transform.position, icon), 3));
        Play("wait 0.1");
        Assert.All(coins, c => Assert.True(c == null));
        Assert.Equal(10, Game.TotalSuperCash);
    }

    [Fact]
    public void TheFloorsBatteryChargesWhileTheElevatorLoadsThere()
    {
        Start();
        Tutorial();
        Animator battery = Find<Animator>("ScrollView/Content/Tower/Shafts/Shaft/Battery");
        Play("tap ScrollView/Content/Tower/Shafts/Shaft", "wait 4", "tap ScrollView/Content/Tower/Elevator");
        // Polls for up to 100 × 0.02 = 2 s until Charge turns on. It turns off again once the
        // elevator has finished loading, within 5 s.
        for (int i = 0; i < 100 && !battery.GetBool("Charge"); i++) Play("wait 0.02");
        Assert.True(battery.GetBool("Charge"));
        Play("wait 5");
        Assert.False(battery.GetBool("Charge"));
    }

    [Fact]
    public void ANewFloorExtendsTheViewAndScrollingMovesTheBackgroundByItsParallax()
    {
        Start();
        Tutorial();
        var view = (RectTransform)Host.Find("ScrollView/Content").transform;
        float height = view.sizeDelta.y;
        Game.AddCash(190);
        Play("click ScrollView/Content/Tower/ExtentPoint/TopMost/NewShaftButton", "wait 0.1");
        // The content grows by one Scenes.ShaftHeight for each new floor.
        Assert.Equal(height + Scenes.ShaftHeight, view.sizeDelta.y, 3);
        Transform tower = Host.Find("ScrollView/Content/Tower").transform, background = Host.Find("ScrollView/Background").transform;
        float towerY = tower.position.y, backgroundY = background.position.y;
        Play("click Canvas/TopPanel/ScrollUpButton", "wait 0.1");
        Assert.NotEqual(towerY, tower.position.y);
        // The background moves one eighth as far as the tower. For example, a 80-unit tower move
        // shifts the background 10 units.
        Assert.Equal((tower.position.y - towerY) * 0.125f, background.position.y - backgroundY, 3);
    }
}
