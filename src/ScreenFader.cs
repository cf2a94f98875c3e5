/*
 * Scene changes with a fade: GotoScene fades out, does the scene-change work SceneMgr does without
 * a fader (dropping the Star UIs on the way to the hall, the banner calls), loads the scene, lets
 * GameMgr's OnLoadScene hook run and fades back in. Created on first use on an object kept across
 * scene loads; a GotoScene during a change is done next, the last one asked winning.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenFader : MonoBehaviour
{
    private const float FadeTime = 0.3f;

    private static ScreenFader _instance;
    private bool _isFading;
    /// <summary>
    /// The scene asked for last; a request during a change replaces one not yet loaded.
    /// </summary>
    private E_SceneType? _nextScene;

    public static ScreenFader instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("ScreenFader");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<ScreenFader>();
            }
            return _instance;
        }
    }

    public void GotoScene(E_SceneType sceneType)
    {
        _nextScene = sceneType;
        if (!_isFading)
        {
            StartCoroutine(FadeToScene());
        }
    }

    private IEnumerator FadeToScene()
    {
        _isFading = true;
        while (_nextScene.HasValue)
        {
            yield return new WaitForSecondsRealtime(FadeTime);
            E_SceneType sceneType = _nextScene.Value;
            _nextScene = null;
            switch (sceneType)
            {
                case E_SceneType.Hall:
                    UIMgr.Instance.DisposeUI_Star();
                    SDKConroller.Instance.ShowBanner();
                    break;
                case E_SceneType.BallTYT:
                    SDKConroller.Instance.HideBanner();
                    break;
            }
            yield return SceneManager.LoadSceneAsync(sceneType.ToString());
            if (GameMgr.Instance != null)
            {
                GameMgr.Instance.SendMessage("OnLoadScene");
            }
            yield return new WaitForSecondsRealtime(FadeTime);
        }
        _isFading = false;
    }
}
