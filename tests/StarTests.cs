/*
 * Plays the Star match game through its FairyGUI windows and the scene's star objects: continuing
 * a saved board, popping groups with one tap or two, the hammer, colour and shuffle items,
 * level-end bonuses, the fail, revive and reward windows, settings and trips through the hall.
 * Enter deletes the saved board, starts the app, saves a board built from column strings, writes
 * the level, score, coin and item counts, then enters Star. Board turns column letters into the
 * saved array, and Cols reads the live stars back into that same form. TapStar taps a star's
 * screen position.
 */
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using FairyGUI;
using Host;
using MiniGamesStar;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
    public class StarTests : GameTest
    {
        // Columns bottom-up in colour letters (Blue Green Purple Red Yellow): a red group of three,
        // lone stars and a purple pair.
        static readonly string[] Five = { "RR", "RB", "G", "YG", "PP" };
        // Nine lone stars stay after the pair: bonus 2000 - 20 * 81 = 380.
        static readonly string[] Nine = { "RR", "B", "G", "B", "G", "B", "G", "B", "G", "B" };

        static int[] Board(params string[] cols)
        {
            // Slot x * 10 + y holds column x at height y, as the index of its letter in "BGPRY".
            // "RB" in column 1 writes 3 to slot 10 and 0 to slot 11; slots not set keep the
            // array's defaults.
            var save = new SaveStarScene();
            for (int x = 0; x < cols.Length; x++)
                for (int y = 0; y < cols[x].Length; y++)
                    save.ArrStarsType[x * 10 + y] = "BGPRY".IndexOf(cols[x][y]);
            return save.ArrStarsType;
        }

        // Starts the app afresh, saves the board and values, and enters Star from the hall.
        static void Enter(string[] board = null, uint level = 1, uint score = 0, uint coin = 0, uint items = 2)
        {
            // Deleting the saved board first stops one test's board from reaching the next, and
            // makes Enter() with no board open on NewGame.
            File.Delete(Path.Combine(Application.persistentDataPath, "StarScece.msg"));
            App.Start();
            App.WaitForScene("Hall");
            if (board != null)
                SaveMgr.SaveFile(E_SaveType.StarScece, new SaveStarScene { ArrStarsType = Board(board) });
            ObscuredPrefs.SetUInt("Level", level);
            ObscuredPrefs.SetUInt("Score", score);
            // Score, HighScore and LevelBeginScore all get the same value. The best therefore
            // equals the score, and a revive restarts from it.
            ObscuredPrefs.SetUInt("HighScore", score);
            ObscuredPrefs.SetUInt("LevelBeginScore", score);
            ObscuredPrefs.SetUInt("Coin", coin);
            foreach (string item in new[] { "ItemCntChangeColor", "ItemCntShuffle", "ItemCntHammer" })
                ObscuredPrefs.SetUInt(item, items);
            // 0 selects one-tap mode; tests that need two taps switch modes in the settings
            // window.
            PlayerPrefs.SetInt("TouchTwiceMode", 0);
            FromHall();
        }

        static void FromHall()
        {
            App.Click("UIHall/Scroll View/Viewport/Content/ButtonStar");
            App.WaitForScene("Star");
        }

        static void ToHallAndBack()
        {
            App.Click("Star_Main/BtnHome");
            App.WaitForScene("Hall");
            FromHall();
        }

        static void Play(string button, float seconds = 3)
        {
            App.Click(button);
            App.Wait(seconds);
        }

        static StarItem At(int x, int y)
        {
            // Inactive objects in ListStars are skipped, so a popped star does not answer for its
            // old cell.
            return MatchMgr.Instance.ListStars.Find(s => s.PointX == x && s.PointY == y && s.gameObject.activeSelf);
        }

        // The board as columns of colour letters, "|" between columns.
        static string Cols()
        {
            // Each column adds its letters bottom-up with "|" after its top star, and an empty
            // column adds a lone "|" on the y == 0 pass; trailing bars are trimmed. For example,
            // "RR", "B" and eight empty columns give "RR|B|" plus eight bars, trimmed to "RR|B".
            string board = "";
            for (int x = 0; x < 10; x++)
                for (int y = 0; At(x, y) != null || y == 0; y++)
                    board += At(x, y) == null ? "|" : "BGPRY"[(int)At(x, y).ItemType] + (At(x, y + 1) == null ? "|" : "");
            return board.TrimEnd('|');
        }

        static void TapStar(int x, int y)
        {
            TapAt(At(x, y).transform);
        }

        static void TapAt(Transform t)
        {
            // The star's world position is turned into screen pixels through the main camera, so
            // the tap lands on it as a player's would.
            Vector3 p = Camera.main.WorldToScreenPoint(t.position);
            App.Tap(p.x, p.y);
        }

        static bool Marked(int x, int y)
        {
            // wBorder is the child shown around each marked star in two-tap mode.
            Transform border = At(x, y).transform.Find("wBorder");
            return border != null && border.gameObject.activeSelf;
        }

        static void Settings(params string[] buttons)
        {
            // One second passes after opening settings, and another after the last button is
            // clicked.
            Play("Star_Game/BtnSetting", 1);
            foreach (string b in buttons)
                App.Click("Star_Setting/" + b);
            App.Wait(1);
        }

        static string Text(string path)
        {
            return GRoot.FindByPath(path).text;
        }

        static bool Showing(string window)
        {
            return GRoot.inst.FindShowing(window) != null;
        }

        static string Page(string window, string child = null)
        {
            GComponent com = GRoot.inst.FindShowing(window).contentPane;
            // Reads the selected page of controller c1, either on the window or on a named child:
            // "HasGame" or "NewGame" for Star_Main, and "open" or "close" for BtnSound.
            return (child == null ? com : com.GetChild(child).asCom).GetController("c1").selectedPage;
        }

        [Fact]
        public void MainWindowShowsRecordsSoundAndHome()
        {
            Enter(Five, score: 30, coin: 7);
            Assert.Equal("最高分:30", Text("Star_Main/LabelHighScore"));
            Assert.Equal("7", Text("Star_Main/ComStarNum/LabelStarNum"));
            // A saved board makes Star_Main offer Continue.
            Assert.Equal("HasGame", Page("Star_Main"));
            bool sound = SeldeNex.SoundMgr.Sound;
            App.Click("Star_Main/BtnSound");
            Assert.Equal(!sound, SeldeNex.SoundMgr.Sound);
            // The button shows "close" after sound is switched off and "open" after it is switched
            // on.
            Assert.Equal(sound ? "close" : "open", Page("Star_Main", "BtnSound"));
            // A second click puts sound back as it was.
            App.Click("Star_Main/BtnSound");
            App.Click("Star_Main/BtnHome");
            App.WaitForScene("Hall");
            // Going home closes every FairyGUI window.
            Assert.Empty(GRoot.inst.showingWindows);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void NewGameFillsTheBoardAtLevelOne()
        {
            // With no saved board, the main window offers a new game.
            Enter();
            Assert.Equal("NewGame", Page("Star_Main"));
            App.Click("Star_Main/BtnStartFirst");
            Assert.Equal("关卡: 1", Text("Star_Game/LabeLevelShow"));
            Assert.Equal("目标分数 1000", Text("Star_Game/LabeTargerScoreShow"));
            // The stars are not created at once; after three seconds every column holds 10, so
            // each of the 10 parts of Cols has length 10.
            Assert.Empty(MatchMgr.Instance.ListStars);
            App.Wait(3);
            Assert.All(Cols().Split('|'), c => Assert.Equal(10, c.Length));
            Assert.Equal("目标: 1000", Text("Star_Game/LabelTarget"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void OneTapPopsAGroupAndTheBoardCloses()
        {
            Enter(Five);
            Play("Star_Main/BtnContinue");
            // The yellow at (3, 0) has no neighbour of its own colour, so tapping it changes
            // nothing.
            TapStar(3, 0);
            App.Wait(2);
            Assert.Equal("RR|RB|G|YG|PP", Cols());
            // (0, 1) is in the red group with (0, 0) and (1, 0). The tip shows the group's size
            // and its 45 points as soon as it is tapped.
            TapStar(0, 1);
            Assert.Equal("3 连消 45 分", Text("Star_Game/LabeMatchTip"));
            App.Wait(3);
            // Column 1's blue falls to y 0, and the empty column 0 closes up, shifting every
            // column left.
            Assert.Equal("B|G|YG|PP", Cols());
            Assert.Equal(45u, (uint)ModuleStar.Instance.Score);
            Assert.Equal("45", Text("Star_Game/LabelScore"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TwoTapModeMarksThenPops()
        {
            Enter(Five);
            Play("Star_Main/BtnContinue");
            // Two-tap mode is set in settings, so a first tap only marks a group.
            Settings("BtnClickModeTwo", "BtnClose");
            TapStar(0, 0);
            Assert.True(Marked(0, 0) && Marked(0, 1) && Marked(1, 0));
            Assert.Equal("3 连消 45 分", Text("Star_Game/LabeMatchTip"));
            // Tapping another group moves the marks: the red borders go, and the purple pair's
            // appear.
            TapStar(4, 1);
            Assert.False(Marked(0, 0) || Marked(1, 0));
            Assert.True(Marked(4, 0) && Marked(4, 1));
            // The new marks reuse two of the three borders given back.
            Assert.Single(UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects(), g => g.name == "wBorder");
            Assert.Equal("2 连消 20 分", Text("Star_Game/LabeMatchTip"));
            // A second tap on the marked pair pops it for 20 and empties the last column.
            TapStar(4, 0);
            App.Wait(3);
            Assert.Equal("RR|RB|G|YG", Cols());
            Assert.Equal(20u, (uint)ModuleStar.Instance.Score);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TwoTapMarksClearOnModeSwitchAndOnContinue()
        {
            Enter(Five);
            Play("Star_Main/BtnContinue");
            Settings("BtnClickModeTwo", "BtnClose");
            TapStar(0, 0);
            // Switching to one-tap and back clears the marks, and the next tap marks again instead
            // of popping.
            Settings("BtnClickModeOne", "BtnClickModeTwo", "BtnClose");
            Assert.False(Marked(0, 0));
            TapStar(0, 0);
            Assert.True(Marked(0, 0) && Marked(1, 0));
            // Going to the main menu and continuing also clears the marks.
            Settings("BtnMainMenu");
            Play("Star_Main/BtnContinue");
            Assert.False(Marked(0, 0));
            TapStar(0, 0);
            Assert.True(Marked(0, 0) && Marked(1, 0));
        }

        [Fact]
        public void TwoTapMarksClearWhenAnItemIsUsed()
        {
            // Enter restarts the app each round, so each item starts from the same board with two
            // of each item.
            foreach (string item in new[] { "BtnHammer", "BtnChangeColor", "BtnShuffle" })
            {
                Enter(Five);
                Play("Star_Main/BtnContinue");
                Settings("BtnClickModeTwo", "BtnClose");
                TapStar(0, 0);
                App.Click("Star_Game/" + item);
                // The hammer marks its own pick until it strikes.
                if (item == "BtnHammer")
                {
                    TapStar(3, 0);
                    if (Cols() == string.Join("|", Five))
                        TapStar(3, 0);
                }
                App.Wait(0.5f);
                // MatchMgr.Friends must be empty, and no star may still show a border.
                Assert.Empty(MatchMgr.Instance.Friends);
                Assert.DoesNotContain(MatchMgr.Instance.ListStars, s => Marked(s.PointX, s.PointY));
            }
        }

        [Fact]
        public void ColourChangeEndsTheLevelOrIsSaved()
        {
            // Blue on the left red leaves no group: the level ends with its bonus.
            Enter(new[] { "R", "R", "B" });
            Play("Star_Main/BtnContinue");
            App.Click("Star_Game/BtnChangeColor");
            TapStar(0, 0);
            // Item1 turns the left red blue, leaving B, R, B: there is no group, three stars
            // remain, and the bonus is 2000 - 20 × 9 = 1820.
            TapAt(GameObject.Find("MatchLayer/StarRoot/ChangeColor/Item1").transform);
            App.Wait(2);
            Assert.Equal("奖励 1820", Text("Star_Game/LabeBonusTip1"));
            // Once a level ends, the saved board is cleared to -1 in every slot.
            Assert.All(SaveMgr.LoadFile<SaveStarScene>(E_SaveType.StarScece).ArrStarsType, c => Assert.Equal(-1, c));
            // Otherwise the changed board is what Continue restores.
            Enter(Five);
            Play("Star_Main/BtnContinue");
            App.Click("Star_Game/BtnChangeColor");
            TapStar(2, 0);
            // Item4 turns the green in column 2 yellow.
            TapAt(GameObject.Find("MatchLayer/StarRoot/ChangeColor/Item4").transform);
            Settings("BtnMainMenu");
            // The changed board must survive both the main menu and a trip to the hall.
            ToHallAndBack();
            Play("Star_Main/BtnContinue");
            Assert.Equal("RR|RB|Y|YG|PP", Cols());
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void HintHighlightsAGroupUntilAMove()
        {
            Enter(Five);
            // After 4.5 s the board is still at scale 1. By 5.2 s the hint is shrinking the red
            // group, while the purple pair stays at 1.
            Play("Star_Main/BtnContinue", 4.5f);
            Assert.Equal(1f, At(0, 0).transform.localScale.x);
            App.Wait(0.7f);
            Assert.True(At(0, 0).transform.localScale.x < 1f && At(1, 0).transform.localScale.x < 1f);
            Assert.Equal(1f, At(4, 0).transform.localScale.x);
            // A move stops the hint and puts the red stars back to full scale.
            TapStar(4, 0);
            Assert.Equal(1f, At(0, 0).transform.localScale.x);
        }

        [Fact]
        public void LevelEndAddsBonusAndStartsTheNextLevel()
        {
            Enter(new[] { "RR", "B", "G" });
            Play("Star_Main/BtnContinue");
            // Popping the red pair at level 1 scores 20 and leaves blue and green, for a bonus of
            // 2000 - 20 × 2² = 1920.
            TapStar(0, 0);
            App.Wait(2);
            Assert.Equal("奖励 1920", Text("Star_Game/LabeBonusTip1"));
            Assert.Equal("剩余 2 个星星", Text("Star_Game/LabeBonusTip2"));
            // The level change takes six more seconds: 20 + 1920 gives 1940, and level 2's target
            // reads 2500.
            App.Wait(6);
            Assert.Equal(1940u, (uint)ModuleStar.Instance.Score);
            Assert.Equal("关卡: 2", Text("Star_Game/LabelLevel"));
            Assert.Equal("目标: 2500", Text("Star_Game/LabelTarget"));
            // Level 4 first opens JiaYou: its video button grants the gifts itself.
            Enter(new[] { "RR", "B", "G" }, level: 4, score: 6000);
            Play("Star_Main/BtnContinue");
            TapStar(0, 0);
            App.Wait(8);
            // The window offers one of each item. After the video, the hammer count shows 3 and
            // the shuffle pref reads 3, each one up from the starting 2.
            Assert.Equal("1", Text("Star_JiaYou/LabelCntHamer"));
            Play("Star_JiaYou/BtnGetItem", 4);
            Assert.Equal("3", Text("Star_Game/BtnHammer"));
            Assert.Equal(3u, ObscuredPrefs.GetUInt("ItemCntShuffle"));
            Assert.Equal("关卡: 5", Text("Star_Game/LabelLevel"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void FailWindowLeadsThroughRewardToGameOver()
        {
            Enter(Nine, level: 2, score: 1600, coin: 3);
            Play("Star_Main/BtnContinue");
            // Popping the pair reaches 2000 against level 2's target of 2500, so the fail window
            // opens.
            TapStar(0, 0);
            App.Wait(8);
            // Reviving with coins costs 6, more than the 3 held, so the tip shows and the window
            // stays open.
            Assert.Equal("6", Text("Star_Fail/BtnStarRecovery/LabelNeedStar"));
            App.Click("Star_Fail/BtnStarRecovery");
            Assert.Equal("您的金币数量不足", Text("Tip/LabelTip"));
            Assert.True(Showing("Star_Fail"));
            // Closing the fail window leads to the reward window, which shows the final 2000 and 2
            // reward coins.
            Play("Star_Fail/BtnClose", 1);
            Assert.Equal("2", Text("Star_Reward/LabelRewardStarNum"));
            Assert.Equal("2000", Text("Star_Reward/LabelScore"));
            Play("Star_Reward/BtnWatchTV");
            // The video raises coins from 3 to 7. The game is then over, so Star_Main offers a new
            // game.
            Assert.Equal(7u, (uint)ModuleStar.Instance.Coin);
            Assert.Equal("NewGame", Page("Star_Main"));
            // After a game over the next visit offers a new game too, which starts at level 1.
            ToHallAndBack();
            Assert.Equal("NewGame", Page("Star_Main"));
            Play("Star_Main/BtnStartFirst");
            Assert.Equal("关卡: 1", Text("Star_Game/LabelLevel"));
            Assert.Equal("0", Text("Star_Game/LabelScore"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void ReviveRestartsTheLevelByCoinsOrVideo()
        {
            // Both revive buttons are tried, each from a fresh app.
            foreach (string button in new[] { "BtnStarRecovery", "BtnTVRecovery" })
            {
                Enter(Nine, level: 2, score: 1600, coin: 10);
                Play("Star_Main/BtnContinue");
                TapStar(0, 0);
                App.Wait(8);
                Play("Star_Fail/" + button, 4);
                // The coin revive pays 6, taking 10 to 4, while the video costs nothing. Either
                // way the level restarts at LevelBeginScore, 1600, with a full board of 100 stars.
                Assert.Equal(button == "BtnTVRecovery" ? 10u : 4u, (uint)ModuleStar.Instance.Coin);
                Assert.Equal("1600", Text("Star_Game/LabelScore"));
                Assert.Equal("关卡: 2", Text("Star_Game/LabelLevel"));
                Assert.Equal(100, MatchMgr.Instance.ListStars.Count);
            }
        }

        [Fact]
        public void ItemsHammerRecolourAndShuffle()
        {
            Enter(Five);
            Play("Star_Main/BtnContinue");
            App.Click("Star_Game/BtnHammer");
            TapStar(3, 0);
            // The first tap picks the star, unless the hammer's random pick was that star already.
            if (Cols() == string.Join("|", Five))
                TapStar(3, 0);
            // The hammer removes the yellow at (3, 0) and the green above it drops, so "YG"
            // becomes "G"; the hammer count falls from 2 to 1.
            App.Wait(2);
            Assert.Equal("RR|RB|G|G|PP", Cols());
            Assert.Equal("1", Text("Star_Game/BtnHammer"));

            App.Click("Star_Game/BtnChangeColor");
            // Tapping the green at (2, 0) opens the colour menu.
            TapStar(2, 0);
            // For green the menu offers Blue, Purple, Red, Yellow, then a reset.
            TapAt(GameObject.Find("MatchLayer/StarRoot/ChangeColor/Item4").transform);
            // The menu closes once a colour is chosen, and the brush count goes from 2 to 1.
            Assert.Equal("RR|RB|Y|G|PP", Cols());
            Assert.Null(GameObject.Find("MatchLayer/StarRoot/ChangeColor"));
            Assert.Equal(1u, ObscuredPrefs.GetUInt("ItemCntChangeColor"));

            App.Click("Star_Game/BtnShuffle");
            App.Wait(0.5f);
            // Shuffle keeps the same stars, so sorted by letter they still read B G P P R R R Y,
            // wherever they land.
            Assert.Equal("BGPPRRRY", string.Concat(Cols().Replace("|", "").OrderBy(c => c)));
            Assert.Equal("1", Text("Star_Game/BtnShuffle"));
            Assert.Equal(1u, ObscuredPrefs.GetUInt("ItemCntShuffle"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void ItemsRefusedWithATipWhenNoneLeft()
        {
            // items: 0 sets every item count to zero.
            Enter(Five, items: 0);
            Play("Star_Main/BtnContinue");
            App.Click("Star_Game/BtnHammer");
            Assert.Equal("小锤子数量不足", Text("Tip/LabelTip"));
            App.Click("Star_Game/BtnChangeColor");
            Assert.Equal("画笔数量不足", Text("Tip/LabelTip"));
            App.Click("Star_Game/BtnShuffle");
            Assert.Equal("道具数量不足", Text("Tip/LabelTip"));
            // None of the refused items is left in use.
            Assert.False(MatchMgr.Instance.IsUsingItem);
        }

        [Fact]
        public void SettingsSoundModeMainMenuAndClose()
        {
            Enter(Five);
            Play("Star_Main/BtnContinue");
            bool sound = SeldeNex.SoundMgr.Sound;
            // Sound and two-tap mode are switched together. GameSound is written as 0 when sound
            // goes off and 1 when it goes on, and TouchTwiceMode becomes 1.
            Settings("BtnSound", "BtnClickModeTwo");
            Assert.Equal(sound ? "close" : "open", Page("Star_Setting", "BtnSound"));
            Assert.Equal(sound ? 0 : 1, PlayerPrefs.GetInt("GameSound"));
            Assert.Equal(1, PlayerPrefs.GetInt("TouchTwiceMode"));
            Assert.True(GRoot.FindByPath("Star_Setting/BtnClickModeTwo").asButton.selected);
            Play("Star_Setting/BtnClose", 1);
            // Closing settings leaves the match unpaused.
            Assert.False(Showing("Star_Setting") || MatchMgr.IsPauseMatch);
            // Sound is switched back, and the main menu hides Star_Game while the saved game
            // remains. Continuing restores the board and keeps two-tap mode.
            Settings("BtnSound", "BtnMainMenu");
            Assert.Equal(sound, SeldeNex.SoundMgr.Sound);
            Assert.False(Showing("Star_Game"));
            Assert.Equal("HasGame", Page("Star_Main"));
            Play("Star_Main/BtnContinue");
            Assert.Equal("RR|RB|G|YG|PP", Cols());
            Assert.True(ModuleStar.Instance.IsTouchTwiceMode);
        }

        [Fact]
        public void ContinueRestoresBoardScoreAndLevel()
        {
            // At level 3 with a score of 2000, popping the purple pair makes 2020.
            Enter(Five, level: 3, score: 2000);
            Play("Star_Main/BtnContinue");
            TapStar(4, 0);
            App.Wait(3);
            Settings("BtnMainMenu");
            // Board, score and level must all come back after a trip through the hall.
            ToHallAndBack();
            Play("Star_Main/BtnContinue");
            Assert.Equal("RR|RB|G|YG", Cols());
            Assert.Equal("2020", Text("Star_Game/LabelScore"));
            Assert.Equal("关卡: 3", Text("Star_Game/LabelLevel"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void EmptySavedBoardIsANewGameUnlessTheLevelWasPassed()
        {
            Enter(new string[0]);
            Assert.Equal("NewGame", Page("Star_Main"));
            // After an empty board is saved, every slot reads back as -1.
            Assert.All(SaveMgr.LoadFile<SaveStarScene>(E_SaveType.StarScece).ArrStarsType, c => Assert.Equal(-1, c));
            // A score of 1940 is past level 1's target of 1000, so the empty board counts as a
            // passed level, and Continue starts level 2 on a full board.
            Enter(new string[0], score: 1940);
            Assert.Equal("HasGame", Page("Star_Main"));
            Play("Star_Main/BtnContinue", 4);
            Assert.Equal("关卡: 2", Text("Star_Game/LabelLevel"));
            Assert.Equal(100, MatchMgr.Instance.ListStars.Count);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void LeavingToTheHallAndBackStartsCleanly()
        {
            Enter();
            // Five seconds let the new board finish before going to the main menu.
            Play("Star_Main/BtnStartFirst", 5);
            Settings("BtnMainMenu");
            ToHallAndBack();
            // Exactly one window shows after coming back, so none is left over from the earlier
            // visit.
            Assert.Single(GRoot.inst.showingWindows);
            Play("Star_Main/BtnStartFirst");
            // A new game started then builds exactly 100 stars and starts at a score of 0.
            Assert.Equal(100, MatchMgr.Instance.ListStars.Count);
            Assert.Equal("0", Text("Star_Game/LabelScore"));
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
