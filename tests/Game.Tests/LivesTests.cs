/*
 * Tests of lives and gems, checked through PlayerPrefs, the life shop and the map's lives label.
 * Lives are set to zero and time is moved forward, either with Commands.Wait or with a backdated
 * DateOfExit. The tests then check the returned lives and the timer text, and the gem sums that
 * start from the first-launch amount.
 */
using System;
using UnityEngine;
using Xunit;

public class LivesTests
{
    [Fact]
    public void WithoutLivesPlayOpensTheLifeShop()
    {
        Play.Start(1);
        PlayerPrefs.SetInt("Lifes", 0);
        Play.Do("call LevelsMap/Levels/Level01 MapLevel.Click", "call CanvasGlobal/MenuPlay AnimationManager.Play");
        Assert.True(Play.Shown("CanvasGlobal/LifeShop"));
        // With no lives, Play opens the shop instead of the level, so the game stays on the map.
        Assert.Equal(GameState.Map, LevelManager.THIS.gameStatus);
        string timer = Play.Text("CanvasGlobal/LifeShop/Timer");
        Commands.Wait(1.5f);
        // The shop timer keeps running, so its text changes within 1.5 seconds.
        Assert.NotEqual(timer, Play.Text("CanvasGlobal/LifeShop/Timer"));
        Play.Do("call LifeShop LifeShop.close_panel");
        Assert.False(Play.Shown("CanvasGlobal/LifeShop"));
    }

    [Fact]
    public void TheLivesTimerCountsDownAndALifeComesBack()
    {
        Play.Start(1);
        PlayerPrefs.SetInt("Lifes", 0);
        Commands.Wait(1.5f);
        // With zero lives the map label counts down in minutes and seconds, reading 15:57 to 15:59
        // after 1.5 s.
        Assert.Matches("^15:5[789]$", Play.Text("CanvasMap/Lifes"));
        InitScript.Instance.TotalTimeForRestLifeHours = 1;
        Commands.Wait(0.1f);
        // With a rest time of one hour the label gains an hours field.
        Assert.Matches("^00:15:5[789]$", Play.Text("CanvasMap/Lifes"));
        // Cutting the remaining time to 1.5 s brings back one life within one second of frames,
        // and the label then reads FULL.
        InitScript.RestLifeTimer = 1.5f;
        Commands.Wait(1);
        Assert.Equal(1, PlayerPrefs.GetInt("Lifes"));
        Assert.Equal("FULL", Play.Text("CanvasMap/Lifes"));
    }

    [Fact]
    public void ALifeComesBackWhileTheGameIsClosed()
    {
        Play.Start(1);
        PlayerPrefs.SetInt("Lifes", 0);
        Player.Quit();
        // An exit twenty minutes earlier, longer than the countdown of about sixteen minutes seen
        // above, gives back one life at the next start.
        PlayerPrefs.SetString("DateOfExit", DateTime.Now.AddMinutes(-20).ToString());
        Player.Start(1);
        Commands.Wait(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("Lifes"));
        Assert.Equal(1, InitScript.lifes);
        Assert.Equal("FULL", Play.Text("CanvasMap/Lifes"));
    }

    [Fact]
    public void TheLifeShopSellsLivesForGemsAndTellsWhenGemsAreShort()
    {
        Play.Start(1);
        Play.Do("call LifeShop LifeShop.life_selection 0", "call LifeShop LifeShop.buy_life");
        // Option 0 adds one life to the first twelve and leaves 1000 gems.
        Assert.Equal(13, PlayerPrefs.GetInt("Lifes"));
        Assert.Equal(1000, PlayerPrefs.GetInt("Gems"));
        Play.Do("call LifeShop LifeShop.life_selection 1", "call LifeShop LifeShop.buy_life");
        // Option 1 costs more than the 1000 gems left, so the short-of-gems panel opens and lives
        // stay at 13.
        Assert.True(Play.Shown("CanvasGlobal/NoMoreCoinsPanel"));
        Assert.StartsWith("Sayang Kulang", Play.Text("CanvasGlobal/NoMoreCoinsPanel/AboutTxtLayout/noCoinText"));
        Assert.Equal(13, PlayerPrefs.GetInt("Lifes"));
        PlayerPrefs.SetInt("Gems", 10000);
        Play.Do("call LifeShop LifeShop.life_selection 2", "call LifeShop LifeShop.buy_life");
        // With 10000 gems, option 2 adds twelve lives (13 to 25) and spends all 10000.
        Assert.Equal(25, PlayerPrefs.GetInt("Lifes"));
        Assert.Equal(0, PlayerPrefs.GetInt("Gems"));
    }

    [Fact]
    public void GemsAreAddedSpentBelowZeroAndAPurchaseIsCreditedOnce()
    {
        Play.Start(1);
        Play.Do("call InitScript InitScript.AddGems 500", "call InitScript InitScript.SpendGems 3000");
        // Adding 500 and spending 3000 leaves -500, so spending may take gems below zero.
        Assert.Equal(-500, PlayerPrefs.GetInt("Gems"));
        Assert.Equal(-500, InitScript.Gems);
        InitScript.waitedPurchaseGems = 700;
        // PurchaseSucceded runs twice, but the 700 waiting gems are credited only once: -500 + 700
        // = 200.
        Play.Do("call InitScript InitScript.PurchaseSucceded", "call InitScript InitScript.PurchaseSucceded");
        Assert.Equal(200, PlayerPrefs.GetInt("Gems"));
    }
}
