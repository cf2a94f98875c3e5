/*
 * Plays the jump game through simulated touches and holds, reading its state from the game manager
 * singleton and the canvas labels. FramesToNext turns the distance to the next stage into a count
 * of press frames using the player's Factor, and Jump holds for that many, so a test can land on a
 * stage's centre, land off it, fall short or overshoot. Scores are read from the total score label
 * and the best from PlayerPrefs, and the round-end panel is checked by which of its children are
 * active.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using MiniGamesJump;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using JumpGame = MiniGamesJump.GameMgr;

namespace Games.Tests
{
    public class JumpTests : GameTest
    {
        /// <summary>
        /// Path of the round-end panel; GameObject.Find sees only active objects, so a null lookup
        /// means the panel is not showing.
        /// </summary>
        const string Panel = "Canvas/UIPlayAgain";

        /// <summary>
        /// The bonus each special stage type is expected to add; JumpToSpecial stops on any type
        /// listed here.
        /// </summary>
        static readonly Dictionary<E_StageType, int> Bonus = new Dictionary<E_StageType, int>
        {
            { E_StageType.MoFang, 20 }, { E_StageType.Piano, 30 }, { E_StageType.Robot, 10 },
        };

        static JumpGame Game
        {
            get { return JumpGame.Instance; }
        }

        static int Score
        {
            // int.Parse throws if the label is not a plain integer.
            get { return int.Parse(Label("Canvas/LabelTotalScore")); }
        }

        static string Label(string path)
        {
            return App.Find(path).GetComponent<Text>().text;
        }

        static int ActiveStages()
        {
            // Counts only the active direct children of StageRoot.
            return App.Find("StageRoot").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
        }

        // Enters the game from the hall; the first two stages settle and input opens after 1.1 s.
        static void Begin(int seed = 1)
        {
            App.StartGame(E_SceneType.JumpNew);
            // Seeds Random after the scene has started, so the later stage choices follow the
            // given seed.
            Random.InitState(seed);
            App.Wait(1.2f);
        }

        static void Touch(TouchPhase phase)
        {
            // A single finger at the same screen point on each call, followed by one stepped
            // frame.
            Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(360, 640), phase = phase });
            App.Step();
        }

        // Holds for whole frames (each carries the player Factor/60 units) and waits for the landing.
        static void Jump(int frames)
        {
            // The hold lasts half a frame less than the count, so Jump(10) holds 9.5 / 60 s and
            // falls between two frame boundaries rather than on one.
            App.Hold(360, 640, (frames - 0.5f) / 60f);
            App.Wait(0.5f);
        }

        // The frames of press that carry the player nearest the next stage's centre.
        static int FramesToNext()
        {
            Vector3 d = Game.NextStagePos - Game.Player.TransParent.position;
            // Uses only the axis the game advances along and rounds to the nearest frame; if
            // Factor were 6, a gap of 1.7 would give round(17.0) = 17 frames.
            return (int)System.Math.Round((Game.IsXDirection ? d.x : d.z) * 60f / Game.Player.Factor);
        }

        static StageBase JumpToSpecial()
        {
            for (int i = 0; i < 80; i++)
            {
                Jump(FramesToNext());
                StageBase stage = Game.CurrentStage.GetComponent<StageBase>();
                if (Bonus.ContainsKey(stage.StageType))
                    return stage;
            }
            // Failing here fails the test instead of looping on.
            throw new Xunit.Sdk.XunitException("no special stage reached");
        }

        static void Die()
        {
            // A full second of press, which the tests calling this expect to end the round; the
            // extra wait gives the round-end panel time to appear.
            Jump(60);
            App.Wait(0.5f);
        }

        [Fact]
        public void StartDropsTwoStagesThenOpensInput()
        {
            App.StartGame(E_SceneType.JumpNew);
            // Before 1.2 s the input is still closed, two stages are active and the next stage
            // sits 1.7 along x.
            Assert.False(Game.EnableInput);
            Assert.Equal(2, ActiveStages());
            Assert.Equal(new Vector3(1.7f, 0, 0), Game.NextStagePos);
            App.Wait(1.2f);
            Assert.True(Game.EnableInput);
            // Once settled, the player rests at a height of 0.66.
            Assert.Equal(0.66f, Game.Player.TransParent.position.y, 3);
            Assert.Equal("0", Label("Canvas/LabelTotalScore"));
            Assert.Null(GameObject.Find(Panel));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void HoldSquatsAndReleaseJumpsByHoldTime()
        {
            Begin();
            Touch(TouchPhase.Began);
            for (int i = 0; i < 9; i++)
                Touch(TouchPhase.Stationary);
            // After ten touch frames both the player and the stage under it are squashed: height
            // below 0.96, player width above 1.04.
            Assert.True(Game.Player.transform.localScale.y < 0.96f && Game.Player.transform.localScale.x > 1.04f);
            Assert.True(Game.CurrentStage.transform.localScale.y < 0.96f);
            Touch(TouchPhase.Ended);
            // Clearing the touches keeps the Ended phase from being seen again on later frames.
            Input.SetTouches();
            App.Wait(0.5f);
            // The landing x is ten frames times Factor / 60, so distance grows linearly with the
            // frames held, and the player's scale is back to one.
            Assert.Equal(10 * Game.Player.Factor / 60f, Game.Player.TransParent.position.x, 3);
            Assert.Equal(Vector3.one, Game.Player.transform.localScale);
            Assert.Equal(2, Score);
        }

        [Fact]
        public void LandingScoresFollowsWithCameraAndSpawns()
        {
            Begin();
            GameObject first = Game.CurrentStage;
            // Two frames are too short to reach the next stage, so the player stays on the first:
            // no score, same current stage, input open again.
            Jump(2);
            Assert.Equal(0, Score);
            Assert.Same(first, Game.CurrentStage);
            Assert.True(Game.EnableInput);
            Vector3 target = Game.NextStagePos;
            Jump(FramesToNext());
            // A centre landing adds 2 and shows "+2".
            Assert.Equal(2, Score);
            Assert.Equal("+2", Label("Canvas/LabelScore"));
            Assert.Equal(target, Game.CurrentStage.transform.position);
            Assert.Equal(3, ActiveStages());
            Vector3 step = Game.NextStagePos - target;
            // The next stage lies at least 0.9 further along a single axis.
            Assert.True(Game.IsXDirection ? step.x > 0.9f && step.z == 0 : step.z > 0.9f && step.x == 0);
            App.Wait(1);
            // The camera settles at a fixed offset from the new stage, and the offset differs for
            // the x and z directions.
            Vector3 offset = Game.IsXDirection ? new Vector3(-1.5f, 2.2f, -2f) : new Vector3(-2f, 2.2f, -1f);
            Assert.True(Vector3.Distance(target + offset, Game.TransCamera.position) < 1e-3f);
            // One frame past the centre still lands, but off centre, worth 1.
            Jump(FramesToNext() + 1);
            Assert.Equal(3, Score);
            Assert.Equal("+1", Label("Canvas/LabelScore"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void SpecialStageAddsBonusOnceAfterThreeSeconds()
        {
            Begin();
            StageBase stage = JumpToSpecial();
            int before = Score;
            // The bonus is not added at 2.8 s but is by 3.2 s, and it is not added again over the
            // next 3.5 s.
            App.Wait(2.8f);
            Assert.Equal(before, Score);
            App.Wait(0.4f);
            Assert.Equal(before + Bonus[stage.StageType], Score);
            Assert.Equal("+" + Bonus[stage.StageType], Label("Canvas/LabelScore"));
            App.Wait(3.5f);
            Assert.Equal(before + Bonus[stage.StageType], Score);
        }

        [Fact]
        public void MissEndsRoundWithScoreBestAndPercent()
        {
            Begin();
            while (Score < 10)
                Jump(FramesToNext());
            int score = Score;
            // The expected best is the higher of this score and any stored one.
            int best = System.Math.Max(score, PlayerPrefs.GetInt("Jump_HighScore", 0));
            Die();
            Assert.True(Game.IsGameOver);
            Assert.Equal(score.ToString(), Label(Panel + "/TextScore"));
            Assert.NotNull(GameObject.Find(Panel + "/GoHighScore"));
            Assert.Equal(best, PlayerPrefs.GetInt("Jump_HighScore", 0));
            Assert.Contains(best.ToString(), Label(Panel + "/TextHighScore"));
            // The percent shown is 0.21 × score^0.25 × 100 to one decimal; a score of 16 gives
            // 0.21 × 2 × 100 = 42.0.
            string percent = (0.21f * Mathf.Pow(score, 0.25f) * 100).ToString("0.0");
            Assert.Contains(percent, Label(Panel + "/TextOverHead"));
            // The running total label is gone once the round ends.
            Assert.Null(GameObject.Find("Canvas/LabelTotalScore"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void GroundContactEndsRoundBelowBest()
        {
            Begin();
            // A stored best of 50 is set after the round starts, above the 2 this round reaches.
            PlayerPrefs.SetInt("Jump_HighScore", 50);
            Jump(10);
            // Fires the player's collision with the ground plane directly instead of missing a
            // stage.
            App.Collide("Player/JumpPlayer", "Env/Plane", "OnCollisionEnter");
            App.Wait(0.5f);
            Assert.Equal("2", Label(Panel + "/TextScore"));
            Assert.NotNull(GameObject.Find(Panel + "/GoScoreCurrent"));
            // Below the best, the current-score marker shows instead of the high-score one, no
            // percent text appears and the stored best stays 50.
            Assert.Null(GameObject.Find(Panel + "/GoHighScore"));
            Assert.Contains("50", Label(Panel + "/TextHighScore"));
            Assert.Null(GameObject.Find(Panel + "/TextOverHead"));
            Assert.Equal(50, PlayerPrefs.GetInt("Jump_HighScore", 0));
        }

        [Fact]
        public void CentreStreakAddsTwoMoreEachUpToCap()
        {
            Begin();
            Vector3 centre = Game.CurrentStage.transform.position;
            // AddScore is called directly with the current stage's centre; two centre hits in a
            // row show "+4".
            Game.AddScore(centre);
            Game.AddScore(centre);
            Assert.Equal("+4", Game.LabelScore.text);
            for (int i = 0; i < 600; i++)
                Game.AddScore(centre);
            // A long streak stops at +1024, and a hit 0.1 off centre resets the gain to +1.
            Assert.Equal("+1024", Game.LabelScore.text);
            Game.AddScore(centre + Vector3.right * 0.1f);
            Assert.Equal("+1", Game.LabelScore.text);
        }

        [Fact]
        public void PlayAgainStartsFreshRoundAndHomeGoesToHall()
        {
            Begin();
            Jump(10);
            Die();
            App.Click(Panel + "/ButtonPlayAgain");
            // Play again hides the panel at once, resets the total and brings back two stages.
            Assert.Null(GameObject.Find(Panel));
            Assert.Equal(0, Score);
            Assert.Equal(2, ActiveStages());
            App.Wait(1.2f);
            Jump(10);
            Assert.Equal(2, Score);
            Die();
            App.Click(Panel + "/ButtonHome");
            App.WaitForScene("Hall");
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void RobotStageMovesAgainAfterPlayAgain()
        {
            Begin(3);
            StageBase robot;
            // Special stages are reached one after another until a Robot stage comes up.
            do
                robot = JumpToSpecial();
            while (robot.StageType != E_StageType.Robot);
            StageBase first = robot;
            App.Wait(3.2f);
            // Three seconds after landing, the robot's box child is stretched above 1.05 in
            // height.
            Assert.True(robot.transform.Find("Box_029_up").localScale.y > 1.05f);
            Die();
            App.Click(Panel + "/ButtonPlayAgain");
            App.Wait(1.2f);
            do
                robot = JumpToSpecial();
            while (robot.StageType != E_StageType.Robot);
            // The new round brings back the same robot object, and its animation must run again.
            Assert.Same(first, robot);
            App.Wait(3.2f);
            Assert.True(robot.transform.Find("Box_029_up").localScale.y > 1.05f);
        }

        [Fact]
        public void SoundToggleMutesAndIsSaved()
        {
            Begin();
            var toggle = "Canvas/ToggleSound";
            // Turns sound on first, so the next click always mutes.
            if (!SeldeNex.SoundMgr.Sound)
                App.Click(toggle);
            App.Click(toggle);
            Assert.False(SeldeNex.SoundMgr.Sound);
            Assert.Equal(0, PlayerPrefs.GetInt("GameSound", 1));
            Touch(TouchPhase.Began);
            // While muted, a press does not set the squat clip on the music source.
            Assert.NotSame(Game.SoundDunxia, Game.AudioMusic.clip);
            Touch(TouchPhase.Ended);
            App.Wait(0.5f);
            App.Click(toggle);
            Assert.True(SeldeNex.SoundMgr.Sound);
            Assert.Equal(1, PlayerPrefs.GetInt("GameSound", 1));
            Touch(TouchPhase.Began);
            // With sound back on, a press sets that clip and plays it.
            Assert.Same(Game.SoundDunxia, Game.AudioMusic.clip);
            Assert.True(Game.AudioMusic.isPlaying);
        }
    }
}
