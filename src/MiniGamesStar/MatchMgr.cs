/*
 * Runs the Star board, a 10×10 grid where each cell's key is x * 10000 + y. _dicStars maps each
 * key to its star or null, and ListStars holds the live stars, so both must change together. The
 * group held in Friends goes through RemoveSelectedCats, which scores it, empties its cells, lets
 * stars fall toward y = 0 (RepairRow) and closes empty columns leftwards (RepairColumn).
 * Afterwards it either saves or ends the level with BonusScore. Shuffle, recolour and hammer items
 * edit the same structures. The board persists as a 100-entry type array indexed x * 10 + y.
 */
using DG.Tweening;
using FairyGUI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SeldeNex;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

namespace MiniGamesStar
{
    public class MatchMgr : SingletonMono<MatchMgr>
    {
        const string SaveDataName = "StarListData";

        public List<StarItem> ListStars = new List<StarItem>(100);
        /// <summary>
        /// Should hold a key for all 100 cells, null when empty, because RepairRow, RepairColumn
        /// and ShuffleStar index it directly and would throw on a missing key.
        /// </summary>
        private Dictionary<int, StarItem> _dicStars = new Dictionary<int, StarItem>(100);
        /// <summary>
        /// 用于记录相邻
        /// </summary>
        private List<StarItem> _listSuggestStar = new List<StarItem>(20);
        /// <summary>
        /// 当前要消除的星星
        /// </summary>
        public List<StarItem> Friends = new List<StarItem>(100);
        /// <summary>
        /// Created on the first save or taken from the loaded file. It shares its ArrStarsType
        /// array with the field below, so refilling that array changes what the next save writes.
        /// </summary>
        private SaveStarScene _saveFile;
        /// <summary>
        /// One int per cell at index x * 10 + y: the E_StarType value, or -1 for empty. Allocated
        /// in Init and replaced by the loaded array in LoadFromFile.
        /// </summary>
        private int[] ArrStarsType;

        /// <summary>
        /// 消除时暂停
        /// </summary>
        public static bool IsPauseMatch = false;
        /// <summary>
        /// 是否游戏结束标志
        /// </summary>
        public static bool IsGameOver = false;

        bool _isShuffling = false;
        bool _isSuggestedMatch = false;
        bool _isChangingColor = false;
        bool _isHammering = false;
        ChangeColor _changeColor;
        Hammer _hammer;
        /// <summary>
        /// 提示用的timer
        /// </summary>
        private float _hintWaitTime = 0f;
        /// <summary>
        /// 提示时间
        /// </summary>
        private const float _timeBetweenMatchSuggestions = 5f;
        Transform _cachedStarRootTrans;
        /// <summary>
        /// Fly Score的驻点
        /// </summary>
        public static Vector3 FlyScoreEndPoint { get; set; }
      
        /// <summary>
        /// 是否由GAMEOVER创建新的星星
        /// </summary>
        bool _needHasGameCreateStar = false;

        public bool IsHammering
        {
            get
            {
                return _isHammering;
            }
        }

        public bool IsChangingColor
        {
            get
            {
                return _isChangingColor;
            }
        }

        /// <summary>
        /// Finds StarRoot once and caches it; stars are parented under it, and hiding it hides the
        /// whole board.
        /// </summary>
        Transform CachedStarRootTrans
        {
            get
            {
                if (_cachedStarRootTrans == null)
                {
                    _cachedStarRootTrans = transform.Find("StarRoot").transform;
                }
                return _cachedStarRootTrans;
            }
        }

        public override void Init()
        {
            ArrStarsType = new int[100];
        }

        /// <summary>
        /// Adds the ChangeColor and Hammer behaviours to their child objects, initialises
        /// ChangeColor and hides both until a target is picked.
        /// </summary>
        protected override void OnStart()
        {
            var go = transform.Find("StarRoot/ChangeColor").gameObject;
            _changeColor = go.AddComponent<ChangeColor>();
            _changeColor.Init();
            go.SetActive(false);

            var goHammer = transform.Find("StarRoot/Hammer").gameObject;
            _hammer = goHammer.AddComponent<Hammer>();
            goHammer.SetActive(false);
        }

        protected override void OnClear()
        {
            ListStars.Clear();
            _dicStars.Clear();
            _listSuggestStar.Clear();
        }

        /// <summary>
        /// Touch is polled only while CanTouch holds. The hint timer grows only while CanSuggest
        /// holds and is zeroed the moment it doesn't, so a hint needs 5 unbroken seconds with no
        /// hint shown, no pause and no shuffle.
        /// </summary>
        protected override void OnUpdate()
        {
            if (TouchMgr.Instance != null && CanTouch)
            {
                TouchMgr.Instance.OnUpdate();
            }
            //只能没有推荐的时候再去刷新推荐
            if (CanSuggest)
            {
                _hintWaitTime += Time.deltaTime;
                if (_hintWaitTime >= _timeBetweenMatchSuggestions)
                {
                    _hintWaitTime = 0f;
                    HighlightRandomMatch();
                }
            }
            else
            {
                _hintWaitTime = 0f;
            }
        }

        /// <summary>
        /// 存储对象
        /// </summary>
        public void SaveFile()
        {
            // ClearFile first marks all 100 cells -1 and sets HasGame false without saving, so
            // cells with no star stay empty in the save.
            ClearFile();
            for (int i = 0; i < ListStars.Count; i++)
            {
                if (ListStars[i] != null)
                {
                    // E.g. PointX 3 and PointY 7 land at index 37.
                    ArrStarsType[ListStars[i].PointX* 10 + ListStars[i].PointY] = (int)ListStars[i].ItemType;
                }
            }
            if (_saveFile == null)
            {
                _saveFile = new SaveStarScene();
                _saveFile.ArrStarsType = ArrStarsType;
            }
            SaveMgr.SaveFile(E_SaveType.StarScece, _saveFile);
        }

        /// <summary>
        /// Resets every cell to -1 and clears HasGame. With isSaveFile it writes that empty board
        /// out, which is how a finished level is stored.
        /// </summary>
        public void  ClearFile(bool isSaveFile = false)
        {
            for (int i = 0; i < 100; i++)
            {
                ArrStarsType[i] = -1;
            }
            ModuleStar.Instance.HasGame = false;
            if (isSaveFile)
            {
                SaveMgr.SaveFile(E_SaveType.StarScece, _saveFile);
            }
         
        }

        /// <summary>
        /// 从存档中恢复
        /// </summary>
        /// <returns></returns>
        public void LoadFromFile()
        {
            _needHasGameCreateStar = false;
            ListStars.Clear();
            _dicStars.Clear();
            bool isHasGame = false;
            try
            {
                _saveFile = SaveMgr.LoadFile<SaveStarScene>(E_SaveType.StarScece);
                if (_saveFile != null && _saveFile.ArrStarsType != null)
                {
                    ArrStarsType = _saveFile.ArrStarsType;
                   
                    StarItem starItem = null;
                    int cell = 0;
                    int point = 0;
                    // Every one of the 100 keys is added, with null for empty cells, so later
                    // direct indexing finds each cell. Add would throw on a key left over, hence
                    // the Clear calls above.
                    for (int i = 0; i < 10; i++)
                    {
                        for (int j = 0; j < 10; j++)
                        {
                            cell = (i * 10 + j);
                            // cell and point name the same square: i = 3, j = 7 gives array index
                            // 37 and key 30007.
                            point = i * 10000 + j;
                            if (ArrStarsType[cell] != -1)
                            {
                                starItem = ModuleStar.Instance.GetStarItem((E_StarType)ArrStarsType[cell]);
                                starItem.transform.SetParent(CachedStarRootTrans);
                                starItem.Point = point;
                                ListStars.Add(starItem);
                                _dicStars.Add(starItem.Point, starItem);
                                isHasGame = true;
                            }
                            else
                            {
                                _dicStars.Add(point, null);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failed load is logged, and whatever was added before the failure stays in
                // place.
                DebugUtil.Error(e.ToString(), true);
            }
            // No saved stars with the target score already reached means the saved board was
            // emptied after a passed level. The level is raised and _needHasGameCreateStar set, so
            // CreateStarts builds a fresh board instead of resuming an empty one.
            if (!isHasGame && ModuleStar.Instance.TargetScore <= ModuleStar.Instance.Score)
            {
                isHasGame = true;
                _needHasGameCreateStar = true;
                ModuleStar.Instance.Level++;
                ModuleStar.Instance.LevelBeginScore = ModuleStar.Instance.Score;
            }
            ModuleStar.Instance.HasGame = isHasGame;
        }

        bool CanSuggest
        {
            get
            {
                // The same test as CanTouch plus no hint already showing; only the hint timer
                // reads it.
                return !IsGameOver && !IsPauseMatch && TouchMgr.IsCanTouch
                                   && !_isSuggestedMatch && !_isShuffling;
            }
        }

        bool CanTouch
        {
            get
            {
                return !IsGameOver && !IsPauseMatch && TouchMgr.IsCanTouch
                                   && !_isShuffling;
            }
        }

        /// <summary>
        /// 当前可以洗牌
        /// </summary>
        public bool CanShuffle
        {
            get
            {
                // The same test as CanTouch. CanChangeColor and CanHammer repeat it, so an open
                // recolour or hammer target does not block the other items.
                return !IsGameOver && !IsPauseMatch && TouchMgr.IsCanTouch
                    && !_isShuffling;
            }
        }

        /// <summary>
        /// 当前可以改变颜色
        /// </summary>
        public bool CanChangeColor
        {
            get
            {
                return !IsGameOver && !IsPauseMatch && TouchMgr.IsCanTouch
                    && !_isShuffling;
            }
        }

        /// <summary>
        /// 当前可以使用锤子
        /// </summary>
        public bool CanHammer
        {
            get
            {
                return !IsGameOver && !IsPauseMatch && TouchMgr.IsCanTouch
                    && !_isShuffling;
            }
        }

        /// <summary>
        /// 是否在使用道具
        /// </summary>
        public bool IsUsingItem
        {
            get
            {
                return _isShuffling || _isChangingColor || _isHammering;
            }
        }

        /// <summary>
        /// 是否打开星星
        /// </summary>
        /// <param name="show"></param>
        public void ShowOrHideStar(bool show)
        {
            CachedStarRootTrans.gameObject.SetActive(show);
        }
        /// <summary>
        /// 重置数据，开始游戏
        /// </summary>
        void ResetData()
        {
            // A resumed save keeps its stars. Otherwise every star is handed to RemoveCat and both
            // collections are emptied, which CreateNewStar needs because it adds keys with Add.
            if (!ModuleStar.Instance.HasGame || _needHasGameCreateStar)
            {
                for (int i = 0; i < ListStars.Count; i++)
                {
                    ModuleStar.Instance.RemoveCat(ListStars[i]);
                }
                ListStars.Clear();
                _dicStars.Clear();
            }

            // Drops any hint, recolour target and hammer target left from the last board and
            // re-enables play by clearing IsGameOver.
            ClearHint();
            ClearChangeColor();
            ClearHammer();
            _isShuffling = false;
            IsGameOver = false;
            ModuleStar.Instance.HasShowPassLevel = false;

            TouchMgr.Instance.Reset();
        }

        #region 提示
        /// <summary>
        /// 清除显示的提示
        /// </summary>
        public void ClearHint()
        {
            _isSuggestedMatch = false;
            _hintWaitTime = 0f;

            if (_listSuggestStar.Count > 0)
            {
                for (int i = 0; i < _listSuggestStar.Count; i++)
                {
                    _listSuggestStar[i].ShowHint(false);
                }
                _listSuggestStar.Clear();
            }

        }
        /// <summary>
        /// 找一个可以消除
        /// </summary>
        void HighlightRandomMatch()
        {
            // Takes the first star in ListStars order that has a same-type neighbour, not a random
            // one. With none it returns, and the timer, already zeroed by OnUpdate, tries again
            // after another 5 seconds.
            StarItem startItem = null;
            for (int i = 0; i < ListStars.Count; i++)
            {
                if (FindOneLength(ListStars[i]).Count > 0)
                {
                    startItem = ListStars[i];
                    break;
                }
            }
            if (startItem == null) { return; }
            //清除
            ClearHint();
            //获取
            GetFriends(startItem, _listSuggestStar);
            // _listSuggestStar now holds the whole connected same-type group, start star included;
            // the flag stops new hints until ClearHint.
            _isSuggestedMatch = true;
            //显示
            for (int i = 0; i < _listSuggestStar.Count; i++)
            {
                _listSuggestStar[i].ShowHint(true);
            }           
        }
        #endregion

        #region 洗牌
        /// <summary>
        /// 当前是否可以洗牌
        /// </summary>
        /// <returns></returns>
        public bool IsCanShuffleStar()
        {
            if (!CanShuffle) { return false; }
            return true;
        }
        /// <summary>
        /// 从洗牌
        /// </summary>
        public void ShuffleStar()
        {
            if (!CanShuffle)
            {
                return;
            }
            // _isShuffling blocks touch, hints and the other items until the callback 0.3 s later.
            _isShuffling = true;
            //消耗次数
            ModuleStar.Instance.ItemCntShuffle -= 1;
            UIGame.Instance.ShowItemCnt();
            // Each pass swaps ListStars[0] with a random other remaining star (Random.Range(1, t)
            // excludes t), then removes both, so t stays equal to ListStars.Count and each star
            // takes part in at most one swap. With 7 stars three pairs swap and one stays put.
            int t = ListStars.Count;
            while (t > 1)
            {
                StarItem s1 = ListStars[0];
                int point1 = s1.Point;
                Vector3 pos1 = s1.transform.localPosition;

                int index = UnityEngine.Random.Range(1, t);
                StarItem s2 = ListStars[index];
                int point2 = s2.Point;
                Vector3 pos2 = s2.transform.localPosition;

                // The dictionary swap happens at once; MoveToPos gets each star's new key and
                // target position.
                _dicStars[point1] = s2;
                _dicStars[point2] = s1;
                ListStars.Remove(s1);
                ListStars.Remove(s2);
                t -= 2;

                s1.MoveToPos(point2, pos2);
                s2.MoveToPos(point1, pos1);
            }
            // The loop emptied ListStars down to at most one star, so it is rebuilt from the
            // dictionary's non-null entries.
            ListStars.Clear();
            foreach (var kv in _dicStars)
            {
                if (kv.Value != null)
                {
                    ListStars.Add(kv.Value);
                }
            }
            Sequence _mySequence = DOTween.Sequence();
            _mySequence.AppendInterval(0.3f);
            _mySequence.AppendCallback(() => {
                _isShuffling = false;
                EndOrSave();
            });        
        }

        /// <summary>
        /// After an item changes the board: the level ends with its bonus, or the board is saved.
        /// </summary>
        void EndOrSave()
        {
            // The item may have left no same-type pairs: DoGameOver then starts the bonus with no
            // extra wait and saves an empty board; otherwise the board is saved and matching
            // resumes.
            if (DoGameOver())
            {
                StartCoroutine(BonusScore(0));
                ClearFile(true);
            }
            else
            {
                SaveFile();
                IsPauseMatch = false;
            }
        }
        #endregion

        #region 变色
        void ClearChangeColor()
        {
            if (_starNeedChangeColor != null)
            {

                _starNeedChangeColor.ResetChangeColorAnim();
            }
            _changeColor.Show(null);
            _isChangingColor = false;
            _starNeedChangeColor = null;
        }
        StarItem _starNeedChangeColor;
        /// <summary>
        /// 打开变色菜单
        /// </summary>
        /// <param name="show"></param>
        public bool ShowChangeColor(bool show, StarItem selectItem = null)
        {
            if (show)
            {
                // Refused while the game is over, paused, touch-blocked or shuffling; the method
                // returns true only when a star is now targeted.
                if (!CanChangeColor)
                {
                    return false;
                }
                // Switching target stops the previous star's animation first.
                if (_starNeedChangeColor != null)
                {
                    _starNeedChangeColor.ResetChangeColorAnim();
                }
                if (selectItem == null)
                {
                    // Random pick when no star is given; Random.Range(0, Count) excludes Count,
                    // and ListStars must not be empty here.
                    selectItem = ListStars[UnityEngine.Random.Range(0, ListStars.Count)];
                }
                _changeColor.Show(selectItem);
                _starNeedChangeColor = selectItem;
                _starNeedChangeColor.PlayChangeColorAnim();
                _isChangingColor = true;
                return true;
            }
            else
            {
                ClearChangeColor();
                return false;
            }
        }

        /// <summary>
        /// 点击在菜单 like
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public int IsTouchOnChangeColorMenu(Vector3 position)
        {
            return _changeColor.IsTouchOnItem(position);
        }

        /// <summary>
        /// Applies the chosen type to the star picked by ShowChangeColor, which must have run
        /// first. The item count drops only while above zero. A recolour can join or split groups,
        /// so the hint is cleared and EndOrSave checks whether any move is left.
        /// </summary>
        public void ChangeStarColor(E_StarType starType)
        {
            if (ModuleStar.Instance.ItemCntChangeColor > 0)
            {
                ModuleStar.Instance.ItemCntChangeColor -= 1;
            }
            UIGame.Instance.ShowItemCnt();
            // The sprite comes from ListSpriteDefault by the enum's int value, so that list's
            // order must follow E_StarType.
            _starNeedChangeColor.SetSprite(ModuleStar.Instance.ListSpriteDefault[(int)starType]);
            _starNeedChangeColor.ItemType = starType;
            ClearHint();
            EndOrSave();
        }
        #endregion

        #region Hammer
        /// <param name="isShow"></param>
        /// <param name="selectItem">如果选中的和需要的相同，就需要消除</param>
        /// <returns></returns>
        public bool ShowHammer(bool isShow, StarItem selectItem = null)
        {
            // Works in two steps. A first call with a star, or null for a random one, targets it
            // and returns true. A second call with the same star spends one hammer, removes only
            // that star and returns false. A different star moves the target; isShow false
            // cancels.
            if (isShow)
            {
                if (!CanHammer) { return false; }
                if (selectItem != null && _starNeedHammer == selectItem)
                {
                    //消耗次数
                    ModuleStar.Instance.ItemCntHammer -= 1;
                    UIGame.Instance.ShowItemCnt();
                    Friends.Clear();
                    Friends.Add(_starNeedHammer);
                    // The position is read before ClearHammer drops the reference; Friends already
                    // holds the star for RemoveSelectedCats.
                    Vector3 removePos = _starNeedHammer.transform.position;
                    ClearHammer();
                    // Touch stays off until RepairColumn's callback turns it back on.
                    TouchMgr.IsCanTouch = false;
                    RemoveSelectedCats(removePos);
                    UIGame.Instance.StopHammerAnim();
                    return false;
                }
                else
                {
                    if (_starNeedHammer != null)
                    {
                        _starNeedHammer.ResetHammerAnim();
                    }
                    if (selectItem == null)
                    {
                        // As in ShowChangeColor, ListStars must hold at least one star for the
                        // random pick.
                        selectItem = ListStars[UnityEngine.Random.Range(0, ListStars.Count)];
                    }
                    _hammer.Show(selectItem);
                    _starNeedHammer = selectItem;
                    _starNeedHammer.PlayHammerAnim();
                    _isHammering = true;
                    return true;
                }
            }
            else
            {

                ClearHammer();
                return false;
            }
        }

        void ClearHammer()
        {
            if (_starNeedHammer != null)
            {
                _starNeedHammer.ResetHammerAnim();
            }
            _hammer.Show(null);
            _isHammering = false;
            _starNeedHammer = null;
        }

        StarItem _starNeedHammer;
        #endregion


        #region 游戏结束后重开
        /// <summary>
        /// 创建游戏数据
        /// </summary>
        public void CreateStarts()
        {
            // Paused until the board is ready. A resumed save just reactivates its stars and
            // unpauses. A new board instead clears _needHasGameCreateStar and starts the level
            // animation, leaving IsPauseMatch true here.
            IsPauseMatch = true;
            ShowOrHideStar(true);
            ResetData();
            if (ModuleStar.Instance.HasGame && !_needHasGameCreateStar)
            {
                for (int i = 0; i < ListStars.Count; i++)
                {
                    ListStars[i].gameObject.SetActive(true);
                }
                IsPauseMatch = false;

                ModuleStar.Instance.SetScore(ModuleStar.Instance.Score, true);
            }
            else
            {
                _needHasGameCreateStar = false;
                UIGame.Instance.ShowLevelAnim();
            }

        }
        #endregion
        #region 创建星星
        /// <summary>
        /// 创建
        /// </summary>
        public void CreateNewStar()
        {
            // Fills all 100 cells with a random type 0–4, since Range excludes 5. _dicStars must
            // be empty, because Add throws on an existing key.
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    E_StarType starType = (E_StarType)UnityEngine.Random.Range(0, 5);
                    StarItem starItem = ModuleStar.Instance.GetStarItem(starType);
                    starItem.transform.SetParent(CachedStarRootTrans);
                    starItem.Point = i * 10000 + j;
                    ListStars.Add(starItem);
                    _dicStars.Add(starItem.Point, starItem);
                }
            }
            //起始坐标修复
            float waitTimeMax = 0;
            for (int x = 0; x < 10; x++)
            {
                // Within a column each star's Drop delay is the sum of durations returned for the
                // stars at lower y, so a column lands one star after another from y = 0. All
                // columns start together, and the longest column sets waitTimeMax.
                float waitTime = 0;
                for (int y = 0; y < 10; y++)
                {
                    float w = _dicStars[x * 10000 + y].Drop(waitTime);
                    waitTime += w;
                }
                if (waitTimeMax < waitTime)
                {
                    waitTimeMax = waitTime;
                }
            }
            Sequence _mySequence = DOTween.Sequence();
            // Matching resumes 0.3 s after the longest column finishes, while the save below
            // happens at once, before the drop plays out.
            _mySequence.AppendInterval(waitTimeMax + 0.3f);
            _mySequence.AppendCallback( () => {
                IsPauseMatch = false;
                ModuleStar.Instance.SetScore(ModuleStar.Instance.Score, true);
            });
            SaveFile();
        }
        #endregion
        #region 寻找朋友

        /// <summary>
        /// 查找相邻
        /// </summary>
        public void GetFriends(StarItem cat, List<StarItem> listFriends)
        {
            //上下左右的相同元素
            List<StarItem> neighbours = FindOneLength(cat);
            // Depth-first flood fill: FindOneLength already returns only same-type neighbours, and
            // Contains stops revisits. The start star is added when a neighbour reaches back to
            // it: for A with one match B the list becomes [B, A], and with no match it stays
            // unchanged.
            for (int i = 0; i < neighbours.Count; i++)
            {
                if (cat.ItemType == neighbours[i].ItemType && listFriends.Contains(neighbours[i]) == false)
                {
                    listFriends.Add(neighbours[i]);
                    //递归调用
                    GetFriends(neighbours[i], listFriends);
                }
            }
        }

        /// <summary>
        /// 直接朋友
        /// </summary>
        /// <param name="cat"></param>
        /// <returns></returns>
        public List<StarItem> FindOneLength(StarItem cat)
        {
            // Checks left, right, up, down in that order; off-board neighbours and empty cells
            // both come back as null from FindItemByPoint.
            List<StarItem> results = new List<StarItem>(4);
            int point = cat.Point;

            //左
            StarItem star = LeftItem(point);
            if (star != null && star.ItemType == cat.ItemType)
            {
                results.Add(star);
            }
            //右
            star = RightItem(point);
            if (star != null && star.ItemType == cat.ItemType)
            {
                results.Add(star);
            }
            //上
            star = UpItem(point);
            if (star != null && star.ItemType == cat.ItemType)
            {
                results.Add(star);
            }
            star = DownItem(point);
            if (star != null && star.ItemType == cat.ItemType)
            {
                results.Add(star);
            }
            return results;
        }
        #endregion

        #region 移除星星

        /// <summary>
        /// 移除星星 以及修复
        /// </summary>
        public void RemoveSelectedCats(Vector3 touchPos)
        {
            //刷新分数..    
            IsPauseMatch = true;
            // Matching stays paused until RepairColumn's callback; ScoreMgr is reset before the
            // per-star labels are added.
            ScoreMgr.Instance.Reset();
            float waitTimeMax = 0f;
            float waitTimeMin = 0f;
            int lastScore = 0;
            int curScore = 0;
            int scoreDif = 0;
            // ScoreWithStarNumber gives the total for a group of n, so each star's label is the
            // rise from n - 1 to n. The labels add up to curScore, the total for the whole group;
            // an empty Friends leaves curScore at 0.
            for (int i = 0; i < Friends.Count; i++)
            {
         
                curScore = ModuleStar.Instance.ScoreWithStarNumber(i+1);
                scoreDif = curScore - lastScore;
                lastScore = curScore;
                var waitTime = ScoreMgr.Instance.AddScoreLb(scoreDif, Friends[i].transform.position);
                // waitTimeMin is the first label's wait and waitTimeMax the longest; AddScore runs
                // after the first and is passed the span between them.
                if (i == 0)
                {
                    waitTimeMin = waitTime;
                }
                waitTimeMax = Mathf.Max(waitTimeMax, waitTime);
            }
            ScoreMgr.Instance.ShowScoreLb(curScore,touchPos);
            ModuleStar.Instance.AddScoreOnly(curScore);
            Sequence _mySequence = DOTween.Sequence();
            _mySequence.AppendInterval(waitTimeMin);
            _mySequence.AppendCallback(delegate () {
                ModuleStar.Instance.AddScore(waitTimeMax - waitTimeMin, true);
            });       
            UIGame.Instance.ShowMatchTip(SeldeNex.SingletonMono<MatchMgr>.Instance.Friends.Count);
            int showWordTipType = ModuleStar.NeedShowWord(Friends.Count);
            if (showWordTipType > 0)
            {
                UIGame.Instance.ShowWord(showWordTipType);
            }

            //删除
            List<int> removedXs = new List<int>();
            // Each star leaves ListStars and its cell becomes null with the key kept; the distinct
            // columns touched are collected so only they are compacted.
            for (int i = 0; i < Friends.Count; i++)
            {
                StarItem item = Friends[i];
                ListStars.Remove(item);
                int point = item.Point;
                _dicStars[point] = null;
                item.Remove();
                int x = item.Point / 10000;
                if (!removedXs.Contains(x))
                {
                    removedXs.Add(x);
                }
            }
            //修复位置
            float maxTime = 0;
            // All touched columns fall at once; maxTime is the slowest fall plus RepairRow's 0.3
            // s, after which empty columns are closed.
            for (int i = 0; i < removedXs.Count; i++)
            {
                maxTime = Mathf.Max(maxTime, RepairRow(removedXs[i]));
            }

            _mySequence = DOTween.Sequence();
            _mySequence.AppendInterval(maxTime);
            _mySequence.AppendCallback(delegate () {
                // waitTimeMax - maxTime is the part of the score animation still running when
                // columns close; it can be negative.
                RepairColumn(waitTimeMax - maxTime);
            });
            Friends.Clear();
        }

        /// <summary>
        /// 修复行
        /// </summary>
        /// <param name="x"></param>
        public float RepairRow(int x)
        {
            // Compacts column x toward y = 0, keeping order: each star moves down by the number of
            // empty cells below it. E.g. with y = 0 and 1 empty and a star at y = 2, it goes to y
            // = 0, key x * 10000. Only the old cell is cleared here; newPoint goes to RunY.
            float waitTime = 0;
            int emptyCnt = 0;
            for (int y = 0; y < 10; y++)
            {     
                int point = x * 10000 + y;
                if (_dicStars[point] == null)
                {
                    emptyCnt++;
                    continue;
                }
                if (emptyCnt > 0)
                {
                    int chgY = y - emptyCnt;
                    int newPoint = x * 10000 + chgY;
                    StarItem starItem = _dicStars[point];
                    _dicStars[point] = null;
                    float w = starItem.RunY(newPoint);
                    waitTime = Mathf.Max(w, waitTime);
                }
            }
            // Returns the slowest move plus a 0.3 s margin, so a column with no gaps returns 0.3.
            return waitTime + 0.3f;
        }

        public void RepairColumn(float waitTimeBonus)
        {
            // emptyNum counts fully empty columns seen so far, and each later non-empty column
            // moves left by that count. E.g. with column 2 empty, column 3's stars go to x = 2 and
            // column 4's to x = 3.
            float waitTimeMax = 0f;
            int emptyNum = 0;
            for (int x = 0; x < 10; x++)
            {
                bool isAllEmpty = true;
                for(int y = 0; y < 10; y++)
                {
                    int point = x * 10000 + y;
                    if(_dicStars[point] != null)
                    {
                        isAllEmpty = false;
                    }
                }
                if (isAllEmpty)
                {
                    emptyNum += 1;
                }
                else
                {
                    if(emptyNum > 0)
                    {
                        for(int y = 0; y < 10; y++)
                        {
                            int point = x * 10000 + y;
                            StarItem starItem = _dicStars[point];
                            // The old cell is cleared whether or not it held a star; newPoint goes
                            // to RunX.
                            _dicStars[point] = null;
                            if (starItem != null)
                            {
                                int newX = x - emptyNum;
                                int newPoint = newX * 10000 + y;
                                waitTimeMax = Mathf.Max(waitTimeMax,starItem.RunX(newPoint));
                            }
                        }
                    }
                }
            }

            // The score animation time still left after the column moves is handed to BonusScore,
            // which waits out any remainder.
            float bonusWaitTime = waitTimeBonus - waitTimeMax;
            Sequence _mySequence = DOTween.Sequence();
            _mySequence.AppendInterval(waitTimeMax);
            // Runs once every star has stopped. Touch is re-enabled here in both branches, ending
            // the block set by ShowHammer.
            _mySequence.AppendCallback(delegate() {
                if (DoGameOver())
                {
                    StartCoroutine(BonusScore(bonusWaitTime));
                    ClearFile(true);
                }else
                {
                    SaveFile();
                    IsPauseMatch = false;
                }
                TouchMgr.IsCanTouch = true;
            });
        }

        #endregion
        /// <summary>
        /// 判断游戏结束
        /// </summary>
        /// <returns></returns>
        private bool DoGameOver()
        {
            // True only when no star has a same-type neighbour, so an empty board also counts as
            // over. It sets IsGameOver as a side effect, which blocks touch, hints and items.
            for (int i = 0; i < ListStars.Count; i++)
            {
                if (FindOneLength(ListStars[i]).Count > 0)
                {
                    return false;
                }
            }
            IsGameOver = true;
            return true;
        }

        IEnumerator BonusScore(float waitTime)
        {
            // Level-end sequence. The board blinks over five 0.2 s steps (hidden, shown, hidden,
            // shown, hidden) and is then shown. Each remaining star is then popped in turn,
            // pausing 0.3 s while the bonus is non-zero.
            IsPauseMatch = true;
            int leftCnt = ListStars.Count;
            // Called with 0 before any pop and with i + 1 after each pop; the last value is the
            // bonus that gets added.
            int score = ModuleStar.Instance.BonusScoreWithRetain(0);           
            UIGame.Instance.ShowBonusTip(leftCnt,score, false);
            var goRoot = CachedStarRootTrans.gameObject;
            for(int i = 0; i < 5; i++)
            {
                goRoot.SetActive(i % 2 == 0 ? false : true);
                yield return new WaitForSeconds(0.2f);
                // waitTime counts down by each pause taken, so only the leftover score-animation
                // time is waited for below.
                waitTime -= 0.2f;
            }
            goRoot.SetActive(true);
            for (int i = 0; i < ListStars.Count; i++)
            {
                score = ModuleStar.Instance.BonusScoreWithRetain(i + 1);
                ListStars[i].Remove();
                SoundMgr.PlaySoundByID(SoundDefine.Star_PopStar);
                UIGame.Instance.ShowBonusTip(leftCnt, score, true);
                if(score!= 0)
                {
                    yield return new WaitForSeconds(0.3f);
                    waitTime -= 0.3f;
                }
            }
   
            if(score > 0)
            {
                ModuleStar.Instance.AddScoreOnly(score);
            }
            // Both collections are emptied, keys included, and the next board rebuilds all 100
            // keys.
            ListStars.Clear();
            _dicStars.Clear();
            if (waitTime > 0)
            {
                yield return new WaitForSeconds(waitTime);
            }

            // With a bonus the tip moves off and 2 s pass; without one the tip is hidden after 1
            // s.
            if (score > 0)
            {
                UIGame.Instance.MoveBonusTip();
                yield return new WaitForSeconds(2);
            }else
            {
                yield return new WaitForSeconds(1);
                UIGame.Instance.UnShowBonusTip();
            }
     
            // The level is passed once Score has reached TargetScore; ShowJiaYou decides whether
            // the Star_JiaYou UI opens instead of calling NextLevel directly.
            if(ModuleStar.Instance.Score >= ModuleStar.Instance.TargetScore)
            {
                yield return new WaitForSeconds(1);
                if (ModuleStar.ShowJiaYou(ModuleStar.Instance.Level))
                {
                    UIMgr.Instance.ShowUI(E_UIType.Star_JiaYou);
                }
                else
                {
                    NextLevel();
                }               
            }
            else
            {
                UIMgr.Instance.ShowUI(E_UIType.Star_Fail);
            }
        }



        public void NextLevel()
        {
            // Records the pass, makes the current score the new level's starting score and raises
            // Level; CreateStarts then builds the board.
            SDKConroller.Instance.RecordEventCnt(DefineSdkEvent.PassLevel_PopStar);
            ModuleStar.Instance.LevelBeginScore = ModuleStar.Instance.Score;
            ModuleStar.Instance.Level++;
            CreateStarts();
        }

        /// <summary>
        /// 更新坐标
        /// </summary>
        public void UpdatePoint(StarItem cat)
        {
            // Writes the star under its current Point, overwriting whatever that cell held.
            _dicStars[cat.Point] = cat;
        }

        /// <summary>
        /// 交换
        /// </summary>
        public void Selected()
        {
            for (int i = 0; i < Friends.Count; i++)
            {
                Friends[i].Swap();
            }
        }

        #region 工具方法
        /// <summary>
        /// 计算左边点
        /// </summary>
        /// <returns></returns>
        int LeftPoint(int x,int y)
        {
            // Neighbour keys are -1 off the board; for 30007 the left key is 20007, right 40007,
            // up 30008 and down 30006.
            if (x - 1 < 0) { return -1; }
            return (x - 1) * 10000 + y;
        }
        /// <summary>
        /// 右边的点
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        int RightPoint(int x, int y)
        {
            if (x + 1 >= 10) { return -1; }
            return (x + 1) * 10000 + y;
        }
        /// <summary>
        /// 上边的点
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        int UpPoint(int x, int y)
        {
            if (y + 1 >= 10) { return -1; }
            return x * 10000 + y + 1;
        }
        /// <summary>
        /// 下边的点
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        int DownPoint(int x, int y)
        {
            if (y - 1 < 0) { return -1; }
            return x * 10000 + y - 1;
        }
        StarItem FindItemByPoint(int point)
        {
            // A -1 key means off-board and gives null without a lookup; a key missing from
            // _dicStars is logged and also gives null.
            if (point < 0) { return null; }
            StarItem item = null;
            if (!_dicStars.TryGetValue(point, out item))
            {
                DebugUtil.Error("没有找到point, point = " + point, true); 
            }
            return item;
        }

        /// <summary>
        /// 找左边的cat
        /// </summary>
        /// <returns></returns>
        StarItem LeftItem(int point)
        {
            // Splits the key back into x and y: 30007 gives x 3, y 7.
            int x = point / 10000;
            int y = point % 10000;
            int findPoint = LeftPoint(x, y);
            return FindItemByPoint(findPoint);
        }
        /// <summary>
        /// 找右边的cat
        /// </summary>
        /// <returns></returns>
        StarItem RightItem(int point)
        {
            int x = point / 10000;
            int y = point % 10000;
            int findPoint = RightPoint(x, y);
            return FindItemByPoint(findPoint);
        }
        /// <summary>
        /// 找上边的cat
        /// </summary>
        /// <returns></returns>
        StarItem UpItem(int point)
        {
            int x = point / 10000;
            int y = point % 10000;
            int findPoint = UpPoint(x, y);
            return FindItemByPoint(findPoint);
        }
        /// <summary>
        /// 找下边的cat
        /// </summary>
        /// <returns></returns>
        StarItem DownItem(int point)
        {
            int x = point / 10000;
            int y = point % 10000;
            int findPoint = DownPoint(x, y);
            return FindItemByPoint(findPoint);
        }
        #endregion
    }
}
