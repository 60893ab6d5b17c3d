/*
 * Tests of the start screen, scene 0. They cover the Play button's loading delay, the sound switch
 * kept in PlayerPrefs across starts, the login shortcut into the map scene, and the How to Play
 * pages and About panel. Scene changes are read from Player.LoadedLevel after frames are run with
 * Commands.Wait.
 */
using UnityEngine;
using Xunit;

public class StartScreenTests
{
    [Fact]
    public void PlayShowsLoadingThenOpensTheMap()
    {
        Play.Start(0);
        Play.Do("call GUIEvents GUIEvents.Play");
        Assert.True(Play.Shown("GUIEvents/loading_panel"));
        Commands.Wait(0.5f);
        Assert.Equal(0, Player.LoadedLevel);
        Commands.Wait(1);
        // Play shows the loading panel, and the map scene loads between 0.5 and 1.5 seconds later.
        Assert.Equal(1, Player.LoadedLevel);
        Assert.True(Play.Shown("LevelsMap/Levels/Level01"));
    }

    [Fact]
    public void SoundSwitchMutesAndIsKeptAcrossStarts()
    {
        Play.Start(0);
        // The first soundScript call switches sound off: SoundOff is shown and both the music and
        // the sound sources are muted.
        Play.Do("call GUIEvents GUIEvents.Settings", "call PanelScript PanelScript.soundScript");
        Assert.True(Play.Shown("CanvasGlobal/Settings/SoundOff"));
        Assert.Equal(0, Play.Find("Canvas/Music").GetComponent<AudioSource>().volume);
        Assert.Equal(0, SoundBase.Instance.GetComponent<AudioSource>().volume);
        // Restarting scene 0 without clearing prefs keeps both sound and music off.
        Player.Start(0);
        Commands.Wait(0.1f);
        Assert.False(InitScript.sound || InitScript.music);
        Assert.Equal(0, Play.Find("Canvas/Music").GetComponent<AudioSource>().volume);
        // A second soundScript call switches sound back on and stores snd = 1.
        Play.Do("call PanelScript PanelScript.soundScript");
        Assert.Equal(1, SoundBase.Instance.GetComponent<AudioSource>().volume);
        Assert.Equal(1, PlayerPrefs.GetInt("snd"));
    }

    [Fact]
    public void LoginOpensTheGameSceneWithTheLoginPanel()
    {
        Play.Server();
        Play.Start(1);
        Player.Start(0);
        // ShowLogin loads scene 1 at once. After the internet check the login panel shows over a
        // hidden map, and isLog is still 0.
        Play.Do("call PanelScript PanelScript.ShowLogin true");
        Assert.Equal(1, Player.LoadedLevel);
        Play.NetChecked();
        Play.Until(() => Play.Shown("CanvasGlobal/Login_Panel"));
        Assert.False(Play.Shown("LevelsMap/Levels"));
        Assert.Equal(0, PlayerPrefs.GetInt("isLog"));
    }

    [Fact]
    public void HowToPlayWithItsPagesAndAboutOpenAndClose()
    {
        Play.Start(0);
        Play.Do("call PanelScript PanelScript.ShowMechanics true");
        Assert.True(Play.Shown("CanvasGlobal/Mechanics"));
        Assert.Equal("howto0", Play.Find("CanvasGlobal/Mechanics/Page").GetComponent<UnityEngine.UI.Image>().sprite.name);
        // Three Next calls from howto0 end on howto2, so paging is expected to stop there, and
        // Back then returns to howto1.
        Play.Do("call CanvasGlobal/Mechanics Tutorial.Next", "call CanvasGlobal/Mechanics Tutorial.Next", "call CanvasGlobal/Mechanics Tutorial.Next");
        Assert.Equal("howto2", Play.Find("CanvasGlobal/Mechanics/Page").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Play.Do("call CanvasGlobal/Mechanics Tutorial.Back");
        Assert.Equal("howto1", Play.Find("CanvasGlobal/Mechanics/Page").GetComponent<UnityEngine.UI.Image>().sprite.name);
        // Closing Mechanics and opening About swaps the two panels.
        Play.Do("call PanelScript PanelScript.CloseMechanics", "call PanelScript PanelScript.ShowAbout");
        Assert.False(Play.Shown("CanvasGlobal/Mechanics"));
        Assert.True(Play.Shown("CanvasGlobal/About"));
        Play.Do("call PanelScript PanelScript.CloseAbout");
        Assert.False(Play.Shown("CanvasGlobal/About"));
    }
}
