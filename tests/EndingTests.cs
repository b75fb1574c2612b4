/*
 * Checks how stages end: the stage 6 credits scroll and hand off to 8Stage, and the game-over
 * panels of stages 1 and 2 load their scene about three seconds after the button.
 */
using Xunit;

public class EndingTests
{
    [Fact]
    public void Stage6CreditsScrollUpThenNextSceneLoads()
    {
        Assert.Contains("Credit: active, position (0.00, 0.00, 5.00)", Play.Run("6Stage", "show Credit"));
        // The credits climb 10 units in 5 seconds.
        Assert.Contains("Credit: active, position (0.00, 10.00, 5.00)", Play.More("wait 5", "show Credit"));
        string end = Play.More("wait 28");
        Assert.Contains("CLEAR", end);
        Assert.Contains("[scene] 9 8Stage", end);
    }

    [Fact]
    public void Stage1AndStage2GameOverShowPanelThenLoadScenes()
    {
        Play.Run("1Stage", "wait 3.5");
        Assert.Contains("Stage1over: active", Play.More("button Stage1GameOver", "show Stage1over"));
        // The waits of 2.9 and then 0.2 seconds place the load between 2.9 and 3.1 seconds after
        // the button.
        Assert.DoesNotContain("[scene]", Play.More("wait 2.9"));
        Assert.Contains("[scene] 1 Intro", Play.More("wait 0.2"));

        Play.Run("2Stage", "wait 3.5");
        Assert.Contains("Stage2over: active", Play.More("button Stage2GameOver", "show Stage2over"));
        Assert.DoesNotContain("[scene]", Play.More("wait 2.9"));
        Assert.Contains("[scene] 0 Warning", Play.More("wait 0.2"));
    }
}
