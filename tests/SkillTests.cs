/*
 * These tests cover the laboratory on the world map, the skill menu's timed skills and automation.
 * OpenLab shows the bottom bar's skill button and reaches the lab through the skill menu. There a
 * land's entry is chosen by name and paid for with CashButton or SupercashButton. Other tests set
 * skill levels directly on SkillsManager.instance and read its rates, or let time pass with "wait"
 * to watch a skill run, cool down and become ready again.
 */
using UnityEngine;
using Xunit;

/// <summary>The laboratory, skills in use and automation; the rules of Skill and SkillsManager.</summary>
public class SkillTests : GameTest
{
    const string Lab = "WorldMap/Laboratory/";

    void OpenLab()
    {
        Game.BottomBar.ShowButton(BottomBarController.BTN_SKILL);
        Play("click BottomBar/SkillButton", "click Canvas/SkillMenu/LabButton", "wait 0.1");
    }

    [Fact]
    public void LearningWithCashOrDiamondsRaisesTheLevelAndUnlocksTheNextSkill()
    {
        Start();
        Tutorial();
        Game.AddCash(1e6);
        Game.TotalSuperCash = 100;
        OpenLab();
        // The first skill costs 4K, so afterwards the bank holds 1e6 plus the tutorial's 10, less
        // 4000.
        Assert.Equal("4K", Text(Lab + "CashButton/CashAmount"));
        Play("click " + Lab + "CashButton");
        Assert.Equal(1, SkillsManager.instance.GetSkill(0).level);
        Assert.Equal(1e6 + 10 - 4000, Game.TotalCash);
        // Learning it unlocks skill 1 and makes Country2 selectable, while Country3 stays locked.
        Assert.True(SkillsManager.instance.GetSkill(1).unlocked);
        Assert.True(Find<UnityEngine.UI.Button>(Lab + "Country2").interactable);
        Assert.False(Find<UnityEngine.UI.Button>(Lab + "Country3").interactable);
        Play("click " + Lab + "Country2", "click " + Lab + "SupercashButton");
        Assert.Equal(1, SkillsManager.instance.GetSkill(1).level);
        // Country2's skill is paid with 10 diamonds, taking 100 down to 90.
        Assert.Equal(90, Game.TotalSuperCash);
        Assert.Contains("Level 1", Text(Lab + "Description"));
    }

    [Fact]
    public void ShortOfCashAlertsShortOfDiamondsOpensTheDialogAndOtherLandsStayLocked()
    {
        Start();
        Tutorial();
        OpenLab();
        // With only the tutorial's cash, the cash button alerts and the diamond button opens
        // CashLessDialog.
        Play("click " + Lab + "CashButton");
        Assert.Equal("Not enough cash!", Text("Canvas/AlertMessage/Message"));
        Play("click " + Lab + "SupercashButton");
        Assert.Equal("CashLessDialog", MenuController.Current.name);
        Game.AddCash(1e100);
        Game.TotalSuperCash = 1000;
        OpenLab();
        // Making City1's button clickable by hand does not get round the lock: skill 5 stays at
        // level 0 and the alert names the City land.
        Find<UnityEngine.UI.Button>(Lab + "City1").interactable = true;
        Play("click " + Lab + "City1", "click " + Lab + "CashButton");
        Assert.Equal(0, SkillsManager.instance.GetSkill(5).level);
        Assert.Contains("City", Text("Canvas/AlertMessage/Message"));
    }

    [Fact]
    public void TheLastSkillOfTheLastLandCanBeLearned()
    {
        Start();
        Tutorial();
        // With the lands unlocked and skill 14 set as unlocked, the map is closed and reopened so
        // the lab shows that state. Learning the last skill must then log no errors.
        WorldMap.Load().Unlock(10, true);
        Game.TotalSuperCash = 1000;
        OpenLab();
        SkillsManager.instance.GetSkill(14).unlocked = true;
        Play("click WorldMap/Close", "wait 0.1");
        OpenLab();
        Play("click " + Lab + "Future5", "click " + Lab + "SupercashButton");
        Assert.Equal(1, SkillsManager.instance.GetSkill(14).level);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ALearnedSkillRunsThenFreezesThenIsReadyAgain()
    {
        Start();
        Tutorial();
        SkillsManager.instance.GetSkill(SkillsManager.SPEEDUP).level = 1;
        Game.BottomBar.ShowButton(BottomBarController.BTN_SKILL);
        Play("click BottomBar/SkillButton", "wait 0.1");
        const string Row = "Canvas/SkillMenu/Skill2/Button";
        // Only the learned skill's row offers Use, and pressing the Skill1 row alerts that it must
        // be learned first.
        Assert.Equal("Use", Text(Row + "/Text"));
        Play("click Canvas/SkillMenu/Skill1/Button");
        Assert.Equal("Learn this skill in the laboratory first.", Text("Canvas/AlertMessage/Message"));
        // The skills are loaded again at resume: the open menu uses the loaded one.
        Play("pause", "resume");
        Play("click " + Row, "wait 1.1");
        // After 1.1 seconds the running skill shows just under three minutes left, and pressing it
        // again alerts.
        Assert.StartsWith("Active: 02 m 5", Text(Row + "/Text"));
        Play("click " + Row);
        Assert.Contains("already active", Text("Canvas/AlertMessage/Message"));
        Play("wait 180");
        // After 180 more seconds it is cooling down with just under eight minutes left, and 480
        // seconds after that it is ready again.
        Assert.StartsWith("Cooling: 07 m 5", Text(Row + "/Text"));
        Play("click " + Row);
        Assert.Contains("cooling down", Text("Canvas/AlertMessage/Message"));
        Play("wait 480");
        Assert.Equal("Use", Text(Row + "/Text"));
    }

    [Fact]
    public void RunningSkillsGiveTheirRatesAndIdleSkillsOne()
    {
        Start();
        Tutorial();
        SkillsManager skills = SkillsManager.instance;
        // With no skill running, the rates are 1.
        Assert.Equal(1f, skills.SpeedupPromoteRate);
        foreach (int id in new[] { SkillsManager.SPEEDUP, SkillsManager.INCOMEUP, SkillsManager.COSTDOWN })
        {
            skills.GetSkill(id).level = 2;
            skills.GetSkill(id).Run();
        }
        // At level 2 the running skills give a speed-up of 2, an income rate of 1.35 and a cost
        // rate of 0.8, so a one-level boost costs 20 × 0.8 = 16.
        Assert.Equal(2f, skills.SpeedupPromoteRate);
        Assert.Equal(1.35f, skills.IncomeUpRate);
        Assert.Equal(0.8f, skills.CostDownRate);
        Shaft shaft = Find<ShaftController>("ScrollView/Content/Tower/Shafts/Shaft").Model;
        Assert.Equal(20 * 0.8f, shaft.CashForBoost(1), 4);
    }

    [Fact]
    public void AutoworkMakesEveryWorkerWorkAndSetsTheIdleRateFromTheSlowestPart()
    {
        Start();
        Tutorial();
        // Automation is off until the first lab skill is bought with the 4000 and the one-second
        // update has run.
        Assert.False(SkillsManager.instance.IsAutoworkMode());
        Game.AddCash(4000);
        OpenLab();
        Play("click " + Lab + "CashButton", "click WorldMap/Close", "click Canvas/SkillMenu/Close", "wait 1.1");
        Assert.True(SkillsManager.instance.IsAutoworkMode());
        Assert.True(SkillsManager.instance.AutoworkMode);
        // The idle rate is a tenth of the slowest speed among the elevator, the warehouse and the
        // first floor, and the board shows it formatted with "/s".
        double slowest = System.Math.Min(System.Math.Min(Elevator.Instance.speed, WareHouse.Instance.speed),
            Find<ShaftController>("ScrollView/Content/Tower/Shafts/Shaft").Model.speed) / 10;
        Assert.Equal(slowest, Game.IdleCashRate, 6);
        Assert.Equal(CashUtil.CashToString(slowest) + "/s", Text("Canvas/TopPanel/IdleCashBoard"));
        double cash = Game.TotalCash;
        Play("wait 30");
        // Thirty seconds later the bank has grown with no clicks.
        Assert.True(Game.TotalCash > cash);
    }

    [Fact]
    public void TheAutomaticButtonRunsTheElevatorForAMinute()
    {
        Start();
        Tutorial();
        const string Button = "ScrollView/Content/Tower/ElevatorHouse/ButtonAutomatic";
        Play("click " + Button, "wait 1");
        // One second after the click the countdown reads 00:59 and the button is disabled.
        Assert.Equal("00:59", Text(Button + "/CountingDown"));
        Assert.False(Find<UnityEngine.UI.Button>(Button).enabled);
        Play("tap ScrollView/Content/Tower/Shafts/Shaft", "wait 60");
        // After the minute the countdown is hidden, the button works again and the elevator house
        // holds cash.
        Assert.False(Host.Find(Button + "/CountingDown").activeSelf);
        Assert.True(Find<UnityEngine.UI.Button>(Button).enabled);
        Assert.True(Elevator.Instance.cashInHouse > 0);
    }
}
