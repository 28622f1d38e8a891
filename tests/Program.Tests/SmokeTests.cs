using Xunit;

public class SmokeTests
{
    [Theory]
    [InlineData(1u)]
    [InlineData(4u)]
    [InlineData(5u)]
    [InlineData(25u)]
    public void BootStartsTheNearestMissionRace(uint id)
    {
        GameHarness.Reset();
        GameHarness.StartMission(id);
        Assert.Equal("GSRace", GameStateMgr.instance.pCurState.pStateName);
        GameHarness.Run(5);
        Assert.Empty(GameHarness.mErrors);
    }
}
