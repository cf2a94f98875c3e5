/*
 * Shows floating score labels built from a TextMesh prefab and recycles them through one pool.
 * Init takes the prefab and the fly-to point; Reset restarts the per-round stagger delay and
 * sorting order. GetText prepares a label with full alpha, unit scale and a rising sorting order.
 * ShowScoreLb plays a rise and fade in place, while AddScoreLb sends labels to the end point one
 * after another and reports when each arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace MiniGamesStar
{
    public class ScoreMgr
    {
        public static ScoreMgr Instance { get; set; }
        private Queue<TextMesh> _pools = new Queue<TextMesh>(40);
        private GameObject _scoreLb;

        private Vector2 _endPoint;
        /// <summary>
        /// Incremented per label so later labels draw above earlier ones; Reset restarts it at 12.
        /// </summary>
        private int _sortLayerIndex;
        /// <summary>
        /// Grows by 0.1 s for each AddScoreLb call until Reset, staggering the flights.
        /// </summary>
        private float timeOffset;

        public void Init()
        {
            Instance = this;
            _scoreLb = GameMgrStar.Instance.ScorePreb;
            _endPoint = (Vector2)MatchMgr.FlyScoreEndPoint;
        }

        public void Reset()
        {
            timeOffset = 0f;
            _sortLayerIndex = 12;
        }

        public void ResetVal()
        {
            if (_pools != null)
            {
                _pools.Clear();
                _pools = null;
            }
            _scoreLb = null;
        }

        private TextMesh GetText(int score, Vector2 pos)
        {
            TextMesh text = null;
            if (_pools.Count > 0)
            {
                text = _pools.Dequeue();
                // New labels are instantiated at pos; pooled ones must be moved there.
                text.transform.position = pos;
            }
            else
            {
                GameObject obj = GameObject.Instantiate(_scoreLb, pos, Quaternion.identity);
                text = obj.GetComponent<TextMesh>();
            }
            Color colorTmp = text.color;
            colorTmp.a = 1f;
            text.color = colorTmp;
            text.transform.localScale = Vector3.one;
            text.text = score.ToString();
            MeshRenderer renderer = text.GetComponent<MeshRenderer>();
            renderer.sortingOrder = _sortLayerIndex++;
            text.gameObject.SetActive(true);
            return text;
        }
        /// <summary>
        /// 显示静态分数
        /// </summary>
        public void ShowScoreLb(int score, Vector2 pos)
        {
            TextMesh text = GetText(score, pos);
            text.transform.localScale = Vector3.one * 2f;
            var color = text.color;
            color.a = 0f;
            text.color = color;
            float moveY = text.transform.position.y + 216f;
            // Scaling to 1.3 starts after 0.3 s, while the rise of 216 units starts at once; the
            // alpha goes 0 to 1 and back over 1 s each way, so the label is pooled after 2 s.
            DOTween.Sequence().AppendInterval(0.3f)
                .Append(text.transform.DOScale(1.3f, 1f))
                .Insert(0f, text.transform.DOMoveY(moveY, 1f))
                .Insert(0f, DOTween.ToAlpha(() => color, x => text.color = x, 1f, 1f).SetLoops(2, LoopType.Yoyo))
                .AppendCallback(() => { text.gameObject.SetActive(false); _pools.Enqueue(text); });
        }
        /// <summary>
        /// 加分数
        /// </summary>
        public float AddScoreLb(int score, Vector2 pos)
        {
            TextMesh text = GetText(score, pos);
            timeOffset += 0.1f;
            // After Reset, three calls wait 0.1, 0.2 and 0.3 s before flying; the shrink to 0.65
            // starts at once because it is inserted at time 0.
            DOTween.Sequence().AppendInterval(timeOffset)
                .Append(text.transform.DOMove(_endPoint, 1f))
                .Insert(0f, text.transform.DOScale(0.65f, 1f))
                .AppendCallback(() => { text.gameObject.SetActive(false); _pools.Enqueue(text); });
            //直接调用避免中断
            DOTween.Sequence().AppendInterval(timeOffset).AppendCallback(() => 
                                                            SeldeNex.SoundMgr.PlaySoundByID(SoundDefine.Star_PopStar));
            // Time until this label reaches the end point, e.g. 1.2 s for the second call after
            // Reset.
            return timeOffset + 1f;
        }
    }
}
