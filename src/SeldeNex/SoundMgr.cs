/*
 * Plays short effects and background music by integer ID on two child AudioSources it creates,
 * loading each clip through ResMgr by the name mapped in _dicSoundName and caching AudioClips in
 * audioClipBuffer. Play calls go through LoadAudioClip, whose callbacks start playback once the
 * clip is ready. Music then sets a FrameTimerHeap timer for the clip length, and SetNextPlay picks
 * the next track from backgroundMusicOrder by musicMode. Nearly all state is static and built in
 * Awake, so the static play methods need a SoundMgr to have woken first. Volumes and the sound
 * switch persist in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;
using DG.Tweening;
using FairyGUI;

namespace SeldeNex
{
    /// <summary>
    /// 声音管理类
    /// </summary>
    public class SoundMgr : EventNode, IEventListener
    {



        /// <summary>
        /// Only SetNextPlay reads this, when the music timer fires, to choose what plays next.
        /// </summary>
        public enum PlayMode
        {
            /// <summary>
            /// 单曲
            /// </summary>
            Single,



            /// <summary>
            /// 单曲循环
            /// </summary>
            Repeat,

            /// <summary>
            /// 列表播放
            /// </summary>
            Order,

            /// <summary>
            /// 列表循环
            /// </summary>
            RepeatOrder,

            /// <summary>
            /// 随机
            /// </summary>
            Random,
        }


        /// <summary>
        /// 声音开关
        /// </summary>
        public static bool _isSound = false;
        private static bool _hasGetSound = false;
        /// <summary>
        /// Reads the "GameSound" preference once and caches it; the default of 1 means sound is on.
        /// </summary>
        public static bool Sound
        {
            get
            {
                if (!_hasGetSound)
                {
                    //取值，0关，1开
                    _isSound = PlayerPrefs.GetInt("GameSound", 1) == 1 ? true : false;
                    _hasGetSound = true;
                }

                return _isSound;
            }
            // Setting saves the switch, mutes or unmutes both default sources and sets FairyGUI's
            // global sound volume to 1 or 0; the stored volume levels stay unchanged.
            set
            {
                _isSound = value;
                //存值
                PlayerPrefs.SetInt("GameSound", _isSound ? 1 : 0);
                SetMusicMute(!_isSound);
                SetSoundMute(!_isSound);
                //更改fgui声音
                if (GRoot.inst != null)
                {
                    GRoot.inst.soundVolume = _isSound ? 1 : 0;
                }

            }
        }


        public static string defaultSoundName = "SoundSource";//默认音效播放器名字
        public static string defaultMusicName = "MusicSource";//默认背景音乐播放器名字
        /// <summary>
        /// Milliseconds added after each music clip's length before SetNextPlay runs.
        /// </summary>
        public static uint defaultBackgroundInterval = 0;   //默认背景音乐间隔，不能大于2147483.657秒

        /// <summary>
        /// MyPlaySound plays nothing while this is null; Awake fills it with an AudioListener on
        /// this object.
        /// </summary>
        protected static AudioListener listener = null;//声音接听器
        protected static AudioSource defaultSoundSource = null;//默认音效播放器
        protected static AudioSource defaultMusicSource = null;//默认背景音乐播放器

        /// <summary>
        /// Filled only by the ID-only LoadAudioClip, and only when the loaded object is an
        /// AudioClip.
        /// </summary>
        protected static Dictionary<int, AudioClip> audioClipBuffer;//音频剪辑缓存

        private static float soundVolume = 1f;//音效音量
        private static float musicVolume = 1f;//音乐音量//
        public static SoundMgr Instance { get; private set; }//声音管理器单例
        /// <summary>
        /// Values above 0.95 snap to 1 and values below 0.05 snap to 0, so 0.97 becomes 1, 0.03
        /// becomes 0 and 0.5 stays 0.5. The new level applies to the next effect played.
        /// </summary>
        public static float SoundVolume { get { return soundVolume; } set { soundVolume = value > 0.95 ? 1 : value < 0.05 ? 0 : value; } }//简单包装音效音量，方便外部使用
        public static float MusicVolume
        {
            get { return musicVolume; }
            // Stored with the same snapping, and also written to the default music source so a
            // playing track changes at once.
            set
            {
                musicVolume = value > 0.95 ? 1 : value < 0.05 ? 0 : value;
                if (defaultMusicSource != null) { defaultMusicSource.volume = musicVolume; }
            }
        }//简单包装音乐音量，方便外部使用

        /// <summary>
        /// Compared by PlayMusic and PlayMusicOrder to skip restarting a track that is already
        /// playing.
        /// </summary>
        protected static int curMusic = -1;//当前正在播放的音乐ID	

        /// <summary>
        /// Handle returned by FrameTimerHeap.AddTimer for the pending next-track check.
        /// </summary>
        protected static uint nextPlayMusicTimer;//下一次播放时刻到达的定时器句柄
        protected static PlayMode musicMode = PlayMode.Repeat;//背景音乐播放方式
        protected static List<int> backgroundMusicOrder;//音乐播放的数组
        /// <summary>
        /// Index into backgroundMusicOrder used by SetNextPlay; Repeat replays curMusic instead.
        /// </summary>
        protected static int orderIndex = 0;//列表背景音乐播放的进度

        /// <summary>
        /// Maps sound IDs to the asset names passed to ResMgr.Load; an ID missing here cannot be
        /// played.
        /// </summary>
        private static Dictionary<int, string> _dicSoundName;//音效映射字典

        /// <summary>
        /// The volume events expect param1 to be a boxed float, because it is unboxed with a direct
        /// cast. Every event returns true, whether or not it was handled.
        /// </summary>
        public bool HandlerEvent(EventDefine id, object param1 = null, object param2 = null)
        {
            switch (id)
            {
                case EventDefine.Sound_UIBtnClick_Normal:
                    {
                        UIBtnClickNormal();
                        break;
                    }
                case EventDefine.Sound_ModifySoundVolume:
                    {
                        ModifySoundVolume((float)param1);
                        break;
                    }
                case EventDefine.Sound_ModifyMusicVolume:
                    {
                        ModifyMusicVolume((float)param1);
                        break;
                    }
                case EventDefine.Sound_SaveVolume:
                    {
                        SaveVolume();
                        break;
                    }
            }
            return true;
        }
        #region 必须实现的接口
        public int EventPriority
        {
            get
            {
                return 0;
            }
        }
        #endregion

        void Awake()
        {
            // Instance and all static collections are set here, so the static play methods must
            // not run before this Awake.
            SoundMgr.Instance = this;
            audioClipBuffer = new Dictionary<int, AudioClip>();
            backgroundMusicOrder = new List<int>();

            defaultSoundSource = AddChildAudioSource(defaultSoundName);
            defaultMusicSource = AddChildAudioSource(defaultMusicName);
            if (listener == null) { listener = this.GetOrAddComponent<AudioListener>(); }

            //大家统一默认设置为，背景音乐是单曲循环，播放列表的进度直接归零
            SoundMgr.musicMode = PlayMode.Repeat;
            SoundMgr.orderIndex = 0;

            // Loaded through the snapping setters; music defaults to 0.7 when nothing was saved.
            SoundVolume = PlayerPrefs.GetFloat("SoundVolume", 1);
            MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.7f);
            SetMusicMute(!Sound);
            SetSoundMute(!Sound);

            ReadSoundIni();
        }

        private void ReadSoundIni()
        {
            _dicSoundName = new Dictionary<int, string>();

            _dicSoundName.Add(SoundDefine.Star_PopStar, "pop_star");
            _dicSoundName.Add(SoundDefine.Star_Bg_GameOver, "gameover");
            _dicSoundName.Add(SoundDefine.Star_Bg_GuZhang, "applause");
            _dicSoundName.Add(SoundDefine.Star_ClickButton, "button_start");
            _dicSoundName.Add(SoundDefine.Star_Select, "select");

            _dicSoundName.Add(SoundDefine.Jump_ArriveCenter, "JumpArrive");
            _dicSoundName.Add(SoundDefine.Jump_ArriveNormal, "JumpArriveNormal");
            _dicSoundName.Add(SoundDefine.Jump_Dead, "JumpDead");
            _dicSoundName.Add(SoundDefine.Jump_DunXia, "JumpDunXia");
            _dicSoundName.Add(SoundDefine.Jump_Start, "JumpStart");
        }

        /// <summary>
        /// 监听事件
        /// </summary>
        void OnEnable()
        {
            // Only the button-click event is registered here.
            AddEventListener(EventDefine.Sound_UIBtnClick_Normal, this);
        }
        /// <summary>
        /// 取消监听事件
        /// </summary>
        private void OnDisable()
        {
            RemoveEventListener(EventDefine.Sound_UIBtnClick_Normal, this);
        }

        public override void OnDestroy()
        {
            // Empties the clip cache without releasing assets through ResMgr; UnloadAllAudioClip
            // does that.
            audioClipBuffer.Clear();
            backgroundMusicOrder.Clear();
            base.OnDestroy();
        }

        /// <summary>
        /// 添加一个新的音源子对象并返回其得到的音频组件
        /// </summary>
        /// <param name="goName">新游戏对象的名称</param>
        /// <returns></returns>
        private AudioSource AddChildAudioSource(string goName)
        {
            GameObject go = new GameObject(goName);
            AudioSource audioSource = go.GetOrAddComponent<AudioSource>();
            audioSource.enabled = true;
            // Silent until MyPlaySound sets a volume for the clip it plays; parenting under this
            // object ties the source to its lifetime.
            audioSource.volume = 0;
            go.transform.SetParent(this.transform);
            return audioSource;
        }

        /// <summary>
        /// 简单包装，播放一个音效,默认音效提供者
        /// </summary>
        /// <param name="clip">音频剪辑</param>
        /// <returns>播放音效的音源</returns>
        private static AudioSource MyPlaySound(AudioSource defaultSource, AudioClip clip)
        {
            return MyPlaySound(defaultSource, clip, 1);
        }

        /// <summary>
        /// 简单包装播放一个音效，带音量,默认音效提供者
        /// </summary>
        /// <param name="clip">音频剪辑</param>
        /// <param name="volume">音量</param>
        /// <returns>播放音效的音源</returns>
        private static AudioSource MyPlaySound(AudioSource defaultSource, AudioClip clip, float volume)
        {
            return MyPlaySound(defaultSource, clip, volume, 1);
        }

        /// <summary>
        /// 简单包装，播放一个音效，带音量和音调,默认音效提供者
        /// </summary>
        /// <param name="clip">音频剪辑</param>
        /// <param name="volume">音量</param>
        /// <param name="pitch">音调</param>
        /// <returns>播放音效的音源</returns>
        private static AudioSource MyPlaySound(AudioSource defaultSource, AudioClip clip, float volume, float pitch)
        {
            // Returns the source when it played the clip, or null when the source, clip or
            // listener is missing; callers store the result back into their default source field.
            if (defaultSource == null)
            {
                DebugUtil.Error("AudioSource is null");
                return null;
            }

            if (clip != null && listener != null)
            {
                AudioSource source = defaultSource;
                // Stopping first ends whatever this source was playing before the new one-shot
                // starts.
                if (source.isPlaying)
                { source.Stop(); }
                source.volume = volume;
                source.pitch = pitch;
                source.PlayOneShot(clip);
                return source;
            }
            return null;
        }


        /// <summary>
        /// 调节音效音量
        /// </summary>
        /// <param name="volume"></param>
        static void ModifySoundVolume(float volume)
        {
            SoundVolume = volume;
        }
        /// <summary>
        /// 调节音乐音量
        /// </summary>
        /// <param name="volume"></param>
        static void ModifyMusicVolume(float volume)
        {
            MusicVolume = volume;
        }
        /// <summary>
        /// 保存音量
        /// </summary>
        static void SaveVolume()
        {
            // Volumes reach PlayerPrefs only here; changing them through the properties alone does
            // not save them.
            DebugUtil.Info("SaveVolume: " + soundVolume + " " + musicVolume);
            PlayerPrefs.SetFloat("SoundVolume", soundVolume);
            PlayerPrefs.SetFloat("MusicVolume", musicVolume);
        }

        /// <summary>
        /// 加载AudioClip
        /// 如果已经有，直接调用action并返回
        /// 如果没有，加载清单中的sound,再根据映射表填充剪辑缓存，加载完成后调用action
        /// </summary>
        /// <param name="soundID">音频剪辑音频组件id</param>
        /// <param name="action">回调方法</param>
        static void LoadAudioClip(int soundID, Action<UnityEngine.Object, int> action = null)
        {
            // A cached clip calls back at once and synchronously; otherwise the callback runs when
            // ResMgr finishes loading.
            if (audioClipBuffer.ContainsKey(soundID))
            {
                if (action != null)
                    action(audioClipBuffer[soundID], soundID);
                return;
            }

            // Unknown IDs are logged, dropped from the music order list and never reach the
            // callback.
            if (_dicSoundName.ContainsKey(soundID) == false)
            {
                DebugUtil.Debug("Sound ID " + soundID + " not exist");
                if (backgroundMusicOrder.Contains(soundID))
                {
                    backgroundMusicOrder.Remove(soundID);
                }
                return;
            }



            ResMgr.Instance.Load(_dicSoundName[soundID],
                (UnityEngine.Object obj) =>
                {
                    if (action != null)
                        action(obj, soundID);

                    // The callback runs before caching, so it also receives null or non-clip
                    // results, and those are then not cached.
                    if (obj is AudioClip && audioClipBuffer.ContainsKey(soundID) == false)
                        audioClipBuffer.Add(soundID, obj as AudioClip);
                }, typeof(AudioClip), true, true);

        }

        /// <summary>
        /// 加载与给定音频源挂钩的AudioClip对象
        /// 如果已经有，直接调用action
        /// 加载清单中的sound,完成后调用action
        /// </summary>
        /// <param name="soundID">音频剪辑音频组件id</param>
        /// <param name="source">需要挂钩剪辑的音频源</param>
        /// <param name="isLoop">是否循环</param>
        /// <param name="action">回调方法</param>
        static void LoadAudioClip(int soundID, AudioSource source, bool isLoop, Action<AudioSource, UnityEngine.Object, bool> action = null)
        {
            // Serves per-object playback; its results are not stored in audioClipBuffer.
            if (audioClipBuffer.ContainsKey(soundID))
            {
                if (action != null)
                    action(source, audioClipBuffer[soundID], isLoop);
                return;
            }


            if (_dicSoundName.ContainsKey(soundID) == false)
            {
                DebugUtil.Debug("Sound ID " + soundID + " not exist");
                return;
            }


            ResMgr.Instance.Load(_dicSoundName[soundID],
                (UnityEngine.Object obj) =>
                {
                    // Marks the loaded object to survive scene loads.
                    UnityEngine.Object.DontDestroyOnLoad(obj);
                    if (action != null)
                        action(source, obj, isLoop);
                }, null, false, true);



        }



        /// <summary>
        /// With no field names, every public field of the script's type is assigned obj. Otherwise
        /// only the named public fields that exist are assigned, and unknown names are skipped. The
        /// action runs in both cases, even if nothing was set.
        /// </summary>
        public static void SetAudioClip(UnityEngine.Object obj, MonoBehaviour script,
            Action action = null, params string[] fieldNames)
        {
            if (fieldNames.Length == 0)
            {
                SetAudioClipValue(obj, script, script.GetType().GetFields());
                if (action != null)
                    action.Invoke();
            }
            else
            {
                List<FieldInfo> listFields = new List<FieldInfo>();
                foreach (var name in fieldNames)
                {
                    FieldInfo field = script.GetType().GetField(name);
                    if (field != null)
                    {
                        listFields.Add(field);
                    }
                }
                if (listFields.Count > 0)
                {
                    SetAudioClipValue(obj, script, listFields.ToArray());
                }
                if (action != null)
                    action.Invoke();
            }
        }


        private static void SetAudioClipValue(object obj, MonoBehaviour script, FieldInfo[] fields)
        {
            foreach (var field in fields)
            {
                // FieldInfo.SetValue throws if obj cannot be stored in the field's type.
                field.SetValue(script, obj);
            }
        }

        /// <summary>
        /// 卸载资源
        /// </summary>
        static public void UnloadAllAudioClip()
        {
            // Each cached ID is looked up in _dicSoundName to get the name that ResMgr deletes,
            // and the cache is emptied afterwards.
            foreach (var item in audioClipBuffer)
            {
                ResMgr.Instance.DeleteAsset(_dicSoundName[item.Key]);
            }


            audioClipBuffer.Clear();

        }





        private static void UIBtnClickNormal()
        {
            // Star_ClickButton maps to "button_start" in _dicSoundName.
            PlaySoundByID(SoundDefine.Star_ClickButton);
        }



        /// <summary>
        /// 根据nsound表的配置播放游戏音效
        /// </summary>
        /// <param name="soundID">nsound表ID</param>
        public static void PlaySoundByID(int soundID)
        {
            LoadAudioClip(soundID, PlaySoundByObject);
        }
        /// <summary>
        /// Accepts either an AudioClip or a GameObject whose AudioSource holds the clip; the effect
        /// plays at soundVolume on the shared effect source.
        /// </summary>
        private static void PlaySoundByObject(UnityEngine.Object clipObject, int soundID)
        {

            if (clipObject == null)
            {
                DebugUtil.Error("animation clip Object is null!");
                return;
            }
            if (clipObject is AudioClip)
            {
                defaultSoundSource = MyPlaySound(defaultSoundSource, clipObject as AudioClip, soundVolume);
            }
            else
            {
                // A result that is not a clip must be a GameObject with an AudioSource; anything
                // else throws here.
                AudioClip clip = (clipObject as GameObject).GetComponent<AudioSource>().clip;
                if (clip != null)
                    defaultSoundSource = MyPlaySound(defaultSoundSource, clip, soundVolume);
            }


        }

        /// <summary>
        /// 使用游戏物体自己的声音组件播放一个音效
        /// </summary>
        /// <param name="go">挂载声音组件的游戏物体</param>
        /// <param name="soundID">声音ID表id</param>
        /// <param name="isLoop">是否循环播放</param>
        public static void GameObjectPlaySound(GameObject go, int soundID, bool isLoop = false)
        {
            // Uses the object's own AudioSource, adding one if it is absent, and stops it right
            // away; the new clip starts only when its load callback arrives.
            AudioSource audioSource = go.GetOrAddComponent<AudioSource>();
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
            PlaySoundOnSourceByID(soundID, audioSource, isLoop);
        }
        private static void PlaySoundOnSourceByID(int soundID, AudioSource gameObjectAudioSource, bool isLoop = false)
        {
            LoadAudioClip(soundID, gameObjectAudioSource, isLoop, PlaySoundOnSourceByObject);
        }
        private static void PlaySoundOnSourceByObject(AudioSource gameObjectAudioSource, UnityEngine.Object clipObject, bool isLoop = false)
        {
            if (clipObject is AudioClip)
            {
                gameObjectAudioSource.clip = clipObject as AudioClip;
                // Volume is read when the clip arrives, so a SoundVolume change made in between
                // applies; these sources are not touched by SetSoundMute.
                gameObjectAudioSource.volume = SoundVolume;
                gameObjectAudioSource.loop = isLoop;
                gameObjectAudioSource.Play();
            }
            else if (clipObject != null)
            {
                AudioClip clip = (clipObject as GameObject).GetComponent<AudioSource>().clip;
                if (clip != null)
                {
                    gameObjectAudioSource.clip = clip;
                    gameObjectAudioSource.volume = SoundVolume;
                    gameObjectAudioSource.loop = isLoop;
                    gameObjectAudioSource.Play();
                }
            }
        }



        /// <summary>
        /// 停止某个游戏物体的声音播放
        /// </summary>
        /// <param name="go">挂载声音组件的游戏物体</param>
        public static void StopGameObjectPlaySound(GameObject go)
        {
            // Unlike GameObjectPlaySound, this never adds a component.
            AudioSource audioSource = go.GetComponent<AudioSource>();
            if (audioSource == null)
            {
                return;
            }
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
        }

        /// <summary>
        /// 播放背景音乐
        /// </summary>
        /// <param name="soundID">背景音乐id</param>
        public static void PlayMusic(int soundID, PlayMode mode = PlayMode.Repeat)
        {
            // Returns early only when the same ID and the same mode are already playing; otherwise
            // the clip is loaded again, and an ID outside the order list starts a new list.
            if (curMusic == soundID && musicMode == mode && defaultMusicSource.isPlaying) { return; }

            if (!backgroundMusicOrder.Contains(soundID))
                backgroundMusicOrder.Clear();
            SoundMgr.curMusic = soundID;
            SoundMgr.musicMode = mode;
            LoadAudioClip(soundID, PlayMusicByObject);

        }

        /// <summary>
        /// 音乐列表准备好
        /// </summary>
        /// <param name="listSoundIDOrder">音乐列表id</param>
        public static void PlayMusicOrder(int[] listSoundIDOrder)
        {
            // Empty arrays are ignored; the first ID starts playing and is the one compared in the
            // early-return check.
            if (listSoundIDOrder.Length <= 0)
                return;
            int soundID = listSoundIDOrder[0];

            if (curMusic == soundID && defaultMusicSource.isPlaying)
            { return; }
            curMusic = soundID;
            musicMode = PlayMode.Order;


            // The list is not cleared first, so IDs already present keep their places and repeats
            // in the array are added once.
            for (int i = 0; i < listSoundIDOrder.Length; i++)
            {
                AddOrderList(listSoundIDOrder[i]);
            }
            LoadAudioClip(soundID, PlayMusicByObject);
        }


        private static void AddOrderList(int soundID)
        {
            if (!backgroundMusicOrder.Contains(soundID))
            {
                backgroundMusicOrder.Add(soundID);
            }
        }

        static void PlayMusicByObject(UnityEngine.Object clipObject, int soundID)
        {

            // Plays on the shared music source at musicVolume and schedules SetNextPlay after the
            // clip's length plus defaultBackgroundInterval; a 95.3 s clip with the default
            // interval of 0 gives a 95300 ms timer.
            if (clipObject is AudioClip)
            {
                defaultMusicSource = MyPlaySound(defaultMusicSource, clipObject as AudioClip, musicVolume);
                // Records the ID in the order list if it is absent, as after PlayMusic has started a
                // new list.
                if (!backgroundMusicOrder.Contains(soundID))
                {
                    backgroundMusicOrder.Add(soundID);
                }

                //注册定时器通知下一次音乐播放(根据当前音乐时间，这样就不用去减去音乐渐变时间了，会和交替时间相同一起减掉)
                PrepareForNextPlay((uint)((int)((clipObject as AudioClip).length * 1000) + defaultBackgroundInterval));
            }
            else if (clipObject != null)
            {
                // The prefab branch plays and schedules the same way but does not record the ID in
                // the order list; a failed load (null) plays nothing.
                AudioClip clip = (clipObject as GameObject).GetComponent<AudioSource>().clip;
                if (clip != null)
                {
                    defaultMusicSource = MyPlaySound(defaultMusicSource, clip, musicVolume);
                    //注册定时器通知下一次音乐播放(根据当前音乐时间，这样就不用去减去音乐渐变时间了，会和交替时间相同一起减掉)
                    PrepareForNextPlay((uint)((int)(clip.length * 1000) + defaultBackgroundInterval));
                }
            }
        }


        protected static void PrepareForNextPlay(uint time)
        {
            //得到当期剪辑的时间
            nextPlayMusicTimer = FrameTimerHeap.AddTimer(time, 0, SetNextPlay);
        }

        protected static void SetNextPlay()
        {
            // If the music source is still playing when the timer fires, this check ends without
            // choosing a track.
            if (defaultMusicSource.isPlaying)
                return;
            switch (musicMode)
            {
                // Single plays once and schedules nothing further.
                case PlayMode.Single:
                    break;
                case PlayMode.Repeat:
                    PlayMusic(curMusic, musicMode);
                    break;
                case PlayMode.Order:
                    {
                        // Order wraps around: with three IDs and orderIndex 2, the index returns
                        // to 0.
                        if (orderIndex + 1 >= backgroundMusicOrder.Count)
                            orderIndex = 0;
                        else
                            orderIndex++;
                        PlayMusic(backgroundMusicOrder[orderIndex], musicMode);
                        break;
                    }
                case PlayMode.RepeatOrder:
                    // RepeatOrder picks the entry after orderIndex, wrapping to 0 at the end,
                    // without storing the new index.
                    PlayMusic(backgroundMusicOrder[orderIndex + 1 >= backgroundMusicOrder.Count ? 0 : orderIndex + 1], musicMode);
                    break;
                case PlayMode.Random:
                    {
                        // The int overload excludes Count, so when the list has entries the pick
                        // is between 0 and Count - 1.
                        orderIndex = UnityEngine.Random.Range(0, backgroundMusicOrder.Count);
                        PlayMusic(backgroundMusicOrder[orderIndex], musicMode);
                        break;
                    }

                default:
                    break;
            }
        }

        /// <summary>
        /// 关闭背景音乐
        /// </summary>
        public static void StopBackgroundMusic()
        {
            if (defaultMusicSource != null)
            {
                defaultMusicSource.Stop();
            }
        }

        /// <summary>
        /// 强制换曲
        /// </summary>
        /// <param name="soundID">背景音乐id</param>
        public static void ChangeMusic(int soundID, PlayMode mode = PlayMode.Repeat)
        {
            // Stopping first makes PlayMusic's isPlaying check fail, so the same ID and mode still
            // restart.
            StopBackgroundMusic();
            PlayMusic(soundID, mode);
        }

        /// <summary>
        /// UI点击声音，一般给成功得分，弹出框等这些按钮使用
        /// </summary>
        public void PlayClickBtnSound()
        {
            // Goes through the event system and ends in HandlerEvent and the button sound, rather
            // than playing directly.
            SendEvent(EventDefine.Sound_UIBtnClick_Normal);
        }

        /// <summary>
        /// 背景音乐静音控制
        /// </summary>
        /// <param name="isMute">true，禁音；false解除禁音</param>
        public static void SetMusicMute(bool isMute)
        {
            if (defaultMusicSource != null)
            {
                // Only the default music source is affected.
                defaultMusicSource.mute = isMute;
            }
        }
        /// <summary>
        /// 音效静音控制
        /// </summary>
        /// <param name="isMute">true，禁音；false解除禁音</param>
        public static void SetSoundMute(bool isMute)
        {
            // Only the default effect source is muted; sources started by GameObjectPlaySound keep
            // playing.
            if (defaultSoundSource != null)
            {
                defaultSoundSource.mute = isMute;
            }
        }





    }
}
