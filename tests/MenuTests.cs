/*
 * Drives the example game through its menus, one separate process per launch, by feeding text
 * commands and checking the printed "[show]" states and the binary save left on disk. Each test
 * gets its own temp folder, either from NewDir or from WithSave. WithSave launches once to write a
 * fresh save and then edits it, so the next Run starts from that edited state. Some tests launch
 * one folder several times because launch counters and settings only take effect on a later
 * launch. A fresh save holds 100 coins, which is the base of most coin sums below.
 */
using System;
using System.IO;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void LaunchShowsTheMenuAndCreatesTheSave()
    {
        // A fresh folder has no save yet, so this launch creates one, and the Load calls after it
        // read that file.
        string dir = NewDir();
        string output = Run(dir, "show GUI/CoinText\nshow GUI/MainMenu/ButtonPlay\nshow GUI/BuyDialog\n");
        Assert.Equal("active, text \"100\"", Shown(output, "GUI/CoinText"));
        Assert.StartsWith("active", Shown(output, "GUI/MainMenu/ButtonPlay"));
        Assert.StartsWith("inactive", Shown(output, "GUI/BuyDialog"));
        // Items 0 and 1 are owned from the start, and the purchased-level list already has 24
        // entries.
        Assert.Equal(new[] { 0, 1 }, Load(dir).PurchasedItems);
        Assert.Equal(24, Load(dir).PurchasedLevels.Count);
    }

    /// <summary>
    /// Each row sets an older save version with two passed levels. For example, 1.0.0 with [1, 2]
    /// must become [1, 2, 4, 5] after one launch, and the version must read 1.0.2. The 777 coins
    /// check that the rest of the old save still loads.
    /// </summary>
    [Theory]
    [InlineData("1.0.0", new[] { 1, 2 }, new[] { 1, 2, 4, 5 })]
    [InlineData("1.0.1", new[] { 2, 3 }, new[] { 2, 3, 6, 7 })]
    public void RelaunchLoadsAndMigratesOldSaves(string version, int[] passed, int[] migrated)
    {
        string dir = WithSave(d => { d.SaveVersion = version; d.PassedLevels = new System.Collections.Generic.List<int>(passed); d.Coins = 777; });
        Assert.Contains("text \"777\"", Shown(Run(dir, "show GUI/CoinText\n"), "GUI/CoinText"));
        Assert.Equal(migrated, Load(dir).PassedLevels);
        Assert.Equal("1.0.2", Load(dir).SaveVersion);
    }

    [Fact]
    public void DailyBonusGrowsWithTheChainAndIsCollected()
    {
        // Last played yesterday with a chain of 1, so the chain continues. The bonus is 200 coins,
        // which leaves 100 + 200 = 300 coins and a chain of 2. The half-second wait lets the
        // dialog open before the shows.
        string dir = WithSave(d => { d.LastTimePlayed = DateTime.Now.Date.AddDays(-1); d.DailyBonusChain = 1; });
        string output = Run(dir, "wait 0.5\nshow GUI/DailyBonus\nshow GUI/DailyBonus/Days/Day2\nshow GUI/DailyBonus/Recieved\nshow GUI/DailyBonus/Days/Day7/DayText\nclick GUI/DailyBonus/ButtonCollect\nclick GUI/DailyBonus/ButtonCollect\nshow GUI/CoinText\n");
        Assert.StartsWith("active, open", Shown(output, "GUI/DailyBonus"));
        // The host refuses one collect click, and the 300 coins show that the bonus was counted
        // only once.
        Assert.Contains("[host] cannot click GUI/DailyBonus/ButtonCollect", output);
        Assert.EndsWith("shown", Shown(output, "GUI/DailyBonus/Days/Day2"));
        Assert.Contains("You received 200 coins!", Shown(output, "GUI/DailyBonus/Recieved"));
        Assert.Contains("\"Day 7\"", Shown(output, "GUI/DailyBonus/Days/Day7/DayText"));
        Assert.Contains("\"300\"", Shown(output, "GUI/CoinText"));
        Assert.Equal(2, Load(dir).DailyBonusChain);
    }

    [Fact]
    public void DailyBonusChainResetsAfterAMissedDayAndAfterTheSeventh()
    {
        // Two days since the last play breaks the chain, so the dialog stays closed and the chain
        // drops from 3 to 0.
        string missed = WithSave(d => { d.LastTimePlayed = DateTime.Now.Date.AddDays(-2); d.DailyBonusChain = 3; });
        Assert.EndsWith("closed", Shown(Run(missed, "wait 0.5\nshow GUI/DailyBonus\n"), "GUI/DailyBonus"));
        Assert.Equal(0, Load(missed).DailyBonusChain);
        // A chain of 6 continued yesterday pays the seventh day's 700 coins, so collecting leaves
        // 100 + 700 = 800.
        string seventh = WithSave(d => { d.LastTimePlayed = DateTime.Now.Date.AddDays(-1); d.DailyBonusChain = 6; });
        Assert.Contains("You received 700 coins!", Shown(Run(seventh, "wait 0.5\nshow GUI/DailyBonus/Recieved\nclick GUI/DailyBonus/ButtonCollect\n"), "GUI/DailyBonus/Recieved"));
        Assert.Equal(800, Load(seventh).Coins);
        // After a chain of 7 the chain starts over, and the bonus falls back to 50 coins.
        string eighth = WithSave(d => { d.LastTimePlayed = DateTime.Now.Date.AddDays(-1); d.DailyBonusChain = 7; });
        Assert.Contains("You received 50 coins!", Shown(Run(eighth, "wait 0.5\nshow GUI/DailyBonus/Recieved\n"), "GUI/DailyBonus/Recieved"));
    }

    [Fact]
    public void RatePromptOpensOnTheThirdLaunchAndLinksToTheStore()
    {
        // Launches of one folder are counted: the dialog is closed on the first, the second only
        // counts, it opens on the third and it is closed again on a fourth.
        string dir = NewDir();
        Assert.Contains("closed", Shown(Run(dir, "wait 0.5\nshow GUI/RatingDialog\n"), "GUI/RatingDialog"));
        Run(dir, "wait 0.5\n");
        string output = Run(dir, "wait 0.5\nshow GUI/RatingDialog\nclick GUI/RatingDialog/ButtonRate\n");
        Assert.StartsWith("active, open", Shown(output, "GUI/RatingDialog"));
        // Clicking Rate makes the host print a store-details URL.
        Assert.Contains("[url] market://details?id=", output);
        Assert.Contains("closed", Shown(Run(dir, "wait 0.5\nshow GUI/RatingDialog\n"), "GUI/RatingDialog"));
    }

    [Fact]
    public void VersionTextSaysNoAdsOnceAProductIsBought()
    {
        // A fresh save shows the bare version, while a recorded product such as coins_small adds
        // the no-ads note.
        Assert.Contains("\"v1.0.2\"", Shown(Run(NewDir(), "click GUI/MainMenu/ButtonOptions\nshow GUI/SettingsDialog/VersionText\n"), "GUI/SettingsDialog/VersionText"));
        string paid = WithSave(d => d.PurchasedProducts.Add("coins_small"));
        Assert.Contains("\"v1.0.2, No Ads\"", Shown(Run(paid, "click GUI/MainMenu/ButtonOptions\nshow GUI/SettingsDialog/VersionText\n"), "GUI/SettingsDialog/VersionText"));
    }

    [Fact]
    public void EscapeGoesBackFromEachScreenThenAsksToQuit()
    {
        // Each Escape undoes one step. It closes the player screen, and it leaves the skill screen
        // open while that screen's buy dialog is up but closes it after Cancel. It also returns
        // from level select and closes settings without asking to quit. Only Escape on the bare
        // main menu opens the quit dialog. No dismisses it, and Yes after another Escape quits, so
        // the final "show GUI" never prints.
        string output = Run(NewDir(),
            "click GUI/MainMenu/ButtonPlayer\nshow GUI/PlayerScreen\nkey Escape\nshow GUI/PlayerScreen\n" +
            "click GUI/MainMenu/ButtonSkills\nclick GUI/SkillScreen/SkillJUMP\nkey Escape\nshow GUI/SkillScreen\nclick GUI/BuyDialog_Skill/CancelButton\nkey Escape\nshow GUI/SkillScreen\n" +
            "click GUI/MainMenu/ButtonPlay\nshow GUI/MainMenu/ButtonPlay\nkey Escape\nshow GUI/MainMenu/ButtonPlay\nshow GUI/LevelSelect/BackButton\n" +
            "click GUI/MainMenu/ButtonOptions\nkey Escape\nshow GUI/SettingsDialog\nshow GUI/QuitGameDialog\n" +
            "key Escape\nshow GUI/QuitGameDialog\nclick GUI/QuitGameDialog/ButtonNo\nkey Escape\nclick GUI/QuitGameDialog/ButtonYes\nshow GUI\n");
        // The index picks which show of a path to read, counted in print order from 0.
        Assert.Equal("active, open", Shown(output, "GUI/PlayerScreen", 0));
        Assert.Equal("active, closed", Shown(output, "GUI/PlayerScreen", 1));
        Assert.Equal("active, open", Shown(output, "GUI/SkillScreen", 0));
        Assert.Equal("active, closed", Shown(output, "GUI/SkillScreen", 1));
        Assert.StartsWith("inactive", Shown(output, "GUI/MainMenu/ButtonPlay", 0));
        Assert.StartsWith("active", Shown(output, "GUI/MainMenu/ButtonPlay", 1));
        Assert.Equal("active, closed, interactable", Shown(output, "GUI/LevelSelect/BackButton"));
        Assert.Contains("closed", Shown(output, "GUI/SettingsDialog"));
        // The quit dialog's first show, right after settings closed, must still be inactive.
        Assert.Contains("[show] GUI/QuitGameDialog: inactive", output);
        Assert.StartsWith("active", Shown(output, "GUI/QuitGameDialog"));
        Assert.EndsWith("[quit]", output.Trim());
    }

    [Fact]
    public void SettingsTurnMusicSoundAndJoystick()
    {
        string dir = NewDir();
        // Flips music, sound and joystick in settings, then plays level 1 with the on-screen
        // joystick. A push of 1 on the first stick axis for half a second moves the ball, and
        // touching a small coin makes no sound.
        string output = Run(dir, "click GUI/MainMenu/ButtonOptions\nclick GUI/SettingsDialog/ToggleMusic\nclick GUI/SettingsDialog/ToggleSound\nclick GUI/SettingsDialog/ToggleJoystick\n" +
            "show GUI/SettingsDialog/ToggleSound\nclick GUI/MainMenu/ButtonOptions\n" + StartLevel1 + "show GUI/Joystick\nshow GUI/LevelStartPopup/Text_Body\nstick 1 0\nwait 0.5\ntouch Level/CoinSmall\nshow Ball\nclick GUI/Button\nwait 0.3\nshow Ball\n");
        // One click reads off, so a fresh save starts with sound on.
        Assert.Equal("active, interactable, off", Shown(output, "GUI/SettingsDialog/ToggleSound"));
        Assert.StartsWith("active", Shown(output, "GUI/Joystick"));
        Assert.Contains("joystick on the screen", Shown(output, "GUI/LevelStartPopup/Text_Body"));
        Assert.DoesNotContain("[sound] coin", output);
        // Sound stays off for the rest of the run, so exactly one click sound line is printed.
        Assert.Single(output.Split('\n'), l => l == "[sound] click");
        // The stick push has moved the ball off x 0. After GUI/Button and 0.3 s, the ball's y
        // reads 3.08 and z is still 0.
        Assert.DoesNotContain("at (0.00,", Shown(output, "Ball", 0));
        Assert.Contains(", 3.08, 0.00)", Shown(output, "Ball", 1));
        // A second launch without commands plays no menu music, which shows that the music setting
        // was saved.
        Assert.DoesNotContain("[sound] menu_music", Run(dir));
        Assert.True(Load(dir).UseJoystick);
    }

    [Fact]
    public void LanguageSwitchTranslatesLabelsAndBallTexts()
    {
        // Slovak relabels menu buttons and ball names, and switching back to English restores them
        // in the same run.
        string output = Run(NewDir(), "click GUI/MainMenu/ButtonOptions\nclick GUI/SettingsDialog/Language/ButtonSlovak\nshow GUI/MainMenu/ButtonPlay/Text\nshow GUI/PlayerScreen/InfoText\nshow GUI/PlayerScreen/List/Ball0/BallName\n" +
            "click GUI/SettingsDialog/Language/ButtonEnglish\nshow GUI/SettingsDialog/Title\nshow GUI/PlayerScreen/List/Ball0/BallName\n");
        Assert.Contains("\"Hrať\"", Shown(output, "GUI/MainMenu/ButtonPlay/Text"));
        Assert.Contains("Zelená guľa", Shown(output, "GUI/PlayerScreen/InfoText"));
        Assert.Contains("\"Settings\"", Shown(output, "GUI/SettingsDialog/Title"));
        Assert.Contains("\"Zelená guľa\"", Shown(output, "GUI/PlayerScreen/List/Ball0/BallName", 0));
        Assert.Contains("\"Green ball\"", Shown(output, "GUI/PlayerScreen/List/Ball0/BallName", 1));
    }

    [Fact]
    public void HomeAndFacebookButtonsOpenTheirPages()
    {
        string output = Run(NewDir(), "click GUI/MainMenu/ButtonLike\nclick GUI/MainMenu/ButtonFb\n");
        Assert.Contains("[url] https://game.example/", output);
        Assert.Contains("[url] https://social.example/gamepage/", output);
    }

    [Fact]
    public void BallShopSelectsBuysAndAsksForCoins()
    {
        // With the starting 100 coins, the free ball 1 is selected at once. Ball 2 costs 500, so
        // its buy button opens the coin shop instead.
        string output = Run(NewDir(), "click GUI/MainMenu/ButtonPlayer\nclick GUI/PlayerScreen/List/Ball1\nshow GUI/PlayerScreen/InfoText\n" +
            "click GUI/PlayerScreen/List/Ball2\nshow GUI/BuyDialog/PriceTag/PriceText\nclick GUI/BuyDialog/BuyButtonItem\nshow GUI/BuyDialog_Coins\nshow GUI/PlayerScreen/List/Ball9/BallName\n");
        Assert.Contains("\"Bowling ball\"", Shown(output, "GUI/PlayerScreen/List/Ball9/BallName"));
        Assert.Contains("Blue ball - Free ball", Shown(output, "GUI/PlayerScreen/InfoText"));
        Assert.Contains("\"500\"", Shown(output, "GUI/BuyDialog/PriceTag/PriceText"));
        Assert.StartsWith("active, open", Shown(output, "GUI/BuyDialog_Coins"));

        // With 1000 coins the same purchase goes through: 500 coins remain, item 2 is recorded,
        // its price tag hides and clicking it selects it.
        string rich = WithSave(d => d.Coins = 1000);
        output = Run(rich, "click GUI/MainMenu/ButtonPlayer\nclick GUI/PlayerScreen/List/Ball2\nclick GUI/BuyDialog/BuyButtonItem\nshow GUI/PlayerScreen/List/Ball2/PriceTag\nclick GUI/PlayerScreen/List/Ball2\nshow GUI/PlayerScreen/InfoText\n");
        Assert.StartsWith("inactive", Shown(output, "GUI/PlayerScreen/List/Ball2/PriceTag"));
        Assert.Contains("Wooden ball", Shown(output, "GUI/PlayerScreen/InfoText"));
        Assert.Equal(500, Load(rich).Coins);
        Assert.Contains(2, Load(rich).PurchasedItems);
    }

    [Fact]
    public void SkillShopShowsPricesUpgradesAndStopsAtMax()
    {
        // Starting from 11000 coins, jump level 1 costs 1000 and max-lives level 3 costs the
        // remaining 10000, leaving 0. At level 3, reopening that skill shows the max text and
        // hides the price and the buy button.
        string dir = WithSave(d => { d.Coins = 11000; d.PurchasedMaxLivesLevel = 2; });
        string output = Run(dir, "click GUI/MainMenu/ButtonSkills\nclick GUI/SkillScreen/SkillJUMP\nshow GUI/BuyDialog_Skill/PriceTag/PriceText\nclick GUI/BuyDialog_Skill/BuyButtonJump\n" +
            "show GUI/SkillScreen/SkillJUMP/SkillLevelCicle/SkillLevelText\nclick GUI/SkillScreen/SkillLIVES\nclick GUI/BuyDialog_Skill/BuyButtonMaxLives\n" +
            "click GUI/SkillScreen/SkillLIVES\nshow GUI/BuyDialog_Skill/Text_SkillUpdate_Max\nshow GUI/BuyDialog_Skill/PriceTag\nshow GUI/BuyDialog_Skill/BuyButtonMaxLives\n");
        Assert.Contains("\"1000\"", Shown(output, "GUI/BuyDialog_Skill/PriceTag/PriceText"));
        Assert.Contains("\"1\"", Shown(output, "GUI/SkillScreen/SkillJUMP/SkillLevelCicle/SkillLevelText"));
        Assert.StartsWith("active", Shown(output, "GUI/BuyDialog_Skill/Text_SkillUpdate_Max"));
        Assert.StartsWith("inactive", Shown(output, "GUI/BuyDialog_Skill/PriceTag"));
        Assert.StartsWith("inactive", Shown(output, "GUI/BuyDialog_Skill/BuyButtonMaxLives"));
        Assert.Equal(1, Load(dir).PurchasedJumpLevel);
        Assert.Equal(3, Load(dir).PurchasedMaxLivesLevel);
        Assert.Equal(0, Load(dir).Coins);
    }

    [Fact]
    public void LevelSelectShowsIconsAndLocksLevels()
    {
        // Passing index 0 stars icon 01 and unlocks icon 02 with no buy option. Icon 04 stays
        // locked, and its dialog asks for level 3 first. The one-second wait lets the start popup
        // open.
        string dir = WithSave(d => d.PassedLevels.Add(0));
        string output = Run(dir, "click GUI/MainMenu/ButtonPlay\nshow GUI/LevelSelect/LevelScrollContainer/LevelIcon_01/Star\nshow GUI/LevelSelect/LevelScrollContainer/LevelIcon_02/Lock\n" +
            "show GUI/LevelSelect/LevelScrollContainer/LevelIcon_04/Lock\nshow GUI/LevelSelect/LevelScrollContainer/LevelIcon_04/LevelNumberText\nshow GUI/LevelSelect/LevelScrollContainer/LevelIcon_02/BuyLevel\n" +
            "click GUI/LevelSelect/LevelScrollContainer/LevelIcon_04\nshow GUI/UnlockLevelDialog/Text_UnlockLevel\nclick GUI/UnlockLevelDialog/CancelButton\n" +
            "click GUI/LevelSelect/LevelScrollContainer/LevelIcon_02\nwait 1\nshow GUI/LevelStartPopup\n");
        Assert.EndsWith("shown", Shown(output, "GUI/LevelSelect/LevelScrollContainer/LevelIcon_01/Star"));
        Assert.EndsWith("hidden", Shown(output, "GUI/LevelSelect/LevelScrollContainer/LevelIcon_02/Lock"));
        Assert.EndsWith("shown", Shown(output, "GUI/LevelSelect/LevelScrollContainer/LevelIcon_04/Lock"));
        Assert.EndsWith("hidden", Shown(output, "GUI/LevelSelect/LevelScrollContainer/LevelIcon_02/BuyLevel"));
        Assert.Contains("\"4\"", Shown(output, "GUI/LevelSelect/LevelScrollContainer/LevelIcon_04/LevelNumberText"));
        Assert.Contains("finish level 3 before", Shown(output, "GUI/UnlockLevelDialog/Text_UnlockLevel"));
        Assert.StartsWith("active, open", Shown(output, "GUI/LevelStartPopup"));
    }

    [Fact]
    public void ResetSaveStartsOver()
    {
        // Reset turns the save into a fresh one within the same run: 100 coins, only items 0 and
        // 1, ball 3 back on sale and no stars.
        string dir = WithSave(d => { d.Coins = 5000; d.PassedLevels.Add(0); d.PurchasedItems.Add(3); });
        string output = Run(dir, "click GUI/MainMenu/ButtonOptions\nclick GUI/SettingsDialog/ButtonResetSave\nshow GUI/PlayerScreen/List/Ball3/PriceTag\nclick GUI/MainMenu/ButtonPlay\nshow GUI/CoinText\nshow GUI/LevelSelect/LevelScrollContainer/LevelIcon_01/Star\n");
        Assert.Contains("\"100\"", Shown(output, "GUI/CoinText"));
        Assert.StartsWith("active", Shown(output, "GUI/PlayerScreen/List/Ball3/PriceTag"));
        Assert.EndsWith("hidden", Shown(output, "GUI/LevelSelect/LevelScrollContainer/LevelIcon_01/Star"));
        Assert.Equal(new[] { 0, 1 }, Load(dir).PurchasedItems);
    }
}
