/*
 * xUnit tests that play whole levels through the Play helpers. Each test opens a level from the
 * map and puts the board into a known state with Paint or OneMove. It then sends drag, tap, key or
 * call commands and checks LevelManager's fields, PlayerPrefs and which scene objects are shown.
 * Settled and Until run frames until a cascade or a state change ends, so the asserts after them
 * see a board at rest. Play.Start clears PlayerPrefs, so each test begins from first-launch values
 * such as twelve lives.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Shorthand for the LevelManager singleton, read again on each access so it follows whichever
    /// scene is loaded.
    /// </summary>
    static LevelManager Level { get { return LevelManager.THIS; } }

    [Fact]
    public void PlaySpendsALifeAndSlidesInABoardWithoutMatches()
    {
        Play.Start(1);
        Play.Do("call LevelsMap/Levels/Level01 MapLevel.Click", "call CanvasGlobal/MenuPlay AnimationManager.Play");
        // A first launch gives twelve lives, and pressing Play spends one, leaving 11.
        Assert.Equal(11, PlayerPrefs.GetInt("Lifes"));
        Assert.False(Play.Shown("CanvasGlobal/MenuPlay"));
        // Right after Play the field still sits off to the right while it slides in.
        Assert.True(Level.GameField.position.x > 5);
        Play.Until(() => Level.gameStatus == GameState.Playing);
        // Once playing, the field rests at -9 / 2.75, about -3.273, checked to three decimals.
        Assert.Equal(-9 / 2.75f, Level.GameField.position.x, 3);
        // The fresh board holds no ready-made match, and every square has an item.
        Assert.Empty(Level.GetMatches());
        Assert.All(Level.squaresArray, square => Assert.NotNull(square.item));
        Assert.Equal("background0", Play.Find("Level/Background").GetComponent<Image>().sprite.name);
        Assert.Equal("limit0", Play.Find("Level/Canvas/Panel/Moves").GetComponent<Image>().sprite.name);
        Assert.True(Play.Shown("Level/Canvas/Panel/TargetScore"));
    }

    [Fact]
    public void AMatchingSwapScoresRefillsAndSpendsAMoveAndOtherSwapsAreUndone()
    {
        Play.Level(1);
        Play.OneMove(0);
        Play.Do("drag 5 5 right");
        Play.Settled();
        // OneMove paints (c + r) % 5, so (5, 5) holds color 0 and its right neighbour holds color
        // 1. The swap makes no run, so it is undone and the limit stays at 20.
        Assert.Equal(0, Play.Square(5, 5).item.color);
        Assert.Equal(20, Level.Limit);
        // This drag completes the run that OneMove prepared at columns 0-2 of row 0.
        Play.Do("drag 3 0 left");
        Play.Settled();
        Assert.True(LevelManager.Score >= 30);
        Assert.Equal(19, Level.Limit);
        // After the cascade every square is refilled and no item is still falling.
        Assert.All(Level.squaresArray, square => Assert.False(square.item == null || square.item.falling));
    }

    [Fact]
    public void CollectTargetsCountThePlainItemsOfTheirColors()
    {
        Play.Level(2);
        Assert.Equal(CollectItems.Item1, Level.collectItems[0]);
        Play.OneMove(0);
        Play.Do("drag 3 0 left");
        Play.Settled();
        // The matched items of color 0 lower the first collect target, so its remaining count must
        // be 9 or less.
        Assert.True(Level.ingrCountTarget[0] <= 9);
    }

    [Fact]
    public void ALevelFileWithoutSizeLoadsAndTheNextLevelShowsOnlyItsOwnCollectSlots()
    {
        const string fourth = "Level/Canvas/Panel/TargetIngr/foodReq04_img";
        string two = ((TextAsset)Resources.Load("Levels/2")).text;
        // Level 73 is built from level 2's text with the SIZE line removed and two-part values
        // widened to four parts. It must still load without a size line, and it shows a fourth
        // collect slot.
        Resources.Register("Levels/73", new TextAsset { text = two.Replace("SIZE 9/9\n", "").Replace("12/12", "5/5/5/5").Replace("ITEMS 1/2", "ITEMS 1/2/3/4") });
        Play.Level(73);
        Assert.All(Level.squaresArray, square => Assert.NotNull(square.item));
        Assert.True(Play.Shown(fourth));
        // One star on level 1 unlocks level 2, the same way Play.Level marks the level before n.
        PlayerPrefs.SetInt("Level.001.StarsCount", 1);
        Play.Do("call MainCamera LevelManager.onMap", "call LevelsMap/Levels/Level02 MapLevel.Click", "call CanvasGlobal/MenuPlay AnimationManager.Play");
        Play.Until(() => Level.gameStatus == GameState.Playing);
        // Level 2 has fewer collect targets, so the fourth slot shown for level 73 must be hidden
        // again.
        Assert.False(Play.Shown(fourth));
    }

    [Fact]
    public void TutorialStopsTheGameUntilFourTapsAndIngredientsCountAtTheBottom()
    {
        Play.Level(3);
        Assert.True(Play.Shown("CanvasGlobal/TutorialPanel/GridBawang"));
        Commands.Wait(2);
        // Two seconds after level 3 opens with its tutorial, the game is still held in
        // WaitForPopup.
        Assert.Equal(GameState.WaitForPopup, Level.gameStatus);
        for (int tap = 0; tap < 4; tap++) Play.Do("call TutorialScript TutorialScript.NextFrame");
        Assert.False(Play.Shown("CanvasGlobal/TutorialPanel"));
        Play.Until(() => Level.gameStatus == GameState.Playing);
        Assert.Equal(2, Level.GetIngredients(0).Count);
        Play.OneMove(3);
        Play.Square(4, 6).item.GenColor(1, true);
        Play.Do("drag 3 3 left");
        Play.Settled();
        // After the run in row 3 the first ingredient target is down to 1, and the board still
        // holds two ingredients.
        Assert.Equal(1, Level.ingrCountTarget[0]);
        Assert.Equal(2, Level.GetIngredients(0).Count);
    }

    [Fact]
    public void BlocksClearUnderMatchesSolidBlocksBreakBesideThemAndWiredItemsStay()
    {
        Play.Level(4);
        // Level 4 starts with eleven target blocks.
        Assert.Equal(11, Level.TargetBlocks);
        Play.OneMove(3);
        Play.Do("drag 3 3 left");
        Play.Settled();
        // The run in row 3 turns (0, 2), in the row above, into an empty square, and that square
        // keeps its item.
        Assert.Equal(SquareTypes.EMPTY, Play.Square(0, 2).type);
        Assert.NotNull(Play.Square(0, 2).item);
        Play.OneMove(6);
        Play.Do("drag 3 6 left");
        Play.Settled();
        // The run in row 6 breaks one more target block, leaving 10.
        Assert.Equal(10, Level.TargetBlocks);
        Assert.Equal(SquareTypes.EMPTY, Play.Square(2, 6).type);
        Play.OneMove(4);
        Play.Do("drag 1 4 right");
        Play.Settled();
        // OneMove(4) gave (1, 4) color 4. After the drag its square is still wired and its item
        // keeps color 4.
        Assert.Equal(SquareTypes.WIREBLOCK, Play.Square(1, 4).type);
        Assert.Equal(4, Play.Square(1, 4).item.color);
    }

    [Fact]
    public void ALevelWonSavesStarsAndScoreAndUnlocksTheNext()
    {
        Play.Level(1);
        Level.Limit = 1;
        // With one move left and 490 points, the row-0 run, worth at least 30 as shown above, ends
        // the level with at least one star.
        LevelManager.Score = 490;
        Play.OneMove(0);
        Play.Do("drag 3 0 left");
        Play.Until(() => Play.Shown("Level/Canvas/CompleteLabel"));
        Play.Until(() => Play.Shown("CanvasGlobal/MenuComplete"));
        // The complete menu, the saved Score1 and the star record must all agree with the final
        // score.
        Assert.Equal(LevelManager.Score.ToString(), Play.Text("CanvasGlobal/MenuComplete/Score"));
        Assert.True(Play.Shown("CanvasGlobal/MenuComplete/Star1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level.001.StarsCount"));
        Assert.Equal(LevelManager.Score, PlayerPrefs.GetInt("Score1"));
        Play.Do("call CanvasGlobal/MenuPlay AnimationManager.CloseMenu", "call MainCamera LevelManager.onMap");
        Assert.False(Play.Shown("CanvasGlobal/MenuComplete"));
        // Winning level 1 unlocks level 2 on the map.
        Assert.False(Play.Find("LevelsMap/Levels/Level02").GetComponent<Assets.Plugins.SmartLevelsMap.Scripts.MapLevel>().IsLocked);
    }

    [Fact]
    public void ALevelIsLostOutOfMovesOrOfSeconds()
    {
        Play.Level(1);
        Level.Limit = 1;
        Play.OneMove(0);
        Play.Do("drag 3 0 left");
        // The only move left does not meet the target, so the game ends in GameOver with the fail
        // menu.
        Play.Until(() => Play.Shown("CanvasGlobal/MenuFailed"));
        Assert.Equal(GameState.GameOver, Level.gameStatus);
        Play.Level(5);
        Assert.Equal(LIMIT.TIME, Level.limitType);
        Play.Do("call MainCamera LevelManager.onMap", "call LevelsMap/Levels/Level05 MapLevel.Click", "call CanvasGlobal/MenuPlay AnimationManager.Play");
        Play.Until(() => Level.gameStatus == GameState.Playing);
        Level.Limit = 2;
        Commands.Wait(1.1f);
        // Level 5 counts time: a limit of 2 drops to 1 after 1.1 seconds of frames, and the fail
        // menu follows when it runs out.
        Assert.Equal(1, Level.Limit);
        Play.Until(() => Play.Shown("CanvasGlobal/MenuFailed"));
    }

    [Fact]
    public void ABoosterFromItsButtonClearsTheTappedRowAndIsSpent()
    {
        Play.Level(1);
        // Booster 1 is picked from its button, then a tap on (4, 4) clears all nine squares of row
        // 4 and uses up the single Boost1 of a first launch.
        Play.Do("call Boosters Boosters.SelectBooster 1", "tap 4 4");
        Assert.All(Enumerable.Range(0, 9), col => Assert.Null(Play.Square(col, 4).item));
        Assert.Equal(0, PlayerPrefs.GetInt("Boost1"));
        Play.Settled();
        // With no Boost1 left, picking it again leaves it off and opens the booster shop.
        Play.Do("call Boosters Boosters.SelectBooster 1");
        Assert.False(Boosters.instance.isBooster1);
        Assert.True(Play.Shown("CanvasGlobal/BuyBoosters"));
    }

    [Fact]
    public void ABoardWithoutMovesIsReshuffledAndSpaceForcesItAndIdlePlayersGetAHint()
    {
        Play.Level(1);
        Play.Paint((c, r) => (c + r) % 5);
        // The (c + r) % 5 paint leaves no possible move. Setting Playing lets the game notice this
        // and show NoMoreMatches before it reshuffles.
        Level.gameStatus = GameState.Playing;
        Assert.True(Play.Shown("Level/Canvas/NoMoreMatches"));
        Play.Until(() => Level.gameStatus == GameState.Playing);
        // Space forces a reshuffle even on a playable board, and the state switches to RegenLevel
        // at once.
        Play.Do("key Space");
        Assert.Equal(GameState.RegenLevel, Level.gameStatus);
        Play.Until(() => Level.gameStatus == GameState.Playing);
        Play.Until(() => AI.THIS.tipItem != null);
        // By the time the hint item appears, the game clock is past three seconds.
        Assert.True(Time.time > 3);
    }

    [Fact]
    public void PauseOpensOnlyWhilePlayingAndLeadsBackToTheMap()
    {
        Play.Start(1);
        // A pause call made before the level is playing must not open the pause menu.
        Play.Do("call LevelsMap/Levels/Level01 MapLevel.Click", "call CanvasGlobal/MenuPlay AnimationManager.Play", "call Level/Canvas/Pause GUIEvents.Pause");
        Assert.False(Play.Shown("CanvasGlobal/MenuPause"));
        Play.Until(() => Level.gameStatus == GameState.Playing);
        Play.Do("call Level/Canvas/Pause GUIEvents.Pause");
        Assert.True(Play.Shown("CanvasGlobal/MenuPause"));
        // onMap from the pause menu hides the level and shows the map again.
        Play.Do("call MainCamera LevelManager.onMap");
        Assert.True(Play.Shown("LevelsMap/Levels"));
        Assert.False(Play.Shown("Level"));
    }
}
