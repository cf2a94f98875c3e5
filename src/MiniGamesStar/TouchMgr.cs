/*
 * Turns each frame's left-click into game actions. The mouse is converted to world space through
 * the camera found in Init, so Init must run before OnUpdate. A click is routed by mode in this
 * order: color-change menu, hammer, first tap in touch-twice mode, and otherwise confirm or
 * reselect. State is shared through MatchMgr.Friends (the current group), the private isSelected
 * flag, and the static IsCanTouch, which blocks all clicks once a removal starts until Reset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MiniGamesStar
{
    public class TouchMgr
    {
        private Camera _camera;


        public TouchMgr() { }

        public static TouchMgr Instance { get; set; }

        public void Init()
        {
            Instance = this;
            _camera = GameObject.Find("GameCamera").GetComponent<Camera>();
        }

        public static bool IsCanTouch = true;
        private bool isSelected = false;

        public void Reset()
        {
            ClearSelectTwoMode();
            isSelected = false;
            IsCanTouch = true;


        }

        /// <summary>
        /// Clears each grouped star's highlight before emptying the list, so no borrowed border
        /// stays on screen.
        /// </summary>
        public void ClearSelectTwoMode()
        {
            isSelected = false;
            var tMatchMgr = MatchMgr.Instance;
            List<StarItem> selected = tMatchMgr.Friends;
            if (selected.Count > 0)
            {
                for (int j = 0; j < selected.Count; j++)
                {
                    selected[j].ClearSelectState();
                }
                tMatchMgr.Friends.Clear();
            }
        }

        public void OnUpdate()
        {
            var tPosMouse = _camera.ScreenToWorldPoint(Input.mousePosition);


            if (IsCanTouch && Input.GetMouseButtonDown(0))
            {
                MatchMgr.Instance.ClearHint();

                // While recoloring, a menu hit of 10 closes the menu with no change. Any other
                // non-negative index is cast to E_StarType and applied. A miss on the menu instead
                // reopens it over whichever star was tapped.
                if (MatchMgr.Instance.IsChangingColor)
                {
                    bool tFinished = false;
                    int index = MatchMgr.Instance.IsTouchOnChangeColorMenu(tPosMouse);
                    if (index == 10 || index >= 0)
                    {
                        if (index != 10)
                        {
                            MatchMgr.Instance.ChangeStarColor((E_StarType)index);
                        }
                        MatchMgr.Instance.ShowChangeColor(false, null);
                        UIGame.Instance.StopChangeColorAnim();
                        tFinished = true;
                    }

                    if (!tFinished)
                    {
                        //判断有没有点到星星，点到要弹出菜单
                        var tStar = IsTouchOnStar(tPosMouse);
                        if (tStar != null)
                        {
                            MatchMgr.Instance.ShowChangeColor(true, tStar);
                        }
                    }

                }
                else if (MatchMgr.Instance.IsHammering)
                {
                    var tStar = IsTouchOnStar(tPosMouse);
                    if (tStar != null)
                    {
                        MatchMgr.Instance.ShowHammer(true, tStar);
                    }
                }

                else if (!isSelected && ModuleStar.Instance.IsTouchTwiceMode)
                {
                    TouchOnStar(tPosMouse);
                    if (MatchMgr.Instance.Friends.Count > 0)
                    {
                        UIGame.Instance.ShowMatchTip(MatchMgr.Instance.Friends.Count);
                        SeldeNex.SoundMgr.PlaySoundByID(SoundDefine.Star_Select);
                    }

                }

                else
                {

                    // Reached in single-tap mode, or on the second tap in touch-twice mode. In
                    // single-tap mode the group is rebuilt from this tap first, so a tap on a star
                    // selects its group and removes it at once.
                    bool tHaveTouch = false; ;
                    if (!ModuleStar.Instance.IsTouchTwiceMode)
                    {
                        TouchOnStar(tPosMouse);
                    }

                    Vector3 targetPos = Vector3.zero;
                    for (int i = 0; i < MatchMgr.Instance.Friends.Count; i++)
                    {
                        if (MatchMgr.Instance.Friends[i].IsTouchOn(tPosMouse))
                        {
                            targetPos = MatchMgr.Instance.Friends[i].transform.position;
                            tHaveTouch = true;
                            break;
                        }
                    }
                    // In touch-twice mode, isSelected is reset here so that, if this tap misses
                    // the group, the block below can start a new selection.
                    if (ModuleStar.Instance.IsTouchTwiceMode)
                    {
                        MatchMgr.Instance.Selected();
                        isSelected = false;
                    }

                    if (tHaveTouch)
                    {
                        IsCanTouch = false;
                        // Input stays blocked from here until Reset sets IsCanTouch back to true.
                        MatchMgr.Instance.RemoveSelectedCats(targetPos);
                    }
                    else
                    {
                        //如果点到了空白处，则清楚记录的发光星星 
                        TouchOnStar(tPosMouse);
                        if (isSelected)
                        {
                            if (MatchMgr.Instance.Friends.Count > 0)
                            {
                                UIGame.Instance.ShowMatchTip(MatchMgr.Instance.Friends.Count);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Takes the first active star under the point. That star's TouchOn rebuilds
        /// MatchMgr.Friends as a side effect. A miss leaves isSelected as it was.
        /// </summary>
        void TouchOnStar(Vector3 position)
        {
            StarItem tStar = null;
            for (int i = 0; i < MatchMgr.Instance.ListStars.Count; i++)
            {
                if (MatchMgr.Instance.ListStars[i].gameObject.activeSelf && MatchMgr.Instance.ListStars[i].TouchOn(position))
                {
                    tStar = MatchMgr.Instance.ListStars[i];
                    break;
                }
            }
            if (tStar)
            {
                isSelected = true;
            }

        }

        /// <summary>
        /// Same search as TouchOnStar, but with no side effects on the friend list or isSelected.
        /// </summary>
        StarItem IsTouchOnStar(Vector3 position)
        {
            StarItem tStar = null;
            for (int i = 0; i < MatchMgr.Instance.ListStars.Count; i++)
            {
                if (MatchMgr.Instance.ListStars[i].gameObject.activeSelf && MatchMgr.Instance.ListStars[i].IsTouchOn(position))
                {
                    tStar = MatchMgr.Instance.ListStars[i];
                    break;
                }
            }
            return tStar;
        }

    }
}
