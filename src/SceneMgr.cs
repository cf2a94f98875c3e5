/*
 * Tracks the current scene type and switches scenes by E_SceneType, either through ScreenFader or
 * by loading directly. Each switch reports the new and previous scene names to SDKManager before
 * updating CurrentSceneType, so CurrentSceneType already names the target while the load is still
 * running.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using SeldeNex;

public enum E_SceneType
{
    Star = 0,
    Hall = 1,
    Loading = 3,
    BallTYT = 4,
    JumpNew,
    Game2048,
    MineMenu,
    Mine,
    BallTQWZ,
    KnifeHome,
    Tower,
    Snake,
    PuzzleBall_SelectLevel,
}

public class SceneMgr : MonoBehaviour
{
    public static SceneMgr Instance { get; private set; }

    public E_SceneType CurrentSceneType { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void LoadSceneAsync(string sceneName, bool useScreenFader = true)
    {
        // Enum.Parse here is case-sensitive and throws for a name that is not an E_SceneType
        // member.
        var type = (E_SceneType)Enum.Parse(typeof(E_SceneType), sceneName);
        LoadSceneAsync(type, useScreenFader);
    }

    public void LoadSceneAsync(E_SceneType sceneType, bool useScreenFader = true)
    {
        SDKManager.Instance.ChangeScene(sceneType.ToString(), CurrentSceneType.ToString());
        CurrentSceneType = sceneType;
        if (useScreenFader)
            ScreenFader.instance.GotoScene(sceneType);
        else
        {
            // Without the fader, going to Hall disposes the star UI and shows the banner, BallTYT
            // hides the banner, and other scenes load with the banner left as it is.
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
            SceneManager.LoadSceneAsync(sceneType.ToString());
        }
    }

}
