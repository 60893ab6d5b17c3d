using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests
{
    [Fact]
    public void FirstLaunchSetsTheDefaults()
    {
        Play.Start(1);
        Assert.Equal(12, PlayerPrefs.GetInt("Lifes"));
        // The three booster counts are checked through one product, with each expected to start at
        // 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Boost1") * PlayerPrefs.GetInt("Boost2") * PlayerPrefs.GetInt("Boost3"));
        Assert.Equal(InitScript.Instance.FirstGems, PlayerPrefs.GetInt("Gems"));
        Assert.Equal(1, PlayerPrefs.GetInt("snd"));
        Assert.Equal("FULL", Play.Text("CanvasMap/Lifes"));
        // Map labels show the level number without the leading zero of the object name Level07.
        Assert.Equal("7", Play.Text("LevelsMap/Levels/Level07/Label/Number"));
    }

    [Fact]
    public void AnUnlockedLevelOpensMenuPlayAndALockedOneDoesNothing()
    {
        Play.Start(1);
        // Level02 is locked on a first launch, so clicking it opens nothing.
        Play.Do("call LevelsMap/Levels/Level02 MapLevel.Click");
        Assert.False(Play.Shown("CanvasGlobal/MenuPlay"));
        // A saved Score1 of 420 appears as level 1's score in MenuPlay.
        PlayerPrefs.SetInt("Score1", 420);
        Play.Do("call LevelsMap/Levels/Level01 MapLevel.Click");
        Assert.True(Play.Shown("CanvasGlobal/MenuPlay"));
        Assert.Equal("Level 1", Play.Text("CanvasGlobal/MenuPlay/level_txt"));
        Assert.Equal("420", Play.Text("CanvasGlobal/MenuPlay/Slot/Score"));
    }

    [Fact]
    public void ALevelPastFiveAsksALoggedOutPlayerToLogIn()
    {
        Play.Server();
        Play.Start(1);
        PlayerPrefs.SetInt("Level.005.StarsCount", 1);
        Play.Do("call LevelsMap/Levels/Level06 MapLevel.Click");
        Assert.False(Play.Shown("CanvasGlobal/MenuPlay"));
        // A star on level 5 unlocks level 6, but a logged-out player gets the subscribe message
        // with a LOGIN button instead of MenuPlay.
        Assert.Contains("logged in and subscribe", Play.Text("CanvasGlobal/Subscribe/Message"));
        Assert.Equal("LOGIN", Play.Text("CanvasGlobal/Subscribe/OKBtn"));
        Play.Do("call PanelScript PanelScript.closeMessage");
        // The login panel appears only after the threaded internet check, which NetChecked waits
        // for.
        Play.NetChecked();
        Play.Until(() => Play.Shown("CanvasGlobal/Login_Panel"));
    }

    [Fact]
    public void EscapeReturnsToTheStartScreenAndADragScrollsTheMap()
    {
        Play.Start(1);
        Play.Do("drag 0 0 up");
        // Dragging up from (0, 0) scrolls the map camera to y = -1.2.
        Assert.Equal(-1.2f, Camera.main.transform.position.y, 3);
        Play.Do("key Escape");
        Commands.Wait(0.1f);
        // Escape on the map loads scene 0, the start screen.
        Assert.Equal(0, Player.LoadedLevel);
    }

    [Fact]
    public void SmallScripts()
    {
        Play.Start(1);
        // ChangeBtnColor turns the named booster button yellow, and ResetColor turns it back to
        // white.
        Play.Do("call Level/Canvas/Boosters ChangeColor.ChangeBtnColor Level/Canvas/Boosters/Suka2");
        Assert.Equal(Color.yellow, Play.Find("Level/Canvas/Boosters/Suka2").GetComponent<Image>().color);
        Play.Do("call Level/Canvas/Boosters ChangeColor.ResetColor");
        Assert.Equal(Color.white, Play.Find("Level/Canvas/Boosters/Suka2").GetComponent<Image>().color);
        Play.Do("call CanvasGlobal/Reward Reward.SetIconSprite 2");
        Assert.Equal("reward2", Play.Find("CanvasGlobal/Reward/Icon").GetComponent<Image>().sprite.name);
        Assert.Equal(3, Play.Find("Snow").GetComponent<Renderer>().sortingOrder);
        Play.Do("key U");
        // After key U, level 75 counts as unlocked.
        Assert.True(Assets.Plugins.SmartLevelsMap.Scripts.LevelsMap.IsUnlocked(75));
        Play.Start(0);
        // Scene 0 plays its music on start, and scene 1 contains a TargetHolder object.
        Assert.True(MusicBase.Instance.GetComponent<AudioSource>().isPlaying);
        Player.Start(1);
        Assert.NotNull(Play.Find("TargetHolder"));
    }
}
