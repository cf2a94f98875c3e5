/*
 * Base for uGUI play-again panels. Init finds the buttons, score objects and labels by fixed child
 * names once, wires play-again to the overridable restart hook and home to the Hall scene, then
 * calls OnInit for subclass setup. Subclasses provide the score display and the beaten-percentage
 * text through the virtual members.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayAgainBase : MonoBehaviour
{
    protected GameObject _goScoreCurrent;
    protected GameObject _goScoreHigh;
    protected Text _labelScoreCurrent;
    protected Text _labelScoreHigh;
    protected Text _labelOverHead;
    protected Text _labelTips;

    protected string BestScoreStrFormat
    {
        get
        {
            // The text is looked up on every access, so it follows the current language; {0} takes
            // the high score.
            return I2.Loc.LocalizationManager.GetTranslation("历史最高得分:{0}");
        }
    }

    protected string BeatPercentPeople
    {
        get
        {
            return I2.Loc.LocalizationManager.GetTranslation("超越了小伙伴");
        }
    }

    private bool _hasInit = false;

    public void Init()
    {
        // Repeated Init calls return early, so listeners are not added twice.
        if(_hasInit)
        {
            return;
        }

        var btnPlayAgain = transform.Find("ButtonPlayAgain").GetComponent<Button>();
        btnPlayAgain.onClick.AddListener(OnPlayBtnClick);

        var btnHome = transform.Find("ButtonHome").GetComponent<Button>();
        btnHome.onClick.AddListener(OnBackHomeBtnClick);

        _goScoreCurrent = transform.Find("GoScoreCurrent").gameObject;
        _goScoreHigh = transform.Find("GoHighScore").gameObject;
        _labelScoreCurrent = transform.Find("TextScore").GetComponent<Text>();
        _labelScoreHigh = transform.Find("TextHighScore").GetComponent<Text>();
        _labelOverHead = transform.Find("TextOverHead").GetComponent<Text>();
        _labelTips = transform.Find("TextTips").GetComponent<Text>();
        OnInit();
        _hasInit = true;
    }

    protected void OnPlayBtnClick()
    {
        OnRestartBtnClick();
    }

    protected void OnBackHomeBtnClick()
    {
        if (SceneMgr.Instance != null)
        {
            SceneMgr.Instance.LoadSceneAsync(E_SceneType.Hall);
        }
    }

    protected virtual void OnInit() { }
    protected virtual void OnRestartBtnClick() { }

    public virtual void SetScore(int score) { }

    protected virtual string GetOverHeadPercent(int score)
    {
        // Returns "0" by default for subclasses that do not compute a percentage.
        return "0";
    }
}
