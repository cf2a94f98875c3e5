/*
 * Drives the 2048 scene end to end: a test starts the game, moves tiles with drags or by writing
 * amounts straight onto the TileBehavior objects, and then reads back the board, the canvas
 * labels, the panels and the saved player data. Cell and Slide form a small model of one swipe,
 * and SwipeAndCheck compares the live board with it, allowing one spawned tile only when the model
 * says something moved. Tests that rewrite amounts before a swipe do so to force merges or rule
 * them out, so what they check depends on the random spawns only through which cells are filled.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ValriTec;
using Xunit;

namespace Games.Tests
{
    /// <summary>
    /// 2048: each test starts from an empty save folder, enters the game from the hall and swipes
    /// with drags on GameMgr2048. Boards are read from the tiles as [col, row] amounts.
    /// </summary>
    public class Game2048Tests : GameTest
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test and removes
        /// the files at the top of the persistent data folder, leaving subfolders alone.
        /// </summary>
        public Game2048Tests()
        {
            foreach (string file in Directory.GetFiles(Application.persistentDataPath))
                File.Delete(file);
        }

        static List<TileBehavior> Tiles()
        {
            // Only root objects of the active scene are searched, so a tile parented under another
            // object is not counted; the tile counts the tests assert, 2 and 16, depend on tiles
            // being roots.
            return SceneManager.GetActiveScene().GetRootGameObjects()
                .Select(go => go.GetComponent<TileBehavior>()).Where(t => t != null).ToList();
        }

        static int[,] Board()
        {
            // Empty cells stay 0, which Slide and SwipeAndCheck read as no tile; if two tiles
            // report the same cell, the later one in the list overwrites the earlier.
            var board = new int[4, 4];
            foreach (TileBehavior t in Tiles())
                board[t.currentCol, t.currentRow] = t.tileAmount;
            return board;
        }

        static string Label(string name)
        {
            return App.Find("Canvas/" + name).GetComponent<Text>().text;
        }

        static bool Showing(string panel)
        {
            // GameObject.Find returns only active objects, so this is true while the panel's Text
            // child is shown and false once it is hidden, even while the panel object itself still
            // exists.
            return GameObject.Find("Canvas/" + panel + "/Text") != null;
        }

        static float Saved()
        {
            // Reads score slot 0 of the saved record, the slot StartShowsTwoTilesAndSavedBest
            // fills with its best of 512.
            return GameSerializer.Instance.GetElement<PlayerData>("playerData2048").scores[0].amount;
        }

        /// <summary>The board place of the t-th cell from the wall the swipe pushes to, in line l.</summary>
        static (int, int) Cell(MoveDir dir, int l, int t)
        {
            return dir == MoveDir.LEFT ? (t, l) : dir == MoveDir.RIGHT ? (3 - t, l) : dir == MoveDir.DOWN ? (l, t) : (l, 3 - t);
        }

        /// <summary>The board after a swipe by the 2048 rules: slide, equal neighbours merge once.</summary>
        static int[,] Slide(int[,] board, MoveDir dir)
        {
            var result = new int[4, 4];
            for (int l = 0; l < 4; l++)
            {
                // n counts the tiles already placed in this line from the wall; merged says
                // whether the last placed tile came from a merge, because a tile built during this
                // swipe may not merge again.
                int n = 0;
                bool merged = false;
                for (int t = 0; t < 4; t++)
                {
                    var (c, r) = Cell(dir, l, t);
                    if (board[c, r] == 0)
                        continue;
                    // The last placed cell; Max keeps the index at 0 when n is 0, a case the n > 0
                    // test below keeps from being used.
                    var (pc, pr) = Cell(dir, l, Mathf.Max(0, n - 1));
                    // Worked example, a line of 2, 2, 4, 0 pushed toward its wall: the first 2 is
                    // placed (n = 1), the second doubles it to 4 and sets merged, then the 4
                    // matches but merged blocks it, so it is placed next, giving 4, 4, 0, 0. A
                    // line of 2, 2, 2, 2 gives 4, 4.
                    if (n > 0 && !merged && result[pc, pr] == board[c, r])
                    {
                        result[pc, pr] *= 2;
                        merged = true;
                        continue;
                    }
                    var (nc, nr) = Cell(dir, l, n++);
                    result[nc, nr] = board[c, r];
                    // A freshly placed tile can take one merge from the next equal tile.
                    merged = false;
                }
            }
            return result;
        }

        static void Swipe(MoveDir dir)
        {
            float d = 300f;
            // A positive y drag maps to UP, which Cell sends toward row 3.
            App.Drag("GameMgr2048", dir == MoveDir.LEFT ? -d : dir == MoveDir.RIGHT ? d : 0, dir == MoveDir.DOWN ? -d : dir == MoveDir.UP ? d : 0);
            App.Wait(0.5f);
        }

        /// <summary>Swipes and checks the board against the rules: one new tile only if something moved.</summary>
        static int[,] SwipeAndCheck(MoveDir dir)
        {
            int[,] before = Board();
            int[,] expected = Slide(before, dir);
            // Compares the two boards cell by cell in flattened order; if the model leaves every
            // cell as it was, the swipe must not spawn a tile.
            bool moved = before.Cast<int>().Zip(expected.Cast<int>(), (a, b) => a != b).Any(x => x);
            Swipe(dir);
            int[,] after = Board();
            int added = 0;
            for (int c = 0; c < 4; c++)
            {
                for (int r = 0; r < 4; r++)
                {
                    // Every cell that differs from the model must be one the model leaves empty
                    // and now holds a new tile of 2, 4 or 8, so a wrong slide or merge fails here.
                    if (after[c, r] == expected[c, r])
                        continue;
                    Assert.Equal(0, expected[c, r]);
                    Assert.Contains(after[c, r], new[] { 2, 4, 8 });
                    added++;
                }
            }
            // Exactly one new tile after a real move, and none after a swipe that changed nothing.
            Assert.Equal(moved ? 1 : 0, added);
            return after;
        }

        [Fact]
        public void StartShowsTwoTilesAndSavedBest()
        {
            // A best of 512 is saved in slot 0 before the scene loads, so the best label must come
            // from the save.
            var record = new PlayerData();
            record.AddScore(0, 512);
            GameSerializer.Instance.SaveElement(record, "playerData2048");
            App.StartGame(E_SceneType.Game2048);
            List<TileBehavior> tiles = Tiles();
            Assert.Equal(2, tiles.Count);
            Assert.NotEqual((tiles[0].currentCol, tiles[0].currentRow), (tiles[1].currentCol, tiles[1].currentRow));
            Assert.All(tiles, t => Assert.Contains(t.tileAmount, new[] { 2, 4, 8 }));
            // The tile's text and the name of its material both follow tileAmount, which the later
            // tests depend on when they rewrite amounts.
            Assert.All(tiles, t => Assert.Equal(t.tileAmount.ToString(), t.GetComponentInChildren<TextMesh>().text));
            Assert.All(tiles, t => Assert.Equal(t.tileAmount.ToString(), t.GetComponent<Renderer>().sharedMaterial.name));
            Assert.Equal("512", Label("BestScoreLabel"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void SwipesSlideAndMergeOnceByTheRules()
        {
            App.StartGame(E_SceneType.Game2048);
            // Each direction twice: the repeat can meet a board that no longer moves that way,
            // which exercises the no-spawn branch of SwipeAndCheck.
            foreach (MoveDir dir in new[] { MoveDir.LEFT, MoveDir.LEFT, MoveDir.RIGHT, MoveDir.RIGHT, MoveDir.UP, MoveDir.UP, MoveDir.DOWN, MoveDir.DOWN })
                SwipeAndCheck(dir);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void ScoreIsTheTileSumAndTimeCountsWhileWaiting()
        {
            App.StartGame(E_SceneType.Game2048);
            App.Wait(2f);
            Assert.Equal("00:02", Label("TimeLabel"));
            Assert.True(Showing("Tutorial"));
            // The tile sum is taken before the swipe and compared with the score label after it.
            int sum = Tiles().Sum(t => t.tileAmount);
            Swipe(MoveDir.LEFT);
            Assert.Equal(sum.ToString(), Label("CurrentScoreLabel"));
            // Six seconds later the tutorial text is hidden while the Tutorial object remains, and
            // the clock reads 00:08, so it kept running across the swipe.
            App.Wait(6f);
            Assert.False(Showing("Tutorial"));
            Assert.NotNull(GameObject.Find("Tutorial"));
            Assert.Equal("00:08", Label("TimeLabel"));
        }

        [Fact]
        public void BestScoreKeepsTheHigherAcrossStarts()
        {
            App.StartGame(E_SceneType.Game2048);
            Assert.Equal("0", Label("BestScoreLabel"));
            // A mode past the next one gets its own place.
            PlayerState.Instance.AddScore(2, 64);
            Swipe(MoveDir.UP);
            string score = Label("CurrentScoreLabel");
            App.Key(KeyCode.L);
            App.Click("Canvas/RestartBtn");
            App.Wait(1f);
            // The restart carries the score reached into the best label.
            Assert.Equal(score, Label("BestScoreLabel"));
            App.Key(KeyCode.L);
            App.Click("Canvas/RestartBtn");
            App.Wait(1f);
            // A second restart from a score of 0 zeroes the current score but keeps the higher
            // best.
            Assert.Equal("0", Label("CurrentScoreLabel"));
            Assert.Equal(score, Label("BestScoreLabel"));
            // The mode 2 entry added through PlayerState stays in its own slot of the save after
            // both restarts.
            Assert.Equal(64, GameSerializer.Instance.GetElement<PlayerData>("playerData2048").scores[2].amount);
        }

        [Fact]
        public void TileOf2048ShowsWinAndRecordsScore()
        {
            App.StartGame(E_SceneType.Game2048);
            // Two tiles of 1024 meet on a left swipe in one row, or on the down swipe after it.
            foreach (MoveDir dir in new[] { MoveDir.LEFT, MoveDir.DOWN }.Where(d => !Showing("WinPanel")))
            {
                // With every tile at 1024, any two tiles that meet make 2048.
                Tiles().ForEach(t => t.tileAmount = 1024);
                Swipe(dir);
            }
            Assert.True(Showing("WinPanel"));
            Assert.Contains(Tiles(), t => t.tileAmount == 2048 && t.GetComponent<Renderer>().sharedMaterial.name == "2048");
            // The recorded score equals the label, and the label equals the sum of the tiles after
            // the win.
            Assert.Equal(Label("CurrentScoreLabel"), Saved().ToString());
            Assert.Equal(Tiles().Sum(t => t.tileAmount).ToString(), Label("CurrentScoreLabel"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void FullBoardAfterSwipeShowsGameOverAndRecordsScore()
        {
            App.StartGame(E_SceneType.Game2048);
            MoveDir[] dirs = { MoveDir.LEFT, MoveDir.DOWN, MoveDir.RIGHT, MoveDir.UP };
            // Cycles LEFT, DOWN, RIGHT, UP for at most 80 swipes until all 16 cells are filled.
            for (int i = 0; i < 80 && Tiles().Count < 16; i++)
            {
                // Amounts distinct along the swipe's lines never merge, so the board fills up.
                bool across = dirs[i % 4] == MoveDir.LEFT || dirs[i % 4] == MoveDir.RIGHT;
                // 2 << index gives 2, 4, 8, 16 along the swiped line, e.g. column 3 holds 16
                // before a side swipe, so no two tiles in a line are equal.
                Tiles().ForEach(t => t.tileAmount = 2 << (across ? t.currentCol : t.currentRow));
                Swipe(dirs[i % 4]);
            }
            // Full, a side swipe merges nothing, but the columns still could.
            Tiles().ForEach(t => t.tileAmount = 2 << t.currentCol);
            Swipe(MoveDir.LEFT);
            Assert.False(Showing("GameOverPanel"));
            // A checkerboard of 2 and 4, e.g. (0, 0) = 2, (1, 0) = 4, (0, 1) = 4, leaves no equal
            // neighbours in any row or column, so the full board has no move left.
            Tiles().ForEach(t => t.tileAmount = 2 << (t.currentCol + t.currentRow) % 2);
            Swipe(MoveDir.LEFT);
            Assert.True(Showing("GameOverPanel"));
            // Game over keeps all 16 tiles on the board.
            Assert.Equal(16, Tiles().Count);
            Assert.Equal(Label("CurrentScoreLabel"), Saved().ToString());
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void BackGoesToHallAndRestartDealsANewBoard()
        {
            App.StartGame(E_SceneType.Game2048);
            Swipe(MoveDir.LEFT);
            Swipe(MoveDir.RIGHT);
            App.Click("Canvas/RestartBtn");
            App.Wait(1f);
            // Restart deals a fresh board of two tiles and zeroes the score.
            Assert.Equal(2, Tiles().Count);
            Assert.Equal("0", Label("CurrentScoreLabel"));
            App.Click("Canvas/BackBtn");
            App.WaitForScene("Hall");
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void MergedTileDoesNotMergeAgainInTheSameSwipe()
        {
            App.StartGame(E_SceneType.Game2048);
            // Amounts distinct along each row never merge, so each side swipe adds a tile, until a
            // row packed left holds three; that row is then made 2, 2, 4 (, 8).
            int row = -1;
            // Up to eight rounds of a right swipe followed by a left swipe.
            for (int i = 0; i < 8 && row < 0; i++)
            {
                foreach (MoveDir dir in new[] { MoveDir.RIGHT, MoveDir.LEFT })
                {
                    Tiles().ForEach(t => t.tileAmount = 2 << t.currentCol);
                    Swipe(dir);
                }
                // The first row whose columns 0, 1 and 2 are filled after the left swipe, or -1
                // while there is none, which keeps the loop going.
                row = Enumerable.Range(0, 4).FirstOrDefault(r => Board()[0, r] * Board()[1, r] * Board()[2, r] != 0, -1);
            }
            // Every other row gets amounts distinct by column, so nothing else can merge.
            Tiles().ForEach(t => t.tileAmount = 2 << t.currentCol);
            // The chosen row becomes 2, 2, 4 and, when column 3 is filled, 8 (1 << 3); the left
            // swipe should turn it into 4, 4, 8.
            Tiles().Where(t => t.currentRow == row).ToList().ForEach(t => t.tileAmount = t.currentCol < 2 ? 2 : 1 << t.currentCol);
            int[,] after = SwipeAndCheck(MoveDir.LEFT);
            // The 4 made by the merge must not absorb the 4 that slides in beside it.
            Assert.Equal(new[] { 4, 4 }, new[] { after[0, row], after[1, row] });
        }

        [Fact]
        public void NewTilesReachEveryCell()
        {
            App.StartGame(E_SceneType.Game2048);
            var seen = new HashSet<(int, int)>();
            // Reloads the scene up to 200 times, recording the cells of each fresh pair of tiles,
            // until all 16 cells have been seen.
            for (int i = 0; i < 200 && seen.Count < 16; i++)
            {
                Tiles().ForEach(t => seen.Add((t.currentCol, t.currentRow)));
                // Loads the scene directly without the hall and steps two frames before the tiles
                // are read again.
                SceneManager.LoadScene(Game2048Scene.SceneName);
                App.Step(2);
            }
            Assert.Equal(16, seen.Count);
        }
    }
}
