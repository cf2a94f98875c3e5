/*
 * Plays Snake from the hall and checks it frame by frame: the start tip and first press, steering
 * by drag and by keys, food lengthening the body, blocks pressed down one unit at a time, rows
 * dealt ahead and recycled behind, and the game-over panel with its best score and play-again.
 * Begin enters the scene, waits for the board and can tap to start. Items, Bodies and Num read the
 * board's active pieces and their TextMesh numbers. App.Contact drives the collisions, and
 * PressUntilOver chains them to end a run. The best score lives in the SNAKE_BEST_SCORE int pref.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using MiniGames.Snake;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Games.Tests
{
    public class SnakeTests : GameTest
    {
        const string Panel = "Canvas/UIPlayAgain";

        // Enters the game from the hall's Snake button; the board is built a few frames later.
        static GameObject Begin(bool press = true)
        {
            App.Start();
            App.WaitForScene("Hall");
            App.Click("UIHall/Scroll View/Viewport/Content/ButtonSnake");
            App.WaitForScene("Snake");
            // Fifteen frames let the board build before anything is read. The tap at 360,640
            // starts the run; Begin(false) leaves the game waiting with its tip showing.
            App.Step(15);
            if (press)
                App.Tap(360, 640);
            return App.Find("Player");
        }

        static int Num(GameObject go, string label)
        {
            // Blocks carry a Count label, while food and the player carry Num; each holds a plain
            // integer.
            return int.Parse(go.transform.Find(label).GetComponent<TextMesh>().text);
        }

        // The active board pieces whose name starts with kind, lowest first.
        static List<GameObject> Items(string kind)
        {
            // Inactive children are left out, and an empty kind matches every piece. Sorting by
            // world y puts the lowest piece, nearest the snake, first.
            return App.Find("BlockContainer").transform.Cast<Transform>().Select(t => t.gameObject)
                .Where(g => g.activeSelf && g.name.StartsWith(kind)).OrderBy(g => g.transform.position.y).ToList();
        }

        static int Bodies()
        {
            // Counts only the active segments; inactive children of Body are ignored.
            return App.Find("Body").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
        }

        static string Label(string path)
        {
            return App.Find(path).GetComponent<Text>().text;
        }

        // Presses the snake against blocks, each until it breaks (the exit follows, as physics
        // reports it when the block goes), until the panel shows; returns the last block pressed.
        static GameObject PressUntilOver(GameObject player)
        {
            GameObject block = null;
            // At most 60 blocks are pressed, so a run that never ends fails the later asserts
            // instead of looping forever.
            for (int i = 0; i < 60 && GameObject.Find(Panel) == null; i++)
            {
                // The block with the highest Count is the one likeliest to outlast the body.
                block = Items("Block").OrderByDescending(b => Num(b, "Count")).FirstOrDefault();
                if (block == null)
                {
                    // If no block has been dealt yet, the run climbs for another second so new
                    // rows can come in.
                    App.Wait(1);
                    continue;
                }
                App.Contact(player, block, "OnCollisionEnter2D");
                // Steps one frame at a time while the block still stands and no panel shows; the
                // block goes inactive when its count runs out.
                while (block.activeSelf && GameObject.Find(Panel) == null)
                    App.Step();
                if (GameObject.Find(Panel) == null)
                    App.Contact(player, block, "OnCollisionExit2D");
            }
            return block;
        }

        [Fact]
        public void StartShowsTipOverRowsAndFirstPressRuns()
        {
            GameObject player = Begin(false);
            Assert.NotNull(GameObject.Find("Canvas/TextTip"));
            Assert.False(GameMgrSnake.HasStartOneGame);
            // The fifth row of the board is all blocks.
            Assert.Equal(5, Items("Block").Count(b => Mathf.Abs(b.transform.localPosition.y - (2 + 4 * 142.0f)) < 1));
            Assert.Equal(4, Num(player, "Num"));
            App.Wait(1);
            // Without the tap, the player stays at y 0.
            Assert.Equal(0f, player.transform.position.y);

            App.Tap(360, 640);
            App.Wait(1);
            Assert.Null(GameObject.Find("Canvas/TextTip"));
            Assert.True(GameMgrSnake.HasStartOneGame);
            // One second after the press the player has climbed about 55 to 70 units, and the
            // camera's y matches it exactly.
            Assert.InRange(player.transform.position.y, 55f, 70f);
            Assert.Equal(player.transform.position.y, App.Find("Main Camera").transform.position.y);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void DragAndKeysSteerAndBodyFollows()
        {
            GameObject player = Begin();
            // A 200-pixel drag to the right moves the player between 60 and 200 units; the drag
            // back must carry it more than 60 units left of that.
            App.Drag("-", 200, 0);
            float x = player.transform.position.x;
            Assert.InRange(x, 60f, 200f);
            App.Drag("-", -200, 0);
            Assert.True(player.transform.position.x < x - 60f);

            x = player.transform.position.x;
            // Holding D for one second moves the player 30 units right, checked to the nearest
            // whole unit.
            Input.SetKey(KeyCode.D, true);
            App.Wait(1);
            Input.SetKey(KeyCode.D, false);
            Assert.Equal(x + 30f, player.transform.position.x, 0);
            // Holding A for two seconds undoes that and goes 30 further, since x + 30 - 60 = x -
            // 30. The extra half second lets the body catch up before each segment's x is compared
            // with the head's.
            Input.SetKey(KeyCode.A, true);
            App.Wait(2);
            Input.SetKey(KeyCode.A, false);
            App.Wait(0.5f);
            Assert.Equal(x - 30f, player.transform.position.x, 0);
            foreach (Transform piece in App.Find("Body").transform)
                Assert.Equal(player.transform.position.x, piece.position.x, 0);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void FoodAddsBodyAndGoesBackToPool()
        {
            GameObject player = Begin();
            // Items sorts lowest first, so this is the nearest food.
            GameObject food = Items("Food").First();
            int n = Num(food, "Num");
            App.Contact(player, food, "OnTriggerEnter2D");
            // One step lets the pickup take effect and the food go inactive.
            App.Step();
            Assert.False(food.activeSelf);
            // The food's value n is added to the starting 4, and the segment count matches the
            // number shown: food 3 gives 7, with 7 active segments.
            Assert.Equal(4 + n, Num(player, "Num"));
            Assert.Equal(4 + n, Bodies());
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void PressingBlockTakesOneEachIntervalAndBreaksIt()
        {
            GameObject player = Begin();
            // Only a block of at most 4 can be broken by the starting body of 4; the largest such
            // block gives the longest press.
            GameObject block = Items("Block").Where(b => Num(b, "Count") <= 4).OrderByDescending(b => Num(b, "Count")).First();
            int n = Num(block, "Count");
            App.Contact(player, block, "OnCollisionEnter2D");
            // The first unit goes on contact: the count drops to n - 1, three segments remain and
            // the score is 1.
            App.Step();
            Assert.Equal(n - 1, Num(block, "Count"));
            Assert.Equal(3, Bodies());
            Assert.Equal("1", Label("Canvas/TextScore"));
            // Each further unit takes 0.3 s. For n = 3 the block breaks after 0.65 s, with 0.05 s
            // spare; Num then reads 4 - 3 = 1 and the score 3.
            App.Wait(0.3f * (n - 1) + 0.05f);
            Assert.False(block.activeSelf);
            Assert.Equal(4 - n, Num(player, "Num"));
            Assert.Equal(n.ToString(), Label("Canvas/TextScore"));
            // Segments disappear later than Num drops, so their count is checked a second
            // afterwards.
            App.Wait(1);
            Assert.Equal(4 - n, Bodies());
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void RowsAppearAheadAndLeftRowsAreRecycled()
        {
            GameObject player = Begin();
            // A local y below 3 picks the bottom row, which starts at y 2.
            List<GameObject> first = Items("").Where(g => g.transform.localPosition.y < 3).ToList();
            // After 30 s of climbing, each of those pieces is either inactive or reused in a row
            // higher up.
            App.Wait(30);
            Assert.All(first, g => Assert.True(!g.activeSelf || g.transform.localPosition.y > 3));
            float top = Items("").Max(g => g.transform.position.y);
            // Pieces reach more than 500 units above the player, and none remain 900 or more below
            // it.
            Assert.True(top > player.transform.position.y + 500f);
            Assert.True(Items("").Min(g => g.transform.position.y) > player.transform.position.y - 900f);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void GameOverShowsScoreBestAndBeatenLineThenHome()
        {
            GameObject player = Begin();
            // Set after Begin, so this run's score becomes the new best over 0.
            PlayerPrefs.SetInt("SNAKE_BEST_SCORE", 0);
            // Every food on the board is eaten at once, which gives a body of at least 10.
            foreach (GameObject food in Items("Food"))
                App.Contact(player, food, "OnTriggerEnter2D");
            App.Step();
            int body = Num(player, "Num");
            Assert.True(body >= 10);
            // The panel is expected to show the body length as the score, since each unit pressed
            // off the body scores one.
            PressUntilOver(player);

            Assert.False(player.activeSelf);
            Assert.Null(GameObject.Find("Canvas/TextScore"));
            Assert.Equal(body.ToString(), Label(Panel + "/TextScore"));
            Assert.Equal("历史最高得分:" + body, Label(Panel + "/TextHighScore"));
            Assert.NotNull(GameObject.Find(Panel + "/GoHighScore"));
            Assert.Equal(body, PlayerPrefs.GetInt("SNAKE_BEST_SCORE"));
            // The beaten line is 0.274 × ln(score) - 0.559 as a percentage with one decimal: a
            // score of 10 gives 0.274 × 2.3026 - 0.559 ≈ 0.0719, shown as "7.2".
            string percent = ((0.274f * Mathf.Log(body) - 0.559f) * 100).ToString("0.0");
            Assert.Equal("超越了" + percent + "%的小伙伴", Label(Panel + "/TextOverHead"));

            App.Click(Panel + "/ButtonHome");
            App.WaitForScene("Hall");
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void PlayAgainStartsNewRunAndLowerScoreKeepsBest()
        {
            GameObject player = Begin();
            // A best of 50 is out of reach: the run has only its starting 4 to press, so it scores
            // 4.
            PlayerPrefs.SetInt("SNAKE_BEST_SCORE", 50);
            PressUntilOver(player);
            Assert.Equal("4", Label(Panel + "/TextScore"));
            Assert.NotNull(GameObject.Find(Panel + "/GoScoreCurrent"));
            Assert.Null(GameObject.Find(Panel + "/TextOverHead"));
            Assert.Equal("历史最高得分:50", Label(Panel + "/TextHighScore"));

            App.Click(Panel + "/ButtonPlayAgain");
            // Twelve frames let the board be rebuilt before it is checked.
            App.Step(12);
            Assert.Null(GameObject.Find(Panel));
            Assert.True(player.activeSelf);
            Assert.Equal("0", Label("Canvas/TextScore"));
            Assert.Equal(4, Num(player, "Num"));
            // The new run deals the same fifth row of five blocks and climbs on its own, without a
            // new tap.
            Assert.Equal(5, Items("Block").Count(b => Mathf.Abs(b.transform.localPosition.y - (2 + 4 * 142.0f)) < 1));
            float y = player.transform.position.y;
            App.Wait(1);
            Assert.True(player.transform.position.y > y + 50f);
            Assert.Equal(50, PlayerPrefs.GetInt("SNAKE_BEST_SCORE"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void BlockPressedAtGameOverCountsInNextRun()
        {
            GameObject player = Begin();
            // last is the block being pressed when the run ended, and it is still on the board.
            GameObject last = PressUntilOver(player);
            App.Click(Panel + "/ButtonPlayAgain");
            // Fast-forwards the climb until the pool deals that block again.
            Time.timeScale = 8;
            for (int i = 0; i < 3000 && !last.activeSelf; i++)
                App.Step();
            Time.timeScale = 1;
            Assert.True(last.activeSelf);
            int n = Num(last, "Count");
            // Contact in the new run must take a unit again, so nothing from the old press carries
            // over.
            App.Contact(player, last, "OnCollisionEnter2D");
            App.Step();
            Assert.Equal(n - 1, Num(last, "Count"));
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
