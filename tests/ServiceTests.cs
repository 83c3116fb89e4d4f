/*
 * Tests the store, rewarded videos, Google Play and cloud saves by playing the game, mostly in
 * child processes through Run. A child's purchase is declined, so the paid purchase boots the game
 * inside the test process and passes each command to Program.Do. Cloud merging is tested by
 * pointing one folder's launch at another folder's cloud directory.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Play;

public class ServiceTests
{
    private const string OpenCoinShop = "click GUI/MainMenu/ButtonCoins\nwait 0.1\n";
    /// <summary>
    /// Each coin item's name carries its coin amount, and Item_100000 adds 100000 coins.
    /// </summary>
    private const string CoinItems = "GUI/BuyDialog_Coins/ShopItems/ScrollHorizontal/List/";

    [Fact]
    public void CoinShopShowsStorePricesAndAnUnpaidPurchaseChangesNothing()
    {
        string dir = NewDir();
        // Store prices arrive as price strings. An unpaid click shows PaymentDeclined, keeps the
        // 100 coins and records no product.
        string output = Run(dir, OpenCoinShop + "show " + CoinItems + "Item_2000/ButtonBuy/Text\nshow " + CoinItems + "Item_100000/ButtonBuy/Text\n" +
            "click " + CoinItems + "Item_10000/ButtonBuy\nshow GUI/InfoDialog/Text_Error\nshow GUI/CoinText\n");
        Assert.Contains("\"0.99 EUR\"", Shown(output, "GUI/BuyDialog_Coins/ShopItems/ScrollHorizontal/List/Item_2000/ButtonBuy/Text"));
        Assert.Contains("\"9.99 EUR\"", Shown(output, "GUI/BuyDialog_Coins/ShopItems/ScrollHorizontal/List/Item_100000/ButtonBuy/Text"));
        Assert.Contains("\"PaymentDeclined\"", Shown(output, "GUI/InfoDialog/Text_Error"));
        Assert.Contains("\"100\"", Shown(output, "GUI/CoinText"));
        Assert.Empty(Load(dir).PurchasedProducts);
    }

    // The one test that plays in this process: only a test's own call makes the store stand-in pay.
    [Fact]
    public void PaidPurchaseAddsCoinsRecordsTheProductAndTurnsAdsOff()
    {
        // Sets this process's save and cloud folders as Run does for a child, so that Load(dir)
        // reads what this boot writes. The output hook and paying store are set before Boot.
        string dir = NewDir();
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", Path.Combine(dir, "save"));
        Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", Path.Combine(dir, "cloud"));
        var output = new StringWriter();
        Host.Output = output.WriteLine;
        StoreStandIn.PayPurchasesForTest();
        Example.Program.Boot();
        // The command string has no trailing newline, so Split yields no empty command.
        foreach (string command in (OpenCoinShop + "click " + CoinItems + "Item_100000/ButtonBuy\nshow GUI/CoinText\n" + StartLevel1 +
            "click GUI/PauseButton\nclick GUI/PauseMenu/ButtonMenu\nwait 1\nshow GUI/SettingsDialog/VersionText").Split('\n')) Example.Program.Do(command);
        // The purchase adds 100000 to the starting 100 coins and records coins_big. Back at the
        // menu, no banner ad is shown and the no-ads note appears.
        Assert.Contains("\"100100\"", Shown(output.ToString(), "GUI/CoinText"));
        Assert.DoesNotContain("[ad] banner", output.ToString());
        Assert.Contains("\"v1.0.2, No Ads\"", Shown(output.ToString(), "GUI/SettingsDialog/VersionText"));
        Assert.Equal(new[] { "coins_big" }, Load(dir).PurchasedProducts);
    }

    [Fact]
    public void RewardedVideosGiveFreeCoinsDoubleTheDailyBonusAndRevive()
    {
        // The free video pays 100 coins, so 100 + 100 = 200.
        Assert.Contains("\"200\"", Shown(Run(NewDir(), OpenCoinShop + "show GUI/BuyDialog_Coins/ShopItems/ButtonFree\nclick GUI/BuyDialog_Coins/ShopItems/ButtonFree\nshow GUI/CoinText\n"), "GUI/CoinText"));
        // Doubling a chain-0 bonus brings the coins to 200. The 1.5 s wait lets the double button
        // appear.
        string daily = WithSave(d => { d.LastTimePlayed = DateTime.Now.Date.AddDays(-1); d.DailyBonusChain = 0; });
        Assert.Contains("\"200\"", Shown(Run(daily, "wait 1.5\nshow GUI/DailyBonus/ButtonDouble\nclick GUI/DailyBonus/ButtonDouble\nshow GUI/CoinText\n"), "GUI/CoinText"));
        // Dying again after a checkpoint and a restart opens the failed popup. Watching the video
        // closes it, puts the ball at (0, 1, 25) and keeps a score of 100.
        string output = Run(NewDir(), StartLevel1 + "touch Level/Checkpoint\ntouch Level/DeathZone\nclick GUI/LevelStartPopup/ButtonStart\ntouch Level/DeathZone\n" +
            "click GUI/LevelFailedPopup/ReviveSection/ButtonWatchVideo\nshow GUI/LevelFailedPopup\nshow Ball\nshow GUI/ScoreText\n");
        Assert.Contains("[ad] rewardedVideo shown", output);
        Assert.Contains("closed", Shown(output, "GUI/LevelFailedPopup"));
        Assert.Contains("at (0.00, 1.00, 25.00)", Shown(output, "Ball"));
        Assert.Contains("\"100\"", Shown(output, "GUI/ScoreText"));
    }

    [Fact]
    public void GooglePlayConnectsReportsAndDisconnects()
    {
        // The achievements button connects, so settings offers Disconnect. Buying and finishing
        // level 1 report to Google Play and write a saved game, and the settings button then signs
        // out.
        string dir = WithSave(d => d.Coins = 1000);
        string output = Run(dir, "click GUI/MainMenu/ButtonAch\nclick GUI/MainMenu/ButtonOptions\nshow GUI/SettingsDialog/ButtonGooglePlay/Text\nclick GUI/MainMenu/ButtonAch\nclick GUI/MainMenu/ButtonLead\n" +
            "click GUI/MainMenu/ButtonPlayer\nclick GUI/PlayerScreen/List/Ball2\nclick GUI/BuyDialog/BuyButtonItem\n" + StartLevel1 + "touch Level/Finish\nclick GUI/LevelFinishedPopup/ButtonMenu\nwait 1\n" +
            "click GUI/MainMenu/ButtonOptions\nclick GUI/SettingsDialog/ButtonGooglePlay\nshow GUI/SettingsDialog/ButtonGooglePlay/Text\n");
        Assert.Contains("\"Disconnect\"", Shown(output, "GUI/SettingsDialog/ButtonGooglePlay/Text", 0));
        Assert.Contains("[play] achievements shown", output);
        Assert.Contains("[play] leaderboard shown", output);
        Assert.Contains("[play] achievement ACHIEVEMENT_ID_ITEM_PURCHASED 100", output);
        Assert.Contains("[play] score LEADERBOARD_ID_LEVELS 1", output);
        Assert.Contains("[play] achievement ACHIEVEMENT_ID_LEVEL_1 100", output);
        Assert.Contains("[play] saved game rywo_save_game written", output);
        Assert.Contains("[play] signed out", output);
        Assert.Contains("\"Connect\"", Shown(output, "GUI/SettingsDialog/ButtonGooglePlay/Text", 1));
        Assert.False(Load(dir).ConnectedToGooglePlay);
    }

    [Fact]
    public void CloudSaveIsMergedIntoAnotherSaveFolderAtLaunch()
    {
        // A second connected save, launched against the first folder's cloud, gains item 2 and
        // jump level 2 but keeps its own 100 coins. A fresh folder gains item 2 once it connects.
        string first = WithSave(d => { d.Coins = 1000; d.ConnectedToGooglePlay = true; d.PurchasedJumpLevel = 2; });
        Run(first, "click GUI/MainMenu/ButtonPlayer\nclick GUI/PlayerScreen/List/Ball2\nclick GUI/BuyDialog/BuyButtonItem\n");
        string second = WithSave(d => d.ConnectedToGooglePlay = true);
        Assert.DoesNotContain(2, Load(second).PurchasedItems);
        Run(second, "", Path.Combine(first, "cloud"));
        Assert.Contains(2, Load(second).PurchasedItems);
        Assert.Equal(2, Load(second).PurchasedJumpLevel);
        Assert.Equal(100, Load(second).Coins);
        string third = NewDir();
        Run(third, "click GUI/MainMenu/ButtonOptions\nclick GUI/SettingsDialog/ButtonGooglePlay\n", Path.Combine(first, "cloud"));
        Assert.Contains(2, Load(third).PurchasedItems);
    }
}
