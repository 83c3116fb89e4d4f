/*
 * Plays whole-game scenarios through the Play helpers and checks what they print. Each test builds
 * a save folder, either new or edited through WithSave, then gives Run a newline-separated script
 * of host commands such as click, wait, tilt, tap, touch, leave and show. Shown picks out what a
 * show command printed for a path, with an index counting from 0 when the same path is shown more
 * than once. Load reads the save back after the run. Many tests share the StartLevel1 prefix and
 * the LoseLastLife script, so a change in the level flow reaches all of them.
 */
using System.IO;
using Xunit;
using static Play;

public class LevelTests
{
    [Fact]
    public void LevelStartShowsControlsBackgroundLivesAndBanner()
    {
        // Max-lives level 2 is what makes the lives text read 3 here. On a new save, a single
        // death already leaves 0.
        string dir = WithSave(d => d.PurchasedMaxLivesLevel = 2);
        string output = Run(dir, "click GUI/MainMenu/ButtonPlay\nclick GUI/LevelSelect/LevelScrollContainer/LevelIcon_01\nwait 1\n" +
            "show GUI/LevelStartPopup/Text_Body\nshow Background/BG\nshow GUI/LivesText\nshow GUI/PauseButton\nshow GUI/Joystick\nclick GUI/LevelStartPopup/ButtonStart\nshow GUI/PauseButton\n");
        Assert.Contains("Tilt your phone", Shown(output, "GUI/LevelStartPopup/Text_Body"));
        Assert.Contains("sprite bg2", Shown(output, "Background/BG"));
        Assert.Contains("\"3\"", Shown(output, "GUI/LivesText"));
        // The pause button is shown twice: show 0 comes before ButtonStart is clicked, when it
        // must not be usable, and show 1 comes after, when it must be.
        Assert.EndsWith("not interactable", Shown(output, "GUI/PauseButton", 0));
        Assert.EndsWith(", interactable", Shown(output, "GUI/PauseButton", 1));
        // The joystick stays inactive while the start text tells the player to tilt the phone.
        Assert.StartsWith("inactive", Shown(output, "GUI/Joystick"));
        Assert.Contains("[ad] banner Banner at Top shown", output);
    }

    [Fact]
    public void BallRollsWithTiltJumpsAndFreezesWhilePaused()
    {
        // The tilt comes before ButtonStart, so show 0 must still find the ball at its spawn
        // point. Each jump is shown 0.3 s after its tap, and the 2 s wait between them gives the
        // ball time to land before the second tap.
        string output = Run(NewDir(), "click GUI/MainMenu/ButtonPlay\nclick GUI/LevelSelect/LevelScrollContainer/LevelIcon_01\nwait 1\ntilt 1 0\nwait 0.5\nshow Ball\n" +
            "click GUI/LevelStartPopup/ButtonStart\ntap\nwait 0.3\nshow Ball\nwait 2\nshow Ball\ntap\nwait 0.3\nshow Ball\n" +
            "click GUI/PauseButton\nshow Ball\nwait 1\nshow Ball\nclick GUI/PauseMenu/ButtonContinue\nwait 5\nshow Ball\nwait 1\nshow Ball\n");
        Assert.Contains("at (0.00, 1.00, 0.00)", Shown(output, "Ball", 0));
        // Both jumps reach y 3.08 from a resting height of 1.00, so landing must let the ball jump
        // again just as high.
        Assert.Contains(", 3.08, 0.00)", Shown(output, "Ball", 1));
        Assert.Contains(", 1.00, 0.00)", Shown(output, "Ball", 2));
        Assert.Contains(", 3.08, 0.00)", Shown(output, "Ball", 3));
        // Shows 4 and 5 are taken a second apart while paused, so any motion during the pause
        // breaks this equality.
        Assert.Equal(Shown(output, "Ball", 4), Shown(output, "Ball", 5));
        // This checks that the ball had rolled away from x 0 before the pause, so a ball that
        // never moved cannot pass the equality above.
        Assert.DoesNotContain("at (0.00,", Shown(output, "Ball", 5));
        // Shows 6 and 7 are one second apart after five seconds of rolling, so the x gain between
        // them is a speed in units per second and must lie between 20 and 25.5.
        Assert.InRange(X(Shown(output, "Ball", 7)) - X(Shown(output, "Ball", 6)), 20f, 25.5f);
    }

    private static float X(string shown)
    {
        // For a line ending "at (21.50, 1.00, 0.00)", splitting after "at (" and then at the first
        // comma gives 21.50. The invariant culture matches the stub's invariant formatting, so the
        // dot reads as a decimal point whatever the machine's locale.
        return float.Parse(shown.Split("at (")[1].Split(',')[0], System.Globalization.CultureInfo.InvariantCulture);
    }

    [Fact]
    public void CoinsAddTheirValueWithBallAndSkillBonuses()
    {
        // The save owns item 2 and skill bonus level 1. The script picks Ball2 on the player
        // screen before starting, and the finish popup then shows a ball bonus of 3 and a skill
        // bonus of 3.
        string dir = WithSave(d => { d.PurchasedItems.Add(2); d.PurchasedBonusLevel = 1; });
        string output = Run(dir, "click GUI/MainMenu/ButtonPlayer\nclick GUI/PlayerScreen/List/Ball2\n" + StartLevel1 +
            "touch Level/CoinSmall\nshow GUI/ScoreText\nshow Level/CoinSmall\ntouch Level/CoinBig\nshow GUI/ScoreText\ntouch Level/Finish\n" +
            "show GUI/LevelFinishedPopup/BonusCoinsSection/PlayerCollectedValue\nshow GUI/LevelFinishedPopup/BonusCoinsSection/PlayerBonusValue\nshow GUI/LevelFinishedPopup/BonusCoinsSection/SkillBonusValue\n");
        Assert.Contains("\"107\"", Shown(output, "GUI/ScoreText", 0));
        // A collected coin is removed from the scene, so showing it prints "missing".
        Assert.Equal("missing", Shown(output, "Level/CoinSmall"));
        // The score goes from 107 to 126, so the big coin adds 19 with the bonuses counted in.
        Assert.Contains("\"126\"", Shown(output, "GUI/ScoreText", 1));
        Assert.Contains("\"20\"", Shown(output, "GUI/LevelFinishedPopup/BonusCoinsSection/PlayerCollectedValue"));
        Assert.Contains("\"3\"", Shown(output, "GUI/LevelFinishedPopup/BonusCoinsSection/PlayerBonusValue"));
        Assert.Contains("\"3\"", Shown(output, "GUI/LevelFinishedPopup/BonusCoinsSection/SkillBonusValue"));
        // The save counts 2 coins picked up, while the popup's collected value reads 20, so the
        // two figures measure different things.
        Assert.Equal(2, Load(dir).CoinsCollected);
    }

    [Fact]
    public void MagnetPullsNearCoinsOnlyWhenBought()
    {
        // Without the magnet, the small coin is still at (4, 1, 0) after a full second.
        Assert.Contains("at (4.00, 1.00, 0.00)", Shown(Run(NewDir(), StartLevel1 + "wait 1\nshow Level/CoinSmall\n"), "Level/CoinSmall"));
        // With magnet level 3 the same coin has moved within half a second, while CoinFar at z 30
        // keeps its place, so the pull reaches only coins near the ball.
        string output = Run(WithSave(d => d.PurchasedMagnetLevel = 3), StartLevel1 + "wait 0.5\nshow Level/CoinSmall\nshow Level/CoinFar\n");
        Assert.DoesNotContain("at (4.00, 1.00, 0.00)", Shown(output, "Level/CoinSmall"));
        Assert.Contains("at (0.00, 1.00, 30.00)", Shown(output, "Level/CoinFar"));
    }

    [Fact]
    public void DeathCostsALifeAndReturnsToTheCheckpoint()
    {
        // After the checkpoint, the first death puts the ball back at z 25 and reopens the start
        // popup. The second death-zone touch comes while that popup is still open, before
        // ButtonStart, and the failed popup must stay inactive, so such a touch costs nothing.
        string output = Run(NewDir(), StartLevel1 + "touch Level/Checkpoint\ntouch Level/DeathZone\nshow GUI/LivesText\nshow Ball\nshow GUI/LevelStartPopup\ntouch Level/DeathZone\nshow GUI/LevelFailedPopup\n");
        Assert.StartsWith("inactive", Shown(output, "GUI/LevelFailedPopup"));
        // On a new save one death leaves 0 lives, so that death spent the only life.
        Assert.Contains("\"0\"", Shown(output, "GUI/LivesText"));
        Assert.Contains("at (0.00, 1.00, 25.00)", Shown(output, "Ball"));
        Assert.StartsWith("active, open", Shown(output, "GUI/LevelStartPopup"));
        Assert.Contains("[sound] lose", output);
    }

    /// <summary>
    /// On a new save, the first death spends the only life and brings back the start popup.
    /// ButtonStart resumes play, and the second death opens the failed popup with its revive offer.
    /// </summary>
    private const string LoseLastLife = "touch Level/Checkpoint\ntouch Level/DeathZone\nclick GUI/LevelStartPopup/ButtonStart\ntouch Level/DeathZone\n";

    [Fact]
    public void LastLifeOffersAReviveThatCountsDown()
    {
        // In this timeline the countdown reads 5 after five seconds. By 10.1 s the revive section
        // is gone and the game buttons have taken its place, and a restart from there gives back 1
        // life.
        string output = Run(NewDir(), StartLevel1 + LoseLastLife + "show GUI/LevelFailedPopup\nshow GUI/LevelFailedPopup/ReviveSection/ButtonPayForIt\n" +
            "show GUI/LevelFailedPopup/GameButtons\nwait 5\nshow GUI/LevelFailedPopup/ReviveSection/CountdownText\nwait 5.1\nshow GUI/LevelFailedPopup/ReviveSection\nshow GUI/LevelFailedPopup/GameButtons\n" +
            "click GUI/LevelFailedPopup/GameButtons/ButtonRestart\nwait 1\nshow GUI/LivesText\n");
        Assert.StartsWith("active, open", Shown(output, "GUI/LevelFailedPopup"));
        Assert.EndsWith("interactable", Shown(output, "GUI/LevelFailedPopup/ReviveSection/ButtonPayForIt"));
        Assert.StartsWith("inactive", Shown(output, "GUI/LevelFailedPopup/GameButtons", 0));
        Assert.Contains("\"5\"", Shown(output, "GUI/LevelFailedPopup/ReviveSection/CountdownText"));
        Assert.StartsWith("inactive", Shown(output, "GUI/LevelFailedPopup/ReviveSection"));
        Assert.StartsWith("active", Shown(output, "GUI/LevelFailedPopup/GameButtons", 1));
        Assert.Contains("\"1\"", Shown(output, "GUI/LivesText"));
    }

    [Fact]
    public void ReviveIsPaidWithCoinsOnlyWhenThereAreEnough()
    {
        // With 150 coins the revive is paid: the popup closes and the ball returns to the
        // checkpoint at z 25.
        string output = Run(WithSave(d => d.Coins = 150), StartLevel1 + LoseLastLife + "click GUI/LevelFailedPopup/ReviveSection/ButtonPayForIt\nshow GUI/LevelFailedPopup\nshow GUI/ScoreText\nshow Ball\n");
        Assert.Contains("closed", Shown(output, "GUI/LevelFailedPopup"));
        Assert.Contains("at (0.00, 1.00, 25.00)", Shown(output, "Ball"));
        Assert.Contains("[analytics] PayForRevive", output);
        // With 99 coins the pay button is not interactable, so the price lies above 99 and at most
        // at 150.
        output = Run(WithSave(d => d.Coins = 99), StartLevel1 + LoseLastLife + "show GUI/LevelFailedPopup/ReviveSection/ButtonPayForIt\n");
        Assert.EndsWith("not interactable", Shown(output, "GUI/LevelFailedPopup/ReviveSection/ButtonPayForIt"));
    }

    [Fact]
    public void FinishingMarksTheLevelPassedAndStarsIt()
    {
        string dir = NewDir();
        // The medium coin counts 10 as collected, and a new save ends with 110 coins and level
        // index 0 in PassedLevels. Back on level select, the first icon shows its star.
        string output = Run(dir, StartLevel1 + "touch Level/CoinMedium\ntouch Level/Finish\nshow GUI/LevelFinishedPopup\nshow GUI/LevelFinishedPopup/starLevel/Text_LevelValue\n" +
            "show GUI/LevelFinishedPopup/BonusCoinsSection/PlayerCollectedValue\nclick GUI/LevelFinishedPopup/ButtonLevels\nwait 1\nshow GUI/LevelSelect/LevelScrollContainer/LevelIcon_01/Star\nshow GUI/LevelSelect/LevelScrollContainer\n");
        Assert.StartsWith("active, open", Shown(output, "GUI/LevelFinishedPopup"));
        Assert.Contains("\"1\"", Shown(output, "GUI/LevelFinishedPopup/starLevel/Text_LevelValue"));
        Assert.Contains("\"10\"", Shown(output, "GUI/LevelFinishedPopup/BonusCoinsSection/PlayerCollectedValue"));
        Assert.Contains("[sound] win", output);
        Assert.EndsWith("shown", Shown(output, "GUI/LevelSelect/LevelScrollContainer/LevelIcon_01/Star"));
        Assert.Contains("open", Shown(output, "GUI/LevelSelect/LevelScrollContainer"));
        Assert.Equal(new[] { 0 }, Load(dir).PassedLevels);
        Assert.Equal(110, Load(dir).Coins);
    }

    [Fact]
    public void PauseMenuFreezesSwapsTheBannerAndResumes()
    {
        // The spinner is shown twice, 0.5 s apart, while paused, and those must match; after
        // Continue it has moved. Restart from the pause menu brings back the start popup.
        string output = Run(NewDir(), StartLevel1 + "click GUI/PauseButton\nshow GUI/PauseMenu\nshow Level/Obstacle\nwait 0.5\nshow Level/Spinner\nwait 0.5\nshow Level/Spinner\n" +
            "click GUI/PauseMenu/ButtonContinue\nwait 0.5\nshow Level/Spinner\nclick GUI/PauseButton\nclick GUI/PauseMenu/ButtonRestart\nwait 1\nshow GUI/LevelStartPopup\n");
        Assert.StartsWith("active, open", Shown(output, "GUI/PauseMenu"));
        Assert.Contains("[ad] banner MediumRectangle at Bottom shown", output);
        Assert.Equal(Shown(output, "Level/Spinner", 0), Shown(output, "Level/Spinner", 1));
        Assert.NotEqual(Shown(output, "Level/Spinner", 1), Shown(output, "Level/Spinner", 2));
        Assert.StartsWith("active, open", Shown(output, "GUI/LevelStartPopup"));
    }

    [Fact]
    public void AfterALevelThePlayerGoesToTheMenuRestartsOrPlaysTheNext()
    {
        // Next after level 1 loads a level with background bg5, and Restart there keeps bg5. Menu
        // from the pause menu returns to the main menu, where the level just finished, icon 02,
        // has its star.
        string output = Run(NewDir(), StartLevel1 + "touch Level/Finish\nclick GUI/LevelFinishedPopup/ButtonNext\nwait 1\nshow Background/BG\nshow GUI/LevelStartPopup\n" +
            "click GUI/LevelStartPopup/ButtonStart\ntouch Level/Finish\nclick GUI/LevelFinishedPopup/ButtonRestart\nwait 1\nshow Background/BG\n" +
            "click GUI/LevelStartPopup/ButtonStart\nclick GUI/PauseButton\nclick GUI/PauseMenu/ButtonMenu\nwait 1\nshow GUI/MainMenu/ButtonPlay\nshow GUI/LevelSelect/LevelScrollContainer/LevelIcon_02/Star\n");
        Assert.Contains("sprite bg5", Shown(output, "Background/BG", 0));
        Assert.Contains("sprite bg5", Shown(output, "Background/BG", 1));
        Assert.StartsWith("active, open", Shown(output, "GUI/LevelStartPopup"));
        Assert.StartsWith("active", Shown(output, "GUI/MainMenu/ButtonPlay"));
        Assert.EndsWith("shown", Shown(output, "GUI/LevelSelect/LevelScrollContainer/LevelIcon_02/Star"));
    }

    [Fact]
    public void NextAfterTheLastLevelLogsTheMissingSceneAndTheGameGoesOn()
    {
        // Range(0, 23) gives the 23 indices 0 to 22 as passed levels before icon 24 is clicked.
        string dir = WithSave(d => d.PassedLevels = new System.Collections.Generic.List<int>(System.Linq.Enumerable.Range(0, 23)));
        // Next after that level asks for build index 28, which fails. The run is told to expect
        // exceptions, and the GUI must still be active afterwards.
        string output = Run(dir, "click GUI/MainMenu/ButtonPlay\nclick GUI/LevelSelect/LevelScrollContainer/LevelIcon_24\nwait 1\nclick GUI/LevelStartPopup/ButtonStart\n" +
            "touch Level/Finish\nclick GUI/LevelFinishedPopup/ButtonNext\nwait 1\nshow GUI\n", exceptionsExpected: true);
        Assert.Contains("[error] Scene with build index 28 couldn't be loaded", output);
        Assert.Equal("active", Shown(output, "GUI"));
    }

    [Fact]
    public void ShareWritesAScreenshotAndOpensTheShareSheet()
    {
        string dir = NewDir();
        // Share is clicked twice, two seconds apart, and each click must start one ACTION_SEND.
        // The test counts them as the number of pieces from splitting on that line, minus one, and
        // the screenshot must land under save in the run's folder.
        string output = Run(dir, StartLevel1 + "touch Level/Finish\nclick GUI/LevelFinishedPopup/ButtonShare\nwait 2\nclick GUI/LevelFinishedPopup/ButtonShare\nwait 2\n");
        Assert.True(File.Exists(Path.Combine(dir, "save", "rywo_screenshot.png")));
        Assert.Equal(2, output.Split("[android] startActivity action=android.content.Intent.ACTION_SEND; type=image/png").Length - 1);
    }

    [Fact]
    public void LevelObjectsFallMoveShowSpinAndBeat()
    {
        // The falling panel is touched, then shown at 1.6 s, when it is red, and at 2.1 s, when
        // its y is below zero. By 4.1 s it has been destroyed.
        string output = Run(NewDir(), StartLevel1 + "show Level/MovingPanel\nshow Level/Spinner\nshow Level/Beater\ntouch Level/FallingPanel\nwait 1.6\nshow Level/FallingPanel\nwait 0.5\nshow Level/FallingPanel\n" +
            "show Level/MovingPanel\nshow Level/Spinner\nshow Level/Beater\nwait 2\nshow Level/FallingPanel\ntouch Level/HintTrigger\nshow Level/Hints/Hint\nleave Level/HintTrigger\nwait 0.5\nshow Level/Hints/Hint\n" +
            "touch Level/HintTrigger\nleave Level/HintTrigger\nwait 0.1\ntouch Level/HintTrigger\nwait 0.5\nshow Level/Hints/Hint\n");
        Assert.Contains("color RGBA(1.000, 0.000, 0.000, 1.000)", Shown(output, "Level/FallingPanel", 0));
        Assert.Contains("at (0.00, -", Shown(output, "Level/FallingPanel", 1));
        Assert.Equal("missing", Shown(output, "Level/FallingPanel"));
        Assert.NotEqual(Shown(output, "Level/MovingPanel", 0), Shown(output, "Level/MovingPanel", 1));
        Assert.NotEqual(Shown(output, "Level/Spinner", 0), Shown(output, "Level/Spinner", 1));
        Assert.NotEqual(Shown(output, "Level/Beater", 0), Shown(output, "Level/Beater", 1));
        Assert.StartsWith("active", Shown(output, "Level/Hints/Hint", 0));
        Assert.StartsWith("inactive", Shown(output, "Level/Hints/Hint", 1));
        Assert.StartsWith("active, text \"Tap to jump\", at (0.00, 0.00, 0.00)", Shown(output, "Level/Hints/Hint"));   // back in before the slide-out ended
    }
}
