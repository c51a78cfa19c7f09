using Xunit;

/// <summary>Jobs 14, 15 and 6: the laboratory, skills in use and automation; the rules of Skill.</summary>
public class SkillTests : GameTest
{
    [Fact]
    public void ARunningSkillFreezesWhenItsTimeIsUpAndThawsAfterItsFrozenTime()
    {
        Start();
        Skill speedup = SkillsManager.instance.GetSkill(SkillsManager.SPEEDUP);
        speedup.level = 1;
        Assert.True(speedup.Run());
        Assert.Equal(180, speedup.remain_time);
        speedup.UpdateTime(100);
        Assert.True(speedup.isRunning());
        Assert.Equal(80, speedup.remain_time);
        speedup.UpdateTime(100);
        Assert.False(speedup.isRunning());
        Assert.True(speedup.isFrozen());
        Assert.Equal(480 - 20, speedup.remain_frozen);
        Assert.False(speedup.Run());
        speedup.UpdateTime(460);
        Assert.False(speedup.isFrozen());
        Assert.True(speedup.Run());
    }
}
