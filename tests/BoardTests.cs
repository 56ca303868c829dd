/*
 * Drives a TestGame through board play: it starts a level, taps cells by row and column, runs
 * frames, then checks block IDs, score texts, the saved prefs and the recorded calls to the app.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Board play: taps, clears, falling, the end check, the level end and the next level.
/// Level 1 is the small first layout:
///   2 2 3 3 1 . .
///   2 2 3 3 1 1 4
/// </summary>
public class BoardTests
{
    [Fact]
    public void TapClearsTheGroupScoresFiveNSquaredAndClosesTheEmptiedColumns()
    {
        TestGame game = new TestGame();
        game.StartLevel(1);

        // Taps the group of 3s: four blocks, so 5 × 4 × 4 = 80. Columns 2 and 3 are emptied, so
        // the columns to their right move two places left. Bottom row: 2 2 1 1 4 _. Top row: 2 2 1
        // _.
        game.Tap(0, 2);

        Assert.Equal("80", game.Text("NewCurrentScore_txt"));
        Assert.Equal(new[] { 2, 2, 1, 1, 4, 0 }, new[] { game.Id(0, 0), game.Id(0, 1), game.Id(0, 2), game.Id(0, 3), game.Id(0, 4), game.Id(0, 5) });
        Assert.Equal(1, game.Id(1, 2));
        Assert.Equal(0, game.Id(1, 3));
        Assert.Contains("ClickDisappear(4, false)", game.Calls);
    }

    [Fact]
    public void BlocksAboveAClearFallIntoIt()
    {
        // With HasSameColorProp answered false, the tap is a plain clear.
        TestGame game = new TestGame(null, "HasSameColorProp", "false");
        game.StartLevel(2);
        int[] above = { game.Id(2, 6), game.Id(3, 6), game.Id(4, 6) };

        game.Tap(0, 6);

        // The three cells above fall by two, so the cleared group held rows 0 and 1 of column 6.
        // The score of 320 = 5 × 8 × 8 is for a group of eight.
        Assert.Equal(above, new[] { game.Id(0, 6), game.Id(1, 6), game.Id(2, 6) });
        Assert.Equal(5 * 8 * 8, LevelManager.Instance.CurLevelCore);
    }

    [Fact]
    public void TappingALoneBlockChangesNothing()
    {
        TestGame game = new TestGame();
        game.StartLevel(1);

        // The 4 at (0,6) has no neighbour of the same ID, so all 12 blocks stay and nothing is
        // scored.
        game.Tap(0, 6);

        Assert.Equal(4, game.Id(0, 6));
        Assert.Equal(12, game.Map.GetLastBlockerNum());
        Assert.Equal(0, LevelManager.Instance.CurLevelCore);
        Assert.DoesNotContain(game.Calls, call => call.StartsWith("ClickDisappear"));
    }

    [Fact]
    public void TapsWhileTheBoardMovesAreIgnored()
    {
        TestGame game = new TestGame();
        game.StartLevel(1);
        // The press on the 3s is taken in this frame and starts their clear. The next tap then
        // comes while the board is not idle.
        Input.SimulateMouseDown(CameraManager.Instance.Camera2D.WorldToScreenPoint(game.Tile(0, 2).Position));
        PlayerLoop.RunFrame();

        game.Tap(0, 0);

        // Only the four 3s are gone (12 - 4 = 8), and only their 80 points count.
        Assert.Equal(8, game.Map.GetLastBlockerNum());
        Assert.Equal(80, LevelManager.Instance.CurLevelCore);
    }

    [Fact]
    public void LastGroupEndsTheLevelAndTheSavedLevelSurvivesARestart()
    {
        TestGame game = new TestGame();
        game.PlayLevelOne();

        Assert.Equal(ENPlayState.enEnd, LevelManager.Instance.PlayState);
        Assert.Equal(0, game.Map.GetLastBlockerNum());
        Assert.Contains("GameClickDisappearFinished(1, 0)", game.Calls);
        Assert.Equal("UpgradeLevel(1, 205)", game.Calls[game.Calls.Count - 1]);
        Assert.Contains("MaxLevel=2", File.ReadAllText(game.PrefsFile));

        // A new game reading the same prefs file loads the saved MaxLevel and AllCore, which shows
        // that Save wrote them to disk.
        new TestGame(game.PrefsFile);
        Assert.Equal(2, User.Instance.MaxLevel);
        Assert.Equal(205, User.Instance.AllCore);
    }

    [Fact]
    public void NextLevelMessageStartsTheNextLevelAndReplayRebuildsIt()
    {
        TestGame game = new TestGame();
        game.PlayLevelOne();

        game.Send("OnReceiveLoadNextLevelDataEvent", "{'color_count_type':4,'total_coin':0,'highest_level':2}");
        // Three seconds is 150 frames of 0.02 s, time for the next level to load. Level 2 fills
        // the board with 100 blocks.
        PlayerLoop.Run(3f);
        Assert.Equal(100, game.Map.GetLastBlockerNum());
        Assert.Equal("2", game.Text("NewCurrentLevel_txt"));

        game.Tap(0, 0);
        // The tap changes blocks and score first, so the checks after the replay show the reset
        // back to 100 blocks and a score of 0.
        game.Send("ReplayGame");
        PlayerLoop.Run(3f);
        Assert.Equal(100, game.Map.GetLastBlockerNum());
        Assert.Equal(0, LevelManager.Instance.CurLevelCore);
        Assert.Equal("OnStartGame(true)", game.Calls.FindLast(call => call.StartsWith("OnStartGame")));
    }
}
