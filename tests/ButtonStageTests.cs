/*
 * Drives stage scenes through Play by aiming at the top button, clicking, and reading the logged
 * output for sounds, object states, scene loads and errors. Start gives every script the same
 * opening of a 3.5-second wait and a look at Button_TOP, so later clicks land on the button. Burst
 * builds one run of quick presses with a trailing wait. Each test begins with Play.Run and
 * continues with Play.More, so game time adds up across the calls in a test. Crowd and AssertWalks
 * read back state that the logged lines don't show.
 */
using System.Linq;
using Xunit;

public class ButtonStageTests
{
    /// <summary>
    /// Example: Burst(3, 8) gives click, wait 1.8, click, wait 1.8, click, wait 1.8, wait 8, which
    /// is seven commands. Repeat hands back the same two-element array each time, which only works
    /// because it is read and never changed.
    /// </summary>
    static string[] Burst(int presses, float after) =>
        Enumerable.Repeat(new[] { "click", "wait 1.8" }, presses).SelectMany(c => c).Append("wait " + after).ToArray();

    /// <summary>
    /// Because of params, callers can pass loose commands or an array built by Burst.
    /// </summary>
    static string[] Start(params string[] commands) => new[] { "wait 3.5", "look Button_TOP" }.Concat(commands).ToArray();

    /// <summary>
    /// Reads the first PeopleSound found, so it only has meaning in a scene that has one, such as
    /// 2Stage.
    /// </summary>
    static float Crowd() => Play.Find<PeopleSound>().peopleAudio.volume;

    /// <summary>
    /// Internal so that Stage5Tests can reuse it. Holding S for 0.3 seconds must move the player
    /// more than 0.5 units, which shows that movement is not locked.
    /// </summary>
    internal static void AssertWalks()
    {
        var from = Play.Find<PlayerController>().transform.position;
        Play.More("hold S 0.3");
        Assert.True((Play.Find<PlayerController>().transform.position - from).magnitude > 0.5f);
    }

    [Fact]
    public void Stage0ButtonGoesDownAndUpAndClears()
    {
        Play.Run("0Stage", Start("click"));
        // At 1.6 seconds the button sits at z 1.94, pressed in from the 2.00 it returns to by the
        // next check.
        Assert.Contains("position (0.00, 1.60, 1.94)", Play.More("wait 1.6", "show Button_TOP"));
        string rest = Play.More("wait 1.5", "show Button_TOP", "wait 6");
        Assert.Contains("position (0.00, 1.60, 2.00)", rest);
        // Scene index 3 is 1Stage, so clearing stage 0 loads the next stage.
        Assert.Contains("[scene] 3 1Stage", rest);
        Assert.DoesNotContain("[error]", rest);
    }

    [Fact]
    public void Stage1BurstsDropAppleAndBringTheirNarrations()
    {
        // Three presses 1.8 seconds apart count as one burst. The 8-second tail leaves time for
        // the apple drop and narration 3 to be logged.
        string first = Play.Run("1Stage", Start(Burst(3, 8).Append("show apple(Clone)").ToArray()));
        Assert.DoesNotContain("[error]", first);
        Assert.Contains("[sound] apple(Clone): EffectSound AppleDrop2", first);
        Assert.Contains("[show] apple(Clone): active, position (1.00, 0.05, 1.00)", first);
        Assert.Contains("[sound] Player: Narration 3", first);
        // Four more three-press bursts in the same run; narration 5 comes somewhere among them,
        // and a four-press burst afterwards brings narration 4.
        string calls = Play.More(Enumerable.Range(0, 4).SelectMany(i => Burst(3, 8)).ToArray());
        Assert.Contains("[sound] Player: Narration 5", calls);
        Assert.Contains("[sound] Player: Narration 4", Play.More(Burst(4, 8)));
    }

    [Fact]
    public void ClickOnColliderWithoutParentIsIgnored()
    {
        // Mirror is clicked without first aiming at the button. The click must raise no error and
        // play no button sound.
        string output = Play.Run("1Stage", "wait 3.5", "look Mirror", "click", "wait 1");
        Assert.DoesNotContain("[error]", output);
        Assert.DoesNotContain("EffectSound Button1", output);
    }

    /// <summary>
    /// Each row gives a scene, the number of presses in one burst, and whether a bell, a phone
    /// call, a death and a clear follow. For example, five presses in 1Stage ring the bell and kill
    /// the player but bring no call or clear. Seven in 7Stage bring bell, call and clear.
    /// </summary>
    [Theory]
    [InlineData("1Stage", 1, false, false, false, false)]
    [InlineData("1Stage", 2, true, false, false, false)]
    [InlineData("1Stage", 3, false, true, false, false)]
    [InlineData("1Stage", 5, true, false, true, false)]
    [InlineData("7Stage", 7, true, true, false, true)]
    public void BurstSizeDecidesWhatFollowsTheApple(string scene, int presses, bool bell, bool call, bool death, bool escape)
    {
        string output = Play.Run(scene, Start(Burst(presses, 9)));
        Assert.Contains("[sound] apple(Clone): EffectSound AppleDrop2", output);
        Assert.Equal(bell, output.Contains("[sound] Bell_Sound: Bell"));
        Assert.Equal(call, output.Contains("[sound] Call_Sound: Phone Call"));
        // Read after the 9-second tail, so it reflects the state once the burst has played out.
        Assert.Equal(death, Play.Find<GameManager>().IsGameOver);
        Assert.Equal(escape, output.Contains("CLEAR"));
    }

    [Fact]
    public void Stage2BellRaisesCrowdNoiseLeavesPlayerFreeAndClearsAfter120Seconds()
    {
        Assert.Contains("[sound] Bell: Bell", Play.Run("2Stage", Start("click", "wait 1.5")));
        // The first click sets the crowd volume to 0.5.
        Assert.Equal(0.5f, Crowd(), 3);
        AssertWalks();
        // Holding W for 0.3 seconds undoes the earlier S before the player aims again. The second
        // click lifts the volume by 0.05, to 0.55.
        Assert.Contains("[sound] Bell: Bell", Play.More("hold W 0.3", "look Button_TOP", "click", "wait 1.5"));
        Assert.Equal(0.55f, Crowd(), 3);
        // The lift wears off: back to 0.5 after 9 seconds, and down to 0 after 10 more.
        Play.More("wait 9");
        Assert.Equal(0.5f, Crowd(), 3);
        Play.More("wait 10");
        Assert.Equal(0f, Crowd());
        // The total run time now reaches about 126 seconds (3.5 + 1.5 + 0.3 + 0.3 + 1.5 + 9 + 10 +
        // 100), past the 120-second clear.
        string end = Play.More("wait 100");
        Assert.Contains("[sound] Stage2Clear: Stage2 Clear", end);
        Assert.Contains("CLEAR", end);
        Assert.DoesNotContain("[error]", end);
    }

    [Fact]
    public void Stage2CrowdNoiseAtFullVolumeEndsStage()
    {
        Play.Run("2Stage", Start(Enumerable.Repeat(new[] { "click", "wait 1.5" }, 10).SelectMany(c => c).ToArray()));
        Assert.False(Play.Find<GameManager>().IsGameOver);
        Play.More("click", "wait 1.5");
        Assert.Equal(1f, Crowd());
        Assert.True(Play.Find<GameManager>().IsGameOver);
    }

    [Fact]
    public void Stage2PhotoAndMemoGrowOnScreenAndHideOnClick()
    {
        // Clicking the photo grows Family to scale (5, 3) within 3 seconds. A second click shrinks
        // it to zero and hides it. memo05 does the same at scale (4, 4).
        string photo = Play.Run("2Stage", "wait 3.5", "look Family Photo", "click", "wait 3", "show Family");
        Assert.Contains("[show] Family: active, position (0.00, 0.00, 0.00), rotation (0.00, 0.00, 0.00), scale (5.00, 3.00", photo);
        Assert.Contains("[show] Family: inactive, position (0.00, 0.00, 0.00), rotation (0.00, 0.00, 0.00), scale (0.00, 0.00", Play.More("click", "wait 3", "show Family"));
        Assert.Contains("[show] memo05: active, position (0.00, 0.00, 0.00), rotation (0.00, 0.00, 0.00), scale (4.00, 4.00", Play.More("look memo5", "click", "wait 3", "show memo05"));
        Assert.Contains("[show] memo05: inactive, position (0.00, 0.00, 0.00), rotation (0.00, 0.00, 0.00), scale (0.00, 0.00", Play.More("click", "wait 3", "show memo05"));
        // After both views close, the player can still walk.
        AssertWalks();
    }
}
