/*
 * Drives three smaller games from the hall through clicks, saved values and events: the PuzzleBall
 * level select, with its scroll position, timed gem gift and way back; the Knife home's apple
 * label; and TQWZ's swipe events, game-over panel and a simple tween. Each test calls Enter, which
 * starts the app, applies any saved values while the hall is showing and then clicks that game's
 * hall button, so the game scene finds those values when it loads. The helpers read UI text, fetch
 * the gift button and write the gift's due time to PlayerPrefs under GiftKey.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Host;
using MiniGames.PuzzleBall;
using TalroDor.BallX;
using TalroDor.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Games.Tests
{
    // The hall's three smaller entries: the PuzzleBall level select, the Knife home, the TQWZ panel.
    public class SmallGamesTests : GameTest
    {
        /// <summary>
        /// Holds the gift's due time as FileTime ticks written in decimal. A time already passed
        /// makes the gift available, and a later one shows a countdown instead.
        /// </summary>
        const string GiftKey = "PuzzleBall_LastBonusTime";

        // Starts the app; set runs once the hall is up (saved settings are read by then), then
        // the hall's button enters the game.
        static void Enter(string button, string scene, Action set = null)
        {
            App.Start();
            App.WaitForScene("Hall");
            if (set != null)
                set();
            // The button name is appended to the hall's content path, so "PuzzleBall" clicks
            // .../ButtonPuzzleBall.
            App.Click("UIHall/Scroll View/Viewport/Content/Button" + button);
            App.WaitForScene(scene);
        }

        static void GiftDue(DateTime when)
        {
            // ToFileTime gives 100-nanosecond ticks since 1601 UTC, stored as a string.
            // GiftDue(DateTime.Now.AddMinutes(61)) puts the due time an hour and a minute ahead.
            PlayerPrefs.SetString(GiftKey, when.ToFileTime().ToString());
        }

        static string Label(string path)
        {
            return App.Find(path).GetComponent<Text>().text;
        }

        static string V(Vector3 v)
        {
            // Keeps x and y with at most two decimals and no trailing zeros, and drops z: (-1, 2,
            // 0) becomes "-1,2" and (0.5, 1.25, 0) becomes "0.5,1.25".
            return v.x.ToString("0.##") + "," + v.y.ToString("0.##");
        }

        static Button Gift()
        {
            return App.Find("Canvas/ButtonGift").GetComponent<Button>();
        }

        [Fact]
        public void PuzzleBallScrollsToTheLevelGivesTheGiftAndGoesBack()
        {
            Enter("PuzzleBall", "PuzzleBall_SelectLevel", () =>
            {
                Prefs.continuePlayWorld = 0;
                Prefs.unlockedLevel = 30;
                GiftDue(DateTime.Now);
            });
            // Level 31 is in row 7 (975 down): the content rises by that less half the 1000-high view.
            Assert.Equal(475f, App.Find("Canvas/Scroll View/Viewport/Content").transform.localPosition.y);
            // Music plays while the select screen is open; it is checked again after Back, when it
            // must have stopped.
            AudioSource music = App.Find("Music").GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            Assert.True(Gift().interactable);
            Assert.NotNull(GameObject.Find("Canvas/ButtonGift/Effect"));
            Assert.Null(GameObject.Find("Canvas/ButtonGift/TextTime"));

            // The gift is random between 5 and 10 gems, so its size is read as a balance
            // difference, and the toast must quote that same number.
            int gems = CurrencyController.GetBalance();
            App.Click("Canvas/ButtonGift");
            int got = CurrencyController.GetBalance() - gems;
            Assert.InRange(got, 5, 10);
            Assert.Equal("你获得了" + got + "个宝石", Label("Toast/Text"));
            // The click also plays the PuzzleBall/Button clip through the Sound object's source.
            Assert.Equal(Resources.Load<AudioClip>("PuzzleBall/Button"), App.Find("Sound").GetComponent<AudioSource>().lastPlayed);
            Assert.False(Gift().interactable);
            // Claiming moves the due time about eight hours on, and the countdown reads one second
            // short of that; the Effect child goes away with the offer.
            Assert.Equal("07:59:59", Label("Canvas/ButtonGift/TextTime"));
            Assert.Null(GameObject.Find("Canvas/ButtonGift/Effect"));
            // After 1.6 s the toast has closed itself.
            App.Wait(1.6f);
            Assert.Null(GameObject.Find("Toast/Text"));

            App.Click("Canvas/ButtonBack");
            Assert.False(music.isPlaying);
            App.WaitForScene("Hall");
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void PuzzleBallGiftCountsDownUntilItIsDue()
        {
            Enter("PuzzleBall", "PuzzleBall_SelectLevel", () => GiftDue(DateTime.Now.AddMinutes(61)));
            // 61 minutes ahead reads "01:00:5x", where x depends on how long entering took, so
            // only the prefix is fixed.
            Assert.StartsWith("01:00:5", Label("Canvas/ButtonGift/TextTime"));
            int gems = CurrencyController.GetBalance();
            // A click before the due time must neither add gems nor open a toast.
            App.Click("Canvas/ButtonGift");
            Assert.Equal(gems, CurrencyController.GetBalance());
            Assert.Null(GameObject.Find("Toast/Text"));

            // The once-a-second refresh offers it as soon as the deadline has passed.
            GiftDue(DateTime.Now);
            // The pref is rewritten while the screen is open; the one-second refresh picks up the
            // new due time and offers the gift.
            App.Wait(1);
            Assert.True(Gift().interactable);
            Assert.Null(GameObject.Find("Canvas/ButtonGift/TextTime"));
        }

        [Fact]
        public void PuzzleBallTakesTheContinueFieldsAndClampsTheScroll()
        {
            Enter("PuzzleBall", "PuzzleBall_SelectLevel", () =>
            {
                Prefs.continuePlayMode = 1;
                Prefs.continuePlayWorld = 1;
                Prefs.continuePlayLevel = 7;
                Prefs.unlockedLevel = 5;
            });
            // Entering copies continuePlayMode, continuePlayWorld and continuePlayLevel into
            // currentMode, currentWorld and currentLevel.
            Assert.Equal(new[] { 1, 1, 7 }, new[] { Prefs.currentMode, Prefs.currentWorld, Prefs.currentLevel });
            // World 1 level 5 (65) is past the 60 buttons: the last one, row 12 (1725 down), is used.
            Assert.Equal(1225f, App.Find("Canvas/Scroll View/Viewport/Content").transform.localPosition.y);
        }

        [Fact]
        public void KnifeHomeShowsTheApplesAndTheirUpdates()
        {
            // The apple count comes from the Knife_Apple int pref when the home scene opens.
            Enter("Knife", "KnifeHome", () => PlayerPrefs.SetInt("Knife_Apple", 7));
            Assert.Equal("7", Label("Canvas/TopRightCorner/Text"));
            // The event carries an ObscuredInt, not an int; the label shows its plain value.
            EventMgr.Instance.SendEvent(EventDefine.Knife_SetAppleCnt, (ObscuredInt)12);
            Assert.Equal("12", Label("Canvas/TopRightCorner/Text"));

            // The home button leaves for the hall and takes the listener off: the event then
            // reaches no destroyed label.
            App.Click("Canvas/BtnHome");
            App.WaitForScene("Hall");
            EventMgr.Instance.SendEvent(EventDefine.Knife_SetAppleCnt, (ObscuredInt)3);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TqwzSwipesAndItsPanelReplays()
        {
            Enter("TQWZ", "BallTQWZ");
            var seen = new List<string>();
            Action<Vector3> started = v => seen.Add("start " + V(v));
            Action<Vector3> swipe = v => seen.Add("swipe " + V(v));
            Action<Vector3> ended = v => seen.Add("end " + V(v));
            // These InputManager events are static and outlive the scene. The handlers are
            // therefore removed in finally, even if the drag throws, so later tests do not keep
            // writing to this list.
            InputManager.OnSwipeStarted += started;
            InputManager.OnSwipe += swipe;
            InputManager.OnSwipeEnded += ended;
            try
            {
                // 128 pixels are one world unit: the drag goes from the centre to (1, -2).
                App.Drag("-", 128, -256);
            }
            finally
            {
                InputManager.OnSwipeStarted -= started;
                InputManager.OnSwipe -= swipe;
                InputManager.OnSwipeEnded -= ended;
            }
            // Reported positions have the opposite sign to the drag's world offset: the drag ends
            // at (1, -2), but the last swipe and the end report -1,2.
            Assert.Equal("start 0,0", seen[0]);
            Assert.Equal(new[] { "swipe -1,2", "end -1,2" }, seen.GetRange(seen.Count - 2, 2));
            // There are eight entries in all: the start first, the last swipe and the end last,
            // and five more from the drag's frames between them.
            Assert.Equal(8, seen.Count);

            const string Panel = "Canvas/UIPlayAgain";
            // A score of 20 against a best of 15 is a new best. The high-score line shows 20,
            // GoHighScore appears and TextTips does not.
            App.Find(Panel).GetComponent<UIPlayAgain>().SetGameOverScore(20, 15);
            Assert.Equal("20", Label(Panel + "/TextScore"));
            Assert.Equal("历史最高得分:20", Label(Panel + "/TextHighScore"));
            Assert.Equal("超越了18.9%的小伙伴", Label(Panel + "/TextOverHead"));
            Assert.NotNull(GameObject.Find(Panel + "/GoHighScore"));
            Assert.Null(GameObject.Find(Panel + "/TextTips"));
            // Play again destroys the panel object itself.
            App.Click(Panel + "/ButtonPlayAgain");
            Assert.Null(GameObject.Find(Panel));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TqwzPanelBelowTheBestKeepsItAndHidesTheShareUpToTen()
        {
            Enter("TQWZ", "BallTQWZ");
            const string Panel = "Canvas/UIPlayAgain";
            // A score of 10, below the best of 15, keeps 15 as the best. GoScoreCurrent shows
            // instead of GoHighScore, and there is no beaten line.
            App.Find(Panel).GetComponent<UIPlayAgain>().SetGameOverScore(10, 15);
            Assert.Equal("10", Label(Panel + "/TextScore"));
            Assert.Equal("历史最高得分:15", Label(Panel + "/TextHighScore"));
            Assert.NotNull(GameObject.Find(Panel + "/GoScoreCurrent"));
            Assert.Null(GameObject.Find(Panel + "/GoHighScore"));
            Assert.Null(GameObject.Find(Panel + "/TextOverHead"));
            App.Click(Panel + "/ButtonHome");
            App.WaitForScene("Hall");
        }

        [Fact]
        public void SimpleTweenMovesToTheTargetOverItsTime()
        {
            Enter("TQWZ", "BallTQWZ");
            // Any transform will do for the tween; the InputManager object is simply one that
            // exists in BallTQWZ.
            Transform t = App.Find("InputManager").transform;
            // Moves from the origin to (4, 2, 0) over 0.5 s. At 0.25 s a linear move would be at x
            // = 2; the range 1.5 to 2.5 leaves room for easing and frame timing.
            t.DOMove(new Vector3(0, 0, 0), new Vector3(4, 2, 0), 0.5f);
            App.Wait(0.25f);
            Assert.InRange(t.position.x, 1.5f, 2.5f);
            // At 0.55 s the tween has ended, and the position is exactly the target, not merely
            // close to it.
            App.Wait(0.3f);
            Assert.Equal(new Vector3(4, 2, 0), t.position);
        }
    }
}
