/*
 * Types codes on keypads by aiming at and clicking a key object for each character. C takes back
 * input and E confirms. Stage 3 has one right code and escalates smoke and alarm views with each
 * wrong one. Stage 4 accepts a range of numbers and ends blue below it and red above it. Stage 8
 * stops smoke and opens a safe. Stage4 gives each code a fresh 4Stage run and appends the fade's
 * state.
 */
using System.Linq;
using Xunit;

public class KeypadTests
{
    /// <summary>
    /// Each character becomes "look k", a click and a one-second wait, so "613E" aims at the keys
    /// 6, 1, 3 and E in turn. The output of every command is returned.
    /// </summary>
    static string Type(string keys) => Play.More(keys.SelectMany(k => new[] { "look " + k, "click", "wait 1" }).ToArray());

    static string Stage4(string keys)
    {
        Play.Run("4Stage", "wait 3.5");
        // The extra second lets the game-over fade begin before it is shown.
        return Type(keys) + Play.More("wait 1", "show GameOverFade");
    }

    [Fact]
    public void Stage3WrongCodeAlarmsAndClearsInputThenRightCodeClears()
    {
        Play.Run("3Stage", "wait 3.5");
        // A wrong code sounds the warning, switches to the alarm camera, starts the smoke and
        // empties the display.
        Assert.Contains("[sound] Smoke (first): EffectSound Warning2", Type("111E"));
        Assert.Contains("camera on", Play.More("show Alarm Camera"));
        Assert.Contains("camera off", Play.More("show Main Camera"));
        Assert.Contains("particles playing", Play.More("show Smoke (first)"));
        Assert.Contains("text \"\"", Play.More("show Display"));
        // The alarm view lasts between 9 and 10 seconds.
        Assert.Contains("camera off", Play.More("wait 9", "show Main Camera"));
        Assert.Contains("camera on", Play.More("wait 1", "show Main Camera"));
        Assert.Contains("camera off", Play.More("show Alarm Camera"));
        // The first commit kept the wrong code and refused new digits.
        Type("2");
        // The display pads each digit with four spaces.
        Assert.Contains("text \"2    \"", Play.More("show Display"));
        Type("C");
        Assert.Contains("text \"\"", Play.More("show Display"));
        // 613 is the right code for this stage. It clears, and 4Stage (index 6) loads within 8
        // seconds.
        string right = Type("613E") + Play.More("wait 8");
        Assert.Contains("CLEAR", right);
        Assert.Contains("[scene] 6 4Stage", right);
        Assert.DoesNotContain("[error]", right);
    }

    [Fact]
    public void Stage3SecondWrongCodeThickensSmokeAndThirdEndsStage()
    {
        Play.Run("3Stage", "wait 3.5");
        // The second wrong code is typed after the first alarm has ended. It adds Smoke (second),
        // raises the alarm camera to y 7, and speeds the main smoke to 3. A third wrong code
        // raises that speed to 6 and starts the fade.
        Type("111E");
        Play.More("wait 10");
        Type("111E");
        Assert.Contains("particles playing", Play.More("show Smoke (second)"));
        Assert.Contains("position (0.00, 7.00, 5.00)", Play.More("show Alarm Camera"));
        Assert.Contains("particles playing speed 3", Play.More("wait 5", "show Smoke (main)"));
        Play.More("wait 5");
        string third = Type("111E") + Play.More("wait 1", "show Smoke (main)", "show GameOverFade");
        Assert.Contains("speed 6", third);
        Assert.Matches(@"GameOverFade: active.*image Game_Over alpha 0\.[1-9]", third);
    }

    [Fact]
    public void Stage3KeypadNeedsThreeDigitsAndDropsMore()
    {
        Play.Run("3Stage", "wait 3.5");
        // C on empty input does nothing, and E with only two digits makes no check.
        string typed = Type("C61E");
        Assert.DoesNotContain("CHECK", typed);
        Assert.DoesNotContain("[error]", typed);
        // Only three digits are kept, so the 4 is dropped and E confirms 613.
        Type("34");
        Assert.Contains("text \"6    1    3    \"", Play.More("show Display"));
        Assert.Contains("CLEAR", Type("E"));
    }

    [Fact]
    public void Stage4CodeFrom32To44Clears()
    {
        // For this code to clear, the C must have taken back only the 5, leaving 32, the low end
        // of the range.
        string output = Stage4("35C2E") + Play.More("wait 8");
        Assert.Contains("CLEAR", output);
        Assert.Contains("[scene] 7 5Stage", output);
        Assert.DoesNotContain("Game_Over_", output);
    }

    [Fact]
    public void Stage4WrongCodesEndOnBlueOrRed()
    {
        // Codes below 32 end blue: 3, 31, 001 (which reads as 1), and =5, which reads as 5.
        Assert.Contains("image Game_Over_Blue alpha", Stage4("3E"));
        Assert.Contains("image Game_Over_Blue alpha", Stage4("31E"));
        Assert.Contains("image Game_Over_Blue alpha", Stage4("001E"));
        // The equal sign makes no number; the first commit threw on it and confirm did nothing.
        Assert.Contains("image Game_Over_Blue alpha", Stage4("=5E"));
        // Codes above 44, such as 45 and 352, end red.
        Assert.Contains("image Game_Over_Red alpha", Stage4("45E"));
        Assert.Contains("image Game_Over_Red alpha", Stage4("352E"));
    }

    [Fact]
    public void Stage8RightCodeStopsSmokeOpensSafeAndRoomBringsNarrations()
    {
        Play.Run("8Stage", "wait 3.5");
        // A wrong code first, so that there is smoke for the right code to stop.
        Type("111E");
        Play.More("wait 10");
        Assert.Contains("particles playing", Play.More("show Smoke (first)"));
        string right = Type("613E") + Play.More("show Smoke (first)", "show Safe");
        Assert.Contains("particles stopped", right);
        Assert.Contains("animator IsOpen=True", right);
        // Walking back for a second brings narration 34. Narration 35 follows between 28.5 and
        // 29.5 seconds later.
        Assert.Contains("[sound] Player: Narration 34", Play.More("hold S 1"));
        Assert.DoesNotContain("Narration 35", Play.More("wait 28.5"));
        Assert.Contains("[sound] Player: Narration 35", Play.More("wait 1"));
    }
}
