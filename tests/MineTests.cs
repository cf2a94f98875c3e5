/*
 * Drives the minesweeper scenes as a player would: the menu sets the level, taps land on cells at
 * the screen point the main camera gives for their world position, and the checks read the cells'
 * fields, the manager's state name and counters, the canvas labels and the camera. Neighbours are
 * found by world distance, which assumes cells one unit apart. The camera tests feed drags,
 * scroll-wheel steps and two-finger pinches frame by frame and check the clamped position and
 * orthographic size.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using MiniGamesMine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Games.Tests
{
    /// <summary>
    /// Minesweeper: each test enters the MineMenu from the hall, picks a level and taps cells at
    /// their screen points, as the player does; mines are read from the cells.
    /// </summary>
    public class MineTests : GameTest
    {
        static MiniGamesMine.GameManager Mgr
        {
            // Looked up on each access, so it follows whichever scene is loaded.
            get { return App.Find("GameManager").GetComponent<MiniGamesMine.GameManager>(); }
        }

        static Camera Cam
        {
            get { return Camera.main; }
        }

        static void Enter(string level, bool start = true)
        {
            // start is false when the caller is already in the hall, as the menu test is when it
            // enters each level in turn.
            if (start)
            {
                App.Start();
                App.WaitForScene("Hall");
            }
            SceneManager.LoadScene("MineMenu");
            App.WaitForScene("MineMenu");
            // Random is seeded just before the level button is clicked.
            Random.InitState(3);
            App.Click("Canvas/" + level);
            App.WaitForScene("Mine");
        }

        static List<CellBehavior> Cells()
        {
            // Every child of BoardManager is taken to be a cell.
            return App.Find("BoardManager").transform.Cast<Transform>().Select(t => t.GetComponent<CellBehavior>()).ToList();
        }

        static List<CellBehavior> Around(CellBehavior c)
        {
            // Cells within 1.1 units on both axes, excluding the cell itself: up to 8 with unit
            // spacing, 5 along an edge and 3 at a corner.
            return Cells().Where(n => n != c && Mathf.Abs(n.transform.position.x - c.transform.position.x) < 1.1f
                && Mathf.Abs(n.transform.position.y - c.transform.position.y) < 1.1f).ToList();
        }

        static void Tap(CellBehavior c)
        {
            // Only screen x and y are passed; the depth from WorldToScreenPoint is dropped.
            Vector3 p = Cam.WorldToScreenPoint(c.transform.position);
            App.Tap(p.x, p.y);
        }

        static string Label(string path)
        {
            return App.Find("Canvas/" + path).GetComponent<Text>().text;
        }

        static string Number(CellBehavior c)
        {
            // The number is a separate root TextBehavior at the cell's x and y; null means no
            // number is shown there.
            TextBehavior t = SceneManager.GetActiveScene().GetRootGameObjects().Select(g => g.GetComponent<TextBehavior>())
                .FirstOrDefault(n => n != null && (Vector2)n.transform.position == (Vector2)c.transform.position);
            return t == null ? null : t.GetComponent<TextMesh>().text;
        }

        static void Pinch(float step, int frames)
        {
            // Two fingers start 700 px apart on one row; each frame each moves step / 2 outward
            // with a matching deltaPosition, so a negative step pinches them together. Example:
            // Pinch(-10, 3) closes the gap from 700 to 670 px.
            var a = new Touch { fingerId = 0, position = new Vector2(10, 640), phase = TouchPhase.Began };
            var b = new Touch { fingerId = 1, position = new Vector2(710, 640), phase = TouchPhase.Began };
            Input.SetTouches(a, b);
            App.Step();
            for (int i = 0; i < frames; i++)
            {
                a.position -= new Vector2(step / 2, 0);
                b.position += new Vector2(step / 2, 0);
                a.deltaPosition = new Vector2(-step / 2, 0);
                b.deltaPosition = new Vector2(step / 2, 0);
                a.phase = b.phase = TouchPhase.Moved;
                Input.SetTouches(a, b);
                App.Step();
            }
            // Lifting both fingers and stepping ends the gesture before any later input.
            Input.SetTouches();
            App.Step();
        }

        [Fact]
        public void MenuButtonsSetTheLevelAndOpenTheGame()
        {
            App.Start();
            App.WaitForScene("Hall");
            // Level button name with its expected rows, columns and bombs; Hard has 30 rows and 16
            // columns.
            foreach (var (level, rows, cols, bombs) in new[] { ("Easy", 9, 9, 10), ("Medium", 16, 16, 40), ("Hard", 30, 16, 99) })
            {
                Enter(level, false);
                // The menu's static level and the board manager's copy must agree.
                Assert.Equal((rows, cols, bombs), (ModuleLevel.rows, ModuleLevel.cols, ModuleLevel.bombs));
                Assert.Equal((rows, cols, bombs), (Mgr.BoardMgr.rows, Mgr.BoardMgr.cols, Mgr.BoardMgr.maxBombs));
                Assert.Equal("PLAYING", Mgr.stateMachine.CurrentState.name);
                Assert.Equal(bombs.ToString(), Label("Bombs"));
                Assert.Equal("0", Label("Flags"));
            }
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void BoardHasTheChosenSizeMinesAndCounts()
        {
            Enter("Medium");
            List<CellBehavior> cells = Cells();
            // 16 × 16 = 256 cells, each at its own position, with exactly 40 mines.
            Assert.Equal(256, cells.Count);
            Assert.Equal(256, cells.Select(c => c.transform.position).Distinct().Count());
            Assert.Equal(40, cells.Count(c => c.hasBomb));
            // Each cell's count equals the mines among its neighbours, and every cell starts
            // covered.
            Assert.All(cells, c => Assert.Equal(Around(c).Count(n => n.hasBomb), c.bombsAround));
            Assert.All(cells, c => Assert.True(c.covered && c.GetComponent<Renderer>().sharedMaterial.name == "Covered"));
        }

        [Fact]
        public void TapOpensACellAndAnEmptyOneRipples()
        {
            Enter("Easy");
            CellBehavior numbered = Cells().First(c => !c.hasBomb && c.bombsAround > 0);
            Tap(numbered);
            Assert.False(numbered.covered);
            Assert.Equal("Opened", numbered.GetComponent<Renderer>().sharedMaterial.name);
            Assert.Equal(numbered.bombsAround.ToString(), Number(numbered));
            // Opening a numbered cell opens only that one cell.
            Assert.Equal(1, Mgr.uncovered);

            CellBehavior empty = Cells().First(c => !c.hasBomb && c.bombsAround == 0);
            Tap(empty);
            // Three seconds let the ripple from the empty cell finish.
            App.Wait(3);
            List<CellBehavior> open = Cells().Where(c => !c.covered).ToList();
            Assert.True(open.Count > 2);
            Assert.DoesNotContain(open, c => c.hasBomb);
            // Every opened empty cell has all its neighbours open, and every opened numbered cell
            // shows its count.
            Assert.All(open.Where(c => c.bombsAround == 0), c => Assert.All(Around(c), n => Assert.False(n.covered)));
            Assert.All(open.Where(c => c.bombsAround > 0), c => Assert.Equal(c.bombsAround.ToString(), Number(c)));
            Assert.Equal(open.Count, Mgr.uncovered);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void FlagSwitchPutsAndTakesFlagsThatBlockOpening()
        {
            Enter("Easy");
            CellBehavior cell = Cells().First(c => !c.hasBomb);
            App.Click("Canvas/FlagToggle");
            Assert.Equal("MARK_FLAG", Mgr.stateMachine.CurrentState.name);
            Tap(cell);
            // In flag mode a tap marks the cell without opening it, and the Flags label counts it.
            Assert.True(cell.marked && cell.covered);
            Assert.True(cell.flagMark.GetComponent<Renderer>().enabled);
            Assert.Equal("1", Label("Flags"));

            App.Click("Canvas/FlagToggle");
            Assert.Equal("PLAYING", Mgr.stateMachine.CurrentState.name);
            // Back in PLAYING, a tap on a flagged cell leaves it covered and opens nothing.
            Tap(cell);
            Assert.True(cell.covered);
            Assert.Equal(0, Mgr.uncovered);

            App.Click("Canvas/FlagToggle");
            // A second tap in flag mode takes the flag off.
            Tap(cell);
            Assert.False(cell.marked || cell.flagMark.GetComponent<Renderer>().enabled);
            Assert.Equal("0", Label("Flags"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TappingAMineBlowsUpAllMinesThenShowsGameOver()
        {
            Enter("Easy");
            Tap(Cells().First(c => c.hasBomb));
            // The state turns to GAME_OVER at once; the panel appears between 1.5 and 2.1 s after
            // the tap.
            Assert.Equal("GAME_OVER", Mgr.stateMachine.CurrentState.name);
            App.Wait(1.5f);
            Assert.Null(GameObject.Find("Canvas/GameOver"));
            App.Wait(0.6f);
            App.Find("Canvas/GameOver");
            // Each mine cell holds exactly one Bomb(Clone) child, and no safe cell has more than
            // one child.
            Assert.All(Cells().Where(c => c.hasBomb), c => Assert.Single(c.transform.Cast<Transform>(), t => t.name == "Bomb(Clone)"));
            Assert.DoesNotContain(Cells(), c => !c.hasBomb && c.transform.childCount > 1);

            CellBehavior safe = Cells().First(c => !c.hasBomb);
            Tap(safe);
            // Taps after the game is over open nothing.
            Assert.True(safe.covered);
            App.Click("Canvas/GameOver/MenuBtn");
            App.WaitForScene("MineMenu");
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void OpeningEverySafeCellWinsAndStopsTheClocks()
        {
            Enter("Easy");
            App.Wait(1);
            // Taps the first covered safe cell until none is left; a ripple may open several at
            // once.
            for (CellBehavior c; (c = Cells().FirstOrDefault(n => n.covered && !n.hasBomb)) != null; )
            {
                Tap(c);
                App.Wait(0.5f);
            }
            Assert.Equal("GAME_WIN", Mgr.stateMachine.CurrentState.name);
            App.Find("Canvas/Win");
            Assert.Null(GameObject.Find("Canvas/GameOver"));
            string time = Label("Time"), perBomb = Label("TimePerBomb");
            // Easy has 10 mines, so the per-bomb time is playingTime / 10 to one decimal.
            Assert.Equal((Mgr.playingTime / 10).ToString("0.0"), perBomb);
            App.Wait(2);
            // Both labels are unchanged two seconds later, so the clocks stopped at the win.
            Assert.Equal((time, perBomb), (Label("Time"), Label("TimePerBomb")));
            App.Click("Canvas/Win/HallBtn");
            App.WaitForScene("Hall");
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void DragPansWithinTheBoardAndWheelOrPinchZoomsWithinBounds()
        {
            Enter("Medium");
            App.Drag("-", -80, 0);
            // An 80 px drag to the left leaves the camera at x = 1.
            Assert.Equal(1f, Cam.transform.position.x, 3);
            App.Drag("-", -400, -400);
            // Larger drags are clamped at ±3 on both axes for the Medium board, and no drag opens
            // a cell.
            Assert.Equal(new Vector3(3, 3, -10), Cam.transform.position);
            App.Drag("-", 600, 600);
            Assert.Equal(new Vector3(-3, -3, -10), Cam.transform.position);
            Assert.Equal(0, Mgr.uncovered);

            Input.mouseScrollDelta = new Vector2(0, 0.1f);
            App.Step();
            // A 0.1 scroll step brings the size to 6, and three more lower it by 1 each to 3, the
            // same lower bound the pinch reaches.
            Assert.Equal(6f, Cam.orthographicSize, 3);
            for (int i = 0; i < 3; i++)
            {
                Input.mouseScrollDelta = new Vector2(0, 0.1f);
                App.Step();
            }
            Assert.Equal(3f, Cam.orthographicSize, 3);
            Pinch(-10, 3);
            // Each frame of a 10 px inward pinch raises the size by 0.12 (3 to 3.36 in three
            // frames); 60 more frames stop at the upper bound of 10, and 70 outward frames return
            // to 3.
            Assert.Equal(3.36f, Cam.orthographicSize, 3);
            Pinch(-10, 60);
            Assert.Equal(10f, Cam.orthographicSize, 3);
            Pinch(10, 70);
            Assert.Equal(3f, Cam.orthographicSize, 3);
            // One finger lifted from a pinch pans by its own movement alone.
            Vector3 before = Cam.transform.position;
            var a = new Touch { fingerId = 0, position = new Vector2(300, 640), phase = TouchPhase.Ended };
            var b = new Touch { fingerId = 1, position = new Vector2(400, 640), phase = TouchPhase.Moved };
            Input.SetTouches(a, b);
            App.Step();
            b.position += new Vector2(-80, 0);
            Input.SetTouches(b);
            App.Step();
            // The remaining finger's 80 px move to the left pans 1 unit right, the same scale as a
            // drag.
            Assert.Equal(before.x + 1f, Cam.transform.position.x, 3);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void CameraStaysCentredOnABoardUnderTenCells()
        {
            Enter("Easy");
            // On the Easy board the camera starts at the origin, and a drag leaves it there.
            Assert.Equal(new Vector3(0, 0, -10), Cam.transform.position);
            App.Drag("-", 300, -300);
            Assert.Equal(new Vector3(0, 0, -10), Cam.transform.position);
        }
    }
}
