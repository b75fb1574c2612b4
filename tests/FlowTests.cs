/*
 * Drives the game's frame around the stages: warning subtitles, intro videos, movement and
 * footsteps, the Escape menu and its sound toggles, debug keys, and the timing of game over, clear
 * and restart. Line picks out the newest logged state of one named object. Die repeats the
 * death-and-restart cycle that Conditions.DeathCount counts. Every assertion reads either the text
 * output or live objects found through Play.Find.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlowTests
{
    /// <summary>
    /// Splits on newlines and trims carriage returns. Because the prefix ends in a colon,
    /// "Subtitle" never matches "Subtitle (1)". Last takes the newest of repeated shows and throws,
    /// failing the test, when there is none.
    /// </summary>
    static string Line(string output, string name) =>
        output.Split('\n').Select(l => l.TrimEnd('\r')).Last(l => l.StartsWith("[show] " + name + ":"));

    static void Die(int times)
    {
        for (int i = 0; i < times; i++)
        {
            Play.More("key F8", "wait 7.5", "key Space");
        }
    }

    [Fact]
    public void WarningShowsThreeSubtitlesWithVoicesThenLoadsIntro()
    {
        // At 2.1 seconds only the first subtitle is up. The checks that follow step 5 and then 8
        // seconds ahead, one subtitle and voice line at a time. Intro has not loaded by 15.1
        // seconds, and loads within 9 more.
        string o = Play.Run("Warning", "wait 2.1", "show Subtitle", "show Subtitle (1)");
        Assert.Contains("[sound] WarningNarration: Warn36", o);
        Assert.Contains(": active", Line(o, "Subtitle"));
        Assert.Contains(": inactive", Line(o, "Subtitle (1)"));
        o = Play.More("wait 5", "show Subtitle (1)", "show Subtitle (2)");
        Assert.Contains("[sound] WarningNarration: Warn37", o);
        Assert.Contains(": active", Line(o, "Subtitle (1)"));
        Assert.Contains(": inactive", Line(o, "Subtitle (2)"));
        o = Play.More("wait 8", "show Subtitle (2)");
        Assert.Contains("[sound] WarningNarration: Warn38", o);
        Assert.Contains(": active", Line(o, "Subtitle (2)"));
        Assert.DoesNotContain("[scene]", o);
        Assert.Contains("[scene] 1 Intro", Play.More("wait 9"));
    }

    [Fact]
    public void IntroPlaysMainThenLoopWithPromptThenAnyKeyLoadsNextScene()
    {
        // Space during the main video doesn't skip it. The loop video and its prompt appear
        // between 5.3 and 5.6 seconds, and only then does a key load scene 2.
        string o = Play.Run("Intro", "key Space", "wait 5.3");
        Assert.Contains("[video] Main: Intro", o);
        Assert.DoesNotContain("Root", o);
        Assert.DoesNotContain("[scene] 2", o);
        o = Play.More("wait 0.3");
        Assert.Contains("[video] Root: Intro Loop", o);
        Assert.Contains("[text] Text: Press Any Key", o);
        Assert.Contains("[scene] 2 0Stage", Play.More("key Return"));
    }

    [Fact]
    public void WasdMoveWithFloorFootstepsAndMouseTurnsWithPitchHeldAt70()
    {
        // Facing GameManager fails, and the camera pitch reads 70 degrees. The moves show a speed
        // of 5 units per second: D for 0.4 seconds minus A for 0.2 gives x 1, and S for 0.4 minus
        // W for 0.2 gives z -1.
        string o = Play.Run("0Stage", "wait 3.5", "look GameManager", "show Main Camera",
            "hold D 0.4", "hold S 0.4", "hold A 0.2", "hold W 0.2", "show Player");
        Assert.Contains("[look] can't face GameManager", o);
        Assert.Contains("rotation (70.00, 0.00, 0.00)", Line(o, "Main Camera"));
        Assert.Contains("position (1.00, 0.00, -1.00)", Line(o, "Player"));
        // Footsteps take the floor's material: concrete here, wood in 2Stage and metal in 4Stage.
        Assert.Contains("[sound] Player: EffectSound Walk1(concrete)", o);
        // W goes where the mouse turned the view.
        o = Play.More("look Button_TOP", "hold W 0.2", "show Player");
        // Looking at Button_TOP turns the body to yaw 341.58, so W moves along that heading
        // instead of along world z.
        Assert.Contains("position (0.67, 0.00, -0.00), rotation (0.00, 341.58, 0.00)", Line(o, "Player"));
        Assert.Contains("[sound] Player: EffectSound Walk3(wood)", Play.Run("2Stage", "wait 3.5", "hold W 0.2"));
        Assert.Contains("[sound] Player: EffectSound Walk3(metal)", Play.Run("4Stage", "wait 3.5", "hold W 0.2"));
    }

    [Fact]
    public void EscapePausesMenuButtonsToggleSoundsAndExitQuits()
    {
        // While paused, the W hold and the look that follow Escape must leave both player and
        // camera unmoved.
        string o = Play.Run("4Stage", "wait 3.5", "key Escape", "hold W 0.2", "look 1", "show Menu", "show Aim",
            "show Player", "show Main Camera");
        var ui = Play.Find<UIManager>();
        // Escape stops time and sets both sound-stop flags while the menu is open.
        Assert.Equal(0, Time.timeScale);
        Assert.True(ui.BgmSoundStop && ui.EffectSoundStop);
        Assert.Contains(": active", Line(o, "Menu"));
        Assert.Contains(": inactive", Line(o, "Aim"));
        // Neither the keys nor the mouse move the player under the menu.
        Assert.Contains("position (0.00, 0.00, 0.00)", Line(o, "Player"));
        // The stage BGM keeps playing while paused, only at volume 0.
        Assert.Contains("2,4StageBgm playing volume 0,", Line(o, "Player"));
        Assert.Contains("rotation (0.00, 0.00, 0.00)", Line(o, "Main Camera"));

        // Both toggles are switched off, then the menu is closed with Escape. Time and the aim
        // return, but BGM, footsteps and the Main Camera volume stay at 0.
        o = Play.More("button ControlBGM", "button ControlEffect", "show BackgroundSound Button",
            "show EffectSound Button", "show Main Camera", "key Escape", "hold W 0.2", "show Menu", "show Aim", "show Player");
        Assert.Contains("image BGM_OFF", Line(o, "BackgroundSound Button"));
        Assert.Contains("image EffectSound_OFF", Line(o, "EffectSound Button"));
        Assert.EndsWith("volume 0", Line(o, "Main Camera"));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains(": inactive", Line(o, "Menu"));
        Assert.Contains(": active", Line(o, "Aim"));
        // The choices hold after the menu closes: stage BGM and footsteps silent.
        Assert.Contains("2,4StageBgm playing volume 0,", Line(o, "Player"));
        Assert.EndsWith(" volume 0", Line(o, "Player"));

        // Toggling both again restores the levels: camera 1, stage BGM 0.1, footsteps 0.2.
        o = Play.More("key Escape", "button ControlBGM", "button ControlEffect", "show BackgroundSound Button",
            "show EffectSound Button", "show Main Camera", "key Escape", "hold W 0.2", "show Player");
        Assert.Contains("image BGM_ON", Line(o, "BackgroundSound Button"));
        Assert.Contains("image EffectSound_ON", Line(o, "EffectSound Button"));
        Assert.EndsWith("volume 1", Line(o, "Main Camera"));
        Assert.Contains("2,4StageBgm playing volume 0.1,", Line(o, "Player"));
        Assert.EndsWith(" volume 0.2", Line(o, "Player"));

        // The menu's Resume button gives the sound back as Escape does.
        o = Play.More("key Escape", "button Resume", "wait 0.1", "show Menu", "show Player");
        Assert.Contains(": inactive", Line(o, "Menu"));
        Assert.Contains("2,4StageBgm playing volume 0.1,", Line(o, "Player"));

        // ExitGame logs EXIT GAME and sets Engine.Quit.
        Assert.Contains("EXIT GAME", Play.More("button ExitGame"));
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void F12TogglesAimAndHandF7ClearsF8EndsStage()
    {
        // F12 hides and then shows both the aim and CHAR_06. F7 clears the stage at once.
        string o = Play.Run("0Stage", "wait 3.5", "key F12", "show Aim", "show CHAR_06");
        Assert.Contains(": inactive", Line(o, "Aim"));
        Assert.Contains(": inactive", Line(o, "CHAR_06"));
        o = Play.More("key F12", "show Aim", "show CHAR_06");
        Assert.Contains(": active", Line(o, "Aim"));
        Assert.Contains(": active", Line(o, "CHAR_06"));
        Assert.Contains("CLEAR", Play.More("key F7"));

        // Half a second after F8 the stage is over and the fade is not disabled.
        o = Play.Run("0Stage", "wait 3.5", "key F8", "wait 0.5", "show GameOverFade");
        Assert.True(Play.Find<GameManager>().IsGameOver);
        Assert.DoesNotContain("disabled", Line(o, "GameOverFade"));
    }

    [Fact]
    public void GameOverFadesThenKeyAfterWaitRestartsAndTenthDeathBringsNarration27()
    {
        // At 5.1 seconds the Game_Over image is fully opaque. A key at 6.6 seconds is refused and
        // one at 7.1 seconds reloads 3Stage, scene index 5.
        string o = Play.Run("3Stage", "wait 3.5", "key F8", "wait 5.1", "show GameOverFade");
        Assert.Contains("image Game_Over alpha 1", Line(o, "GameOverFade"));
        Assert.DoesNotContain("[scene]", Play.More("wait 1.5", "key Space"));
        Assert.Contains("[scene] 5 3Stage", Play.More("wait 0.5", "key Space"));
        Assert.Equal(1, Play.Find<Conditions>().DeathCount);
        // Restarts carry the count: one from the first cycle plus nine from Die makes ten.
        Die(9);
        Assert.Equal(10, Play.Find<Conditions>().DeathCount);
        // The F8 after ten restarts brings narration 27 within a second.
        Assert.Contains("[sound] Player: Narration 27", Play.More("key F8", "wait 1"));
    }

    [Fact]
    public void ClearFadesOutThenLoadsNextSceneAndStage7GoesToIndex3()
    {
        // 3.5 seconds after F7 the start fade is at alpha 0.5 and no scene has loaded. 4Stage,
        // index 6, follows by 7.1 seconds.
        string o = Play.Run("3Stage", "wait 3.5", "key F7", "wait 3.5", "show StartFade");
        Assert.Contains("alpha 0.5", Line(o, "StartFade"));
        Assert.DoesNotContain("[scene] 6", o);
        Assert.Contains("[scene] 6 4Stage", Play.More("wait 3.6"));
        // A clear in 7Stage goes back to index 3, 1Stage.
        Assert.Contains("[scene] 3 1Stage", Play.Run("7Stage", "wait 3.5", "key F7", "wait 7.2"));
    }

    [Fact]
    public void TwentiethDeathWaitsFifteenSecondsBeforeAKeyRestarts()
    {
        // There is no opening wait here; Die's own waits cover it.
        Play.Run("3Stage");
        Die(20);
        // After twenty restarts a key at 10 seconds is refused, and one at 15.5 seconds restarts.
        string o = Play.More("key F8", "wait 10", "key Space");
        Assert.Contains("[sound] Player: Narration 28", o);
        Assert.DoesNotContain("[scene]", o);
        Assert.Contains("[scene] 5 3Stage", Play.More("wait 5.5", "key Space"));
    }

    [Fact]
    public void F12WhilePausedKeepsAimHiddenUntilResume()
    {
        // F12 while paused brings the hand back but keeps the aim hidden until Escape closes the
        // menu.
        string o = Play.Run("0Stage", "wait 3.5", "key F12", "key Escape", "key F12", "show Aim", "show CHAR_06");
        Assert.Contains(": inactive", Line(o, "Aim"));
        Assert.Contains(": active", Line(o, "CHAR_06"));
        Assert.Contains(": active", Line(Play.More("key Escape", "show Aim"), "Aim"));
    }
}
