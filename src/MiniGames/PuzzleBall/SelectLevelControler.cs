/*
 * Sets up the level-select screen: it restores the saved mode, world and level as current, then
 * after one frame scrolls the list toward the unlocked level. A repeat that runs once per second
 * refreshes the gift button from a deadline stored in PlayerPrefs. Claiming the gift credits gems
 * and moves the deadline eight hours ahead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGames.PuzzleBall
{
public class SelectLevelControler : BaseController
{

	public RectTransform scrollContent;
	public RectTransform scrollRect;
    public Button giftButton;
    public Text giftLable;
    public GameObject GoGiftEffect;
	// Use this for initialization
	protected override void Start ()
    {
        base.Start();
        Utils.SetMusic(true);

        // These copies must come before UpdateGrid runs, because it reads Prefs.currentWorld.
        Prefs.currentMode = Prefs.continuePlayMode;
        Prefs.currentWorld = Prefs.continuePlayWorld;
        Prefs.currentLevel = Prefs.continuePlayLevel;
        StartCoroutine(UpdateGrid());

        // The method is invoked by its name, so renaming updateGiftStatus stops the refresh
        // without a compile error.
        InvokeRepeating("updateGiftStatus", 0f, 1f);
    }

	IEnumerator UpdateGrid () 
	{
		// Waiting until the end of the frame lets the layout position the children first.
		yield return new WaitForEndOfFrame ();

		// For example, world 1 with unlockedLevel 5 gives 65, which is clamped to the last child
		// if the list is shorter.
		int index = Mathf.Clamp(Prefs.currentWorld * 60 + Prefs.unlockedLevel, 0, scrollContent.childCount - 1);
	
		Transform unlockedLevelTransform = scrollContent.GetChild (index);

		// This shifts the content by the child's depth, less half the viewport height, so the
		// child sits toward the middle.
		float newY = - unlockedLevelTransform.localPosition.y - scrollRect.rect.height / 2f;
		newY = Mathf.Clamp(newY, 0, scrollContent.rect.height);

		scrollContent.localPosition = new Vector3 (scrollContent.localPosition.x, newY, scrollContent.localPosition.z);
	}

	public void OnBackBtnClick () 
	{
        Sound.instance.StopLooping();
        Music.instance.Stop();
		if (SceneMgr.Instance != null) {
			SceneMgr.Instance.LoadSceneAsync(E_SceneType.Hall, true);
		}
	}

    private void updateGiftStatus()
    {
        if (GiftAvalible)
        {
            giftButton.interactable = true;
            giftLable.gameObject.SetActive(false);
            GoGiftEffect.SetActive(true);
        }
        else
        {
            giftButton.interactable = false;
            giftLable.text = RemendingTimeSpanForGift.Hours.ToString("00") + ":" + RemendingTimeSpanForGift.Minutes.ToString("00") + ":" + RemendingTimeSpanForGift.Seconds.ToString("00");
            giftLable.gameObject.SetActive(true);
            GoGiftEffect.SetActive(false);
        }
    }


    public static bool GiftAvalible
    {
        get
        {
            return RemendingTimeSpanForGift.TotalSeconds <= 0;
        }
    }

    public static System.TimeSpan RemendingTimeSpanForGift
    {
        get
        {
            return NextGiftTime - System.DateTime.Now;
        }
    }

    public static System.DateTime NextGiftTime
    {
        get
        {
            // With no stored key the default is now, so a first visit finds the gift available.
            return System.DateTime.FromFileTime(long.Parse(PlayerPrefs.GetString("PuzzleBall_LastBonusTime", System.DateTime.Now.ToFileTime() + string.Empty)));
        }
        set
        {
            PlayerPrefs.SetString("PuzzleBall_LastBonusTime", value.ToFileTime() + string.Empty);
        }
    }

    public void OnGiftClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        // Integer Random.Range excludes its upper bound, so the reward is 5 to 10.
        int rewardAmount = UnityEngine.Random.Range(5, 11);
        Toast.instance.ShowMessage(string.Format(I2.Loc.LocalizationManager.GetTranslation("星星通道/你获得了{0}个宝石"),rewardAmount), 1.5f);
        CurrencyController.CreditBalance(rewardAmount);
        // The immediate refresh disables the button without waiting for the next tick.
        NextGiftTime = System.DateTime.Now.AddMinutes(480);
        updateGiftStatus();
    }
	
}
}
