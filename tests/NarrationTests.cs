/*
 * Checks how the Player's numbered narration lines play. The stage 0 hint arrives after about a
 * minute and can be paused. A lower-numbered line cuts into a playing one, while equal and higher
 * ones are dropped. Clearing stage 1 still plays its line.
 */
using Xunit;

public class NarrationTests
{
    [Fact]
    public void Stage0HintComesAtSixtySecondsPausesResumesAndHides()
    {
        // PauseNar with no line does nothing; in the first commit it held every later line back.
        Assert.DoesNotContain("Narration 1", Play.Run("0Stage", "wait 1", "button PauseNar", "wait 58.5"));
        // The hint arrives between 59.5 and 62 seconds. The PauseNar presses that follow stop and
        // restart its sound, and it hides 3.5 seconds later.
        string line = Play.More("wait 2.5", "show Narration", "show Player");
        Assert.Contains("[text] Subtitle: 준비운동은 심장에서 먼 곳에서부터 시작하는게 좋다.", line);
        Assert.Contains("[show] Narration: active", line);
        Assert.Contains("sound Narration 1 playing", line);
        Assert.Contains("sound Narration 1 stopped", Play.More("button PauseNar", "show Player"));
        Assert.Contains("sound Narration 1 playing", Play.More("button PauseNar", "show Player"));
        string after = Play.More("wait 3.5", "show Narration");
        Assert.Contains("[show] Narration: inactive", after);
        Assert.DoesNotContain("[error]", after);
    }

    [Fact]
    public void LowerLineCutsInWhileEqualAndHigherAreDropped()
    {
        // The first apple posts line 3 twice, a second apart.
        string apple = Play.Run("1Stage", "wait 3.5", "look Button_TOP", "click", "wait 4.5");
        // Two parts after the split means exactly one narration 3 played, so the second post of
        // the same line was dropped.
        Assert.Equal(2, apple.Split("[sound] Player: Narration 3").Length);
        string mirror = Play.More("hold S 1", "key F7", "wait 2");
        Assert.Contains("[text] Subtitle: 거울에 비치는건 현실이지만, 거울 뒤에는 다른 세계가 존재한다.", mirror);
        Assert.Contains("[sound] Player: Narration 2", mirror);
        Assert.DoesNotContain("Narration 6", mirror);
    }

    [Fact]
    public void ClearKeepsNarrationListenersSoStage1ClearLinePlays()
    {
        string output = Play.Run("1Stage", "wait 3.5", "key F7", "wait 1");
        Assert.Contains("CLEAR", output);
        Assert.Contains("[text] Subtitle: 모든 죽음의 결과에는 순서가 존재한다.", output);
        Assert.Contains("[sound] Player: Narration 6", output);
    }
}
