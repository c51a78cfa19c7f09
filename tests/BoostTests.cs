/*
 * Each test starts a fresh game through the GameTest helpers and follows the tutorial to the first
 * cash. It then either calls the floor, elevator and warehouse models directly or clicks through
 * their boost menus with Play commands and reads the UI text back. The model tests check the boost
 * price table, the reward marks and the last-level cap. The menu tests check that the UI shows the
 * same numbers and that diamonds and new carriers appear only after a wait.
 */
using UnityEngine;
using Xunit;

/// <summary>Boosting floors, the elevator and the warehouse; the rules of Base.</summary>
public class BoostTests : GameTest
{
    const string Tower = "ScrollView/Content/Tower/";

    Shaft FirstFloor { get { return Find<ShaftController>(Tower + "Shafts/Shaft").Model; } }

    [Fact]
    public void BoostCostSumsTheNextLevelsPricesAndStopsAtTheLastLevel()
    {
        Start();
        Tutorial();
        Shaft shaft = FirstFloor;
        // One level costs 20, and ten levels cost 10 × (2 + … + 11) = 650, so each further level
        // adds ten times one more than its step number.
        Assert.Equal(20, shaft.CashForBoost(1));
        Assert.Equal(10 * (2 + 3 + 4 + 5 + 6 + 7 + 8 + 9 + 10 + 11), shaft.CashForBoost(10));
        // The tutorial leaves 10 in the bank, so this makes 640: nine levels cost 10 × (2 + … +
        // 10) = 540 and fit, while ten cost 650 and do not.
        Game.AddCash(630);
        Assert.Equal(9, shaft.MaxBoostLevel());
        Assert.True(shaft.CanBoost(9));
        Assert.False(shaft.CanBoost(10));
        // One below the last level only one step remains, so asking for five costs the same as one
        // because CashForBoost stops adding at the last level.
        shaft.level = shaft.TotalLevels() - 1;
        Assert.Equal(shaft.CashForBoost(1), shaft.CashForBoost(5));
        shaft.Boost(5);
        Assert.True(shaft.IsMaxLevel());
        Assert.False(shaft.CanBoost(1));
    }

    [Fact]
    public void RewardLevelsGiveDiamondsAndMoveTheProgressMarks()
    {
        Start();
        Tutorial();
        Shaft shaft = FirstFloor;
        // The first reward mark is level 10, worth 10 diamonds.
        Assert.Equal(10, shaft.nextLevelForRewards);
        Assert.Equal(10, shaft.GetRewardsNumber());
        // From level 1, twelve levels reach 13 and pass the mark at 10, so the marks move to 10
        // and 20 and the 10 diamonds are credited at once, with no wait.
        shaft.Boost(12);
        Assert.Equal(13, shaft.level);
        Assert.Equal(10, shaft.preLevelForRewards);
        Assert.Equal(20, shaft.nextLevelForRewards);
        Assert.Equal(10, Game.TotalSuperCash);
        // The elevator's mark at 30 pays 20, while the warehouse at level 31 pays nothing.
        Assert.Equal(20, Elevator.Instance.GetRewardsNumber(30));
        Assert.Equal(0, WareHouse.Instance.GetRewardsNumber(31));
    }

    [Fact]
    public void AFloorsMenuBoostsByTheSwitchsLevelsAndRewardsDiamondsAfterTheFlight()
    {
        Start();
        Tutorial();
        // Added to the 10 left by the tutorial this makes 1000, and twelve levels cost 10 × (2 + …
        // + 13) = 900, which leaves the 100 checked below.
        Game.AddCash(990);
        Play("click Canvas/GuideHelper", "click Canvas/GuideHelper/ButtonBoostLevel(Clone)");
        Assert.Equal("Floor 1 Lv.1", Text("Canvas/ShaftBoostMenu/Title"));
        Assert.Equal("20", Text("Canvas/ShaftBoostMenu/CashForBoost"));
        Assert.Equal("+1", Text("Canvas/ShaftBoostMenu/Load/Addition"));
        // The switch snaps a slide to 0.7 down to 0.5, which selects ten levels and shows the same
        // 650 as CashForBoost(10).
        Play("slide Canvas/ShaftBoostMenu/Switch 0.7");
        Assert.Equal(0.5f, Find<UnityEngine.UI.Slider>("Canvas/ShaftBoostMenu/Switch").value);
        Assert.Equal("Boost x10", Text("Canvas/ShaftBoostMenu/BoostButton/Text"));
        Assert.Equal("650", Text("Canvas/ShaftBoostMenu/CashForBoost"));
        // The full slide offers twelve levels, the most that 1000 pays for, because thirteen would
        // cost 10 × (2 + … + 14) = 1040.
        Play("slide Canvas/ShaftBoostMenu/Switch 1");
        Assert.Equal("Boost x12", Text("Canvas/ShaftBoostMenu/BoostButton/Text"));
        Play("click Canvas/ShaftBoostMenu/BoostButton");
        Assert.Equal(13, FirstFloor.level);
        Assert.Equal(100, Game.TotalCash);
        Assert.Equal("Lv.13", Text(Tower + "Shafts/Shaft/ButtonBoostLevel/Text"));
        // Through the menu the mark's diamonds are paid only after the two-second wait.
        Assert.Equal(0, Game.TotalSuperCash);
        Play("wait 2");
        Assert.Equal(10, Game.TotalSuperCash);
    }

    [Fact]
    public void TheElevatorsMenuOpensTheCashLessDialogAndAlertsAtTheLastLevel()
    {
        Start();
        Tutorial();
        Game.ShowBoostButtons();
        // With only the tutorial's cash, the elevator's boost opens CashLessDialog, and its Buy
        // leads on to ShopMenu.
        Play("click " + Tower + "ElevatorHouse/ButtonBoostLevel", "click Canvas/ElevatorBoostMenu/BoostButton");
        Assert.Equal("CashLessDialog", MenuController.Current.name);
        Play("click Canvas/CashLessDialog/Buy");
        Assert.Equal("ShopMenu", MenuController.Current.name);
        // Setting the level to TotalLevels puts the elevator at its last level, so Boost alerts
        // instead and the menu's brief shows the same text.
        Elevator.Instance.level = Elevator.Instance.TotalLevels();
        Play("click " + Tower + "ElevatorHouse/ButtonBoostLevel", "click Canvas/ElevatorBoostMenu/BoostButton");
        Assert.Equal("Max level reached!", Text("Canvas/AlertMessage/Message"));
        Assert.Equal("Max level reached!", Text("Canvas/ElevatorBoostMenu/ProgressBrief"));
    }

    [Fact]
    public void TheWarehousesNewLevelAddsACarrierWhenTheirNumberRises()
    {
        Start();
        Tutorial();
        WareHouse model = WareHouse.Instance;
        // From level 49 a single boost reaches 50, and the bank gets exactly that one level's
        // price.
        model.level = 49;
        Game.AddCash(model.CashForBoost(1));
        Game.ShowBoostButtons();
        // The 0.1-second wait lets the new carrier appear, so the model's number, the controller's
        // WorkersCount and the CargadorController children can all be checked at 2.
        Play("click " + Tower + "WareHouse/ButtonBoostLevel", "click Canvas/WareHouseBoostMenu/BoostButton", "wait 0.1");
        Assert.Equal(2, model.number);
        Assert.Equal(2, Find<WareHouseController>(Tower + "WareHouse").WorkersCount);
        Assert.Equal(2, Host.Find(Tower + "WareHouse").GetComponentsInChildren<CargadorController>().Length);
    }
}
