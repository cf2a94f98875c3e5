/*
 * Runs a press-and-release jump game: holding a single touch squashes the current stage and the
 * player, and releasing hands the press duration to JumpPlayer, which returns the jump distance.
 * Stages come from a JumpPoolStage and shadows from a JumpPoolShadow; each new stage is placed
 * along the current direction, measured from _currentStage, so SetCurrentStage must move NextStage
 * into _currentStage before the next spawn. AddScore rewards landings near the stage centre with a
 * growing bonus, and OnGameOver shows the play-again panel after a delay. ReStartGame clears the
 * stage pool and all DOTween tweens, then reruns Start to reset every piece of round state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System;
using Random = UnityEngine.Random;

namespace MiniGamesJump
{
    /// <summary>
    /// Scene-wide controller reached through the static Instance, which is set in Awake and cleared
    /// in OnDestroy.
    /// </summary>
    public class GameMgr : MonoBehaviour
    {
	    //上次广告播放时间
		float _videoShowTimeStamp = 0f;
        public JumpPlayer Player;
        public float MaxDistance = 2f;
        public Button ExitBtn;   

        /// <summary>
        /// Jump axis. It is only ever Vector3.right or Vector3.forward, which is what IsXDirection
        /// tests.
        /// </summary>
        private Vector3 _direction = Vector3.right;
        /// <summary>
        /// Camera offsets from the next stage, one per jump axis. MoveCamera tweens to NextStagePos
        /// plus the offset that matches _direction.
        /// </summary>
        private Vector3 _cameraRelativePositionX = new Vector3(-1.5f, 2.2f, -2f);
        private Vector3 _cameraRelativePositionZ = new Vector3(-2f, 2.2f, -1f);

        private JumpPoolStage _poolStage;

        public GameObject CurrentStage
        {
            get
            {
                return _currentStage.gameObject;
            }
        }
        public Vector3 NextStagePos { get; private set; }
        private JumpPoolShadow _poolShadow;

        public Transform TransCamera;
        private Camera _camera;
        private Transform _transPlane;
        private Material _matPlane;

        private Color[] _envColor;
        private int _currentEnvColor;
        
        private Transform _transTrailRoot;
        private Transform _transTrail;

        public Text LabelJumpInfo;
        /// <summary>
        /// NextStage becomes the current stage only when SetCurrentStage is called.
        /// </summary>
        private StageBase _currentStage;
        private StageBase NextStage;

        public static GameMgr Instance { get; private set; }

        public bool IsXDirection {
            get{
                return _direction == Vector3.right;
            }
        }

        private bool _enableInput = false;
        public bool EnableInput{
            get{
                return _enableInput;
            }
            set{
                _enableInput = value;
            }
        }
        public bool IsGameOver = false;

        private float _startTime;
        private Vector3 _cameraPosOri;

        /// <summary>
        /// While this is true, Update calls UpdateScoreAnim each frame to move and fade the
        /// floating "+n" label.
        /// </summary>
        private bool _isUpdateScoreAnim = false;
        private float _scoreAnimStartTime;
        private Color _colorScoreFrom;
        private Color _colorScoreEnd = new Color(0, 0, 0, 0);

        public Text LabelTotalScore;
        private int _scoreTotal = 0;
        public Text LabelScore;
        
        private Coroutine _coroutineChangeEnvColor;

        private GameObject _goArriveCenterTip;
        private UIPlayAgain _uiPlayAgainUI;

        [SerializeField]
        private GameObject GoUIPlayAgain;

        public AudioClip SoundStart;
        public AudioClip SoundEnd;
        
        public AudioClip SoundDunxia;
        public AudioSource AudioArriveCenter;
        public AudioSource AudioStageDown;
        public AudioSource AudioMusic;
        /// <summary>
        /// Time of the last landing or spawn. Update uses it to call ChangeMode on the current
        /// stage after 3 idle seconds.
        /// </summary>
        private float _arriveStageTime;

        /// <summary>
        /// Set only when a touch begins off the UI, so a release or hold that started on a UI
        /// element is ignored.
        /// </summary>
        private bool _hasClicked = false;

        /// <summary>
        /// Bonus for the latest landing: 1 for an off-centre landing, then 2, 4, 6… for each centre
        /// landing in a row, capped at 1024.
        /// </summary>
        private int _lastReward = 1;

        /// <summary>
        /// Values of the latest jump, shown in LabelJumpInfo by AddScore(Vector3).
        /// </summary>
        private float _jumpInfoDistance;
	    private float _jumpInfoPressSec;
	    private float _jumpInfoJumpDistance;

        public Toggle SoundToggle;

        private bool _isShowTrail = false;
        /// <summary>
        /// Set by AddScore when the landing was within 0.06 of the centre; it makes the centre tip
        /// appear on the next stage once that stage has settled.
        /// </summary>
        private bool _isArriveAtCenter = false;
        private void Awake()
        {
	        // Starts the 120-second ad cooldown that DoGameOver checks, so no ad can show until
	        // two minutes after the scene loads.
	        _videoShowTimeStamp = Time.time;
            Instance = this;

            _poolStage = new JumpPoolStage();

            _camera = TransCamera.GetComponent<Camera>();
            _cameraPosOri = _camera.transform.position;

            _transPlane = GameObject.Find("Env").transform;
            _matPlane = _transPlane.Find("Plane").GetComponent<Renderer>().sharedMaterial;
            // Colours the plane material can fade between; ChangeEnvColor picks an index into this
            // array.
            _envColor = new[]
            {
                new Color(232/255f, 196/255f, 147/255f),
                new Color(241/255f, 234/255f, 164/255f),
                new Color(190/255f, 219/255f, 195/255f),
                new Color(232/255f, 202/255f, 203/255f)
            };

            
            // One centre tip is made here and reused for the whole scene; ShowCenterPoint moves it
            // onto whichever stage is next.
            GameObject tip = Resources.Load<GameObject>("Jump/JumpArriveCenter");
			_goArriveCenterTip = GameObject.Instantiate(tip);

            _transTrailRoot = GameObject.Find("TrailRoot").transform;
            _transTrail = _transTrailRoot.Find("Trail");

            _poolShadow = GameObject.Find("StageShadowRoot").GetComponent<JumpPoolShadow>();

            _colorScoreFrom = LabelScore.color;

            ExitBtn.onClick.AddListener(OnBtnBackHomeClick);
            if (_coroutineChangeEnvColor != null)
            {
                StopCoroutine(_coroutineChangeEnvColor);
            }
            _coroutineChangeEnvColor = StartCoroutine(ChangeEnvColor());

            _uiPlayAgainUI = GoUIPlayAgain.GetOrAddComponent<UIPlayAgain>();
        }

        /// <summary>
        /// All clips share the single AudioMusic source, so a new clip cuts off the previous one.
        /// When sound is disabled it returns before touching the source.
        /// </summary>
        public void PlayMusic(AudioClip clip, float volume = 1f, bool isLoop = false)
        {
			if(!SeldeNex.SoundMgr.Sound)
			{
				return;
			}
			if (AudioMusic.isPlaying)
            {
                AudioMusic.Stop();
            }
            AudioMusic.clip = clip;
            AudioMusic.loop = isLoop;
            AudioMusic.volume = volume;
            AudioMusic.Play();
        }
        /// <summary>
        /// Resets the whole round and is called again by ReStartGame. Clearing the toggle's
        /// listeners before adding one stops repeated restarts from stacking handlers.
        /// </summary>
        private void Start()
		{
			// The toggle works inverted: on means sound is off, and the handler writes the negated
			// value back.
			this.SoundToggle.isOn = !SeldeNex.SoundMgr.Sound;
			
			this.SoundToggle.onValueChanged.RemoveAllListeners();
			this.SoundToggle.onValueChanged.AddListener(delegate(bool arg0) {
				arg0 = !arg0;
				SeldeNex.SoundMgr.Sound = arg0;
			});
			
            PlayMusic(SoundStart, 1f, false);
            _enableInput = false;
            IsGameOver = false;
            _hasClicked = false;
            _arriveStageTime = Time.unscaledTime;
            Transform playerTrans = Player.transform.parent;
            playerTrans.eulerAngles = Vector3.zero;
            // The player starts 5 units up and falls in through the sequence below.
            playerTrans.localPosition = Vector3.up * 5;
            Player.Init();

            _camera.transform.position = _cameraPosOri;

            _direction = Vector3.right;
            _transPlane.position = Vector3.zero;
            ShowCenterPoint(false);
            _transTrailRoot.gameObject.SetActive(false);
            _uiPlayAgainUI.gameObject.SetActive(false);
            _poolStage.Init();
            _poolShadow.Init();
            
            _uiPlayAgainUI.Init();

            _isShowTrail = false;
            _lastReward = 1;
            _scoreTotal = 0;
            LabelTotalScore.text = "0";
            LabelTotalScore.gameObject.SetActive(true);
            LabelScore.gameObject.SetActive(false);

            _isArriveAtCenter = false;
            SpawnFirstTwoStage();
            
            _enableInput = false;
            // The drop lasts 0.2 + 0.4 + 0.15 + 0.15 + 0.1 + 0.1 = 1.1 s: a fall to the resting
            // height 0.66, a bounce to 1.01, then a smaller one to 0.81. Input stays off until it
            // completes.
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(0.2f);
            sequence
                .Append(playerTrans.DOLocalMoveY(0.66f, 0.4f).SetEase(Ease.InQuad))
                .Append(playerTrans.DOLocalMoveY(1.01f, 0.15f))
                .Append(playerTrans.DOLocalMoveY(0.66f, 0.15f).SetEase(Ease.InQuad))
                .Append(playerTrans.DOLocalMoveY(0.66f + 0.15f, 0.1f))
                .Append(playerTrans.DOLocalMoveY(0.66f, 0.1f).SetEase(Ease.InQuad))
                .OnComplete(()=>{
                    _enableInput = true;
                });
            LabelJumpInfo.text = string.Empty;
	        // Reports one play event to the SDK for each round, including restarts.
	        SDKConroller.Instance.RecordEventCnt(DefineSdkEvent.PassLevel_Jump);
        }

        /// <summary>
        /// Runs forever in the background. Each cycle waits 100 to 149 whole seconds (integer
        /// Random.Range), then fades the plane over 2 s to a different colour. Re-rolling until the
        /// index differs from the current one ends quickly because the array has four entries.
        /// </summary>
        IEnumerator ChangeEnvColor()
        {
            while (true)
            {
                yield return new WaitForSeconds(Random.Range(100, 150));
                var nextColorIndex = -1;
                do
                {
                    nextColorIndex = Random.Range(0, _envColor.Length);
                } while (nextColorIndex == _currentEnvColor);

                _currentEnvColor = nextColorIndex;
                _matPlane.DOColor(_envColor[_currentEnvColor], 2f);
            }
        }
        public void SetCurrentStage()
        {
            _currentStage = NextStage;
        }
        /// <summary>
        /// The first stage sits at the origin with scale 1, and its shadow sits half a stage depth
        /// (0.75 * 0.5) behind it and just above the plane. The second stage is placed exactly 1.7
        /// away and appears without the drop tween.
        /// </summary>
        private void SpawnFirstTwoStage()
        {
            _currentStage = SpawnStageByRange(0,5);
            Transform transShadow = _poolShadow.GetShadow(_currentStage.StageType);
            transShadow.localPosition = Vector3.back * 0.75f * 0.5f + Vector3.up * 0.01f;
            _currentStage.TransShadow = transShadow;
            _currentStage.ScaleSize = 1f;
            _currentStage.transform.localPosition = Vector3.zero;

            SpawnNextStageByRange(0, 5, 1.7f, false);
        }

        /// <summary>
        /// Trail timing for totalSec 0.36: it appears at 0.036 s. Scale keys start at 0.036, 0.126,
        /// 0.216 and 0.306, each lasting 0.09 s, so the last ends at about 0.396 s. The root turns
        /// 60° over 0.18 s from 0.036, then a further 60° over 0.144 s, ending at 0.36 s.
        /// </summary>
        private void DoTrail()
        {
            float totalSec = 0.36f;
            float perSec = totalSec * 0.1f;
            float perYSec = totalSec * 0.25f;
            
            _transTrailRoot.position = Player.transform.position;
            
            float rotateSec = totalSec * 0.5f;

            // The Z-axis case adds a 270° turn about Y so the trail faces the other jump axis.
            if (IsXDirection)
            {
                _transTrailRoot.eulerAngles = Vector3.forward * 90;
            }
            else
            {
                _transTrailRoot.eulerAngles = Vector3.forward * 90 + Vector3.up * 270;
            }
            // Resets the scale left at 0.7 by the previous trail.
            _transTrail.localScale = (Vector3.one);
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(perSec)
                .AppendCallback(() => {
                    _isShowTrail = true;
                    _transTrailRoot.gameObject.SetActive(true);
                })
                .Insert(perSec, _transTrail.DOScale(new Vector3(5f, 2f, 1f), perYSec))
                .Insert(perSec+perYSec, _transTrail.DOScale(new Vector3(2f, 1.2f, 1f), perYSec).SetEase(Ease.InQuad))
                .Insert(perSec+rotateSec, _transTrail.DOScale(new Vector3(3f, 1.7f, 1f), perYSec).SetEase(Ease.OutQuad))
                .Insert(perSec+rotateSec+perYSec, _transTrail.DOScale(Vector3.one * 0.7f, perYSec).SetEase(Ease.InQuad))
                .Insert(perSec, _transTrailRoot.DOLocalRotate(Vector3.back * 60, rotateSec, RotateMode.LocalAxisAdd).SetEase(Ease.Linear))
                .Insert(perSec+rotateSec, _transTrailRoot.DOLocalRotate(Vector3.back * 60, rotateSec-perSec, RotateMode.LocalAxisAdd).SetEase(Ease.OutQuad))
                .OnComplete(()=>{
                    _transTrailRoot.gameObject.SetActive(false);
                    _isShowTrail = false;
                });
        }
        /// <summary>
        /// Only single-finger touches drive the jump; with two or more fingers nothing happens
        /// until one is lifted.
        /// </summary>
        void Update()
        {
            if (!IsGameOver && _enableInput)
            {
                if (Input.touchCount == 1)
                {
                    if (Input.touches[0].phase == TouchPhase.Began)
                    {
                        OnPointDown();
                    }
                    if (_hasClicked &&
                    (Input.touches[0].phase == TouchPhase.Ended &&
                     Input.touches[0].phase != TouchPhase.Canceled))
                    {
                        OnPointUp();
                    }
                    if (_hasClicked)
                    {
                        OnPointHolding();
                    }
                }
            }

            if (_isUpdateScoreAnim)
            {
                UpdateScoreAnim();
            }

            // While the trail is visible it chases the player's TrailTarget each frame; the factor
            // of 30 makes it catch up within a few frames.
            if (_isShowTrail)
            {
                if (_transTrailRoot != null && Player != null)
                {
                    _transTrailRoot.position = Vector3.Lerp(_transTrailRoot.position, Player.TrailTarget.position, Time.deltaTime * 30f);
                }
            }
			// Every 3 s without a jump, the current stage gets ChangeMode and the timer restarts,
			// so this repeats for as long as the player waits.
			if(!IsGameOver && _enableInput)
			{
				if(Time.unscaledTime - _arriveStageTime > 3f)
				{
					_currentStage.ChangeMode();
                    _arriveStageTime = Time.unscaledTime; 
				}
			}
        }

		/// <summary>
		/// Presses that land on UI do nothing, so the sound toggle and exit button never start a
		/// charge.
		/// </summary>
		private void OnPointDown()
        {
            if (MyUtils.IsClickOnUI())
            {
                return;
            }
            
            _hasClicked = true;
            Player.UseGravity(false);
            Player.ShowArriveParticle(false);

            _startTime = Time.unscaledTime;
            Player.ShowJumpParticle(true);

            PlayMusic(SoundDunxia, 0.6f);
        }

        /// <summary>
        /// Stops the charging sound, hides all landing feedback, then jumps with the press time
        /// measured by unscaled time. Input stays off until SpawnNextStage turns it back on.
        /// </summary>
        private void OnPointUp()
        {
            if (AudioMusic.isPlaying)
            {
                AudioMusic.volume = 0;
                AudioMusic.Stop();
            }

            UnshowScore();
            Player.ShowArriveAtCenterAnim(false);
            Player.ShowJumpParticle(false);
            ShowCenterPoint(false);
            DoTrail();

            float timePress = Time.unscaledTime - _startTime;

            _jumpInfoPressSec = timePress;
            _jumpInfoJumpDistance = Player.DoJump(timePress);

            //角色起跳，当前平台回弹效果
            _currentStage.transform.DOScaleY(1, 0.22f);

            //角色起跳，当前平台影子回弹效果
            _currentStage.TransShadow.DOScaleY(_currentStage.ScaleSize, 0.22f);

            _enableInput = false;
            
            _hasClicked = false;
        }

        /// <summary>
        /// Runs every frame while held. The stage's Y scale falls by 0.3 per second down to 0.5, so
        /// it bottoms out about 1.67 s after a press from scale 1. The shadow falls by 0.18 per
        /// second down to 0.7 × ScaleSize.
        /// </summary>
        private void OnPointHolding()
        {
            Player.DoDunXia();
            Vector3 scaleCur = _currentStage.transform.localScale;
            scaleCur.y += -0.3f * Time.deltaTime;
            scaleCur.y = Mathf.Max(scaleCur.y, 0.5f);
            _currentStage.transform.localScale = scaleCur;

            //当前平台影子处于按下状态
            scaleCur = _currentStage.TransShadow.localScale;
            scaleCur.y += -0.18f * Time.deltaTime;
            scaleCur.y = Mathf.Max(scaleCur.y, 0.7f * _currentStage.ScaleSize);
            _currentStage.TransShadow.localScale = scaleCur;

            // Keeps the player on the squashed top: Y = scaleY × 0.45 + 0.21, so 0.66 at full
            // height (the resting height used in Start) and 0.435 at the 0.5 floor.
            Vector3 posPlayer = Player.TransParent.position;
            posPlayer.y = _currentStage.transform.localScale.y * 0.45f + 0.21f;
            Player.TransParent.position = posPlayer;
        }

        public void ShowPianoParticle()
        {
            if (Player != null)
            {
                Player.ShowPianoParticle(true);
            }
        }

        /// <summary>
        /// Below 20 points only stages up to index 27 can appear. From 20 points on the full pool
        /// is used, and Random.Range(0, 100) &gt; 97 (a roll of 98 or 99, so 2%) limits the pick to
        /// indices 28 to 30.
        /// </summary>
        public void SpawnNextStage()
        {
            int startIndex = 0;
            int endIndex = JumpPoolStage.STAGE_CNT;
            //20m之前
            if (_scoreTotal < 20)
            {
                endIndex = 27;
            }
            else
            {
                endIndex = JumpPoolStage.STAGE_CNT;
            }
            //20m之后
            if (_scoreTotal >= 20)
            {
                if (Random.Range(0, 100) > 97)
                {
                    startIndex = 28;
                    endIndex = 30;
                }
            }
            SpawnNextStageByRange(startIndex, endIndex, 0);
            // Input comes back here, so the next jump depends on this spawn.
            _enableInput = true;
            
            _arriveStageTime = Time.unscaledTime;
        }

        /// <param name="distanceDefine">give 0, distance random</param>
        private void SpawnNextStageByRange(int fromIndex, int toIndex, float distanceDefine, bool showDownTween = true)
        {
            var stage = SpawnStageByRange(fromIndex, toIndex);
            NextStage = stage;
            float size = 1f;
            // After 20 points, cylinder-like stages shrink at random: (5 to 10)/10 above 120
            // points, otherwise (6 to 10)/10, so 0.5 to 1.0 or 0.6 to 1.0 wide.
            if (_scoreTotal > 20)
            {
                //圆柱(就是 n**2)和截筒
                if (stage.StageType == E_StageType.PowNumber ||
                    stage.StageType == E_StageType.CylinderNormal ||
                    stage.StageType == E_StageType.Unbrella)
                {
                    if (_scoreTotal > 120)
                    {
                        size = Random.Range(5, 11) / 10f;
                    }
                    else
                    {
                        size = Random.Range(6, 11) / 10f;
                    }
                }
            }
            NextStage.transform.localScale = new Vector3(size, 1f, size);
            // A MoFang stage keeps the transform scale set above, but its ScaleSize, shadow scale
            // and distance range all use 0.6.
            if (stage.StageType == E_StageType.MoFang)
            {
                size = 0.6f;
            }
            NextStage.ScaleSize = size;
            if (distanceDefine == 0)
            {
                // The gap is at least both half-widths plus 0.2, so the stages never overlap. For
                // example, a current scale of 1 and a next scale of 0.8 give 0.375 + 0.3 + 0.2 =
                // 0.875, and max = 0.2 × 0.375 + 2 = 2.075.
                float min =
                    _currentStage.transform.localScale.x * 0.75f * 0.5f +
                    NextStage.transform.localScale.x * 0.75f * 0.5f + 0.2f;

                float max = (1-size)*0.75f*0.5f + 2f;
                _jumpInfoDistance = Random.Range(min, max);
                NextStagePos = _currentStage.transform.position + _direction * _jumpInfoDistance;
            }
            else
            {
                _jumpInfoDistance = distanceDefine;
                NextStagePos = _currentStage.transform.position + _direction * distanceDefine;
            }
            NextStage.transform.position = NextStagePos + Vector3.up * 5;
            
            // The shadow starts 3 units forward and slides in on Z with the same 0.6 s rhythm as
            // the falling stage, so it seems to grow under the stage as it lands.
            Vector3 posShadow = NextStagePos + Vector3.forward*3 + Vector3.up * 0.01f;
            Vector3 shadowEndPos = Vector3.zero;
            // Cup and Unbrella shadows sit closer behind the centre (0.15 and 0.17 × size) than
            // the half-depth offset (0.375 × size) used for the other stage types.
            if (NextStage.StageType == E_StageType.Cup)
            {
                shadowEndPos = 
                    NextStagePos 
                    + size * Vector3.back * 0.15f
                    + Vector3.up * 0.01f;
            }
            else if(NextStage.StageType == E_StageType.Unbrella)
            {
                shadowEndPos =
                    NextStagePos 
                    + size * Vector3.back * 0.17f
                    + Vector3.up * 0.01f;
            } 
            else
            {
                shadowEndPos = 
                    NextStagePos 
                    + size * Vector3.back * 0.75f * 0.5f
                    + Vector3.up * 0.01f;
            }
            var shadow = _poolShadow.GetShadow(NextStage.StageType);
            // The shadow is scaled by size on X and Y only; Z stays 1.
            shadow.localScale = Vector3.right * size + Vector3.up * size + Vector3.forward;
            NextStage.TransShadow = shadow;
            shadow.position = posShadow;
            if(showDownTween)
            {
				Sequence sequence = DOTween.Sequence();
				// The drop lasts 0.3 + 0.1 + 0.1 + 0.05 + 0.05 = 0.6 s, with the landing sound
				// after the first fall. The final snap to NextStagePos cancels any difference
				// between the local-Y tween and the world position.
				sequence
					.Append(NextStage.transform.DOLocalMoveY(0, 0.3f).SetEase(Ease.InQuad))
					.AppendCallback(() => {
						if(SeldeNex.SoundMgr.Sound)
						{
							AudioStageDown.Play();
						}
					})
					.Append(NextStage.transform.DOLocalMoveY(0.3f, 0.1f))
					.Append(NextStage.transform.DOLocalMoveY(0, 0.1f).SetEase(Ease.InQuad))
					.Append(NextStage.transform.DOLocalMoveY(0.15f, 0.05f))
					.Append(NextStage.transform.DOLocalMoveY(0, 0.05f).SetEase(Ease.InQuad))
					.OnComplete(()=>{
						NextStage.transform.position = NextStagePos;
						if (_isArriveAtCenter) {
                        	ShowCenterPoint(true);
                    	}
					});
					
				Sequence downSequence = DOTween.Sequence();
				downSequence
					.Append(    
						shadow.DOLocalMoveZ(shadowEndPos.z, 0.3f).SetEase(Ease.InQuad)
					)
					.Append(
						shadow.DOLocalMoveZ(shadowEndPos.z + 0.1f, 0.1f)
					)
					.Append(
						shadow.DOLocalMoveZ(shadowEndPos.z, 0.1f).SetEase(Ease.InQuad)
					)
					.Append(
						shadow.DOLocalMoveZ(shadowEndPos.z + 0.05f, 0.05f)
					)
					.Append(
						shadow.DOLocalMoveZ(shadowEndPos.z, 0.05f).SetEase(Ease.InQuad)
					)
					.OnComplete(()=>{
						shadow.localPosition = shadowEndPos;
					});
            }
            else
            {
            	NextStage.transform.position = NextStagePos;
            	shadow.localPosition = shadowEndPos;
                if (_isArriveAtCenter) {
                        ShowCenterPoint(true);
                    }
            }
		}

        /// <summary>
        /// The tip is parented to NextStage at the height of its top face, rotated flat. With no
        /// next stage it stays hidden even when asked to show.
        /// </summary>
        private void ShowCenterPoint(bool show)
        {
            if (_goArriveCenterTip == null)
            {
                return;
            }
            _goArriveCenterTip.SetActive(show);
            if (show)
            {
                if (NextStage != null)
                {
                    _goArriveCenterTip.transform.SetParent(
                        NextStage.transform, false);
                    _goArriveCenterTip.transform.localPosition = Vector3.up * 0.46f;
                    _goArriveCenterTip.transform.localEulerAngles = Vector3.right * 90;
                    _goArriveCenterTip.transform.localScale = Vector3.one * 0.1f;
                }
                else
                {
                    _goArriveCenterTip.SetActive(false);
                }
            }
            
        }

        private StageBase SpawnStageByRange(int fromIndex, int toIndex)
        {
            return _poolStage.SpawnStage(fromIndex, toIndex);
        }

        /// <summary>
        /// A roll of 51 to 99 (49 of 100) gives X, and 0 to 50 gives Z, so Z is slightly more
        /// likely.
        /// </summary>
        public void RandomDirection()
        {
            int ran = Random.Range(0, 100);
            if (ran > 50)
            {
                _direction = Vector3.right;

            }
            else
            {
                _direction = Vector3.forward;
            }
        }

        public void MoveCamera()
        {
            if (IsXDirection)
            {
                TransCamera.DOMove(NextStagePos + _cameraRelativePositionX, 1f);
            }
            else
            {
                TransCamera.DOMove(NextStagePos + _cameraRelativePositionZ, 1f);
            }
            // The plane is moved under the player at ground height so the stages always stand on
            // it.
            Vector3 planePos = Player.transform.position;
            planePos.y = 0;
            _transPlane.position = planePos;
        }

        /// <summary>
        /// Scores a landing by its horizontal distance to _currentStage's centre, with both points
        /// flattened to Y = 0. For example, four centre hits in a row give rewards 2, 4, 6 and 8,
        /// adding 20; an off-centre landing adds 1 and resets the chain.
        /// </summary>
        public void AddScore(Vector3 hitPoint)
        {
            hitPoint.y = 0;
            Vector3 center = _currentStage.transform.position;
            center.y = 0;

            float dis = Vector3.Distance(hitPoint, center);

            if (dis < 0.06f)
            {
                _isArriveAtCenter = true;
                if (_lastReward == 1)
                {
                    _lastReward = 2;
                }
                else
                {
                    _lastReward += 2;
                }
                if (_lastReward >= 1024)
                {
                    _lastReward = 1024;
                }
                Player.ShowArriveAtCenterAnim(true);
                if(SeldeNex.SoundMgr.Sound)
				{
					AudioArriveCenter.Play();
				}
            }
            else
            {
                _isArriveAtCenter = false;
                _lastReward = 1;
            }

            // The debug label shows stage distance, press seconds and jump distance for this
            // landing.
            LabelJumpInfo.text = string.Format("箱子距离：{0}\n秒数：{1}\n跳跃距离：{2}",
                _jumpInfoDistance, _jumpInfoPressSec, _jumpInfoJumpDistance);
            
            _scoreTotal += _lastReward;

            LabelTotalScore.text = _scoreTotal.ToString();
            ShowScoreAnim();
        }

        /// <summary>
        /// A flat score from outside the landing logic; it does not touch the centre chain in
        /// _lastReward.
        /// </summary>
        public void AddScore(int score)
        {
            _scoreTotal += score;
            LabelTotalScore.text = _scoreTotal.ToString();

            ShowAnotherScoreAnim(score);
        }

        /// <summary>
        /// IsGameOver blocks input at once, while the panel appears only after waitTime through
        /// Invoke by method name.
        /// </summary>
        public void OnGameOver(float waitTime = 0.3f)
        {
            IsGameOver = true;
            PlayMusic(SoundEnd);
            Invoke("DoGameOver", waitTime);
        }

        void DoGameOver()
        {
            _uiPlayAgainUI.SetScore(_scoreTotal);
            _uiPlayAgainUI.gameObject.SetActive(true);
            LabelTotalScore.gameObject.SetActive(false);
            //广告开关、时间控制
			if(Time.time - this._videoShowTimeStamp >120f)
			{
				SDKConroller.Instance.ShowPopupAdOrVideo(false, null, null);
				this._videoShowTimeStamp = Time.time;
			}
        }

        private void ShowScoreAnim()
        {
            _isUpdateScoreAnim = true;
            _scoreAnimStartTime = Time.unscaledTime;
            LabelScore.text = "+" + _lastReward;
        }

        private void ShowAnotherScoreAnim(int score)
        {
            _isUpdateScoreAnim = true;
            _scoreAnimStartTime = Time.unscaledTime;
            LabelScore.text = "+" + score;
        }

        /// <summary>
        /// Elapsed seconds act as the lerp factor, which Unity clamps to 1. Over one second the
        /// label rises 200 pixels above the player's screen position and fades to transparent
        /// black. It stays visible after the flag clears, until UnshowScore hides it on the next
        /// release.
        /// </summary>
        private void UpdateScoreAnim()
        {
            if (Time.unscaledTime - _scoreAnimStartTime > 1)
            {
                _isUpdateScoreAnim = false;
            }

            LabelScore.gameObject.SetActive(true);
            Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(_camera, Player.TransParent.position);

            LabelScore.transform.position = screenPos + Vector2.Lerp(Vector2.zero,
                                                Vector2.up*200, Time.unscaledTime - _scoreAnimStartTime);
            LabelScore.color = Color.Lerp(_colorScoreFrom, _colorScoreEnd, Time.unscaledTime - _scoreAnimStartTime);

        }

        private void UnshowScore()
        {
            _isUpdateScoreAnim = false;
            LabelScore.gameObject.SetActive(false);
        }

        void OnDestroy()
        {
            Instance = null;
        }

        /// <summary>
        /// DOTween.Clear kills every running tween, including any plane colour fade, before Start
        /// rebuilds the round. The colour coroutine keeps running.
        /// </summary>
        public void ReStartGame()
        {
            _poolStage.ClearData();

            DOTween.Clear();
            Start();
        }

        /// <summary>
        /// Turns input off first so no jump can start while the hall scene loads.
        /// </summary>
        void OnBtnBackHomeClick()
        {
            _enableInput = false;
            SceneMgr.Instance.LoadSceneAsync(E_SceneType.Hall, true);
        }
    }
}
