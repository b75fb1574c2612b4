/*
 * Plays the stage 5 quiz. Yes aims at the YES button, clicks and waits. A Yes on a "Same" monitor
 * marks the NPC correct and fills the water by a quarter of its x scale. Holding No drains the
 * water and raises Shutter.FTime, and the shutter opening clears the stage. Q answers for the NPC
 * and lowers the shutter, and full water ends the stage.
 */
using Xunit;

public class Stage5Tests
{
    static string Yes(float wait) => Play.More("look YES_Button_TOP", "click", "wait " + wait);

    [Fact]
    public void Stage5YesOnSameFillsWaterAndHeldNoDrainsItThenOpenShutterClears()
    {
        Assert.Contains("image Same Comment", Play.Run("5Stage", "wait 3.5", "show monitor_display"));
        // One Yes brings narration 20, marks the NPC correct and sets the water to 0.25.
        string yes = Yes(2) + Play.More("show NPC", "wait 2", "show Water");
        Assert.Contains("[sound] Player: Narration 20", yes);
        Assert.Contains("animator isCorrect=True", yes);
        Assert.Contains("scale (0.25, 1.00, 1.00)", yes);
        // Two more Yes answers bring the water to 0.75.
        Yes(3);
        Yes(3);
        Assert.Contains("image Same Comment", Play.More("show monitor_display"));
        // Holding No for 16 seconds drains the water to 0.02, then the shutter sound, the clear
        // and the load of 6Stage (index 8) follow.
        string no = Play.More("look NO_Button_TOP", "mouse 16", "show Water", "wait 8");
        Assert.Contains("Water: active, position (0.00, 0.00, 4.00), rotation (0.00, 0.00, 0.00), scale (0.02,", no);
        Assert.Contains("[sound] Shutter: Shutter", no);
        Assert.Contains("CLEAR", no);
        Assert.Contains("[scene] 8 6Stage", no);
        Assert.DoesNotContain("[error]", no);
    }

    [Fact]
    public void Stage5YesAndNoRefusedWhileWaterFills()
    {
        Play.Run("5Stage", "wait 3.5");
        Yes(3.1f);
        // Right after a Yes, neither a click nor a 0.3-second press of No is logged. One second
        // later No responds again.
        string filling = Play.More("click", "look NO_Button_TOP", "mouse 0.3");
        Assert.DoesNotContain("YesButton", filling);
        Assert.DoesNotContain("NoButton", filling);
        Assert.Contains("NoButton", Play.More("wait 1", "mouse 0.3"));
        // A short press of No leaves the player free; the first commit locked them for good.
        Play.More("wait 3");
        ButtonStageTests.AssertWalks();
    }

    [Fact]
    public void Stage5QAnswersForTheNpcAndFullWaterEndsStage()
    {
        Play.Run("5Stage", "wait 3.5");
        // Each Q marks the NPC correct and adds a quarter of water. The fourth Q reaches 1 and
        // starts the game-over fade.
        Assert.Contains("animator isCorrect=True", Play.More("key Q", "wait 0.5", "show NPC"));
        Play.More("wait 2.5", "key Q", "wait 3", "key Q", "wait 3");
        Assert.Contains("scale (0.75, 1.00, 1.00)", Play.More("show Water"));
        string full = Play.More("key Q", "wait 4", "show Water", "show GameOverFade");
        Assert.Contains("scale (1.00, 1.00, 1.00)", full);
        Assert.Matches(@"GameOverFade: active.*image Game_Over alpha 0\.[1-9]", full);
    }

    [Fact]
    public void Stage5ShutterLowersOnQAndOnYesAfterNo()
    {
        // Holding No for 3 seconds raises FTime above 1. Q then lowers the shutter, resets FTime
        // to 0 and adds water as a Yes does.
        Play.Run("5Stage", "wait 3.5", "look NO_Button_TOP", "mouse 3");
        Assert.True(Play.Find<Shutter>().FTime > 1);
        Assert.Contains("animator OpenSpeed=-1", Play.More("key Q", "wait 0.5", "show Shutter"));
        Assert.Contains("scale (0.25, 1.00, 1.00)", Play.More("wait 5", "show Water"));
        Assert.Equal(0, Play.Find<Shutter>().FTime);
        Yes(3);
        Yes(3);
        Play.More("look NO_Button_TOP", "mouse 4", "wait 3");
        Assert.True(Play.Find<Shutter>().FTime > 0.5f);
        // A Yes after No also lowers the shutter and resets FTime. Here the water reads 0.02 and
        // the NPC is not marked correct.
        string yes = Yes(2) + Play.More("show Shutter", "wait 3", "show Water", "show NPC");
        Assert.Contains("animator OpenSpeed=-1", yes);
        Assert.Equal(0, Play.Find<Shutter>().FTime);
        Assert.Contains("scale (0.02, 1.00, 1.00)", yes);
        Assert.DoesNotContain("isCorrect=True", yes);
    }
}
