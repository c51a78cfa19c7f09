using Xunit;

/// <summary>Jobs 7, 8 and 9: offline earnings, cash multipliers and the video's x2; the rules of the cash boards.</summary>
public class CashBoardTests : GameTest
{
    [Fact]
    public void IncreasementsKeepTheLastingOnesAndDropTheTemporaryOnLoad()
    {
        Increasements incs = Increasements.Load("test");
        incs.Add(new Increasement(2, 600, true));
        incs.Add(new Increasement(3, long.MaxValue));
        incs.Add(new Increasement(1.5f, 7200));
        incs.Store("test");
        Increasements loaded = Increasements.Load("test");
        Assert.Equal(2, loaded.Count);
        Assert.Equal(long.MaxValue, loaded[0].remainTime);
        Assert.True(loaded[0].Forever);
        Assert.Equal(4.5f, loaded.Factor);
        loaded.Sort();
        Assert.Equal(7200, loaded[0].remainTime);
    }
}
