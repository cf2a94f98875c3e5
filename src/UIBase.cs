/*
 * Base for FairyGUI windows keyed by E_UIType. The constructor derives the package name from the
 * enum name and loads that package. OnInit builds the full-screen ComMain component and then calls
 * OnMyInitUI. The show and hide tweens pop the content in and out, and hiding goes through UIMgr.
 */
using DG.Tweening;
using FairyGUI;
using System;
using UnityEngine;

public abstract class UIBase : Window
{
    public abstract string PackageResPath { get; }

    public string PackageName { get; protected set; }

    public E_UIType UIType { get; protected set; }

    public UIBase(E_UIType uiType)
    {
        // The package name uses the part after the first underscore: Star_Reward gives UI_Reward,
        // and Tip, which has no underscore, gives UI_Tip.
        string s = uiType.ToString();
        string[] subs = s.Split('_');
        if (subs.Length >1) s = subs[1];
        PackageName = "UI_" + s;
        UIType = uiType;

        // The virtual PackageResPath is read inside the base constructor, so overrides must not
        // depend on anything set in a subclass constructor body.
        UIPackage.AddPackage(string.Format("{0}/{1}", PackageResPath, PackageName));

    }


    #region 初始化
    protected virtual void OnMyInitUI() { }

    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject(PackageName, "ComMain").asCom;
        contentPane.SetSize(GRoot.inst.width, GRoot.inst.height);
        contentPane.MakeFullScreen();
        contentPane.SetPivot(0.5f, 0.5f);
        OnMyInitUI();
    }
    #endregion
    #region 界面动画
    public void HideSelf()
    {
        UIMgr.Instance.HideUI(UIType);
    }

    public void ShowAnim()
    {
        this.contentPane.SetScale(0, 0);
        if (SceneMgr.Instance.CurrentSceneType == E_SceneType.Star)
            MiniGamesStar.UIGame.Instance.ShowBgMask(true);
        DOTween.Sequence()
            .Append((contentPane.TweenScale(new Vector2(1.02f, 1.08f), 0.13f)))
            .Append((contentPane.TweenScale(new Vector2(1f, 0.975f), 0.1f)))
            .Append((contentPane.TweenScale(new Vector2(1f, 1.008f), 0.1f)))
            .Append((contentPane.TweenScale(Vector2.one, 0.1f)));
    }

    public void HideAnim(Action callBack = null)
    {
        // The window squashes and then collapses to zero, and hiding, mask removal and the
        // callback run only after these 0.22 s of tweens finish.
        DOTween.Sequence()
            .Append((contentPane.TweenScale(new Vector2(1f, 1.04f), 0.12f)))
            .Append((contentPane.TweenScale(Vector2.zero, 0.1f)))
            .AppendCallback(() =>
            {
                HideSelf();
                if (SceneMgr.Instance.CurrentSceneType == E_SceneType.Star)
                    MiniGamesStar.UIGame.Instance.ShowBgMask(false);
                if (callBack != null)
                {
                    callBack();
                }
            });
    }
    #endregion
}
