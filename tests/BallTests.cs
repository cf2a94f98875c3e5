/*
 * Plays the BallTYT game through the Host harness. A launcher fires pooled balls at rows of
 * numbered shapes: hits count the numbers down and add to the score, a cross shape splits a ball,
 * and returned balls move the rows up until the round ends in a play-again panel. Helpers drive
 * input and physics by hand: App.Hold aims and releases, and App.Contact sends collision and
 * trigger callbacks between two objects. Enter saves the best score before the scene starts and
 * seeds Random, so the rows drawn afterwards are the same on each run.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using MiniGamesBall;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Games.Tests
{
    public class BallTests : GameTest
    {
        const string Hud = "Canvas/HUD/";

        /// <summary>
        /// The best score is written and saved before the scene loads, so the game starts with it.
        /// </summary>
        static GameMgrBall Enter(int best = 0)
        {
            PlayerPrefs.SetInt("TYT_BEST_SCORE", best);
            PlayerPrefs.Save();
            App.StartGame(E_SceneType.BallTYT);
            // The rows are drawn a few frames in: seeded here, the same rows each run.
            Random.InitState(3);
            App.Wait(0.2f);
            return GameMgrBall.Instance;
        }

        static string Label(string path)
        {
            GameObject go = App.Find(path);
            // Some labels carry a UI Text and others a TextMesh; this reads whichever the object
            // has.
            return go.GetComponent<Text>() != null ? go.GetComponent<Text>().text : go.GetComponent<TextMesh>().text;
        }

        static List<Shape> Shapes()
        {
            // Shapes from every spawn row, leaving out destroyed entries and shapes that are
            // hidden or back in the pool.
            return GameMgrBall.Instance.SpwanManager.Spwans.SelectMany(s => s.Shapes)
                .Where(s => s != null && s.gameObject.activeInHierarchy).ToList();
        }

        static List<Ball> BallsOut()
        {
            // Without includeInactive, GetComponentsInChildren skips the inactive pooled balls, so
            // only balls in flight are returned.
            return GameMgrBall.Instance.ObjectPoolManager.GetComponentsInChildren<Ball>().ToList();
        }

        /// <summary>Aims down-right with the mouse held, lets go and waits for the volley.</summary>
        static void Shoot()
        {
            // Screen point (540, 320), held 0.1 s and released; then 0.3 s for the volley to fly.
            App.Hold(540, 320, 0.1f);
            App.Wait(0.3f);
        }

        static void Hit(Component ball, Component other)
        {
            App.Contact(ball.gameObject, other.gameObject, "OnCollisionEnter2D");
            // One step lets the game react to the contact before the caller checks anything.
            App.Step();
        }

        /// <summary>Every ball out enters the recycle trigger; the rows then move up.</summary>
        static void ReturnAll()
        {
            foreach (Ball b in BallsOut())
                App.Contact(b.gameObject, App.Find("Recycle"), "OnTriggerEnter2D");
            // 0.7 s covers the rows' move up after the last ball returns.
            App.Wait(0.7f);
        }

        /// <summary>Volleys with every ball returned until the play-again panel shows.</summary>
        static void PlayToGameOver()
        {
            // At most ten volleys. The first pass only returns the volley the caller already
            // fired.
            for (int i = 0; i < 10 && GameObject.Find("Canvas/UIPlayAgain") == null; i++)
            {
                if (i > 0)
                    Shoot();
                ReturnAll();
            }
        }

        [Fact]
        public void StartFillsPoolsAndRowsGuideUntilPress()
        {
            GameMgrBall mgr = Enter();
            // 30 balls sit in the pool, inactive ones counted.
            Assert.Equal(30, mgr.ObjectPoolManager.GetComponentsInChildren<Ball>(true).Length);
            // At start only rows 1 to 3 hold shapes.
            Assert.Equal(new[] { "1", "2", "3" }, mgr.SpwanManager.Spwans.Where(s => s.gameObject.activeSelf && s.Shapes.Count > 0)
                .Select(s => s.name).OrderBy(n => n));
            // Every non-cross shape starts with a number from 1 to 4.
            Assert.All(Shapes().Where(s => s.Type != ShapeType.Cross), s => Assert.InRange(int.Parse(s.Text.text), 1, 4));
            Assert.True(App.Find("Guide").activeSelf);
            Assert.Equal("0", Label(Hud + "TextScore"));
            Shoot();
            Assert.Null(GameObject.Find("Guide"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void AimTurnsLauncherWithinLimitsAndReleaseFires()
        {
            Enter();
            Transform launch = App.Find("launch").transform;
            Input.SetMouse(new Vector3(700, 1200), true);
            App.Step(3);
            // A pointer far right turns the launcher to its 260 degree limit, and far left to 100.
            Assert.Equal(260f, launch.eulerAngles.z, 0.01f);
            Input.SetMouse(new Vector3(20, 1200), true);
            App.Step();
            Assert.Equal(100f, launch.eulerAngles.z, 0.01f);
            Input.SetMouse(new Vector3(540, 320), true);
            App.Step();
            // Pointer at (1.4, -2.5) seen from the launcher at (0, 4): 360 - 167.8 degrees.
            Assert.Equal(192.2f, launch.eulerAngles.z, 0.5f);
            // Release fires one ball at speed 5, down and to the right. The count label then shows
            // 0, since that single ball is out.
            Input.SetMouse(new Vector3(540, 320), false);
            App.Step();
            Ball ball = Assert.Single(BallsOut());
            Vector2 v = ball.GetComponent<Rigidbody2D>().velocity;
            Assert.Equal(5f, v.magnitude, 0.1f);
            Assert.True(v.x > 0 && v.y < 0);
            Assert.Equal("0", Label("launch/count"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void HitsCountDownScoreAndCrossSplitsBall()
        {
            Enter();
            Shoot();
            Ball ball = BallsOut()[0];
            Shape shape = Shapes().First(s => s.Type != ShapeType.Cross);
            int count = shape.Scores;
            // Each hit adds one to the score and takes one off the shape's number; at zero the
            // shape is hidden and moved under PoolMgr.
            for (int i = 1; i <= count; i++)
            {
                Hit(ball, shape);
                Assert.Equal(i.ToString(), Label(Hud + "TextScore"));
                Assert.Equal((count - i).ToString(), shape.Text.text);
            }
            Assert.False(shape.gameObject.activeSelf);
            Assert.Equal("PoolMgr", shape.transform.parent.name);
            Assert.DoesNotContain(shape, Shapes());
            Shape cross = Shapes().First(s => s.Type == ShapeType.Cross);
            // The cross is removed, gives one point and splits the ball into two that go opposite
            // ways in x.
            Hit(ball, cross);
            Assert.False(cross.gameObject.activeSelf);
            Assert.Equal((count + 1).ToString(), Label(Hud + "TextScore"));
            List<Ball> balls = BallsOut();
            Assert.Equal(2, balls.Count);
            Assert.Equal(new[] { -1, 1 }, balls.Select(b => System.Math.Sign(b.GetComponent<Rigidbody2D>().velocity.x)).OrderBy(x => x));
            // Both come back; the next volley fires two balls, a quarter second apart.
            ReturnAll();
            App.Hold(540, 320, 0.1f);
            Assert.Single(BallsOut());
            App.Wait(0.25f);
            Assert.Equal(2, BallsOut().Count);
            Assert.Equal("0", Label("launch/count"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void BallsComeBackThenRowsMoveUpHarder()
        {
            GameMgrBall mgr = Enter();
            Transform container = mgr.SpwanManager.containerObject.transform;
            float y = container.position.y;
            int max = mgr.SpwanManager.currentMaxCellCount;
            Shoot();
            Ball ball = BallsOut()[0];
            // The ball is put near the bottom. The bottom collision sends it left at speed 4, the
            // side trigger sends it up at 20, and the recycle trigger takes it back.
            ball.transform.position = new Vector3(-1, -4.8f, 0);
            App.Contact(ball.gameObject, App.Find("buttom"), "OnCollisionEnter2D");
            Assert.Equal(new Vector2(-4, 0), ball.GetComponent<Rigidbody2D>().velocity);
            App.Contact(ball.gameObject, App.Find("SideL"), "OnTriggerEnter2D");
            Assert.Equal(new Vector2(0, 20), ball.GetComponent<Rigidbody2D>().velocity);
            App.Contact(ball.gameObject, App.Find("Recycle"), "OnTriggerEnter2D");
            App.Step();
            Assert.False(ball.gameObject.activeSelf);
            App.Wait(0.7f);
            // 0.7 s later the container has moved up one unit, row 4 holds shapes and the max cell
            // count has grown by two.
            Assert.Equal(y + 1, container.position.y, 0.01f);
            Assert.Equal(new[] { "1", "2", "3", "4" }, mgr.SpwanManager.Spwans.Where(s => s.gameObject.activeSelf && s.Shapes.Count > 0)
                .Select(s => s.name).OrderBy(n => n));
            Assert.Equal(max + 2, mgr.SpwanManager.currentMaxCellCount);
            // The count label shows 1, the number of balls for the next volley.
            Assert.Equal("1", Label("launch/count"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void FlightSpeedsUpAfterFiveSeconds()
        {
            Enter();
            Shoot();
            // Shooting sets time scale 1.3. The wait, 5/1.3 + 0.1 or about 3.95, is five seconds
            // divided by that scale plus a margin; after it the scale is 2.5 and the speeding text
            // replaces the speed button.
            Assert.Equal(1.3f, Time.timeScale);
            App.Wait(5f / 1.3f + 0.1f);
            Assert.Equal(2.5f, Time.timeScale);
            Assert.NotNull(GameObject.Find(Hud + "TextSpeeding"));
            Assert.Null(GameObject.Find(Hud + "ButtonSpeed"));
            // Once every ball is back, time scale returns to 1 and the speeding text goes.
            ReturnAll();
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(GameObject.Find(Hud + "TextSpeeding"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void GameOverShowsScoreBestThenReplayAndHome()
        {
            Enter();
            Shoot();
            // One hit gives score 1; the rest of the round scores nothing.
            Hit(BallsOut()[0], Shapes().First(s => s.Type != ShapeType.Cross));
            PlayToGameOver();
            Assert.Equal("1", Label("Canvas/UIPlayAgain/TextScore"));
            Assert.Contains("1", Label("Canvas/UIPlayAgain/TextHighScore"));
            Assert.Null(GameObject.Find("Canvas/HUD"));
            // The new best is saved.
            Assert.Equal(1, PlayerPrefs.GetInt("TYT_BEST_SCORE"));
            // Play again clears the panel, resets the score, shows the best and starts again with
            // three filled rows and no guide.
            App.Click("Canvas/UIPlayAgain/ButtonPlayAgain");
            Assert.Null(GameObject.Find("Canvas/UIPlayAgain"));
            Assert.Equal("0", Label(Hud + "TextScore"));
            Assert.Equal("1", Label(Hud + "TextBest"));
            Assert.Null(GameObject.Find("Guide"));
            Assert.Equal(3, GameMgrBall.Instance.SpwanManager.Spwans.Count(s => s.gameObject.activeSelf && s.Shapes.Count > 0));
            Shoot();
            Assert.Single(BallsOut());
            App.Click(Hud + "ButtonHome");
            App.WaitForScene("Hall");
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void CrossAtTheLineIsPooledOtherShapesEndTheRound()
        {
            GameMgrBall mgr = Enter();
            // Row 3 is the top row at start.
            SpawnPoint top = mgr.SpwanManager.Spwans.First(s => s.name == "3");
            Shoot();
            // Its numbered shapes are hit until they are pooled, leaving only its cross.
            foreach (Shape s in top.Shapes.Where(s => s.Type != ShapeType.Cross).ToList())
                while (s.gameObject.activeSelf)
                    Hit(BallsOut()[0], s);
            Shape cross = Assert.Single(top.Shapes);
            // Five volleys move the rows up five times without ending the round.
            for (int i = 0; i < 5; i++)
            {
                Assert.Null(GameObject.Find("Canvas/UIPlayAgain"));
                ReturnAll();
                Shoot();
            }
            // The emptied row passed the line at y 2.5 (its cross went back to the pool); the next one ends the round.
            Assert.True(top.transform.position.y >= 2.5f);
            Assert.False(cross.gameObject.activeSelf);
            ReturnAll();
            Assert.NotNull(GameObject.Find("Canvas/UIPlayAgain"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void LowerScoreKeepsBestAndShowsBeatenPercent()
        {
            Enter(50);
            Shoot();
            // Eleven hits, each on the first live numbered shape, give score 11.
            for (int hits = 0; hits < 11; hits++)
                Hit(BallsOut()[0], Shapes().First(s => s.Type != ShapeType.Cross));
            PlayToGameOver();
            Assert.Equal("11", Label("Canvas/UIPlayAgain/TextScore"));
            Assert.Contains("50", Label("Canvas/UIPlayAgain/TextHighScore"));
            // A score under the best shows the current-score object and not the high-score one.
            Assert.NotNull(GameObject.Find("Canvas/UIPlayAgain/GoScoreCurrent"));
            Assert.Null(GameObject.Find("Canvas/UIPlayAgain/GoHighScore"));
            // 0.007 * sqrt(11) * 100
            Assert.Contains("2.3", Label("Canvas/UIPlayAgain/TextOverHead"));
            // The saved best keeps 50.
            Assert.Equal(50, PlayerPrefs.GetInt("TYT_BEST_SCORE"));
        }

        [Fact]
        public void RestingBallIsNudgedEitherWay()
        {
            Enter();
            Shoot();
            Ball ball = BallsOut()[0];
            Rigidbody2D body = ball.GetComponent<Rigidbody2D>();
            // Gravity off, so the ball stays still once its velocity is zeroed.
            body.gravityScale = 0;
            var sides = new HashSet<int>();
            // Up to 30 tries, until all three x directions have been seen: left, none and right.
            for (int i = 0; i < 30 && sides.Count < 3; i++)
            {
                // Resting on a shape: no motion until the stuck check's impulse.
                body.velocity = Vector2.zero;
                // Up to 200 frames for the stuck check to act.
                for (int f = 0; f < 200 && body.velocity == Vector2.zero; f++)
                    App.Step();
                // The nudge always has y 2; only the sign of x varies.
                Assert.Equal(2f, body.velocity.y);
                sides.Add(System.Math.Sign(body.velocity.x));
            }
            Assert.Equal(new[] { -1, 0, 1 }, sides.OrderBy(x => x));
        }
    }
}

