/*
 * Holds the persistent state of the star-matching mini game: level, scores, coins and the three
 * item counts, each written to ObscuredPrefs or PlayerPrefs when it changes. It also keeps the
 * star sprites, plus pools of star items and selection borders. Init must run first: it publishes
 * Instance, creates the sprite list, fills it from the item atlas and then loads saved settings.
 * Scoring rules (target score per level, clear bonus, group score, reward coins, item gifts) are
 * pure functions of their arguments. The pass-level screen is shown through UIGame at most once
 * while HasShowPassLevel stays true.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MiniGamesStar
{
    /// <summary>
    /// Star游戏总数据
    /// </summary>
    public class ModuleStar
    {
        /// <summary>
        /// Assigned in Init, so it is null until some instance has been initialized.
        /// </summary>
        public static ModuleStar Instance { get; set; }

        /// <summary>
        /// Stored in plain PlayerPrefs as 1 or 0 by SetTouchMode and read back in LoadSaveSetting.
        /// </summary>
        public bool IsTouchTwiceMode; //是否二次点击
        public bool HasGame;
        /// <summary>
        /// 关卡
        /// </summary>
        private ObscuredUInt _level;
        /// <summary>
        /// Assigning a different level persists it through SetLevel and recomputes TargetScore from
        /// it; assigning the same value does neither.
        /// </summary>
        public ObscuredUInt Level
        {
            get { return _level; }
            set
            {
                if (_level != value)
                {
                    SetLevel(value);
                    TargetScore = GetTargetScoreByLevel(_level);
                }
            }
        }
        /// <summary>
        /// Writing these public fields directly changes memory only; SetHighScore, SetScore and
        /// SetCoin also persist the new value.
        /// </summary>
        public ObscuredUInt HighScore; //最高分
        public ObscuredUInt Score; //目前分数
        public ObscuredUInt Coin; //硬币
        /// <summary>
        /// Never saved: it is derived from Level whenever Level changes.
        /// </summary>
        public ObscuredUInt TargetScore; //目标分数
        private ObscuredUInt _levelBeginScore; //每关刚开始的分数，主要用于分享转盘无次数时退回分数至关卡开始
        /// <summary>
        /// Persisted only when the value actually changes.
        /// </summary>
        public ObscuredUInt LevelBeginScore
        {
            get { return _levelBeginScore; }
            set
            {
                if (_levelBeginScore != value)
                {
                    _levelBeginScore = value;
                    ObscuredPrefs.SetUInt("LevelBeginScore", _levelBeginScore);
                }
            }
        }
        
        /// <summary>
        /// Upper bound applied by all three item-count setters below.
        /// </summary>
        public readonly ObscuredUInt MaxItemCnt = 99; //道具最大数量
        private ObscuredUInt _itemCntChangeColor; //随机洗牌道具数量
        /// <summary>
        /// Values above MaxItemCnt are clamped before comparing, so assigning 120 stores and
        /// persists 99; an unchanged value writes nothing.
        /// </summary>
        public ObscuredUInt ItemCntChangeColor
        {
            get { return _itemCntChangeColor; }
            set
            {
                if (value > MaxItemCnt)
                    value = MaxItemCnt;
                if (_itemCntChangeColor != value)
                {
                    _itemCntChangeColor = value;
                    ObscuredPrefs.SetUInt("ItemCntChangeColor", _itemCntChangeColor);
                }
            }
        }
        private ObscuredUInt _itemCntShuffle; //重新洗牌道具数量
        public ObscuredUInt ItemCntShuffle
        {
            get { return _itemCntShuffle; }
            set
            {
                if (value > MaxItemCnt)
                    value = MaxItemCnt;
                if (_itemCntShuffle != value)
                {
                    _itemCntShuffle = value;
                    ObscuredPrefs.SetUInt("ItemCntShuffle", _itemCntShuffle);
                }
            }
        }
        private ObscuredUInt _itemCntHammer; //一键消除道具数量
        public ObscuredUInt ItemCntHammer
        {
            get { return _itemCntHammer; }
            set
            {
                if (value > MaxItemCnt)
                    value = MaxItemCnt;
                if (_itemCntHammer != value)
                {
                    _itemCntHammer = value;
                    ObscuredPrefs.SetUInt("ItemCntHammer", _itemCntHammer);
                }
            }
        }

        /// <summary>
        /// Levels 1 to 6 use a fixed table; above 6 a quadratic in d = level - 6 continues from
        /// 11500, e.g. level 7 gives 15 + 2015 + 11500 = 13530 and level 10 gives 240 + 8060 +
        /// 11500 = 19800. Level 0 keeps the starting value 10000.
        /// </summary>
        public ObscuredUInt GetTargetScoreByLevel(ObscuredUInt level)
        {
            ObscuredUInt targetScore = 10000;
            if (level > 6)
            {
                targetScore = 15 * (level - 6) * (level - 6) + 2015 * (level - 6) + 11500;
            }
            else
            {
                if (level == 1)
                    targetScore = 1000;
                else if (level == 2)
                    targetScore = 2500;
                else if (level == 3)
                    targetScore = 4500;
                else if (level == 4)
                    targetScore = 7000;
                else if (level == 5)
                    targetScore = 9000;
                else if (level == 6)
                    targetScore = 11500;
            }
            return targetScore;
        }

        /********************** 场景主题 ********************/
        private string _itemResFolder = string.Empty;
        /// <summary>
        /// Setting a different value clears and reloads the star sprite list, so the list must
        /// already exist, which Init ensures.
        /// </summary>
        public string ItemResFolder
        {
            get { return _itemResFolder; }
            set
            {
                if (_itemResFolder != value)
                {
                    _itemResFolder = value;
                    LoadStarItemSprites();
                }
            }
        }
        private List<Sprite> _listSpriteDefault; //默认小猪图片
        public List<Sprite> ListSpriteDefault { get { return _listSpriteDefault; } }
        private Sprite _spriteSelectedBorder; //选中边界

        /// <summary>
        /// The list must be created before LoadStarItemSprites, which reads its Count, and settings
        /// load last so that the Level setter can compute TargetScore.
        /// </summary>
        public void Init()
        {
            Instance = this;

            int cnt = Enum.GetNames(typeof(E_StarType)).Length;
            _listSpriteDefault = new List<Sprite>(cnt);

            LoadStarItemSprites();
            LoadSaveSetting();
        }

        /// <summary>
        /// 读取一开始保存的设置
        /// </summary>
        private void LoadSaveSetting()
        {
            IsTouchTwiceMode = PlayerPrefs.GetInt("TouchTwiceMode", 0) == 1 ? true : false;
            // Goes through the Level property, so it also writes the level back and sets
            // TargetScore; a new player starts at level 1.
            Level = ObscuredPrefs.GetUInt("Level", 1);
            HighScore = ObscuredPrefs.GetUInt("HighScore", 0);
            Score = ObscuredPrefs.GetUInt("Score", 0);
            LevelBeginScore = ObscuredPrefs.GetUInt("LevelBeginScore", 0);

            Coin = ObscuredPrefs.GetUInt("Coin", 0);

            // Passing through the setters clamps stored counts to 99; a new player starts with 2,
            // 3 and 2 items.
            ItemCntChangeColor = ObscuredPrefs.GetUInt("ItemCntChangeColor", 2);
            ItemCntShuffle = ObscuredPrefs.GetUInt("ItemCntShuffle", 3);
            ItemCntHammer = ObscuredPrefs.GetUInt("ItemCntHammer", 2);
        }

        /// <summary>
        /// 设置TouchMode
        /// </summary>
        public void SetTouchMode(bool isTwiceClick)
        {
            IsTouchTwiceMode = isTwiceClick;

            int val = IsTouchTwiceMode ? 1 : 0;
            PlayerPrefs.SetInt("TouchTwiceMode", val);
        }
        /// <summary>
        /// 设置开启音效
        /// </summary>
        public void SetOpenAudio(bool isOpenAudio)
        {
            SeldeNex.SoundMgr.Sound = isOpenAudio;
        }
        /// <summary>
        /// 关卡
        /// </summary>
        private void SetLevel(ObscuredUInt level)
        {
            // Writes the backing field directly so that the Level setter does not call itself.
            _level = level;
            ObscuredPrefs.SetUInt("Level", level);
        }
        /// <summary>
        /// 设置最高分数
        /// </summary>
        public void SetHighScore(ObscuredUInt highScore)
        {
            HighScore = highScore;
            ObscuredPrefs.SetUInt("HighScore", highScore);
        }
        /// <summary>
        /// 设置目前分数
        /// </summary>
        public void SetScore(ObscuredUInt score, bool ShowLevelPass = true)
        {
            Score = score;
            ObscuredPrefs.SetUInt("Score", score);
            // The high score follows the current score whenever it is passed.
            if (score > HighScore)
                SetHighScore(score);
            // With ShowLevelPass false, as AddScoreOnly passes it, the score is saved but the pass
            // screen is left to ShowPassLevel.
            if (ShowLevelPass && Score >= TargetScore && !HasShowPassLevel)
            {
                if (UIGame.Instance != null)
                {
                    ShowPassLevel();
                }
            }
        }

        /// <summary>
        /// 是否已显示过关界面,用于显示过关界面后，查看完空加分动画，最后剩余时间加分后会因方块交换（Dotween Insert执行）而再次触发过关事件
        /// </summary>
        public bool HasShowPassLevel;
        /// <summary>
        /// 显示过关界面
        /// </summary>
        private void ShowPassLevel()
        {
            // Rechecks every condition itself because AddScore calls it directly; setting the flag
            // before showing keeps later score changes from opening the screen again.
            if (Score >= TargetScore && !HasShowPassLevel && UIGame.Instance != null)
            {
                HasShowPassLevel = true;
                UIGame.Instance.ShowPassLevel();
            }
        }

        /// <summary>
        /// 设置硬币数量
        /// </summary>
        public void SetCoin(ObscuredUInt coin)
        {
            Coin = coin;
            ObscuredPrefs.SetUInt("Coin", coin);
        }

        /// <summary>
        /// 恢复所有值
        /// </summary>
        public void ResetVal()
        {
            // Only drops the loaded sprites; the item and border pools keep their objects.
            _listSpriteDefault.Clear();
            _spriteSelectedBorder = null;
        }

        /// <summary>
        /// 加载小猪图片
        /// </summary>
        private void LoadStarItemSprites()
        {
            // For each E_StarType value in declaration order, adds the atlas sprites named exactly
            // like it. GetStarItem indexes the list with (int)type, so every value needs exactly
            // one matching sprite and values must run from 0 in order.
            if (_listSpriteDefault.Count > 0)
            {
                _listSpriteDefault.Clear();
            }

            var sprites = Resources.LoadAll<Sprite>("Star/Sprites/AtlasItem");
            var types = Enum.GetValues(typeof(E_StarType));
            string typeStar = string.Empty;
            string spriteName = string.Empty;
            for (int k = 0; k < types.Length; k++)
            {
                typeStar = types.GetValue(k).ToString();
                for (int j = 0; j < sprites.Length; j++)
                {
                    spriteName = sprites[j].name;
                    if (spriteName == typeStar)
                    {
                        _listSpriteDefault.Add(sprites[j]);
                    }
                    // The selection border comes from the same atlas, found by the fixed name
                    // block_select.
                    if (spriteName == "block_select")
                    {
                        _spriteSelectedBorder = sprites[j];
                    }
                }
            }
        }

        /// <summary>
        /// Holds borders handed back by RemoveWhiteSelectedBorder.
        /// </summary>
        private Queue<GameObject> _whiteBorderPool = new Queue<GameObject>();
        /// <summary>
        /// 构建白点选择框
        /// </summary>
        public GameObject GetWhiteSelectedBorder()
        {
            GameObject obj = null;
            // A pooled border is returned as it was stored: inactive and without a parent, since
            // the setup below runs only for new objects.
            if (_whiteBorderPool.Count > 0)
                return _whiteBorderPool.Dequeue();

            obj = new GameObject("wBorder");
            obj.layer = LayerMask.NameToLayer("Game");
            SpriteRenderer renderer = obj.AddComponent<SpriteRenderer>();
            renderer.sprite = _spriteSelectedBorder;
            renderer.sortingOrder = 0;

            obj.transform.localPosition = Vector3.zero;
            // Drawn slightly larger than unit scale, at sorting order 0.
            obj.transform.localScale = 1.02f * Vector3.one;

            return obj;
        }
        /// <summary>
        /// 移除白点选择框
        /// </summary>
        public void RemoveWhiteSelectedBorder(GameObject selBorder)
        {
            // Unparenting means the pooled border is not destroyed together with its former
            // parent.
            selBorder.SetActive(false);
            selBorder.transform.parent = null;
            _whiteBorderPool.Enqueue(selBorder);
        }

        /// <summary>
        /// Inactive star items waiting for reuse, searched by type.
        /// </summary>
        private List<StarItem> _catsPool = new List<StarItem>(500);
        /// <summary>
        /// 获得一个
        /// </summary>
        public StarItem GetStarItem(E_StarType type)
        {
            StarItem star;

            // Takes the first pooled item of the requested type; a pooled item already carries the
            // sprite for its type.
            for (int i = 0; i < _catsPool.Count; ++i)
            {
                if (_catsPool[i].ItemType == type)
                {
                    star = _catsPool[i];
                    _catsPool.Remove(star);
                    star.gameObject.SetActive(true);
                    return star;
                }
            }

            // Only new items are given a type, initialized and given a sprite from the list built
            // by LoadStarItemSprites.
            GameObject obj = new GameObject("Star_" + type.ToString());
            star = obj.AddComponent<StarItem>();
            star.ItemType = type;
            star.Init();
            star.SetSprite(_listSpriteDefault[(int)type]);
            return star;
        }
        /// <summary>
        /// 移除
        /// </summary>
        public void RemoveCat(StarItem cat)
        {
            cat.gameObject.SetActive(false);
            // Nothing checks for duplicates, so each item must be returned only once or it could
            // be handed out twice.
            _catsPool.Add(cat);
        }

        /// <summary>
        /// 剩余总格子>6个后，保留的额外总分数
        /// </summary>
        public int BonusScoreWithRetain(int leftCnt)
        {
            // Falls quadratically with the cells left: 0 left gives 2000, 5 left gives 2000 - 500
            // = 1500, and 10 or more give 0.
            int bonus = Mathf.Max(0, 2000 - leftCnt * leftCnt * 20);
            return bonus;
        }

        public int ScoreWithStarNumber(int number)
        {
            // A group of n stars scores 5·n², e.g. 10 stars give 500.
            return 5 * number * number;
        }

        #region 加分动画
        /// <summary>
        /// 加分并播放动画
        /// </summary>
        public void AddScore(float animTime, bool showAddScoreAnim = true)
        {
            //分数达到时立即播通过UI，剩余加分在界面上播
            ShowPassLevel();
            // Score itself is not changed here; UIGame.Instance must exist when the animation is
            // requested.
            if (showAddScoreAnim)
                UIGame.Instance.AddScore(animTime);
        }
        /// <summary>
        /// 加分无动画
        /// </summary>
        public void AddScoreOnly(int score)
        {
            // Adds to the current score and saves it, with the pass screen suppressed.
            ObscuredUInt addScore = Score + (ObscuredUInt)score;
            SetScore(addScore, false);
        }
        #endregion

        /// <summary>
        /// 需显示单词 0不需要 1good 2greate 3cool 4amazing
        /// </summary>
        public static int NeedShowWord(int cnt)
        {
            // Ranges: below 6 gives 0, 6–7 give 1, 8–10 give 2, 11–13 give 3 and 14 or more give
            // 4; e.g. 9 gives 2.
            if (cnt < 6)
                return 0;
            if (cnt >= 6 && cnt <= 7)
                return 1;
            if (cnt >= 8 && cnt <= 10)
                return 2;
            if (cnt >= 11 && cnt <= 13)
                return 3;
            return 4;
        }

        /// <summary>
        /// 复活需要花费的硬币数量
        /// </summary>
        public static ObscuredUInt RecoveryNeedCoin(ObscuredUInt level)
        {
            uint curLevel = level;
            int multi5 = Mathf.FloorToInt(curLevel / 5f);
            return (uint)(6 + 2 * Mathf.Min(0, multi5));
        }

        /// <summary>
        /// 获得通关奖励金币，开局获得mul倍奖励
        /// </summary>
        public static ObscuredUInt GetRewardCoin(ObscuredUInt level, int mul)
        {
            // Two coins plus one for every five levels after the first, times mul; e.g. level 12
            // with mul 2: floor(11 / 5) = 2, so (2 + 2) × 2 = 8.
            uint curLevel = level;
            int multi5 = Mathf.FloorToInt((curLevel - 1) / 5f);
            return (uint)((2 + multi5) * mul);
        }

        /// <summary>
        /// 是否加道具：关卡4、9、14、19、28、39，40关以后每10关
        /// </summary>
        public static bool ShowJiaYou(ObscuredUInt level)
        {
            const uint first = 4;
            const uint max = 40;
            // Up to level 40 only the six listed levels qualify, so level 40 itself does not;
            // after that every multiple of 10 does (50, 60, …).
            if (level <= max)
            {
                if (level == first || level == first + 5 || level == first + 10
                    || level == first + 15 || level == first + 24 || level == first + 35)
                    return true;
                else
                    return false;
            }
            else
            {
                return level % 10 == 0;
            }
        }

        /// <summary>
        /// 加道具数量
        /// </summary>
        public static void GetJiaYouItemCnt(ObscuredUInt level, out ObscuredUInt cntColor
            , out ObscuredUInt cntHammer, out ObscuredUInt cntShuffle)
        {
            // Zeroed first so that every out parameter is assigned even when the level gets no
            // gift.
            cntColor = 0;
            cntHammer = 0;
            cntShuffle = 0;
            if (!ShowJiaYou(level))
                return;
            const uint max = 40;
            const uint first = 4;
            // Levels 4 and 9 give one of each; 14 gives two shuffles, 19 two hammers, 28 two
            // colour changes with two shuffles, 39 two of each; every gift level above 40 also
            // gives two of each.
            if (level <= max)
            {
                if (level == first)
                {
                    cntColor = 1;
                    cntHammer = 1;
                    cntShuffle = 1;
                }
                else if (level == first + 5)
                {
                    cntColor = 1;
                    cntHammer = 1;
                    cntShuffle = 1;
                }
                else if (level == first + 10)
                {
                    cntColor = 1;
                    cntHammer = 1;
                    cntShuffle = 2;
                }
                else if (level == first + 15)
                {
                    cntColor = 1;
                    cntHammer = 2;
                    cntShuffle = 2;
                }
                else if (level == first + 24)
                {
                    cntColor = 2;
                    cntHammer = 1;
                    cntShuffle = 2;
                }
                else if (level == first + 35)
                {
                    cntColor = 2;
                    cntHammer = 2;
                    cntShuffle = 2;
                }
            }
            else
            {
                cntColor = 2;
                cntHammer = 2;
                cntShuffle = 2;
            }
        }
    }
}
