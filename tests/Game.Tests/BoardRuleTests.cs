/*
 * Tests of board rules: matching, falling past holes, wired and solid squares, and boosters, on
 * levels loaded through Play.Level. Color recolors one square's item with GenColor. Play.Paint
 * with (c + r) % 5 gives neighbours in a row or column colors 1 apart modulo 5, so no two
 * neighbours match. Only the squares a test recolors can form runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardRuleTests
{
    static void Color(int col, int row, int color) { Play.Square(col, row).item.GenColor(color); }

    [Fact]
    public void RunsOfThreeOrMoreMatchAcrossTheBoardsEdgesButPairsAndIngredientsDoNot()
    {
        Play.Level(1);
        Play.Paint((c, r) => (c + r) % 5);
        // Columns 5 to 8 of row 8 become one run of 4 at the board's corner.
        foreach (int col in new[] { 5, 6, 7, 8 }) Color(col, 8, 0);
        // With the paint, (1,0) and (0,1) are already color 1, so (0,0) heads a run of 3 across
        // and a run of 3 down: 5 distinct squares, of which 3 lie in the row.
        Color(0, 0, 1);
        Color(2, 0, 1);
        Color(0, 2, 1);
        // (4,4) is painted (4+4)%5 = 3, so this makes only a pair.
        Color(5, 4, 3);
        Color(5, 2, 0);
        Color(7, 2, 0);
        // An ingredient of color 1 between two color-0 items breaks that row, so (5,2) matches
        // nothing; only the row-8 run and the corner cross remain, giving 2 matches.
        Play.Square(6, 2).item.GenColor(1, true);
        Assert.Equal(4, Play.Square(8, 8).FindMatchesAround().Count);
        Assert.Equal(5, Play.Square(0, 0).FindMatchesAround().Count);
        Assert.Equal(3, Play.Square(0, 0).FindMatchesAround(FindSeparating.HORIZONTAL).Count);
        Assert.Empty(Play.Square(4, 4).FindMatchesAround());
        Assert.Empty(Play.Square(5, 2).FindMatchesAround());
        Assert.Equal(2, LevelManager.THIS.GetMatches().Count);
    }

    [Fact]
    public void ItemsFallPastHolesButWiredItemsStayAndSolidBlocksHoldNoItem()
    {
        Play.Level(4);
        Item top = Play.Square(2, 4).item;
        Play.Square(2, 5).item.DestroyItem();
        Play.Square(2, 6).item.DestroyItem();
        // Once (2,5) becomes a hole and (2,6) is emptied, the item from (2,4) must land at (2,6),
        // skipping the hole.
        Play.Square(2, 5).type = SquareTypes.NONE;
        Play.Square(2, 4).FallOut();
        Assert.Same(top, Play.Square(2, 6).item);
        Assert.Null(Play.Square(2, 4).item);
        Play.Square(1, 5).item.DestroyItem();
        // Column 1 is emptied below (1,4), yet its item must not fall.
        Play.Square(1, 4).FallOut();
        Assert.NotNull(Play.Square(1, 4).item);
        Assert.Null(Play.Square(0, 2).item);
        Assert.True(Play.Square(0, 3).IsHaveSolidAbove());
    }

    [Fact]
    public void AMatchThroughAWiredSquareCutsTheWire()
    {
        Play.Level(4);
        Play.OneMove(4);
        Play.Do("drag 3 4 left");
        Play.Settled();
        // The matched square goes back to EMPTY with no blocks left on it.
        Assert.Equal(SquareTypes.EMPTY, Play.Square(1, 4).type);
        Assert.Empty(Play.Square(1, 4).block);
    }

    [Fact]
    public void ARunThatLandsWholeIsDestroyedAndScored()
    {
        Play.Level(1);
        Play.OneMove(4);
        Color(0, 2, 3);
        Color(0, 5, 3);
        Item[] run = { Play.Square(0, 2).item, Play.Square(0, 3).item, Play.Square(0, 5).item };
        Play.Do("drag 3 4 left");
        Play.Settled();
        Assert.All(run, item => Assert.True(item == null));
        Assert.True(LevelManager.Score >= 6 * LevelManager.THIS.scoreForItem);
    }

    [Fact]
    public void ASquareUnderASolidBlockIsFilledAgainAfterItsItemIsMatched()
    {
        // New items are random: a cascade that breaks the solid block lets column 0 fill from above, so play again.
        for (int tries = 0; tries < 5; tries++)
        {
            Play.Level(4);
            Play.Paint((c, r) => (c + r) % 5);
            Color(0, 4, 0);
            Color(1, 6, 0);
            Play.Do("drag 1 6 left");
            Play.Settled();
            if (Play.Square(0, 2).type == SquareTypes.SOLIDBLOCK) break;
        }
        Assert.Equal(SquareTypes.SOLIDBLOCK, Play.Square(0, 2).type);
        // Enumerable.Range(3, 6) covers rows 3 to 8, every square below the solid block at (0,2).
        Assert.All(Enumerable.Range(3, 6), row => Assert.NotNull(Play.Square(0, row).item));
    }

    [Fact]
    public void BoostersTwoAndThreeClearTheTappedColumnAndColor()
    {
        Play.Level(1);
        // Selecting booster 2 after booster 1 must leave booster 1 unselected.
        Play.Do("call Boosters Boosters.SelectBooster 1", "call Boosters Boosters.SelectBooster 2");
        Assert.False(Boosters.instance.isBooster1);
        Play.Do("tap 4 4");
        Assert.All(Enumerable.Range(0, 9), row => Assert.Null(Play.Square(4, row).item));
        // Booster 2 is used up, while the count for booster 1 stays at 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Boost1"));
        Assert.Equal(0, PlayerPrefs.GetInt("Boost2"));
        Play.Settled();
        int color = Play.Square(0, 0).item.color;
        Play.Do("call Boosters Boosters.SelectBooster 3", "tap 0 0");
        Assert.DoesNotContain(LevelManager.THIS.GetItems(), item => item != null && item.color == color);
        Assert.Equal(0, PlayerPrefs.GetInt("Boost3"));
    }
}
