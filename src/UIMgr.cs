/*
 * Holds one window instance per E_UIType in a dictionary and shows or hides windows by type.
 * PreLoadUI registers the global UI after first disposing everything, and PreLoadUI_Star registers
 * the star-game windows. DisposeUI_Star disposes those windows and removes their packages. Showing
 * or hiding never creates a window; an unregistered type is only logged as an error.
 */
using FairyGUI;
using MiniGamesStar;
using System;
using System.Collections.Generic;
using UnityEngine;
using SeldeNex;

public enum E_UIType
{
    #region ### Star ###
    /// <summary>
    /// Explicit bases keep the groups apart: the Star values run from 2001 to 2010, and the Global
    /// values start at 3001.
    /// </summary>
    Star_Start = 2001,
    Star_Main,
    Star_Game,
    Star_Fail,
    Star_Pass,
    Star_Setting,
    Star_Reward,
    Star_GameEx,
    Star_JiaYou,
    Star_End,
    #endregion
    #region ### Global ###
    Global_Start = 3001,
    Tip,
    Global_End,
    #endregion

}

public class UIMgr : MonoBehaviour
{
    public static UIMgr Instance { get; private set; }

    private Dictionary<E_UIType, UIBase> _dicUI;

    public UIMgr()
    {
        int uiCnt = 7;
        _dicUI = new Dictionary<E_UIType, UIBase>(uiCnt);
    }

    void Awake()
    {
        Instance = this;
    }

    public void PreLoadUI()
    {
        DisposeAllUI();
        // Dictionary.Add throws on a duplicate key, so the clear done by DisposeAllUI is what lets
        // PreLoadUI run again.
        _dicUI.Add(E_UIType.Tip, new UITip(E_UIType.Tip));
    }

    public void PreLoadUI_Star()
    {
        // Calling this twice without DisposeUI_Star in between throws on the duplicate keys.
        _dicUI.Add(E_UIType.Star_Main, new UIMain(E_UIType.Star_Main));
        _dicUI.Add(E_UIType.Star_Game, new UIGame(E_UIType.Star_Game));
        _dicUI.Add(E_UIType.Star_Setting, new UISetting(E_UIType.Star_Setting));
        _dicUI.Add(E_UIType.Star_Reward, new UIReward(E_UIType.Star_Reward));
        _dicUI.Add(E_UIType.Star_Fail, new UIFail(E_UIType.Star_Fail));
        _dicUI.Add(E_UIType.Star_JiaYou, new UIJiaYou(E_UIType.Star_JiaYou));
    }

    public void DisposeUI_Star()
    {
        DisposeUI(E_UIType.Star_Main);
        DisposeUI(E_UIType.Star_Game);
        DisposeUI(E_UIType.Star_Setting);
        DisposeUI(E_UIType.Star_Reward);
        DisposeUI(E_UIType.Star_Fail);
        DisposeUI(E_UIType.Star_JiaYou);
    }

    private void DisposeUI(E_UIType type)
    {
        if (_dicUI.ContainsKey(type))
        {
            if (_dicUI[type] != null)
            {
                _dicUI[type].Dispose();
                // The window is disposed first, and then its package is removed by name.
                UIPackage.RemovePackage(_dicUI[type].PackageName);
            }

            _dicUI.Remove(type);
        }
    }

    public void DisposeAllUI()
    {
        if (_dicUI.Count <= 0)
            return;
        DebugUtil.Info("销毁所有UI");

        // Unlike DisposeUI, this leaves the packages registered.
        foreach (var kv in _dicUI)
        {
            kv.Value.Dispose();
        }
        _dicUI.Clear();
    }




    /// <summary>
    /// 显示某个UI
    /// </summary>
    /// <param name="uiType"></param>
    public void ShowUI(E_UIType uiType)
    {
        // Opening the fail window also shows an interstitial, and hiding it asks the SDK to load
        // the next one.
        if (uiType == E_UIType.Star_Fail)
            SDKManager.Instance.ShowInterstitial();

        UIBase ui = null;
        if (_dicUI.TryGetValue(uiType, out ui))
        {
            ui.Show();
        }
        else
        {
            DebugUtil.Error("UI没有预加载，uitype = " + uiType);
        }
    }

    /// <summary>
    /// 隐藏ui
    /// </summary>
    /// <param name="uiType"></param>
    public void HideUI(E_UIType uiType)
    {
        if (uiType == E_UIType.Star_Fail)
            SDKManager.Instance.LoadInterstitial(false);

        UIBase ui = null;
        if (_dicUI.TryGetValue(uiType, out ui))
        {
            ui.Hide();
        }
        else
        {
            DebugUtil.Error("UI没有预加载，uitype = " + uiType);
        }
    }
}
