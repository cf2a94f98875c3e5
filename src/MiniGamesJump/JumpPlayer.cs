/*
 * Drives the jumping piece: holding squashes it, releasing launches its parent along the current
 * axis with a flip, and a downward raycast judges the landing. Awake caches the child effects, the
 * rigidbody and the start position, and Init returns the piece to that start state each round.
 * DoDunXia runs each frame while charging. DoJump then starts the tweens and hands control to
 * CheckStatus when the squash sequence ends. CheckStatus reports success or game over through
 * GameMgr, and OnCollisionEnter also ends the game when the piece touches the ground.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using SeldeNex;

namespace MiniGamesJump
{
    public class JumpPlayer : MonoBehaviour
    {
        /// <summary>
        /// Parent transform that the jump tweens move and rotate; the piece itself only squashes
        /// and stretches beneath it.
        /// </summary>
        private Transform _transParent;

        public Transform TransParent
        {
            get { return _transParent; }
        }

        public Transform TrailTarget { get; private set; }

        private Rigidbody _rigidBody;
        /// <summary>
        /// Distance per second of charge. DoJump moves the parent elapse * Factor along the jump
        /// axis, so 0.5 s at 10 gives 5 units.
        /// </summary>
        public float Factor = 10;
        private GameObject _particleJump;
        private ParticleSystem _particleArrive;
        private GameObject _particlePiano;
        private Transform _transArriveCenter;
        private MaterialPropertyBlock _propertyBlockArriveCenter;
        private int _colorID;
        private Renderer _renderArriveCenterTip;
        /// <summary>
        /// Local position captured in Awake and restored by Init.
        /// </summary>
        private Vector3 _posOri;
        private int _layerMask;
        private Sequence _sequenceArriveCenter;
        private bool _hasPlayMusic;

        void Awake()
        {
            _posOri = transform.localPosition;
            _layerMask = LayerMask.GetMask("Default");
            // Inverted so the landing raycast tests every layer except Default.
            _layerMask = ~_layerMask;
            _propertyBlockArriveCenter = new MaterialPropertyBlock();
            _colorID = Shader.PropertyToID("_Color");
            _transArriveCenter = transform.Find("AnimArriveCenter");
            _renderArriveCenterTip = _transArriveCenter.GetComponent<Renderer>();
            // Reads the renderer's current property block, so later SetColor calls start from its
            // existing values.
            _renderArriveCenterTip.GetPropertyBlock(_propertyBlockArriveCenter);
            TrailTarget = transform.Find("TrailTarget");
            _rigidBody = GetComponent<Rigidbody>();
            // Puts the center of mass at the body's local origin instead of the one computed from
            // its colliders.
            _rigidBody.centerOfMass = Vector3.zero;
            _transParent = transform.parent;
            _particleJump = transform.Find("ParticleReadyJump").gameObject;
            _particleArrive = transform.Find("ParticleArrive").GetComponent<ParticleSystem>();
            _particlePiano = transform.Find("ParticlePiano").gameObject;
        }

        public void Init()
        {
            // Kinematic with gravity off, so physics leaves the piece alone until CheckStatus
            // turns gravity on after a jump.
            _rigidBody.isKinematic = true;
            UseGravity(false);
            _rigidBody.velocity = Vector3.zero;
            _rigidBody.angularVelocity = Vector3.zero;
            transform.localPosition = _posOri;
            transform.eulerAngles = Vector3.zero;
            _transArriveCenter.gameObject.SetActive(false);
            ShowJumpParticle(false);
            ShowArriveParticle(false);
            ShowPianoParticle(false);
        }

        public void ShowArriveAtCenterAnim(bool isShow)
        {
            if (isShow)
            {
                // The ring restarts small, just above the top face and rotated flat, before it
                // grows.
                _transArriveCenter.localScale = 0.2f * Vector3.one;
                _transArriveCenter.localPosition = 0.01f * Vector3.up;
                _transArriveCenter.localEulerAngles = 90 * Vector3.right;
                _transArriveCenter.gameObject.SetActive(true);

                Color color = Color.white;
                _propertyBlockArriveCenter.SetColor("_Color", color);

                // Killing a running ring sequence lets a quick second landing restart the effect,
                // so two tweens never drive the same transform.
                if (_sequenceArriveCenter != null)
                {
                    _sequenceArriveCenter.Kill();
                }

                // Over 0.5 s the ring scales to 1.4 while its alpha eases from 1 to 0.2 through
                // the property block. It then hides itself and clears the handle.
                _sequenceArriveCenter = DOTween.Sequence()
                    .Append(_transArriveCenter.DOScale(1.4f, 0.5f).SetEase(Ease.Linear))
                    .Insert(0,
                        DOTween.ToAlpha(() => color,
                                (newcolor) =>
                                {
                                    _propertyBlockArriveCenter.SetColor(_colorID, newcolor);
                                    _renderArriveCenterTip.SetPropertyBlock(_propertyBlockArriveCenter);
                                }, 0.2f, 0.5f)
                            .SetEase(Ease.InQuad))
                    .OnComplete(() =>
                    {
                        _transArriveCenter.gameObject.SetActive(false);
                        _sequenceArriveCenter = null;
                    });
            }
            else
            {
                _transArriveCenter.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Gravity and kinematic are always opposite: with gravity on the rigidbody falls freely,
        /// and with it off only transforms move it.
        /// </summary>
        public void UseGravity(bool isUseGravity)
        {
            _rigidBody.useGravity = isUseGravity;
            _rigidBody.isKinematic = !isUseGravity;
        }

        public void ShowJumpParticle(bool isShow)
        {
            if (_particleJump != null)
            {
                _particleJump.SetActive(isShow);
            }
        }

        public void ShowPianoParticle(bool isShow)
        {
            if (_particlePiano != null)
            {
                _particlePiano.SetActive(isShow);
            }
        }

        public void ShowArriveParticle(bool isShow)
        {
            if (_particleArrive != null)
            {
                _particleArrive.gameObject.SetActive(isShow);
                if (isShow)
                {
                    // Play(false) restarts only this particle system, not its children.
                    _particleArrive.Play(false);
                }
            }
        }

        /// <summary>
        /// return false 表示当前扭到底了
        /// </summary>
        public bool DoDunXia()
        {
            if (!_hasPlayMusic)
            {
                _hasPlayMusic = true;
            }

            // Each call squashes y by 0.3 per second down to 0.5 and widens x and z by 0.3 per
            // second up to 1.5. At 60 fps y drops by 0.005 per frame, so going from 1 to 0.5 takes
            // about 1.7 s. A call that starts at 0.5 or below returns false and changes nothing.
            if (transform.localScale.y <= 0.5f)
            {
                return false;
            }

            var localScale = transform.localScale;
            var scaleY = localScale.y;

            scaleY += -0.3f * Time.deltaTime;

            localScale.y = Mathf.Max(scaleY, 0.5f);
            var scaleXZ = localScale.x;
            scaleXZ += 0.3f * Time.deltaTime;
            localScale.x = Mathf.Min(scaleXZ, 1.5f);
            localScale.z = localScale.x;
            transform.localScale = localScale;


            return true;
        }

        /// <summary>
        /// The animation always lasts 0.4 s regardless of charge. The return value is the distance
        /// covered on the jump axis, elapse * Factor.
        /// </summary>
        public float DoJump(float elapse)
        {
            _hasPlayMusic = false;
            SoundMgr.StopBackgroundMusic();
            ShowPianoParticle(false);

            float retDis;
            var animTime = 0.4f;
            var halfTime = animTime * 0.5f;
            var quarterTime = animTime * 0.25f;
            var posEnd = GameMgr.Instance.NextStagePos;
            var isxDir = GameMgr.Instance.IsXDirection;
            // Only the jump axis uses the charge. The other axis is tweened straight to
            // NextStagePos, which lines the piece up with the next stage.
            float parentEnd = isxDir ? _transParent.localPosition.x + elapse * Factor : _transParent.localPosition.z + elapse * Factor;
            retDis = elapse * Factor;
            // The parent rises to height 1.45 in the first half and falls to 0.66 in the second.
            // Meanwhile two 180-degree half turns add up to a full flip about the axis across the
            // jump direction.
            Sequence sequence = DOTween.Sequence()
                .Append(isxDir ? _transParent.DOLocalMoveX(parentEnd, animTime).SetEase(Ease.Linear) : _transParent.DOLocalMoveZ(parentEnd, animTime).SetEase(Ease.Linear))
                .Insert(0, isxDir ? _transParent.DOLocalMoveZ(posEnd.z, animTime) : _transParent.DOLocalMoveX(posEnd.x, animTime))
                .Insert(0, _transParent.DOLocalMoveY(1.45f, halfTime).SetEase(Ease.OutQuad))
                .Insert(halfTime, _transParent.DOLocalMoveY(0.66f, halfTime).SetEase(Ease.InQuad))
                .Insert(0, isxDir ? _transParent.DOLocalRotate(new Vector3(0, 0, -180), halfTime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear) : _transParent.DOLocalRotate(new Vector3(180, 0, 0), halfTime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear))
                .Insert(halfTime, isxDir ? _transParent.DOLocalRotate(new Vector3(0, 0, -180), halfTime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear) : _transParent.DOLocalRotate(new Vector3(180, 0, 0), halfTime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));

            // The squash-and-stretch sequence also totals 0.4 s (0.1 + 0.1 + 0.2), so its
            // OnComplete starts the landing check just as the parent tween ends.
            DOTween.Sequence().Append(transform.DOScale(new Vector3(0.8f, 1.2f, 0.8f), quarterTime))
                .Append(transform.DOScale(new Vector3(1.3f, 0.85f, 1.3f), quarterTime))
                .Append(transform.DOScale(Vector3.one, halfTime))
                .OnComplete(CheckStatus);

            return retDis;
        }

        /// <summary>
        /// Snaps the parent to rest height 0.66 and the piece to its rest offset, scale and
        /// rotation, then turns gravity on before testing the landing.
        /// </summary>
        private void CheckStatus()
        {
            var localPosition = _transParent.localPosition;
            localPosition.y = 0.66f;
            _transParent.localPosition = localPosition;
            transform.localPosition = 0.21f * Vector3.down;
            transform.localScale = Vector3.one;
            transform.localEulerAngles = Vector3.zero;

            UseGravity(true);

            RaycastHit hit;
            // Casts 3 units down from 0.2 above the piece, ignoring the Default layer.
            if (Physics.Raycast(transform.position + 0.2f * Vector3.up, Vector3.down, out hit, 3, _layerMask))
            {
                if (hit.collider.CompareTag("Jump_Stage"))
                {
                    // Landing back on the current stage gives no score and only re-enables input.
                    if (hit.collider.gameObject == GameMgr.Instance.CurrentStage)
                    {
                        // 跳到同一个，不给分数
                        GameMgr.Instance.EnableInput = true;
                    }
                    else
                    {
                        // A new stage becomes current, then score, direction, camera and the next
                        // stage spawn are updated in this sequence.
                        GameMgr.Instance.SetCurrentStage();

                        ShowArriveParticle(true);
                        GameMgr.Instance.AddScore(hit.point);
                        GameMgr.Instance.RandomDirection();
                        GameMgr.Instance.MoveCamera();
                        GameMgr.Instance.SpawnNextStage();
                    }
                }
                else
                {
                    // A hit on anything not tagged as a stage ends the game. No hit at all also
                    // ends it, but passes 0.3 instead of 1.
                    GameMgr.Instance.OnGameOver(1f);
                }
            }
            else
            {
                GameMgr.Instance.OnGameOver(0.3f);
            }
        }

        void OnCollisionEnter(Collision obj)
        {
            // Once the game is over, further contacts are ignored so OnGameOver is not called
            // again.
            if (GameMgr.Instance.IsGameOver)
            {
                return;
            }
            if (obj.gameObject.CompareTag("Jump_Ground"))
            {
                GameMgr.Instance.OnGameOver(0.3f);
            }
        }
    }
}
