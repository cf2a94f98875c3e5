/*
 * One board cell: a sprite whose grid cell is packed into a single int, with its position and hit
 * rectangle derived from that int. It also plays the cell's tweens: falling, sliding, dropping in,
 * selection hops, and looping hint or color-change pulses. Init must run before Point is first
 * set, because Init creates the sprite and resets the rectangle that SetPosition later moves.
 * After a move finishes, the cell reports its new point to MatchMgr, which owns the grid and the
 * group of matching neighbours.
 */
using UnityEngine;
using DG.Tweening;

namespace MiniGamesStar
{
    public class StarItem : MonoBehaviour
    {
        int _pointX, _pointY;
        int _point;
        public int PointX
        {
            get { return _pointX; }
        }

        public int PointY
        {
            get { return _pointY; }
        }

        /// <summary>
        /// Encoded as x * 10000 + y. For example, 30005 gives column 3 and row 5, which places the
        /// cell center at (252, 396). Every set repositions the transform and the hit rectangle.
        /// </summary>
        public int Point
        {
            set
            {
                _point = value;
                _pointX = _point / 10000;
                _pointY = _point % 10000;
                SetPosition();
            }
            get { return _point; }
        }

        public E_StarType ItemType { get; set; }
        GameObject _goWgBorder;   //选中的颜色背景图片

        Sequence _tweenHint;
        Sequence _tweenChangeColor;
        SpriteRenderer _sprite;

        public void Init()
        {
            gameObject.layer = LayerMask.NameToLayer("Game");
            _sprite = gameObject.AddComponent<SpriteRenderer>();
            _sprite.sortingOrder = 1;

            _rect = new Rect(0, 0, _width, _width);
        }

        public void SetSprite(Sprite sprite)
        {
            _sprite.sprite = sprite;
        }

        const float _width = 72;
        const float _widthHalf = 36;
        void SetPosition()
        {
            transform.localPosition = new Vector2(_pointX * _width + _widthHalf, _pointY * _width + _widthHalf);
            // The rectangle uses the world position, while the placement above is local. It is a
            // 72-unit square centered on the cell and is only refreshed when Point is set.
            _rect.x = transform.position.x - _widthHalf;
            _rect.y = transform.position.y - _widthHalf;
        }

        Rect _rect;
        /// <summary>
        /// On a hit, rebuilds MatchMgr.Friends as this star's group. In touch-twice mode it also
        /// marks that group as selected right away.
        /// </summary>
        public bool TouchOn(Vector3 pos)
        {
            var ret = _rect.Contains(pos);

            if (ret)
            {
                MatchMgr.Instance.Friends.Clear();
                MatchMgr.Instance.GetFriends(this, MatchMgr.Instance.Friends);
                if (ModuleStar.Instance.IsTouchTwiceMode)
                {
                    MatchMgr.Instance.Selected();
                }

            }
            return ret;
        }

        /// <summary>
        /// A pure hit test that leaves the friend list alone.
        /// </summary>
        public bool IsTouchOn(Vector3 pos)
        {
            var ret = _rect.Contains(pos);
            return ret;
        }

        void OnDrawGizmos()
        {
            Gizmos.DrawLine(new Vector3(_rect.x, _rect.y, 0), new Vector3(_rect.x + _rect.width, _rect.y, 0));
            Gizmos.DrawLine(new Vector3(_rect.x, _rect.y, 0), new Vector3(_rect.x, _rect.y + _rect.width, 0));
            Gizmos.DrawLine(new Vector3(_rect.x + _rect.width, _rect.y, 0), new Vector3(_rect.x + _rect.width, _rect.y + _rect.width, 0));
            Gizmos.DrawLine(new Vector3(_rect.x, _rect.y + _rect.width, 0), new Vector3(_rect.x + _rect.width, _rect.y + _rect.width, 0));
        }


        float _moveTimePerCell = 0.05f;
        /// <summary>
        /// First lifts the star 36 units, to the top edge of its current cell, for 0.1 s. It then
        /// moves to the target at 0.05 s per row. Going from row 5 to row 2 takes 0.15 s, and that
        /// value is what is returned, without the lift time. Point and MatchMgr are updated only in
        /// the final callback.
        /// </summary>
        public float RunY(int p)
        {
            int tx = p / 10000;
            int ty = p % 10000;

            float tTime = Mathf.Abs(ty - this._pointY) * _moveTimePerCell;

            var tPos = GetPosition(tx, ty);
            var tOutPos = (this._pointY + 1) * _width;

            Sequence sequence = DOTween.Sequence();
            sequence
                .Append(transform.DOLocalMoveY(tOutPos, 0.1f))
                .Append(transform.DOLocalMove(tPos, tTime))
                .AppendCallback(() =>
                {
                    Point = p;
                    MatchMgr.Instance.UpdatePoint(this);
                    GameMgrStar.Instance.PlayFallAudio();
                });

            return tTime;

        }

        private Vector2 GetPosition(int x, int y)
        {
            return new Vector2(x * _width + _widthHalf, y * _width + _widthHalf);
        }

        /// <summary>
        /// A horizontal slide at 0.05 s per column, with no lift. Point is committed when the slide
        /// completes.
        /// </summary>
        public float RunX(int p)
        {
            int tx = p / 10000;
            int ty = p % 10000;

            float tTime = Mathf.Abs(tx - _pointX) * _moveTimePerCell;

            var tPos = GetPosition(tx, ty);

            Sequence sequence = DOTween.Sequence();
            sequence.Append(transform.DOLocalMove(tPos, tTime))
                .AppendCallback(() =>
                {
                    Point = p;
                    MatchMgr.Instance.UpdatePoint(this);
                    GameMgrStar.Instance.PlayFallAudio();
                });

            return tTime;
        }

        //落下，有个延迟
        public float Drop(float delay)
        {
            // Starts 1280 units above the cell. It waits delay plus a random 0–0.2 s, then falls
            // linearly for 0.3 s. The return value is only that random extra wait.
            var tTargetPos = transform.localPosition;
            transform.localPosition = new Vector3(tTargetPos.x, tTargetPos.y + 1280, tTargetPos.z);

            float t = Random.Range(0, 0.2f);
            Sequence seq = DOTween.Sequence();
            seq
                .AppendInterval(t + delay)
                .Append(transform.DOLocalMove(tTargetPos, 0.3f).SetEase(Ease.Linear))
                .AppendCallback(SetPosition);

            return t;
        }

        /// <summary>
        /// Point, and so the hit rectangle, keeps the old cell until the 0.3 s move ends.
        /// </summary>
        public void MoveToPos(int targetPoint, Vector3 targetPos)
        {
            transform.DOLocalMove(targetPos, 0.3f)
                .OnComplete(() =>
                {
                    Point = targetPoint;
                });
        }

        //存储状态是否放大
        bool isDefault = true;
        private const float OffsetY = 12.8f;
        /// <summary>
        /// Toggles selection. The first call shows the border, raises the sort order and hops 22
        /// units up for 0.12 s, then returns for 0.18 s to the position captured when the sequence
        /// was built. After that the sort order drops back. The next call only hides the border.
        /// </summary>
        public void Swap()
        {
            if (isDefault)
            {
                ShowBg(true);
                Vector3 tTarPos = transform.localPosition + Vector3.up * 22f;
                SetSortOrderOver();
                DOTween.Sequence().Append(transform.DOLocalMove(tTarPos, 0.12f))
                .Append(transform.DOLocalMove(transform.localPosition, 0.18f))
                .AppendCallback(ResetSortOrder);
            }
            else
            {
                ShowBg(false);
            }

            isDefault = !isDefault;
        }

        public void ClearSelectState()
        {
            ResetSortOrder();
            ShowBg(false);
            isDefault = true;
        }

        /// <summary>
        /// Borders are borrowed from ModuleStar on first show and handed back on hide. The
        /// reference is always cleared, so the next show borrows a fresh one.
        /// </summary>
        void ShowBg(bool show)
        {
            if (show)
            {

                if (_goWgBorder == null)
                {
                    _goWgBorder = ModuleStar.Instance.GetWhiteSelectedBorder();
                    _goWgBorder.transform.SetParent(transform);
                    _goWgBorder.transform.localPosition = Vector3.zero;
                    _goWgBorder.transform.localScale = 1.02f * Vector3.one;
                }

                _goWgBorder.SetActive(true);
            }
            else
            {
                if (_goWgBorder != null)
                {
                    ModuleStar.Instance.RemoveWhiteSelectedBorder(_goWgBorder);
                }
                _goWgBorder = null;
            }

        }

        /// <summary>
        /// Sorting order 4 puts the star above ordinary stars (1) and above the hammer border (2).
        /// </summary>
        void SetSortOrderOver()
        {
            _sprite.sortingOrder = 4;
        }

        void ResetSortOrder()
        {
            _sprite.sortingOrder = 1;
        }

        /// <summary>
        /// 移除星星
        /// </summary>
        public void Remove()
        {
            ModuleStar.Instance.RemoveCat(this);
            ParticleMgr.Instance.AddParticle(transform.position, ItemType);
        }

        /// <summary>
        /// 显示提示
        /// </summary>
        public void ShowHint(bool isShow)
        {
            if (isShow)
            {
                // Built once and kept alive (auto-kill off), so later calls only resume it. It
                // yoyos forever between the current scale and 0.8 every 0.4 s.
                if (_tweenHint == null)
                    _tweenHint = DOTween.Sequence()
                        .Append(transform.DOScale(0.8f, 0.4f).SetEase(Ease.Linear))
                        .SetAutoKill(false)
                        .SetLoops(-1, LoopType.Yoyo);

                // Resetting the scale before Play keeps the pulse range between 1 and 0.8.
                transform.localScale = Vector3.one;
                _tweenHint.Play();
            }
            else
            {
                if (_tweenHint != null)
                    _tweenHint.Pause();

                transform.localScale = Vector3.one;
            }
        }

        public void PlayChangeColorAnim()
        {
            if (_tweenChangeColor == null)
                _tweenChangeColor = DOTween.Sequence()
                    .Append(transform.DOScale(0.8f, 0.4f).SetEase(Ease.Linear))
                    .SetAutoKill(false)
                    .SetLoops(-1, LoopType.Yoyo);

            _tweenChangeColor.Play();
        }

        public void ResetChangeColorAnim()
        {
            if (_tweenChangeColor != null)
                _tweenChangeColor.Pause();

            transform.localScale = Vector3.one;
        }

        public void PlayHammerAnim()
        {
            ShowBg(true);
            if (_goWgBorder != null)
            {
                // Sorting order 2 lifts the border above ordinary stars but keeps it under this
                // star, which SetSortOrderOver raises to 4.
                _goWgBorder.GetComponent<SpriteRenderer>().sortingOrder = 2;
            }
            transform.localScale = Vector3.one * 1.1f;
            SetSortOrderOver();
        }

        public void ResetHammerAnim()
        {
            if (_goWgBorder != null)
            {
                // Puts the border's order back to 0 before it is returned to the pool.
                _goWgBorder.GetComponent<SpriteRenderer>().sortingOrder = 0;
            }
            ShowBg(false);
            transform.localScale = Vector3.one;
            ResetSortOrder();
        }

    }
}
