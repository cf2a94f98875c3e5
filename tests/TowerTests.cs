/*
 * Drives the Tower stacking minigame through the App test host and checks scene objects and UI
 * text after each tap, frame step or click. The helpers read the stack as the direct children of
 * the game manager's transform, split into stack blocks and falling pieces by whether they carry
 * BrokenBlockMovement. PlaceAt steps frames until the moving block reaches a chosen horizontal
 * offset from the top block, then taps. Because GameTest gives all tests in this class one data
 * folder, saved values such as the best score can carry over between tests, and the tests read
 * them instead of assuming defaults.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using MiniGames.Tower;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using TowerGame = MiniGames.Tower.GameManager;

namespace Games.Tests
{
    public class TowerTests : GameTest
    {
        const string Panel = "Canvas/UIPlayAgain";

        /// <summary>
        /// The first tap after the scene opens starts the round and spawns the moving block, so a
        /// stack of two follows (see the first test).
        /// </summary>
        static void Begin()
        {
            App.StartGame(E_SceneType.Tower);
            App.Tap(360, 640);
        }

        // The stack's blocks, bottom first; while a round runs the last one is moving.
        static List<BlockProperties> Stack()
        {
            // Cast<Transform> walks only direct children; index 0 is the base and the last entry
            // is the block still moving.
            return TowerGame.Instance.transform.Cast<Transform>()
                .Where(t => t.GetComponent<BrokenBlockMovement>() == null)
                .Select(t => t.GetComponent<BlockProperties>()).ToList();
        }

        static List<Transform> Broken()
        {
            // Both cut overhangs and a block that missed the stack end up here.
            return TowerGame.Instance.transform.Cast<Transform>().Where(t => t.GetComponent<BrokenBlockMovement>() != null).ToList();
        }

        // Waits until the moving block is offset right of the top block, then taps.
        static void PlaceAt(float offset)
        {
            // A round must be running: with fewer than two stack entries, the indexes below are
            // out of range.
            List<BlockProperties> stack = Stack();
            Transform moving = stack[stack.Count - 1].transform, top = stack[stack.Count - 2].transform;
            // The loop stops after 300 frames, and the tap happens anyway even if the offset was
            // never reached. The block moves rightward from the left, so a negative offset taps as
            // soon as it is within that distance left of the top.
            for (int i = 0; i < 300 && moving.position.x - top.position.x < offset; i++)
                App.Step();
            App.Tap(360, 640);
        }

        static void Perfects(int n)
        {
            // An offset of -0.05 lands inside the tolerance the perfect test accepts: no cut,
            // width stays 3, and x snaps to the base.
            for (int i = 0; i < n; i++)
                PlaceAt(-0.05f);
        }

        // Taps at once: the new block is still beside the stack.
        static void Miss()
        {
            // The tap comes right after the previous placement, before the new block overlaps the
            // stack, so it falls and the round ends.
            App.Tap(360, 640);
        }

        static string Label(string path)
        {
            return App.Find(path).GetComponent<Text>().text;
        }

        static bool Shown(string path)
        {
            // GameObject.Find returns only active objects, so this checks visibility rather than
            // existence.
            return GameObject.Find(path) != null;
        }

        [Fact]
        public void StartShowsLevelAndChallengeAndFirstTapStarts()
        {
            App.StartGame(E_SceneType.Tower);
            Assert.Equal("关卡 1", Label("Canvas/TextLevel"));
            Assert.Equal("累计建造10层 (0/10)", Label("Canvas/TextChallenge"));
            Assert.True(Shown("Canvas/TextInfo"));
            Assert.Single(Stack());
            // nothing moves before the first tap
            App.Wait(1);
            Assert.Single(Stack());

            App.Tap(360, 640);
            Assert.False(Shown("Canvas/TextInfo"));
            Assert.False(Shown("Canvas/TextChallenge"));
            Assert.Equal(2, Stack().Count);
            float x = Stack()[1].transform.position.x;
            // A few frames are enough to show the block moving to the right.
            App.Step(5);
            Assert.True(Stack()[1].transform.position.x > x);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void MovingBlockTurnsAtBothEndsOfItsRange()
        {
            Begin();
            Transform moving = Stack()[1].transform;
            // Both bounds start at 0, so the range must straddle the centre; 400 frames cover a
            // full sweep.
            float min = 0, max = 0;
            for (int i = 0; i < 400; i++)
            {
                App.Step();
                min = Mathf.Min(min, moving.position.x);
                max = Mathf.Max(max, moving.position.x);
            }
            Assert.Equal(-4f, min, 3);
            Assert.Equal(4f, max, 3);
        }

        [Fact]
        public void TapPlacesBlockAndCutsOverhangThatFalls()
        {
            Begin();
            PlaceAt(0.5f);
            Assert.Equal("1", Label("Canvas/TextCounter"));
            BlockProperties placed = Stack()[1];
            // the kept part is centred between the stack and where the block was
            float offset = 2 * placed.transform.position.x;
            Assert.InRange(offset, 0.5f, 0.56f);
            Assert.Equal(3f - offset, placed.getWidth(), 3);
            Transform piece = Assert.Single(Broken());
            Assert.Equal(offset, piece.GetComponent<BlockProperties>().getWidth(), 3);
            // The cut piece spans from the top's right edge at 1.5 to 2.02, so its centre is 1.76.
            Assert.Equal(1.5f + offset / 2, piece.position.x, 3);
            float y = piece.position.y;
            App.Wait(0.5f);
            Assert.True(piece.position.y < y - 0.5f);

            // the next block is as wide as the top and lands on it
            Assert.Equal(placed.getWidth(), Stack()[2].getWidth(), 3);
            // Each floor sits 0.5 above the one below it.
            Assert.Equal(placed.transform.position.y + 0.5f, Stack()[2].transform.position.y, 3);
            // A negative offset cuts the left side, adding a second falling piece.
            PlaceAt(-0.5f);
            Assert.Equal("2", Label("Canvas/TextCounter"));
            Assert.Equal(2, Broken().Count);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void PerfectPlacementShowsStreakAndCountsForPerfectChallenges()
        {
            App.StartGame(E_SceneType.Tower);
            // progress as far as the perfect challenge
            LevelManager levels = TowerGame.Instance.levelManager;
            // This jumps straight to the second challenge before the round starts.
            levels.currentChallengeIndex = 1;
            levels.updateCurrentChallenge();
            App.Tap(360, 640);

            Perfects(2);
            Assert.Equal("完美 x2", App.Find("Perfect(Clone)/Label").GetComponent<TextMesh>().text);
            Assert.Equal(Stack()[0].transform.position.x, Stack()[2].transform.position.x);
            Assert.Equal(3f, Stack()[2].getWidth(), 3);
            Assert.Empty(Broken());
            Assert.Equal("2", Label("Canvas/TextCounter"));
            Assert.Equal("完成完美建造5次 (2/5)", levels.getCurrentChallenge().getDisplayText());

            // a cut breaks the streak
            PlaceAt(0.3f);
            // This wait gives the label time to go away, showing that the cut ended the streak.
            App.Wait(1.2f);
            Assert.False(Shown("Perfect(Clone)"));
            Perfects(1);
            Assert.Equal("完美 x1", App.Find("Perfect(Clone)/Label").GetComponent<TextMesh>().text);
            Assert.Equal("完成完美建造5次 (3/5)", levels.getCurrentChallenge().getDisplayText());
            // The counter is 4: two perfects, one cut placement and one more perfect.
            Assert.Equal("4", Label("Canvas/TextCounter"));
        }

        [Fact]
        public void ChallengesMoveOnAndTheLastCompletesTheLevel()
        {
            Begin();
            // The first challenge needs 10 floors, so the notice must not appear after 9.
            Perfects(9);
            Assert.False(Shown("Canvas/TextNotification"));
            Perfects(1);
            Assert.Equal("任务完成", Label("Canvas/TextNotification"));
            Miss();
            // The next challenge appears only after replay, with its progress at 0.
            App.Click(Panel + "/ButtonPlayAgain");
            Assert.Equal("完成完美建造5次 (0/5)", Label("Canvas/TextChallenge"));

            App.Tap(360, 640);
            Perfects(5);
            Assert.Equal("任务完成", Label("Canvas/TextNotification"));
            // three rounds of four floors; the third completes it at game over
            for (int round = 0; round < 3; round++)
            {
                Miss();
                App.Click(Panel + "/ButtonPlayAgain");
                App.Tap(360, 640);
                Perfects(4);
            }
            Miss();
            // This notice appears on the miss that ends the round, not during placement.
            Assert.Equal("任务完成", Label("Canvas/TextNotification"));
            App.Click(Panel + "/ButtonPlayAgain");
            Assert.Equal("1局中建造5层 (0/5)", Label("Canvas/TextChallenge"));

            App.Tap(360, 640);
            Perfects(5);
            Miss();
            App.Click(Panel + "/ButtonPlayAgain");
            Assert.Equal("1局中完美建造3次 (0/3)", Label("Canvas/TextChallenge"));
            App.Tap(360, 640);
            Perfects(3);
            // The last challenge completes the level mid-round, as soon as its third perfect
            // lands.
            Assert.Equal("关卡完成", Label("Canvas/TextNotification"));
            Miss();
            App.Click(Panel + "/ButtonPlayAgain");
            Assert.Equal("关卡 2", Label("Canvas/TextLevel"));
            // On level 2 the first challenge's target goes from 10 to 20.
            Assert.Equal("累计建造20层 (0/20)", Label("Canvas/TextChallenge"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void MissEndsRoundAndBestScoreIsKept()
        {
            Begin();
            // The data folder is shared by this class's tests, so an earlier test may already have
            // saved a higher best.
            int best = TowerGame.Instance.bestScore;
            Perfects(2);
            Miss();
            Assert.Equal("2", Label(Panel + "/TextScore"));
            Assert.Equal("历史最高得分:" + Mathf.Max(best, 2), Label(Panel + "/TextHighScore"));
            Assert.False(Shown("Canvas/TextCounter"));
            // the missed block falls off; taps place nothing more
            Transform fallen = Assert.Single(Broken());
            float y = fallen.position.y;
            App.Tap(360, 640);
            App.Wait(0.5f);
            Assert.True(fallen.position.y < y - 0.5f);
            // After the miss, taps are ignored: the stack stays at the base plus two placed
            // blocks.
            Assert.Equal(3, Stack().Count);

            // a new start of the program keeps the best score; a worse round does not lower it
            Begin();
            // Restarting the scene reloads the best score from the saved data.
            Assert.Equal(Mathf.Max(best, 2), TowerGame.Instance.bestScore);
            Perfects(1);
            Miss();
            Assert.True(Shown(Panel + "/GoScoreCurrent"));
            Assert.Equal("历史最高得分:" + Mathf.Max(best, 2), Label(Panel + "/TextHighScore"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void PlayAgainHomeAndSound()
        {
            Begin();
            Perfects(1);
            Miss();
            App.Click(Panel + "/ButtonPlayAgain");
            // Play again returns to the state before the first tap: one block, no pieces, counter
            // 0.
            Assert.False(Shown(Panel));
            Assert.True(Shown("Canvas/TextInfo"));
            Assert.Equal("0", Label("Canvas/TextCounter"));
            Assert.Single(Stack());
            Assert.Empty(Broken());

            App.Click("Canvas/ButtonSoundOff");
            // AudioListener.volume is global, so the sound buttons act on every source.
            Assert.Equal(0f, AudioListener.volume);
            App.Click("Canvas/ButtonSoundOn");
            Assert.Equal(1f, AudioListener.volume);

            App.Tap(360, 640);
            Miss();
            App.Click(Panel + "/ButtonHome");
            // Home leaves the minigame and loads the Hall scene.
            App.WaitForScene("Hall");
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
