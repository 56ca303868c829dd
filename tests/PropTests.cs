/*
 * Level 2 is played through TestGame to compose each prop by clearing a group of a given size,
 * fire it with a second tap on the same tile, and compare block counts, score and bridge calls.
 * Scores follow one pattern in these tests: 5 times the square of the ordinary blocks cleared,
 * plus 100 for each prop that goes off.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Props: composed by a big clear, fired by a tap. Level 2's bottom rows hold a group of six 1s
/// (row 0, cols 0-5), eight 2s (rows 0-1, cols 6-9) and ten 3s (rows 2-3, cols 5-9).
/// </summary>
public class PropTests
{
    [Fact]
    public void SixBlocksComposeABombThatClearsItsArea()
    {
        TestGame game = new TestGame();
        game.StartLevel(2);
        game.Tap(0, 0);
        // The six-block clear scores 5 × 6 × 6 = 180 and leaves bomb ID 101 on the tapped tile.
        Assert.Equal(101, game.Id(0, 0));
        Assert.Contains("PropCreate(2, 1, 94)", game.Calls);
        Assert.True(UIManager.Instance.GetUI<UICtrlEffectGuid>().Area_obj.activeSelf);

        int before = game.Map.GetLastBlockerNum();
        game.Tap(0, 0);

        Assert.Equal(before - 4, game.Map.GetLastBlockerNum());
        // The bomb removes itself and three blocks: 180 + 5 × 3 × 3 + 100 = 325.
        Assert.Equal(180 + 5 * 3 * 3 + 100, LevelManager.Instance.CurLevelCore);
        Assert.Equal(0, LevelManager.Instance.CurEffectCount);
    }

    [Fact]
    public void EightBlocksComposeACrusherThatClearsAThinnedShareOfTheCommonestColour()
    {
        TestGame game = new TestGame();
        game.StartLevel(2);
        game.Tap(0, 6);
        Assert.Equal(102, game.Id(0, 6));
        Assert.Equal(1, LevelManager.Instance.CurSameColorCount);

        List<Blocker> most = new List<Blocker>();
        game.Map.GetMostColorBlockers(most);
        int colour = most[0].ID;
        game.Tap(0, 6);

        int left = 0;
        foreach (Tiled tiled in game.Map.TiledArray)
        {
            left += tiled.Blocker != null && tiled.Blocker.ID == colour ? 1 : 0;
        }
        // The crusher clears half the commonest colour, rounded up, but no more than 13: 10 such
        // blocks lose 5, 30 lose 13.
        Assert.Equal(most.Count - Mathf.Min(Mathf.CeilToInt(most.Count * 0.5f), 13), left);
        Assert.Equal(0, LevelManager.Instance.CurSameColorCount);
        // The reported count adds one for the crusher itself.
        Assert.Contains("ClickDisappear(" + (most.Count - left + 1) + ", false)", game.Calls);
    }

    [Fact]
    public void TenBlocksComposeMissilesThatHitCrushInfoBlocks()
    {
        TestGame game = new TestGame();
        game.StartLevel(2);
        game.Tap(2, 5);
        Assert.Equal(103, game.Id(2, 5));
        int before = game.Map.GetLastBlockerNum();
        int score = LevelManager.Instance.CurLevelCore;

        game.Tap(2, 5);

        // The missiles remove themselves and three more blocks.
        Assert.Equal(before - 1 - 3, game.Map.GetLastBlockerNum());
        Assert.Equal(score + 5 * 3 * 3 + 100, LevelManager.Instance.CurLevelCore);
        Assert.Contains("ClickDisappear(4, false)", game.Calls);
    }

    [Fact]
    public void NoPropWhenTheAppDisablesItOrTheLevelIsBelowItsActivateLevel()
    {
        // One answer turns bombs off and the other sets the crusher's activate level to 3, above
        // this level, so neither clear makes a prop.
        TestGame game = new TestGame(null, "HasBombEffect", "false", "GetSameColorActivateLevel", "3");
        game.StartLevel(2);
        game.Tap(0, 0);
        game.Tap(1, 6);

        Assert.Equal(0, LevelManager.Instance.CurEffectCount);
        Assert.DoesNotContain(game.Calls, call => call.StartsWith("PropCreate"));
    }

    [Fact]
    public void PropGuideShowsOncePerPropType()
    {
        TestGame game = new TestGame();
        game.StartLevel(2);
        game.Tap(0, 0);
        game.Click("Close_btn");
        Assert.Equal(1, User.Instance.GetShowEffectGuide(ENBlockerType.enArea));

        // Reusing the prefs file keeps the stored guide count, since TestGame only deletes the
        // file when none is passed.
        TestGame again = new TestGame(game.PrefsFile);
        again.StartLevel(2);
        again.Tap(0, 0);
        Assert.Null(UIManager.Instance.GetUI<UICtrlEffectGuid>());
    }

    [Fact]
    public void BombSetsOffAPropInItsBlastAndScoresBothAsProps()
    {
        TestGame game = new TestGame();
        game.StartLevel(2);
        // (0,5) is still in the group of 1s, so the bomb forms there, right beside the crusher
        // made next at (0,6).
        game.Tap(0, 5);
        game.Click("Close_btn");
        game.Tap(0, 6);
        Assert.Equal(102, game.Id(0, 6));
        int before = game.Map.GetLastBlockerNum();
        int score = LevelManager.Instance.CurLevelCore;

        game.Tap(0, 5);

        int cleared = before - game.Map.GetLastBlockerNum();
        Assert.True(cleared > 9);
        Assert.Contains("ClickDisappear(" + cleared + ", false)", game.Calls);
        // Two props go off, so both are left out of the square and 200 is added.
        Assert.Equal(score + 5 * (cleared - 2) * (cleared - 2) + 2 * 100, LevelManager.Instance.CurLevelCore);
        Assert.Equal(0, LevelManager.Instance.CurEffectCount);
        Assert.Empty(LevelManager.Instance.Effects);
    }
}
