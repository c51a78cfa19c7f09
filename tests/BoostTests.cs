using Xunit;

/// <summary>Job 5: boosting floors, the elevator and the warehouse; the rules of Base.</summary>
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
        Assert.Equal(20, shaft.CashForBoost(1));
        Assert.Equal(10 * (2 + 3 + 4 + 5 + 6 + 7 + 8 + 9 + 10 + 11), shaft.CashForBoost(10));
        Game.AddCash(630);
        Assert.Equal(9, shaft.MaxBoostLevel());
        Assert.True(shaft.CanBoost(9));
        Assert.False(shaft.CanBoost(10));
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
        Assert.Equal(10, shaft.nextLevelForRewards);
        Assert.Equal(10, shaft.GetRewardsNumber());
        shaft.Boost(12);
        Assert.Equal(13, shaft.level);
        Assert.Equal(10, shaft.preLevelForRewards);
        Assert.Equal(20, shaft.nextLevelForRewards);
        Assert.Equal(10, Game.TotalSuperCash);
        Assert.Equal(20, Elevator.Instance.GetRewardsNumber(30));
        Assert.Equal(0, WareHouse.Instance.GetRewardsNumber(31));
    }
}
